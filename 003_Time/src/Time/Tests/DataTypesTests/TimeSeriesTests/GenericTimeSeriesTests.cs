/*
 * Abstract base for time-series tests: subclasses set ts1 and ts2, which act as lhs and rhs for
 * the inherited GenericDataTests. testInit and the addressing tests require ts1 to be daily from 1
 * Jan 1990 to 31 Dec 1990, which is 365 items. Further tests cover TimeStep date arithmetic,
 * mapping between dates and indexes, setting and getting by index or date, head and tail slices
 * and monthly aggregation. The head and tail tests fill ts1 with a ramp and then assign the slice
 * to ts2, and their assertions rely on the ramp leaving item i equal to i. Replacing ts2 lasts
 * only for that test, because subclass SetUp rebuilds both series.
 */
using System;
using System.Linq;
using NUnit.Framework;
using TIME.DataTypes;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.DataTypesTests.TimeSeriesTests
{
    public abstract class GenericTimeSeriesTests : DataTypesTests.GenericDataTests
    {
        public TimeSeries ts1;
        public TimeSeries ts2;

        protected override TIME.Core.Data lhs()
        {
            return ts1;
        }

        protected override TIME.Core.Data rhs()
        {
            return ts2;
        }

        [Test]
        public void testTimeSeriesState()
        {
            DateTime d1 = new DateTime(2000, 1, 1);
            // The even step is 1 h 2 min 3 s, so next adds it once and add(d1, 3) adds it three
            // times, giving 03:06:09 on 1 Jan 2000.
            TimeSpan ts = new TimeSpan(1, 2, 3);
            TimeStep tsd = new EvenTimeStep(ts);
            Assert.AreEqual(d1 + ts, tsd.next(d1),
                "TimeStep daily: test increment one day ");
            Assert.AreEqual(d1 + ts + ts + ts, tsd.add(d1, 3),
                    "TimeStep daily: test increment several days ");
            // Monthly steps follow calendar months, so they are checked against AddMonths.
            tsd = TimeStep.Monthly;
            Assert.AreEqual(d1.AddMonths(1), tsd.next(d1),
                    "TimeStep daily: test increment one mth ");
            Assert.AreEqual(d1.AddMonths(9), tsd.add(d1, 9),
                    "TimeStep daily: test increment several mths ");
            tsd = TimeStep.Hourly;
            Assert.AreEqual(d1.AddHours(1), tsd.next(d1),
                    "TimeStep daily: test increment one h ");
            // Nine hourly steps from midnight give 09:00 on the same day.
            Assert.AreEqual(new DateTime(2000, 1, 1, 9, 0, 0), tsd.add(d1, 9),
                    "TimeStep daily: test increment several hours ");

        }

        [Test]
        public void testInit()
        {
            // 1990 is not a leap year, so a daily series over the whole year has 365 items.
            Assert.AreEqual(365, ts1.count(), "Count set");
            Assert.AreEqual(new DateTime(1990, 1, 1), ts1.Start, "Start set");
            Assert.AreEqual(new DateTime(1990, 12, 31), ts1.End, "End set");
            Assert.AreEqual(TimeStep.Daily, ts1.timeStep, "Time step");
        }

        [Test]
        public void testAddressingNonLeapYear()
        {  
            Assert.AreEqual(TimeStep.Daily, ts1.timeStep, "Time step");
            Assert.AreEqual(0, ts1.itemForTime(new DateTime(1990, 1, 1)), 
                "Find index Address for Jan 1");
            Assert.AreEqual(new DateTime(1990,1,1), ts1.timeForItem(0),
                "Find time for item 0");
            Assert.AreEqual(364, ts1.itemForTime(new DateTime(1990, 12, 31)),
                "Find index Address for Dec 31");
            Assert.AreEqual(new DateTime(1990,12,31), ts1.timeForItem(364),
                "Find time for item 364");
            // 28 Feb is day 31 + 28 = 59 of the year, so it is index 58, 1 Mar is index 59 and 31
            // Dec is index 364.
            Assert.AreEqual(58, ts1.itemForTime(new DateTime(1990, 2, 28)),
                "Find index Address for Feb 28");
            Assert.AreEqual(new DateTime(1990,2,28), ts1.timeForItem(58),
                "Find time for item 58");
            Assert.AreEqual(59, ts1.itemForTime(new DateTime(1990, 3, 01)),
                "Find index Address for Mar 1");
            Assert.AreEqual(new DateTime(1990,3,1), ts1.timeForItem(59),
                "Find time for item 59");
        }

        [Test]
        public void testSetAndGet()
        {
            // Index 59 is 1 March, so the date lookup reads the same slot; later, setTime on 28
            // Feb must land at index 58.
            ts1[59] = 10;
            Assert.AreEqual(10, ts1[59], 
                1E-06, "Set from index ok");
            Assert.AreEqual(10, ts1.getTime(new DateTime(1990,3,1)),
                1E-06, "Find from dte");
            ts1.setTime(new DateTime(1990,2,28), 30);
            Assert.AreEqual(30, ts1.getTime(new DateTime(1990, 2, 28)),
                1E-06, "Set from date ok");
            Assert.AreEqual(30, ts1[58],
                1E-06, "Find from index");
        }

        [Test]
        public void testHead()
        {
            DataGenerationHelper.ramp(ts1);
            // head(31) keeps the first 31 days, which is January, with values 0 to 30.
            ts2 = ts1.head(31);
            Assert.AreEqual(31, ts2.count(), "Head has 31 entries");
            Assert.AreEqual(new DateTime(1990, 1, 1), ts2.Start, 
                "TS2 starts on 1/1/1990");
            Assert.AreEqual(new DateTime(1990, 1, 31), ts2.End,
                "TS2 ends on 31/1/1990");
            for (int i=0;i<ts2.count();i++)
            {
                Assert.AreEqual((double)i, ts2[i],
                    "Ramp intact for January");
            }
        }

        [Test]
        public void testHeadLongerThanLength()
        {
            TestHelpers.DataGenerationHelper.ramp(ts1);
            // Asking for more items than exist gives the whole series of 365 items, with the
            // original start and end.
            ts2 = ts1.head(400);
            Assert.AreEqual(365, ts2.count(), "Head has 365 entries");
            Assert.AreEqual(ts1.Start, ts2.Start,
                "TS2 starts on 1/1/1990");
            Assert.AreEqual(ts1.End, ts2.End,
                "TS2 ends on 31/12/1990");
            for (int i = 0; i < ts2.count(); i++)
            {
                Assert.AreEqual((double)i, ts2[i],
                    "Ramp intact for time series");
            }
    
        }

        [Test]
        public void testTail()
        {
            TestHelpers.DataGenerationHelper.ramp(ts1);
            // tail(31) keeps the last 31 items, indexes 334 to 364, so 1 December holds 334.
            ts2 = ts1.tail(31);
            Assert.AreEqual(31, ts2.count(), "Tail has 31 entries");
            Assert.AreEqual(new DateTime(1990, 12, 1), ts2.Start,
                "TS2 starts on 1/12/1990");
            Assert.AreEqual(new DateTime(1990, 12, 31), ts2.End,
                "TS2 ends on 31/12/1990");
            for (int i = 0; i < ts2.count(); i++)
            {
                Assert.AreEqual(334 + i, ts2[i],
                    "Ramp intact for December");
            }
        }

        [Test]
        public void testTailLongerThanLength()
        {
            TestHelpers.DataGenerationHelper.ramp(ts1);
            // A tail longer than the series gives the whole series, so the ramp starts again at 0.
            ts2 = ts1.tail(400);
            Assert.AreEqual(365, ts2.count(), "Tail has 365 entries");
            Assert.AreEqual(ts1.Start, ts2.Start,
                "TS2 starts on 1/1/1990");
            Assert.AreEqual(ts1.End, ts2.End,
                "TS2 ends on 31/12/1990");
            for (int i = 0; i < ts2.count(); i++)
            {
                Assert.AreEqual((double)i, ts2[i],
                    "Ramp intact for time series");
            }
        }

        [Test]
        public void testToMonthly_1990()
        {
            // With 1 in every day, each monthly value equals the number of days in that month,
            // which checkMonthly1990 expects.
            ts1.uniform(1);
            checkMonthly1990(ts1.toMonthly());
        }


        /// <summary>
        /// The expected month lengths are those of 1990, with February at 28, and each value is
        /// compared to within 1E-12.
        /// </summary>
        public void checkMonthly1990(TimeSeries monthly)
        {
            Assert.AreEqual(TimeStep.Monthly, monthly.timeStep, "Monthly time step");
            Assert.IsNotNull(monthly, "Have a time series");
            Assert.AreEqual(12, monthly.count(), "Has 12 entries (12 months)");
            double[] days = new double[12] { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
            for (int i = 0; i < days.Length; i++)
            {
                Assert.AreEqual(days[i], monthly[i], 1E-12,
                    "Month " + i + " has " + days[i] + " days");
            }
        }
    }
}
