/*
 * Checks that DataConverter rejects converting a daily ML/day series to mm/day when the scaling
 * quantity has the wrong dimension, accepts it with the reciprocal of a catchment area, and
 * carries null values through.
 */
using System;
using TIME.Core;
using TIME.DataTypes;
using NUnit;
using NUnit.Framework;
using TIME.Tools.StringTools;
namespace TIME.Tools.Tests.DataAnalysis
{
    [TestFixture]
    public class TestDataConverter : TIME.Tests.TestHelpers.TIMETestCase
    {
        [Test]
        public void testSimpleConversion()
        {
            TimeSeries ts = new TIME.DataTypes.TimeSeries();
            ts.init(new DateTime(2000, 01, 01), TIME.DataTypes.TimeStep.Daily,31);
            ts.uniform(1.0);
            ts.units = Unit.PredefinedUnit(CommonUnits.ML_per_Day);
            // Marks the first step as missing so that null handling can be checked at index 0
            // after conversion.
            ts[0]= ts.NullValue;
            TimeSeries tscon;
            Data dconverted; 
            Tools.DataTools.DataConverter dc = new Tools.DataTools.DataConverter();
            dc.targetUnit = Unit.PredefinedUnit(CommonUnits.MM_per_Day);
            dc.quantity = new TIME.Core.Quantity(1.0, TIME.Core.Units.BaseUnit.electricCurrent);
            Assert.IsTrue(!dc.tryConvert(ts, out dconverted), "The conversion from ML/day to mm/day should have failed with improper quantity");
            Quantity catchmentArea = new Quantity(2.0,TIME.Core.Unit.PredefinedUnit(TIME.Core.CommonUnits.KM2));
            dc.quantity = 1.0/catchmentArea;

            Assert.IsTrue(dc.tryConvert(ts, out dconverted), "The conversion from ML/day to mm/day should have been successful with proper quantity converter");
            tscon = (TimeSeries)dconverted;
            Assert.IsTrue(tscon.NullValue == tscon[0], "Nullvalues are not kept through conversion ! ");

            // 1 ML is 1000 m³; spread over 2 km², i.e. 2,000,000 m², that is 0.0005 m, or 0.5 mm
            // per day.
            Assert.AreEqual(0.5, tscon[1], 0.000000000001, "Normally, 1ML/day for a 2 km^2 catchment is 0.5 mm/day");
        }
    }
}
