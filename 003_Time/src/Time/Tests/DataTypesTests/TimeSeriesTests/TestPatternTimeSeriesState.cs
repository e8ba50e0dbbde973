/*
 * Checks that PatternTimeSeriesState, built with a daily or a monthly TimeStep, behaves as one
 * repeating year whose slots are laid out on the leap year 1904. Each test first fills every slot
 * with its own index and confirms that the round trip timeForItem, then itemForTime, then item
 * gives that value back. The daily tests then pin which slot dates in leap and non-leap years land
 * in, and which 1904 date each slot stands for. All three tests end by writing and reading indices
 * past one year to show that dates one or two years apart share a slot. Each test builds its own
 * state object.
 */
using System;
using System.Linq;
using TIME.Tests.TestHelpers;
using NUnit.Framework;
using TIME.DataTypes.TimeSeriesImplementation;
using TIME.DataTypes;

namespace TIME.Tests.DataTypesTests.TimeSeriesTests
{
    public class TestPatternTimeSeriesState : TIMETestCase
    {
        #region Tests.

        [Test]
        public void testPatternTimeSeriesStateDaily()
        {
            // With a daily step the slot index counts days from 1 Jan of the pattern year, so 28
            // Feb is 58, 29 Feb is 59, 1 Mar is 60 and 31 Dec is 365.
            PatternTimeSeriesState state = new PatternTimeSeriesState(TimeStep.Daily);

            // Set the values over which it will iterate.
            for (int i = 0; i < state.count; i++)
            {
                // Storing i in slot i makes every value equal its index, so each later check can
                // compare an index with the value read back.
                state.setItem(i, i);
                DateTime time = state.timeForItem(i);
                // timeForItem turns the index into a date and itemForTime turns it back; reading
                // that slot must give i, so within one year the two mappings must undo each other.
                double item = state.item(state.itemForTime(time));
                Assert.AreEqual((double)i, item);
            }

            // Check for 1st Jan
            Assert.AreEqual(0, state.item(0), "Lookup");
            // These years mix leap (1892 is not here, but 1904 and 2000 are) and non-leap years; 1
            // Jan in all of them must resolve to slot 0, so the year plays no part in the result.
            Assert.AreEqual(0, state.itemForTime(new DateTime(1890, 1, 1)));
            Assert.AreEqual(0, state.itemForTime(new DateTime(1891, 1, 1)));
            Assert.AreEqual(0, state.itemForTime(new DateTime(1902, 1, 1)));
            Assert.AreEqual(0, state.itemForTime(new DateTime(1903, 1, 1)));
            Assert.AreEqual(0, state.itemForTime(new DateTime(1904, 1, 1)));
            Assert.AreEqual(0, state.itemForTime(new DateTime(1905, 1, 1)));
            Assert.AreEqual(0, state.itemForTime(new DateTime(1906, 1, 1)));
            Assert.AreEqual(0, state.itemForTime(new DateTime(2000, 1, 1)));

            // Check for 28th Feb
            Assert.AreEqual(58, state.item(58), "Lookup");
            // In non-leap years such as 1890 and 1891, 28 Feb must still be slot 58, the same slot
            // it has in the leap years 1904 and 2000.
            Assert.AreEqual(58, state.itemForTime(new DateTime(1890, 2, 28)), "1890");
            Assert.AreEqual(58, state.itemForTime(new DateTime(1891, 2, 28)), "1891");
            Assert.AreEqual(58, state.itemForTime(new DateTime(1902, 2, 28)), "1902");
            Assert.AreEqual(58, state.itemForTime(new DateTime(1903, 2, 28)), "1903");
            Assert.AreEqual(58, state.itemForTime(new DateTime(1904, 2, 28)), "1904");
            Assert.AreEqual(58, state.itemForTime(new DateTime(1905, 2, 28)), "1905");
            Assert.AreEqual(58, state.itemForTime(new DateTime(1906, 2, 28)), "1906");
            Assert.AreEqual(58, state.itemForTime(new DateTime(2000, 2, 28)), "2000");

            // Check for 29th Feb
            Assert.AreEqual(59, state.item(59), "Lookup");
            // Only leap years can form 29 Feb, so only they reach slot 59.
            Assert.AreEqual(59, state.itemForTime(new DateTime(1892, 2, 29)));
            Assert.AreEqual(59, state.itemForTime(new DateTime(1904, 2, 29)));
            Assert.AreEqual(59, state.itemForTime(new DateTime(2004, 2, 29)));

            // Check for 1st Mar
            Assert.AreEqual(60, state.item(60), "Lookup");
            // 1 Mar is slot 60 in every year, so in a non-leap year itemForTime goes from 58
            // straight to 60 and slot 59 is skipped, instead of later dates shifting down by one.
            Assert.AreEqual(60, state.itemForTime(new DateTime(1890, 3, 1)), "1890");
            Assert.AreEqual(60, state.itemForTime(new DateTime(1891, 3, 1)), "1891");
            Assert.AreEqual(60, state.itemForTime(new DateTime(1902, 3, 1)), "1902");
            Assert.AreEqual(60, state.itemForTime(new DateTime(1903, 3, 1)), "1903");
            Assert.AreEqual(60, state.itemForTime(new DateTime(1904, 3, 1)), "1904");
            Assert.AreEqual(60, state.itemForTime(new DateTime(1905, 3, 1)), "1905");
            Assert.AreEqual(60, state.itemForTime(new DateTime(1906, 3, 1)), "1906");
            Assert.AreEqual(60, state.itemForTime(new DateTime(2000, 3, 1)), "2000");
            
            // Check for 31st Dec
            Assert.AreEqual(365, state.item(365), "Lookup");
            // 31 Dec is 365 in leap years (1892, 1904, 2004) and non-leap years alike, which
            // follows from the same fixed 1904 layout.
            Assert.AreEqual(365, state.itemForTime(new DateTime(1892, 12, 31)));
            Assert.AreEqual(365, state.itemForTime(new DateTime(1904, 12, 31)));
            Assert.AreEqual(365, state.itemForTime(new DateTime(2004, 12, 31)));
            Assert.AreEqual(365, state.itemForTime(new DateTime(1891, 12, 31)));
            Assert.AreEqual(365, state.itemForTime(new DateTime(1902, 12, 31)));
            Assert.AreEqual(365, state.itemForTime(new DateTime(1903, 12, 31)));
            Assert.AreEqual(365, state.itemForTime(new DateTime(1905, 12, 31)));
            Assert.AreEqual(365, state.itemForTime(new DateTime(1906, 12, 31)));
        }

