/*
 * Checks that a time series wrapped in the null state reads as the null value until its first
 * write. That write then replaces the null state with the wrapped amnesia state, carrying over
 * both the null filling and the written item.
 */
using System;
using NUnit.Framework;
using TIME.DataTypes;
using TIME.DataTypes.TimeSeriesImplementation;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.DataTypesTests.TimeSeriesTests
{
    public class TestNullTimeSeriesState : TIMETestCase
    {
        [Test]
        public void testReadsNullUntilFirstWriteThenHandsOverWrappedState()
        {
            TimeSeries ts = new TimeSeries();
            ts.StateType = TimeSeries.TimeSeriesStateType.AmnesiaTimeSeries;
            ts.init(new DateTime(2000, 1, 1), TimeStep.Daily, 10);
            Assert.IsInstanceOf<NullTimeSeriesState>(ts.state);

            // The null value is changed after init, so reads follow the current null value and not
            // the one in force at init.
            ts.NullValue = -1;
            Assert.AreEqual(-1, ts[3], "Unwritten items read as the current null value");

            ts[5] = 2;
            Assert.IsInstanceOf<AmnesiaTimeSeriesState>(ts.state, "The first write hands the wrapped state over");
            Assert.AreEqual(-1, ts[3], "The wrapped state was filled with the null value");
            Assert.AreEqual(2, ts[5]);
        }
    }
}
