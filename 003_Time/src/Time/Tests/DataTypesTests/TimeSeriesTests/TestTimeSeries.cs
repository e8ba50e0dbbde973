/*
 * Checks the behaviour of TimeSeries in NUnit tests: building series over date ranges, mapping
 * between item indices and dates, aggregating fixed-size groups, converting to monthly and annual
 * totals, padding and shifting, interpolating missing values and finding overlaps. Before every
 * test, SetUp gives the base fixture's ts1 and ts2 fresh daily series for 1990, and TearDown drops
 * them afterwards. The ramp helpers set each item to its own index, so sums over a range have a
 * closed form. uniform(1.0) sets every item to 1, so an aggregated total equals the number of
 * source steps it covers.
 */
using System;
using TIME.Tools;
using NUnit.Framework;
using TIME.Management;
using TIME.DataTypes;
using TIME.Core;
using TIME.Tests;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.DataTypesTests.TimeSeriesTests
{
    [TestFixture]
    public class TestTimeSeries : GenericTimeSeriesTests
    {
        /// <summary>
        /// Tolerance used for all floating-point equality checks on aggregated and converted
        /// values.
        /// </summary>
        private const double TEN_POWER_MINUS_TWELVE = 0.000000000001;

        [SetUp]
        override protected void SetUp() 
        {
            // Fresh series are created per test so values written by one test, such as a ramp,
            // never reach the next.
            ts1 = new TimeSeries();
            ts2 = new TimeSeries();

            // init1990 also asserts 365 items, so a broken daily init fails here in setup before
            // any test body runs.
            init1990(ts1);
            init1990(ts2);
        }

        [TearDown]
        override protected void TearDown() 
        {
            ts1 = null;
            ts2 = null;
        }

        /// <summary>
        /// Builds 4 * 5 + 1 = 21 items of the given step and aggregates them in groups of 4. The
        /// count assert expects the single leftover item not to form a group, giving 5 results.
        /// Returns the aggregated series, though the callers here only rely on the asserts inside.
        /// </summary>
        private TimeSeries basicTestAggregate(TimeStep initialTimeStep)
        {
            int groupSize = 4;
            int groupCount = 5;
            TimeSeries ts = new TimeSeries(2000, initialTimeStep, groupCount * groupSize + 1);
            // After ramping, the items hold 0 to 20, so the first group is 0 + 1 + 2 + 3.
            ramp(ts);
            TimeSeries aggregated = ts.aggregate(groupSize);
            Assert.AreEqual(groupCount, aggregated.count(), "Unexpected length for aggregation of " + ts.timeStep.Name + " time series");
            // Integer arithmetic is exact here because n(n - 1) is always even: with groupSize 4
            // this is 4 * 3 / 2 = 6, the sum of the first group.
            Assert.AreEqual((double)(groupSize * (groupSize - 1) / 2), aggregated[0], TEN_POWER_MINUS_TWELVE, "Unexpected aggregated value ");
            return aggregated;
        }

        /// <summary>
        /// Creates a series covering start to end inclusive at step t and fills it with index
        /// values via the Data overload below.
        /// </summary>
        protected TimeSeries ramp(DateTime start, DateTime end, TimeStep t)
        {
            TimeSeries ts = new TimeSeries();
            ts.init(start, end, t);
            ramp(ts);
            return ts;
        }

        /// <summary>
        /// Expects a monthly series built from a daily 1990–1995 series of ones, so each month's
        /// value is its number of days. 72 is 6 years times 12 months.
        /// </summary>
        public void checkMonthly90_95(TimeSeries monthly)
        {
            Assert.IsNotNull(monthly, "Have a time series");
            Assert.AreEqual(72, monthly.count(), "Has 72 entries (72 months)");

            double[] daysInMonth = { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
            // Year offsets from 1990 that are not leap years; offset 2 (1992) is skipped and
            // checked separately below.
            int[] nonLeapYears = { 0, 1, 3, 4, 5 };
            for (int y = 0; y < nonLeapYears.Length; y++)
            {
                int year = 1990 + nonLeapYears[y];
                for (int m = 0; m < daysInMonth.Length; m++)
                {
                    // The monthly index of month m in the year at offset k is m + 12 * k, for
                    // example March 1994 is 2 + 12 * 4 = 50.
                    Assert.AreEqual(daysInMonth[m], monthly[m + 12 * nonLeapYears[y]], TEN_POWER_MINUS_TWELVE,
                                    "Month " + m + " in " + year + " has " + daysInMonth[m] + " days");
                }
            }

            // 1992 is a leap year, so February has 29 days; its months start at index 24 = 2 * 12.
            daysInMonth[1] = 29;
            for (int m = 0; m < daysInMonth.Length; m++)
            {
                Assert.AreEqual(daysInMonth[m], monthly[m + 24], TEN_POWER_MINUS_TWELVE,
                                "Month " + m + " in 1992 has " + daysInMonth[m] + " days");
            }
        }

        /// <summary>
        /// Both end dates are inclusive, so a non-leap year gives 365 daily items.
        /// </summary>
        protected void init1990(TimeSeries ts)
        {
            ts.init(new DateTime(1990, 1, 1), new DateTime(1990, 12, 31), TimeStep.Daily);
            Assert.AreEqual(365, ts.count(), "count == 365");
        }

        /// <summary>
        /// 2191 = 5 * 365 + 366, with 1992 as the only leap year in the range.
        /// </summary>
        protected void init1990_95(TimeSeries ts)
        {
            ts.init(new DateTime(1990, 1, 1), new DateTime(1995, 12, 31), TimeStep.Daily);
            Assert.AreEqual(2191, ts.count(), "count == 2191");
        }

        /// <summary>
        /// Sets item i to the value i over all of itemCount(), so a range of items from a to b sums
        /// to the sum of the integers a to b.
        /// </summary>
        protected void ramp(Data d)
        {
            for (int i = 0; i < d.itemCount(); i++)
            {
                d[i] = i;
            }
        }

        [Test]
        public void testAddressingLeapYear()
        {
         
            // Replaces the SetUp series with a leap-year series so that the index arithmetic
            // around 29 February can be checked.
            ts1 = new TimeSeries();
            ts1.init(new DateTime(1992, 1, 1), new DateTime(1992, 12, 31), 
                     TimeStep.Daily);
            Assert.AreEqual(TimeStep.Daily, ts1.timeStep, "Time step");
            // 1992 is a leap year, so 1 January to 31 December inclusive is 366 days.
            Assert.AreEqual(366, ts1.count(), "count == 366");
            Assert.AreEqual(0, ts1.itemForTime(new DateTime(1992, 1, 1)), "Find index Address for Jan 1");
            Assert.AreEqual(new DateTime(1992, 1, 1), ts1.timeForItem(0), "Find time for item 0");

            // The last day of a 366-day year has index 365.
            Assert.AreEqual(365, ts1.itemForTime(new DateTime(1992, 12, 31)), "Find index Address for Dec 31");
            Assert.AreEqual(new DateTime(1992, 12, 31), ts1.timeForItem(365), "Find time for item 365");

            // 28 February is day 31 + 28 = 59 of the year, which is index 58 with zero-based
            // counting.
            Assert.AreEqual(58, ts1.itemForTime(new DateTime(1992, 2, 28)), "Find index Address for Feb 28");
            Assert.AreEqual(new DateTime(1992, 2, 28), ts1.timeForItem(58), "Find time for item 58");

            // 29 February must take its own index, 59, and 1 March must move up to 60.
            Assert.AreEqual(59, ts1.itemForTime(new DateTime(1992, 2, 29)), "Find index Address for Feb 29");
            Assert.AreEqual(new DateTime(1992, 2, 29), ts1.timeForItem(59), "Find time for item 59");

            Assert.AreEqual(60, ts1.itemForTime(new DateTime(1992, 3, 1)), "Find index Address for Mar 1");
            Assert.AreEqual(new DateTime(1992, 3, 1), ts1.timeForItem(60), "Find time for item 60");
        }

        [Test]
        public void testAggregatedValues()
        {
            // 500 hourly items, all 1 except the two below. Groups of 9 cover items 0–8, 9–17,
            // 18–26, 27–35 and 36–44.
            TimeSeries ts = new TimeSeries(2000, TimeStep.Hourly, 500);
            ts.uniform(1.0);
            ts.NullValue = -12345.0;
            // Item 18 is the first item of group 2, so that group contains a missing value.
            ts[18] = ts.NullValue;
            // Item 36 is the first item of group 4, which therefore sums to 8 * 1 + 2 = 10, while
            // group 3 sums to 9 * 1 = 9.
            ts[36] = 2.0;
            TimeSeries aggregated = ts.aggregate(9);
            Assert.AreEqual(ts.NullValue, aggregated.NullValue, TEN_POWER_MINUS_TWELVE, "The null value of the time series should be kept through aggregation");
            // One missing item is enough to make the whole aggregated value the null value,
            // instead of a sum of the remaining eight.
            Assert.AreEqual(aggregated.NullValue, aggregated[2], TEN_POWER_MINUS_TWELVE, "Aggregation of values including one or more missing values should lead to a missing value");
            Assert.AreEqual(9, aggregated[3], TEN_POWER_MINUS_TWELVE, "Incorrect aggregation for group 3");
            Assert.AreEqual(10, aggregated[4], TEN_POWER_MINUS_TWELVE, "Incorrect aggregation for group 4");
        }

        [Test]
        public void testAggregatedTimeSteps()
        {
            // Each aggregated item should span 5 source steps. Hours 0 to 4 map to item 0, hour 5
            // to item 1, and hour 10 to item 2.
            DateTime start = new DateTime(2000, 1, 1, 0, 0, 0, 0);
            TimeSeries ts = new TimeSeries(start, TimeStep.Hourly, 500);
            ts.uniform(1);
            int numToAggregate = 5;
            ts = ts.aggregate(numToAggregate);
            AssertCorrectItemForTime(ts, start, 0);
            AssertCorrectItemForTime(ts, start.AddHours(3), 0);
            AssertCorrectItemForTime(ts, start.AddHours(numToAggregate - 1), 0);
            AssertCorrectItemForTime(ts, start.AddHours(numToAggregate), 1);
            AssertCorrectItemForTime(ts, start.AddHours(10), 2);

            // The monthly series is not filled because only the mapping from dates to items is
            // checked. Month offsets follow the same grouping as the hours above.
            ts = new TimeSeries(start, TimeStep.Monthly, 500);
            ts = ts.aggregate(numToAggregate);
            AssertCorrectItemForTime(ts, start, 0);
            AssertCorrectItemForTime(ts, start.AddMonths(3), 0);
            AssertCorrectItemForTime(ts, start.AddMonths(numToAggregate - 1), 0);
            AssertCorrectItemForTime(ts, start.AddMonths(numToAggregate), 1);
            AssertCorrectItemForTime(ts, start.AddMonths(10), 2);
        }

        /// <summary>
        /// Fails with the date in the message when itemForTime does not return the expected index
        /// for dt.
        /// </summary>
        private void AssertCorrectItemForTime(TimeSeries ts, DateTime dt, int expectedItemIndex)
        {
            Assert.AreEqual(expectedItemIndex, ts.itemForTime(dt), "Incorrect itemForTime for DateTime " + dt);
        }

        [Test]
        public void testAggregationFromAnnual()
        {
            basicTestAggregate(TimeStep.Annual);
        }

        [Test]
        public void testAggregationFromDaily()
        {
            basicTestAggregate(TimeStep.Daily);
        }

        [Test]
        public void testAggregationFromHourly()
        {
            basicTestAggregate(TimeStep.Hourly);
            // 49 hourly items hold two full 24-hour groups plus one leftover hour.
            TimeSeries ts = new TimeSeries(2000, TimeStep.Hourly, 49);
            TimeSeries aggregated = ts.aggregate(24);
            // The aggregated step is expected to become the predefined TimeStep.Daily, not merely
            // an equivalent 24-hour step.
            Assert.AreEqual(TimeStep.Daily, aggregated.timeStep, "Aggregation of an hourly timeSeries by 24 hours should be recognised as a daily time step");
        }

        [Test]
        public void testAggregationFromMonthly()
        {
            basicTestAggregate(TimeStep.Monthly);
        }

        [Test]
        public void testAggregationSeasonalTimeSeries()
        {
            DateTime start = new DateTime(2000, 1, 1);
            // Irregular season boundaries at month offsets 0, 2, 5, 7 and 16 from the start.
            DateTime[] times = new DateTime[] { start, start.AddMonths(2), start.AddMonths(5), start.AddMonths(7), start.AddMonths(16) };
            TimeStep seasonalTimeStep = new SeasonalTimeStep(times, 2);
            bool exceptionEncountered = false;

            // Only NotSupportedException sets the flag. Any other exception, including a failed
            // assert inside basicTestAggregate, is swallowed by the bare catch and leaves the flag
            // false, so the test then fails at the final assert.
            try
            {
                basicTestAggregate(seasonalTimeStep);
            }
            catch (NotSupportedException)
            {
                exceptionEncountered = true;
            }
            catch {}

            Assert.IsTrue(exceptionEncountered, "NotSupportedException should be thrown for aggregation of seasonal time step");
        }

        [Test]
        public void testCreate()
        {
            // The count-only constructor is expected to default to a daily step starting 1 January
            // 1900. 1900 is not a leap year, so 365 items end exactly on 31 December.
            ts1 = new TimeSeries(365);
            Assert.AreEqual(TimeStep.Daily, ts1.timeStep, "TS: Time Step = 1 day");
            Assert.AreEqual(new DateTime(1900, 1, 1), ts1.Start, "TS: Starts at jan 1,1900");
            Assert.AreEqual(new DateTime(1900, 12, 31), ts1.End, "TS: Ends on Dec 31, 1900");
            Assert.AreEqual(TimeStep.Daily, ts1.timeStep, "TS: Time Step = 1 day");

            ts2 = new TimeSeries();
            // 1904 is a leap year, so the same calendar span gives 366 daily items.
            ts2.init(new DateTime(1904, 1, 1), new DateTime(1904, 12, 31), TimeStep.Daily);
            Assert.AreEqual(366, ts2.count(), "TS2: Count == 366");
            Assert.AreEqual(TimeStep.Daily, ts2.timeStep, "TS2: Time Step = 1 day");
            Assert.AreEqual(new DateTime(1904, 1, 1), ts2.Start, "TS2: Starts at jan 1,1904");
            Assert.AreEqual(new DateTime(1904, 12, 31), ts2.End, "TS2: Ends on Dec 31, 1904");
        }

        [Test]
        public void testCreateAnnualStartEndTimeStep()
        {
            // With an annual step both end points are inclusive, so 1900 to 1999 gives 100 items,
            // each stamped 1 January.
            ts1.init(new DateTime(1900, 1, 1), new DateTime(1999, 1, 1), 
                     TimeStep.Annual);
            Assert.AreEqual(100, ts1.count(), "ts1 has 100 entries");

            for (int i = 0; i < 100; i++)
            {
                int year = 1900+i;
                DateTime time = ts1.timeForItem(i);
                Assert.AreEqual(year, time.Year, "Year is "+year+" (Date="+time.ToShortDateString()+")");
                Assert.AreEqual(1, time.Month, "Month is january (Date=" +time.ToShortDateString()+ ")");
                Assert.AreEqual(1, time.Day, "first day of month Date="+time.ToShortDateString()+")");
                // Checks that itemForTime is the inverse of timeForItem for every item.
                Assert.AreEqual(i, ts1.itemForTime(time), "itemForTime reciprocates for "+time.ToShortDateString());
            }
        }

        [Test]
        public void testCreateMonthlyStartEndTimeStep()
        {
            // Ten years of monthly items from January 1900 to December 1909 inclusive give 120
            // items.
            ts1.init(new DateTime(1900, 1, 1), new DateTime(1909, 12, 1), 
                     TimeStep.Monthly);
            Assert.AreEqual(120, ts1.count(), "ts1 has 100 entries");

            for (int i = 0; i < 120; i++)
            {
                // Integer division and remainder split the index into year and month, for example
                // i = 13 gives 1901 and month 2.
                int year = 1900+i/12;
                int month = i%12+1;
                DateTime time = ts1.timeForItem(i);
                Assert.AreEqual(year, time.Year, "Year is " + year + " (Date=" + time.ToShortDateString() + ")");
                Assert.AreEqual(month, time.Month, "(Year " + year + ") Month is " + month + " (Date=" + time.ToShortDateString() + ")");
                Assert.AreEqual(1, time.Day, "first day of month (Date=" + time.ToShortDateString() + ")");
                Assert.AreEqual(i, ts1.itemForTime(time), "itemForTime reciprocates for " + time.ToShortDateString());
            }
        }


        [Test]
        public void TestFastIndexAccess()
        {
            // The helper is expected to return a daily series of 100 items, which the next assert
            // confirms.
            var timeSeries = DataGenerationHelper.getRandomisedTimeSeries(100);
            Assert.AreEqual(timeSeries.timeStep, TimeStep.Daily); // Create a test series to index a daily time series

            // A direct cast, so the test throws InvalidCastException if TimeSeries does not
            // implement the provider interface.
            ITimeSeriesFastIndexerProvider fastIndexerProvider = (ITimeSeriesFastIndexerProvider)timeSeries;
            Assert.IsTrue(fastIndexerProvider.ProvidesFastIndexer); // Just to make sure the fast indexer provider thing works properly for time series

            ITimeSeriesFastIndexer fastIndexer = fastIndexerProvider.GetFastIndexer();

            int offset = 5;
            // Anchors the fast indexer 5 days after the series start, so fastIndexer[i] should
            // equal timeSeries[i + 5].
            fastIndexer.InitialiseOffset(timeSeries.StartDate.AddDays(offset), TimeStep.Daily);
            int i;
            // The loop stops at Count - offset so that i + offset never runs past the last item of
            // the series.
            for (i = 0; i < timeSeries.Count - offset; i++)
            {
                // Make sure we're getting the "right" values
                Assert.AreEqual(fastIndexer[i], timeSeries[i + offset]);
            }
        }



        [Test]
        public void testOffsetPaddedBackward()
        {
            TimeSeries shadeSt = new TimeSeries();
            DateTime initialStart = new DateTime(1989, 1, 1);
            DateTime initialEnd = new DateTime(1991, 12, 31);

            // The new start is 336 days earlier than 1 January 1989, because 1988 is a leap year
            // and 366 - 30 = 336. The offset is therefore negative.
            DateTime newStart = new DateTime(1988, 1, 31);
            TimeSpan offset = newStart - initialStart;

            shadeSt.init(initialStart, initialEnd, TimeStep.Daily);
            ramp(shadeSt);

            // offsetPadded is expected to keep the original Start and End and to read each value
            // from the date moved by the offset. Dates that land outside the original data get 0.
            TimeSeries shiftedST = shadeSt.offsetPadded(newStart);
            // Item 0 reads from 31 January 1988, which is before the data, so it gets 0.
            Assert.AreEqual(0, shiftedST[0], "The first entry of the new timeseries should be outside the range of availabe data in the new series it should therefore default to zero");
            // Subtracting the negative offset moves 336 days later; that date in the shifted
            // series holds the original start value, which is 0 from the ramp.
            Assert.AreEqual(shadeSt[initialStart], shiftedST[initialStart.Add(offset.Negate())], "Because the timeseries has been shifted forward in time expect the original start value to now be shifted to a future date in the new timeseries");

            Assert.AreEqual(initialStart, shiftedST.Start, "The start date of the new timeseries is expected to be the same as the orignal start date");
            Assert.AreEqual(initialEnd, shiftedST.End, "The end date of the new timeseries is expected to be the same as the orignal end date");

            // The shifted end reads from 336 days before the original end, which is still inside
            // the data.
            Assert.AreEqual(shadeSt[initialEnd.Add(offset)], shiftedST[initialEnd], "Because the end date now represents a date prior to the end date of the original the value should be equal to that prior date in the original timeseries");
        }

        [Test]
        public void testOffsetPaddedForward()
        {
            TimeSeries shadeSt = new TimeSeries();
            DateTime initialStart = new DateTime(1989, 1, 1);
            DateTime initialEnd = new DateTime(1991, 12, 31);

            // A positive offset of one day shifts the values the other way.
            DateTime newStart = new DateTime(1989, 1, 2);
            TimeSpan offset = newStart - initialStart;

            shadeSt.init(initialStart, initialEnd, TimeStep.Daily);
            ramp(shadeSt);

            TimeSeries shiftedST = shadeSt.offsetPadded(newStart);
            // Item 0 should hold the original 2 January 1989 value, which is 1 from the ramp.
            Assert.AreEqual(shadeSt[initialStart+offset], shiftedST[0], "The first entry of the new timeseries should be that value on the date from the original that corresponds to the specified new start date, "+newStart);

            Assert.AreEqual(initialStart, shiftedST.Start, "The start date of the new timeseries is expected to be the same as the orignal start date");
            Assert.AreEqual(initialEnd, shiftedST.End, "The end date of the new timeseries is expected to be the same as the orignal end date");

            // The shifted end would read one day past the original end, so it gets 0.
            Assert.AreEqual(0, shiftedST[initialEnd], "Because the end date now represents a date past the end date of the original there is no data available to copy from the original, a default value of 0 should be used");
            Assert.AreEqual(shadeSt[initialEnd], shiftedST[initialEnd.Add(offset.Negate())], "Expect the value at the old end date value to have been shifted back by the offset amount");
        }

        [Test]
        public void testLinearInterpNoDataValuesLeavesTrailingNulls()
        {
            // Items 1, 2, 5 and 6 become null below; the zeros in the array are overwritten.
            TimeSeries ts = new TimeSeries(new DateTime(2000, 1, 1), TimeStep.Daily, new double[] { 2, 0, 0, 8, 5, 0, 0 });
            ts[1] = ts[2] = ts[5] = ts[6] = ts.NullValue;
            ts.LinearInterpNoDataValues();
            // Items 1 and 2 lie between 2 and 8, three steps apart, so linear steps of 2 give 4
            // and 6. Items 5 and 6 have no valid value after them and stay null.
            Assert.AreEqual(new double[] { 2, 4, 6, 8, 5, ts.NullValue, ts.NullValue }, ts.ToArray());
        }

        [Test]
        public void testOverlapDetermination()
        {
            ts1 = new TimeSeries();
            ts1.init(new DateTime(2000, 1, 1), new DateTime(2003, 3, 3),
                     TimeStep.Daily);
            ts2 = new TimeSeries();
            ts2.init(new DateTime(2002, 2, 1), new DateTime(2005, 3, 3),
                     TimeStep.Daily);

            DateTime start;
            DateTime end;
            
            // The overlap is expected to run from the latest start to the earliest end of the
            // series given, here 1 February 2002 to 3 March 2003.
            TimeSeries.overlap(new TimeSeries[] { ts1, ts2 }, out start, out end);

            Assert.AreEqual(new DateTime(2002, 2, 1), start, "Wrong start date for largest time span overlap ");
            Assert.AreEqual(new DateTime(2003, 3, 3), end, "Wrong end date for largest time span overlap ");
        }

        [Test]
        public void testPad()
        {
            // Three non-leap years, 1989 to 1991, so 3 * 365 = 1095 days, with the 1990 SetUp
            // series in the middle.
            TimeSeries padded = new TimeSeries();
            padded.init(new DateTime(1989, 1, 1), new DateTime(1991, 12, 31), 
                        TimeStep.Daily);
            
            ramp(ts1);

            // pad is expected to widen ts1 in place to the range of padded. The original values
            // keep their dates, and the new items get -9999.0.
            ts1.pad(padded);

            Assert.AreEqual(new DateTime(1989, 1, 1), ts1.Start, "Start = 1 Jan 1989");
            Assert.AreEqual(new DateTime(1991, 12, 31), ts1.End, "End = 31 Dec 1991");
            Assert.AreEqual(1095, ts1.count(), "Count = 1095");

            for (int i = 0; i < 365; i++)
            {
                Assert.AreEqual(-9999.0, ts1[i], 0.00000000000001, "First year null");
            }

            // The 1990 ramp values 0 to 364 now sit at indices 365 to 729, so item i holds i -
            // 365.
            for (int i = 365; i < 730; i++)
            {
                Assert.AreEqual(i-365, ts1[i], 0.00000000000001, "Second year ramp");
            }

            for (int i = 730; i < 1095; i++)
            {
                Assert.AreEqual(-9999.0, ts1[i], 0.00000000000001, "Third year null");
            }
        }

        [Test]
        public void testToAnnual()
        {
            init1990_95(ts1);
            ts1.uniform(1.0);
            // With every daily value 1, each annual total equals the number of days in that year.
            TimeSeries annual = ts1.toAnnual();
            Assert.AreEqual(TimeStep.Annual, annual.timeStep, "Annual time step");
            Assert.IsNotNull(annual, "Have a time series");
            Assert.AreEqual(6, annual.count(), "Has six entries (six years)");

            // Index 2 is 1992, the only leap year between 1990 and 1995.
            double[] expectedDays = { 365, 365, 366, 365, 365, 365 };
            for (int i = 0; i < expectedDays.Length; i++)
            {
                int year = 1990 + i;
                Assert.AreEqual(expectedDays[i], annual[i], TEN_POWER_MINUS_TWELVE,
                                year + " has " + expectedDays[i] + " days");
            }

            Assert.AreEqual(366.0, annual[2], TEN_POWER_MINUS_TWELVE, "1992 has 366 days");
            Assert.AreEqual(365, annual[0], TEN_POWER_MINUS_TWELVE, "1990 has 365 days");
        }

        /// <summary>
        /// Returns the expected annual total for a year when the source series holds ones. It lets
        /// assertAnnualTimeSeries check daily, hourly and monthly sources with one routine.
        /// </summary>
        delegate double AnnualAggregatedValue(int year);

        [Test]
        public void testToAnnualIncompleteData()
        {
            DateTime start = new DateTime(1990, 1, 1);
            DateTime end = new DateTime(2001, 12, 1);

            TimeSeries timeSeries;
            // Monthly items from January 1990 to December 2001 cover 12 complete years.
            TimeSeries shade = ramp(start, end, TimeStep.Monthly);
            timeSeries = shade.toAnnual();
            Assert.AreEqual(12, timeSeries.count(), "Incorrect number of annual entries from complete monthly time-series");

            DateTime nullDate = new DateTime(1991, 7, 1);
            DateTime testDate = new DateTime(1991, 1, 1);

            Assert.AreNotEqual(timeSeries.NullValue,timeSeries[testDate],"Unexpected null value in time-series");
            // A single missing month in 1991 is expected to make the whole 1991 annual value null.
            shade[nullDate] = shade.NullValue;
            timeSeries = shade.toAnnual();
            Assert.AreEqual(timeSeries.NullValue, timeSeries[testDate], "Annual value should be the time-series NullValue");

            start = new DateTime(1998, 1, 31);
            end = new DateTime(2001, 10, 31);
            // The daily data start on 31 January 1998 and end on 31 October 2001, so only 1999 and
            // 2000 are complete years. Annual items are stamped 1 January, so End is 1 January
            // 2000.
            shade = ramp(start, end, TimeStep.Daily);
            timeSeries = shade.toAnnual();
            Assert.AreEqual(2, timeSeries.count(), "Incorrect number of annual entries from incomplete monthly time-series");
            Assert.AreEqual(new DateTime(1999, 1, 1), timeSeries.Start, "Incorrect start date for annual TS");
            Assert.AreEqual(new DateTime(2000, 1, 1), timeSeries.End, "Incorrect end date for annual TS");

            start = new DateTime(1999, 1, 1);
            // Six-hourly steps on the last day fall at 00, 06, 12 and 18, so ending at 18:00 makes
            // 2002 complete and gives 4 years.
            end = new DateTime(2002, 12, 31, 18, 0, 0, 0);
            shade = ramp(start, end, TimeStep.SixHourly);
            timeSeries = shade.toAnnual();
            Assert.AreEqual(4, timeSeries.count(), "Incorrect number of annual entries from complete sub-daily time-series");

            nullDate = new DateTime(2000, 7, 1, 12, 0, 0, 0);
            testDate = new DateTime(2000, 1, 1);

            Assert.AreNotEqual(timeSeries.NullValue, timeSeries[testDate], "Unexpected null value in time-series");
            // One missing six-hourly value in July 2000 is expected to make the whole 2000 annual
            // value null.
            shade[nullDate] = shade.NullValue;
            timeSeries = shade.toAnnual();
            Assert.AreEqual(timeSeries.NullValue, timeSeries[testDate], "Annual value should be the time-series NullValue");

            start = new DateTime(1999, 1, 1);
            end = new DateTime(2001, 12, 31);
            // Ending at midnight on 31 December 2001 leaves out that day's 06, 12 and 18 steps, so
            // 2001 is incomplete and only 1999 and 2000 remain.
            shade = ramp(start, end, TimeStep.SixHourly);
            timeSeries = shade.toAnnual();
            Assert.AreEqual(2, timeSeries.count(), "Incorrect number of annual entries from incomplete sub-daily time-series");
        }

        [Test]
        public void testToAnnualTrailingMonths()
        {
           TimeSeries ts;
            
            // Each case checks that toAnnual keeps only calendar years fully covered by the source
            // steps. Here 1999 starts in November and 2001 ends in March, so only 2000 is left.
            ts=createToAnnual(new DateTime(1999, 11, 21),new DateTime(2001, 3, 21),TimeStep.Daily);
            assertAnnualTimeSeries(ts, 2000, 2000, getDaysInYear);

            ts=createToAnnual(new DateTime(1999, 11,30),new DateTime(2001, 3, 21),TimeStep.Daily);
            assertAnnualTimeSeries(ts,2000,2000, getDaysInYear);

            // Starting on 2 January leaves out 1 January, so 1999 is incomplete even though almost
            // all of it is present.
            ts=createToAnnual(new DateTime(1999, 1, 2),new DateTime(2001, 3, 21),TimeStep.Daily);
            assertAnnualTimeSeries(ts,2000,2000, getDaysInYear);

            // Ending on 1 January 2001 covers only one day of 2001, so 2000 is still the last
            // year.
            ts=createToAnnual(new DateTime(1999, 1, 2),new DateTime(2001, 1, 1),TimeStep.Daily);
            assertAnnualTimeSeries(ts,2000,2000, getDaysInYear);

            ts=createToAnnual(new DateTime(1999, 1, 2),new DateTime(2001, 3, 31),TimeStep.Daily);
            assertAnnualTimeSeries(ts,2000,2000, getDaysInYear);

            ts=createToAnnual(new DateTime(1999, 1, 2),new DateTime(2001, 12, 1),TimeStep.Daily);
            assertAnnualTimeSeries(ts,2000,2000, getDaysInYear);

            // Daily data ending on 1 December 2010 leave out the rest of December, so 2010 is
            // dropped and the years run from 2000 to 2009.
            ts=createToAnnual(new DateTime(1999, 1, 2),new DateTime(2010, 12, 1),TimeStep.Daily);
            assertAnnualTimeSeries(ts,2000,2009, getDaysInYear);

            ts=createToAnnual(new DateTime(1999, 1, 1),new DateTime(2010, 12, 1),TimeStep.Daily);
            assertAnnualTimeSeries(ts,1999,2009, getDaysInYear);

            ts=createToAnnual(new DateTime(1999, 1, 1),new DateTime(2010, 12, 1),TimeStep.Hourly);
            assertAnnualTimeSeries(ts,1999,2009, getHoursInYear);

            // The last hourly step of a year is 23:00 on 31 December, so ending there completes
            // 2001.
            ts=createToAnnual(new DateTime(1999, 1, 1), new DateTime(2001, 12, 31, 23,0,0), TimeStep.Hourly);
            assertAnnualTimeSeries(ts,1999,2001, getHoursInYear);

            // Ending one hour earlier leaves 2001 one step short, so it is dropped.
            ts=createToAnnual(new DateTime(1999, 1, 1), new DateTime(2001, 12, 31, 22,0,0), TimeStep.Hourly);
            assertAnnualTimeSeries(ts,1999,2000, getHoursInYear);

            // For a monthly step, the item stamped 1 December stands for all of December, so 2010
            // counts as complete.
            ts=createToAnnual(new DateTime(1999, 1, 1), new DateTime(2010, 12, 1), TimeStep.Monthly);
            assertAnnualTimeSeries(ts,1999,2010, getMonthsInYear);

            // Ending at November or at 31 October leaves December 2010 out, so the last year is
            // 2009.
            ts=createToAnnual(new DateTime(1999, 1, 1), new DateTime(2010, 11, 1), TimeStep.Monthly);
            assertAnnualTimeSeries(ts,1999,2009, getMonthsInYear);

            ts=createToAnnual(new DateTime(1999, 1, 1), new DateTime(2010, 10,31), TimeStep.Monthly);
            assertAnnualTimeSeries(ts,1999,2009, getMonthsInYear);
        }

        /// <summary>
        /// With every value 1, each annual value counts the source steps in that year, which is
        /// what the getters below predict.
        /// </summary>
        private static TimeSeries createToAnnual(DateTime startdate, DateTime enddate, TimeStep timeStep) {
            var timeSeries = new TimeSeries(startdate, enddate, timeStep);
            timeSeries.uniform(1.0d);
            return timeSeries.toAnnual();
        }

        private double getMonthsInYear(int year) {
            return 12.0d;
        }

        private double getHoursInYear(int year) {
            // For example 2000 is a leap year, so 366 * 24 = 8784 hours.
            return getDaysInYear(year)*24.0d;
        }

        private double getDaysInYear(int year) {
            return DateTime.IsLeapYear(year) ? 366 : 365;
        }

        /// <summary>
        /// Checks the step, the number of years from expectedFirstYear to expectedLastYear
        /// inclusive, and each year's value. Each value is read by its 1 January date, so a wrong
        /// start date shows up as a value mismatch.
        /// </summary>
        private static void assertAnnualTimeSeries(TimeSeries annual, int expectedFirstYear, int expectedLastYear, AnnualAggregatedValue annualValueProvider)
        {
            Assert.AreEqual(TimeStep.Annual, annual.timeStep, "Annual time step");
            Assert.IsNotNull(annual, "Have a time series");
            Assert.AreEqual(expectedLastYear - expectedFirstYear + 1, annual.count(), "Has expected number of entries");

            for (int year = expectedFirstYear; year <= expectedLastYear; year++)
            {
                var date = new DateTime(year, 1, 1);
                double days = annualValueProvider(year);
                Assert.AreEqual(days, annual[date], TEN_POWER_MINUS_TWELVE,"Unexpected annual value for year "+year);
            }
        }

        [Test]
        public void testToMonthly_1990_95()
        {
            init1990_95(ts1);
            ts1.uniform(1.0);
            // Ones over 1990–1995 make each monthly value the number of days in its month, which
            // checkMonthly90_95 verifies.
            checkMonthly90_95(ts1.toMonthly());
        }

        [Test]
        public void testToMonthlyOneFullMonth()
        {
            TimeSeries monthly = ramp(new DateTime(2000, 3, 1), new DateTime(2000, 3, 31), TimeStep.Daily).toMonthly();
            Assert.AreEqual(1, monthly.count(), "Incorrect number of monthly entries");
            Assert.AreEqual(new DateTime(2000, 3, 1), monthly.Start, "Incorrect start date for monthly TS");
            // A daily ramp over March 2000 holds 0 to 30, whose sum is 30 * 31 / 2 = 465.
            Assert.AreEqual(465.0, monthly[0], TEN_POWER_MINUS_TWELVE, "Sum of the ramp 0 to 30");
        }

        [Test]
        public void testToMonthlyIncompleteData()
        {
            // December 1999 and January 2001 are only partly covered, so only the 12 months of
            // 2000 are expected.
            DateTime start = new DateTime(1999, 12, 14);
            DateTime end = new DateTime(2001, 1, 14);

            TimeSeries timeSeries;
            TimeSeries shade = ramp( start, end, TimeStep.Daily);
            timeSeries=shade.toMonthly();
            Assert.AreEqual(12, timeSeries.count(), "Incorrect number of monthly entries");
            Assert.AreEqual(new DateTime(2000, 1, 1), timeSeries.Start, "Incorrect start date for monthly TS");
            Assert.AreEqual(new DateTime(2000, 12, 1), timeSeries.End, "Incorrect end date for monthly TS");

            DateTime nullDate = new DateTime(2000, 7, 11);
            DateTime testDate = new DateTime(2000, 7, 1);

            Assert.AreNotEqual(timeSeries.NullValue, timeSeries[testDate], "Unexpected null value in time-series");
            // One missing day, 11 July, is expected to make the whole July 2000 total null.
            shade[nullDate] = shade.NullValue;
            timeSeries = shade.toMonthly();
            Assert.AreEqual(timeSeries.NullValue, timeSeries[testDate], "Expected value to be the time-series NullValue");

            //Now test to show that a day will not be regarded as missing if one change in a sequence of days is missing
            shade = ramp(start, end, TimeStep.Daily);
            timeSeries = shade.toMonthly();
            nullDate = new DateTime(2000, 7, 1);
            testDate = new DateTime(2000, 7, 1);

            Assert.AreNotEqual(timeSeries.NullValue, timeSeries[testDate], "Unexpected null value in time-series");
            // The new null value differs from the value written on 1 July. 1 July gets -10099,
            // which is not the null value, so that day is not counted as missing.
            shade.NullValue = -9999;
            shade[nullDate] = shade.NullValue - 100;
            // 2 July gets 100 so that the block of days around 1 July stays valid. The July total
            // must then not be the null value.
            shade[nullDate.AddDays(1)] = 100;
            timeSeries = shade.toMonthly();
            Assert.AreNotEqual(timeSeries.NullValue, timeSeries[testDate], "Monthly value should not be the time-series NullValue");
        }
    }
}