        [Test]
        public void testPatternTimeSeriesStateDailyNumeric()
        {
            // Same daily layout as the test above, here checked from the index side.
            PatternTimeSeriesState state = new PatternTimeSeriesState(TimeStep.Daily);

            // Set the values over which it will iterate.
            for (int i = 0; i < state.count; i++)
            {
                state.setItem(i, i);
                DateTime time = state.timeForItem(i);
                double item = state.item(state.itemForTime(time));
                Assert.AreEqual((double)i, item);
            }

            // Test item for time
            Assert.AreEqual(new DateTime(1904, 1, 1), state.timeForItem(0));
            // timeForItem returns 1 Jan 1904 plus k days for index k; for example 31 gives 1 Feb
            // because January has 31 days, and 59 gives 29 Feb because 1904 is a leap year.
            Assert.AreEqual(new DateTime(1904, 1, 2), state.timeForItem(1));
            Assert.AreEqual(new DateTime(1904, 1, 3), state.timeForItem(2));
            Assert.AreEqual(new DateTime(1904, 1, 4), state.timeForItem(3));
            Assert.AreEqual(new DateTime(1904, 1, 5), state.timeForItem(4));
            Assert.AreEqual(new DateTime(1904, 1, 6), state.timeForItem(5));
            Assert.AreEqual(new DateTime(1904, 1, 7), state.timeForItem(6));
            Assert.AreEqual(new DateTime(1904, 1, 8), state.timeForItem(7));
            Assert.AreEqual(new DateTime(1904, 1, 9), state.timeForItem(8));
            Assert.AreEqual(new DateTime(1904, 1, 10), state.timeForItem(9));
            Assert.AreEqual(new DateTime(1904, 1, 11), state.timeForItem(10));
            Assert.AreEqual(new DateTime(1904, 1, 12), state.timeForItem(11));
            Assert.AreEqual(new DateTime(1904, 1, 31), state.timeForItem(30));
            Assert.AreEqual(new DateTime(1904, 2, 1), state.timeForItem(31));
            Assert.AreEqual(new DateTime(1904, 2, 21), state.timeForItem(51));
            Assert.AreEqual(new DateTime(1904, 2, 22), state.timeForItem(52));
            Assert.AreEqual(new DateTime(1904, 2, 23), state.timeForItem(53));
            Assert.AreEqual(new DateTime(1904, 2, 24), state.timeForItem(54));
            Assert.AreEqual(new DateTime(1904, 2, 25), state.timeForItem(55));
            Assert.AreEqual(new DateTime(1904, 2, 26), state.timeForItem(56));
            Assert.AreEqual(new DateTime(1904, 2, 27), state.timeForItem(57));
            Assert.AreEqual(new DateTime(1904, 2, 28), state.timeForItem(58));
            Assert.AreEqual(new DateTime(1904, 2, 29), state.timeForItem(59));
            Assert.AreEqual(new DateTime(1904, 12, 31), state.timeForItem(365));

            // Set the value for a different year multiple years later and then check the value has not been effected.
            state.setItem(367, 367);
            // 367 is past the end of one pattern year; the test expects timeForItem to give a date
            // in a later year and expects setItem to have written the slot that date maps back to.
            DateTime time2 = state.timeForItem(367);
            double item2 = state.item(state.itemForTime(time2));
            Assert.AreEqual(367.0, item2, "Unexpected value for item: " + item2 + ", DateTime: " + time2);
            {
                // A date one calendar year earlier must resolve to the same slot, so the stored
                // 367 must be readable from there as well.
                double item2a = state.item(state.itemForTime(time2.AddYears(-1)));
                Assert.AreEqual(367.0, item2a, "Unexpected value for item: " + item2a + ", DateTime: " + time2);
            }

            // Set the values over which it will iterate + 1000.
            for (int i = 0; i < 1000; i++)
            {
                // Indices up to 999 span nearly three years; each write followed by the round-trip
                // read must still agree, so every write lands in the slot that the read resolves
                // to.
                state.setItem(i, i);
                DateTime time = state.timeForItem(i);
                double item = state.item(state.itemForTime(time));
                Assert.AreEqual((double)i, item, "Unexpected value for item: " + i + ", DateTime: " + time);
            }

            // Do the same but make sure the year is changed.
            for (int i = 0; i < 1000; i++)
            {
                state.setItem(i, i);
                DateTime time = state.timeForItem(i);
                // Subtracting 366 steps back one full pattern; the test expects item to treat
                // indices 366 apart as the same slot, including negative ones such as -366 when i
                // is 0.
                double item = state.item(state.itemForTime(time) - 366);
                Assert.AreEqual((double)i, item, "Unexpected value for item: " + i + ", DateTime: " + time);
            }

            // Do the same but make sure more than one year is changed.
            for (int i = 0; i < 1000; i++)
            {
                state.setItem(i, i);
                DateTime time = state.timeForItem(i);
                // Two pattern lengths back, for example -732 when i is 0, must still read the same
                // slot.
                double item = state.item(state.itemForTime(time) - 366 - 366);
                Assert.AreEqual((double)i, item, "Unexpected value for item: " + i + ", DateTime: " + time);
            }

        }

