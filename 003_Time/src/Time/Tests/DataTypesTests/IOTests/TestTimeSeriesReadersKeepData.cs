using System;
using System.IO;
using NUnit.Framework;
using TIME.DataTypes;
using TIME.DataTypes.IO;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.DataTypesTests.IOTests
{
    public class TestTimeSeriesReadersKeepData : TIMETestCase
    {
        [Test]
        public void testIQQMDailySeriesNotStartingInJanuaryReadsBackEqual()
        {
            string fn = AllTests.BasicDataFolder + "TestTimeSeriesReadersKeepData.iqqm";
            TimeSeries ts = new TimeSeries(new DateTime(2000, 3, 15), TimeStep.Daily, new double[] { 5, 0, 12, 3, 7 });
            ts[3] = ts.NullValue;
            IQQMTimeSeriesIO io = new IQQMTimeSeriesIO();
            io.use(ts);
            io.save(fn);

            io = new IQQMTimeSeriesIO();
            io.load(fn);
            Assert.AreEqual(ts.Start, io.timeSeries.Start);
            Assert.AreEqual(ts.ToArray(), io.timeSeries.ToArray());
        }

        [Test]
        public void testMultipleDailyReadsTheLastLine()
        {
            string fn = AllTests.BasicDataFolder + "TestTimeSeriesReadersKeepData.mddat";
            File.WriteAllText(fn, "Date Rain Evap Flag\n20000101 1.5 0.5 A\n20000102 0 0.25 A\n20000103 2 0.75 A");
            MultipleDailyTimeSeriesIO io = new MultipleDailyTimeSeriesIO();
            io.load(fn);
            Assert.AreEqual(2, io.dataSets.Length);
            Assert.AreEqual(new double[] { 1.5, 0, 2 }, ((TimeSeries)io.dataSets[0]).ToArray());
            Assert.AreEqual(new double[] { 0.5, 0.25, 0.75 }, ((TimeSeries)io.dataSets[1]).ToArray());
        }
    }
}
