/*
 * An NUnit fixture for the Model base class. It checks that timeStepInSeconds converts
 * timeStepDuration to seconds with millisecond precision up to TimeSpan.MaxValue. It also checks
 * that setDefaultParameters fills [Parameter] fields from their [DefaultValue] attributes, with a
 * small TestCaseSource example alongside.
 */
using System;
using TIME.Core.Metadata;
using TIME.Tests.TestHelpers;
using NUnit.Framework;
using TIME.Core;
using System.ComponentModel;

namespace TIME.Tests.CoreTests
{
    /// <summary>
    /// Tests the Model class
    /// </summary>
    [TestFixture]
    public class TestModel : TIMETestCase
    {
        void assertTimeStepInSeconds(double expected, double actual)
        {
            Assert.AreEqual(expected, actual, "Incorrect time step length in seconds");
        }

        /// <summary>
        /// NUnit locates the static DivideCases member by name and runs the test once per inner
        /// array, binding it to n, d and q. For example, {12, 3, 4} checks that 12 / 3 is 4 under
        /// integer division.
        /// </summary>
        [Test]
        [TestCaseSource("DivideCases")]
        public void TestTestCaseSource(int n, int d, int q)
        {
            Assert.AreEqual(q, n / d);
        }

        static object[] DivideCases
        {
            get
            {
                return new object[] 
                {
                new object[] {12, 3, 4},
                new object[] {12, 2, 6},
                new object[] {12, 4, 3}
                };
            }
        }

        [Test]
        public void testCoreModel()
        {
            CoreTestModel model = new CoreTestModel();
            model.timeStepDuration = new TimeSpan(1, 0, 0, 0, 0);
            // One day is 86400 s; adding 1 s gives 86401, and a further 1 ms gives 86401.001, so
            // fractional seconds must survive the conversion.
            assertTimeStepInSeconds(TIMETestCase.SECONDS_IN_ONE_DAY, model.timeStepInSeconds);
            model.timeStepDuration = new TimeSpan(1, 0, 0, 1, 0);
            assertTimeStepInSeconds(86401.0, model.timeStepInSeconds);
            model.timeStepDuration = new TimeSpan(1, 0, 0, 1, 1);
            assertTimeStepInSeconds(86401.001, model.timeStepInSeconds);
            model.timeStepDuration = TimeSpan.MaxValue;
            // TimeSpan ticks are 100 ns, so there are 10,000,000 per second; the expected value is
            // the maximum tick count divided by that.
            double expectedInSeconds = ((double)(TimeSpan.MaxValue.Ticks) / 10000000);
            assertTimeStepInSeconds(expectedInSeconds, model.timeStepInSeconds);
            // Before setDefaultParameters the fields hold their zero initial values.
            Assert.AreEqual(0.0, model.doubleParameter, double.Epsilon, "Unexpected parameter value");
            Assert.AreEqual(0.0, model.floatParameter, float.Epsilon, "Unexpected parameter value");
            Assert.AreEqual(0, model.intParameter, "Unexpected parameter value");
            model.setDefaultParameters();
            Assert.AreEqual(CoreTestModel.VALUE_AS_DEFAULT, model.doubleParameter, double.Epsilon, "Unexpected parameter value");
            Assert.AreEqual((float)CoreTestModel.VALUE_AS_DEFAULT, model.floatParameter, float.Epsilon, "Unexpected parameter value");
            // The int field's default attribute holds 1.2, yet the test expects 1 after defaults
            // are applied.
            Assert.AreEqual(1, model.intParameter, "Unexpected parameter value");
        }

        /// <summary>
        /// Minimal concrete Model whose three [Parameter] fields of different numeric types share
        /// one double default; runTimeStep does nothing because only metadata and time-step
        /// conversion are tested.
        /// </summary>
        private class CoreTestModel : Model
        {
            public const double VALUE_AS_DEFAULT = 1.2;
            [DefaultValue(VALUE_AS_DEFAULT)]
            [Parameter]
            public double doubleParameter;
            [Parameter]
            [DefaultValue(VALUE_AS_DEFAULT)]
            public float floatParameter; 
            [Parameter]
            [DefaultValue(VALUE_AS_DEFAULT)]
            public int intParameter;
            public override void runTimeStep()
            { }
        }
    }
}