        [Test]
        public void testPatternTimeSeriesStateMonthly()
        {
            // With a monthly step index k stands for month k + 1 of the pattern year.
            PatternTimeSeriesState state = new PatternTimeSeriesState(TimeStep.Monthly);

            // Set the values over which it will iterate.
            for (int i = 0; i < state.count; i++)
            {
                state.setItem(i, i);
                DateTime time = state.timeForItem(i);
                double item = state.item(state.itemForTime(time));
                Assert.AreEqual((double)i, item);
            }

            // Test item for time
            Assert.AreEqual(new DateTime(1904, 1, 1), state.timeForItem(0));
            Assert.AreEqual(new DateTime(1904, 2, 1), state.timeForItem(1));
            Assert.AreEqual(new DateTime(1904, 3, 1), state.timeForItem(2));
            Assert.AreEqual(new DateTime(1904, 4, 1), state.timeForItem(3));
            Assert.AreEqual(new DateTime(1904, 5, 1), state.timeForItem(4));
            Assert.AreEqual(new DateTime(1904, 6, 1), state.timeForItem(5));
            Assert.AreEqual(new DateTime(1904, 7, 1), state.timeForItem(6));
            Assert.AreEqual(new DateTime(1904, 8, 1), state.timeForItem(7));
            Assert.AreEqual(new DateTime(1904, 9, 1), state.timeForItem(8));
            Assert.AreEqual(new DateTime(1904, 10, 1), state.timeForItem(9));
            Assert.AreEqual(new DateTime(1904, 11, 1), state.timeForItem(10));
            Assert.AreEqual(new DateTime(1904, 12, 1), state.timeForItem(11));

            // Set the value for a different year multiple years later and then check the value has not been effected.
            state.setItem(12, 12);
            DateTime time2 = state.timeForItem(12);
            double item2 = state.item(state.itemForTime(time2));
            Assert.AreEqual(12.0, item2, "Unexpected value for item: " + item2 + ", DateTime: " + time2);
            {
                // Shifting the date back one calendar year must still reach the same slot.
                double item2a = state.item(state.itemForTime(time2.AddYears(-1)));
                Assert.AreEqual(12.0, item2a, "Unexpected value for item: " + item2a + ", DateTime: " + time2);
            }

            // Set the values over which it will iterate + 1000.
            for (int i = 0; i < 1000; i++)
            {
                state.setItem(i, i);
                DateTime time = state.timeForItem(i);
                double item = state.item(state.itemForTime(time));
                Assert.AreEqual((double)i, item, "Unexpected value for item: " + i + ", DateTime: " + time);
            }

            // Do the same but make sure the year is changed.
            for (int i = 0; i < 1000; i++)
            {
                state.setItem(i, i);
                DateTime time = state.timeForItem(i);
                // Unlike the daily test, which offsets the index, this loop shifts the date
                // itself, so it checks that itemForTime ignores the year for monthly dates.
                double item = state.item(state.itemForTime(time.AddYears(-1)));
                Assert.AreEqual((double)i, item, "Unexpected value for item: " + i + ", DateTime: " + time);
            }

            // Do the same but make sure more than one year is changed.
            for (int i = 0; i < 1000; i++)
            {
                state.setItem(i, i);
                DateTime time = state.timeForItem(i);
                // Two years back must behave the same, since only the month decides the slot.
                double item = state.item(state.itemForTime(time.AddYears(-2)));
                Assert.AreEqual((double)i, item, "Unexpected value for item: " + i + ", DateTime: " + time);
            }

        }

        #endregion
    }
}
