using NUnit.Framework;
using System;
using TIME.DataTypes;
using TIME.DataTypes.IO;

namespace TIME.Tests.DataTypesTests.IOTests
{
	public class TestAWBMTimeSeriesIO : TestTimeSeriesIOClass
	{
   		protected override BasicTimeSeriesIO createIO() {
   			return new AWBMDailyTimeSeriesIO();
   		}
		
		protected override void defaultSaveLoadTests(string culture) {
   			saveAndLoad(culture, "daily", TimeStep.Daily, 1000);
		}

        protected override void defaultTestBackwardCompatibility(string culture)
        {
            saveAndLoad(culture, "daily", TimeStep.Daily, 1096);
        }

        protected override void checkGeometryTimeSeries(string culture, TimeSeries beforeSave, TimeSeries afterReload, string postfixErrorMsg)
        {
            //Test for AWBMTimeSeries are special, we can only check the equality of the values.
            //We don't write down the dates
        }

        protected override void checkTimeSeriesEquality(string culture, TimeSeries beforeSave, TimeSeries afterReload, string postfixErrorMsg)
        {
            //We don't write dates, the reloaded timeseries will contains data starting from day 1 Jan,
            //while the one before saving might contain other starting points.  Tests must take this into
            //account.
            for (DateTime date = beforeSave.Start  ; date <= beforeSave.End; date = beforeSave.timeStep.next(date))
            {
                Assert.AreEqual(beforeSave[date], afterReload[date], TEN_POWER_MINUS_EIGHT, 
                    "wrong value for date "+ date + "."+
                    contextInfo(culture, beforeSave.timeStep));
            }
        }
	}
}
