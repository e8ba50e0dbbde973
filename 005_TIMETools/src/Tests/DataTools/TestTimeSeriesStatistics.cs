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
    public class TestTimeSeriesStatistics : TIME.Tests.TestHelpers.TIMETestCase
    {
        #region Setup/Teardown

        /// <summary>
        /// This method gets called by the runtime before each test.
        /// </summary>
        [NUnit.Framework.SetUp]
        protected override void SetUp() {}

        /// <summary>
        /// This method gets called by the runtime after each test
        /// has been run. Tests can be run in any order, so this
        /// should leave the test fixture in the same condition as
        /// it was when this test was created.
        /// </summary>
        [NUnit.Framework.TearDown]
        protected override void TearDown() {}

        #endregion

        #region Tests

        [NUnit.Framework.Test]
        public void testAnnualStats()
        {
            TimeSeries serie = new TimeSeries();
            serie.init(new DateTime(2001, 1, 1), TimeStep.Daily, 730);
            serie.uniform(0);
            serie[0] = 200;
            serie[365] = 300;

            double annualMean, annualStdDev;
            TimeSeriesStatistics.annualUnbiasedStats(serie, out annualMean, out annualStdDev);
            NUnit.Framework.Assert.AreEqual(250.0, annualMean, 0.000001, "Unexpected annual mean");
            NUnit.Framework.Assert.AreEqual(70.710678118654752440084436210485, annualStdDev, 0.000001, "Unexpected mean annual unbiased std dev estimate");
        }

        #endregion
    }
}
