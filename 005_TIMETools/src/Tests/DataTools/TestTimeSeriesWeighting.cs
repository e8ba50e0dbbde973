using System;

using TIME.Core.Metadata;
using TIME.Core;
using TIME.Science.Statistics;
using TIME.DataTypes;
using TIME.Tools.ModelExecution;
using TIME.Tools.DataTools;

namespace TIME.Tools.Tests.DataTools
{
    [NUnit.Framework.TestFixture]
    public class TestTimeSeriesWeighting : TIME.Tests.TestHelpers.TIMETestCase
    {
        #region Setup/Teardown

        /// <summary>
        /// This method gets called by the runtime before each test.
        /// </summary>
        [NUnit.Framework.SetUp]
        protected override void SetUp() {}

        /// <summary>
        /// This method gets called by the runtime after each test has been run. 
        /// </summary>
        [NUnit.Framework.TearDown]
        protected override void TearDown() {}

        #endregion

        #region Tests

        [NUnit.Framework.Test]
        public void testWeighting()
        {
            TimeSeries t1 = new TimeSeries();
            TimeSeries t2 = new TimeSeries();
            DateTime t1Start = new DateTime(2000, 1, 1);
            DateTime t2Start = new DateTime(2000, 1, 3);
            DateTime t1End = new DateTime(2000, 3, 1);
            DateTime overlapEnd = new DateTime(2000, 9, 1);
            DateTime t2End = new DateTime(2000, 12, 1);

            t1.init(t1Start, overlapEnd, TimeStep.Daily);
            TIME.Tests.TestHelpers.DataGenerationHelper.ramp(t1);

            t2.init(t2Start, t2End, TimeStep.Daily);
            TIME.Tests.TestHelpers.DataGenerationHelper.ramp(t2);
            t2[1] = t2.NullValue;

            TimeSeriesWeighting weighter = new TimeSeriesWeighting();
            weighter.Add(t1);
            weighter.Add(t2);
            weighter.weights[0] = 0.33;

            TimeSeries result = weighter.output;
            NUnit.Framework.Assert.AreEqual(t2Start, result.Start, "Wrong start date for result");
            NUnit.Framework.Assert.AreEqual(overlapEnd, result.End, "Wrong end date for result");

            // Check some normal cases
            NUnit.Framework.Assert.AreEqual(0.66, result[0], "Wrong value in result item " + 0);

            // Check the special case of the item where the NullValue should be in the result
            NUnit.Framework.Assert.AreEqual(result.NullValue, result[1], "Wrong value in result item " + 1 + ". Should be nullValue");
        }
        #endregion
    }
}
