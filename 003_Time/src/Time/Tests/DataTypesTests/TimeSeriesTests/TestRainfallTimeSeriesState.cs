/*
 * Checks that the rainfall state stores values at float precision, by comparing each read against
 * the same input narrowed to float.
 */
using System;
using NUnit.Framework;
using TIME.DataTypes;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.DataTypesTests.TimeSeriesTests
{
    public class TestRainfallTimeSeriesState : TIMETestCase
    {
        [Test]
        public void testKeepsValuesAsFloats()
        {
            TimeSeries ts = new TimeSeries();
            ts.StateType = TimeSeries.TimeSeriesStateType.RainfallTimeSeries;
            ts.init(new DateTime(2000, 1, 1), TimeStep.Daily, 5);
            double[] rain = { 0, 2.5, 0, 0.1, 7 };
            for (int i = 0; i < rain.Length; i++)
                ts[i] = rain[i];
            for (int i = 0; i < rain.Length; i++)
                Assert.AreEqual((double)(float)rain[i], ts[i]);
        }
    }
}
