/*
 * NUnit tests for the TimeTools date helpers: counting full years and months, mapping dates to day
 * indices and back, water-year boundaries, detecting a time step from date text, and summarising
 * the span of several time series, plus IsoDateTime.preferredFormat. The date fields such as
 * firstJan2000 are inherited from TemporalTestCase, and the tests use them by name only. Private
 * helpers wrap each call in an assertion with a message that names the dates involved. The
 * detection helpers turn three DateTime values into strings, in a given culture or format, before
 * they reach TimeTools.detectTimeStep. Tests marked ExpectedException pass only when an assertion
 * inside them fails.
 */
using System;
using System.Linq;
using NUnit.Framework;
using TIME.DataTypes;
using System.Globalization;

namespace TIME.Tests.DataTypesTests
{
    /// <summary>
    /// The fixture derives from TemporalTestCase, which supplies the named date fields and the
    /// SetUp/TearDown hooks that are overridden below.
    /// </summary>
    [TestFixture]
    public class TestTimeTools : TemporalTestCase
    {
        // non-standard US and Australian culture infos
        internal static readonly CultureInfo englishAustralia = new CultureInfo("en-AU");
        /// <summary>
        /// Both culture fields are static so that the instance array below can refer to them in its
        /// initializer.
        /// </summary>
        internal static readonly CultureInfo englishUSA = new CultureInfo("en-US");
        /// <summary>
        /// Candidate cultures that detectTimeStep may try when it parses date strings. The
        /// invariant culture is included so that ISO-style text can be read as well as the two
        /// regional formats.
        /// </summary>
        private CultureInfo[] _threeCultures = new CultureInfo[] { englishAustralia, englishUSA, CultureInfo.InvariantCulture };

        /// <summary>
        /// Per-test setup is left empty, and the override does not call the base implementation.
        /// </summary>
        [SetUp]
        protected override void SetUp()
        {

        }

        /// <summary>
        /// Per-test teardown is also empty and likewise does not call the base implementation.
        /// </summary>
        [TearDown]
        protected override void TearDown()
        {

        }

        /// <summary>
        /// Asserts the value of TimeTools.FullCalendarYears for the pair of dates. The message
        /// shows both dates in short form so that a failing case can be identified among several
        /// calls in one test.
        /// </summary>
        private void assertCalendarYears(DateTime start, DateTime end, int expected)
        {
            Assert.AreEqual(expected, TimeTools.FullCalendarYears(start, end), "Incorrect number of calendar years between " + start.ToShortDateString() + " and " + end.ToShortDateString());
        }
           
        /// <summary>
        /// Asserts the value of TimeTools.FullYears. The argument order is passed through
        /// unchanged, so reversed ranges can be tested as well.
        /// </summary>
        private void assertYears(DateTime start, DateTime end, int expected)
        {
            Assert.AreEqual(expected, TimeTools.FullYears(start, end), "Incorrect number of full years between " + start.ToShortDateString() + " and " +  end.ToShortDateString());
        }

        /// <summary>
        /// Asserts the value of TimeTools.NumberOfFullMonths between two dates, with a failure
        /// message that names both dates.
        /// </summary>
        private void assertMonths(DateTime start, DateTime end, int expected)
        {
            Assert.AreEqual(expected, TimeTools.NumberOfFullMonths(start, end), "Incorrect number of full months between " + start.ToShortDateString() + " and " + end.ToShortDateString());
        
        }

        /// <summary>
        /// Runs one expected time step through five detection scenarios: two regional cultures, one
        /// mismatch that must yield null, and ISO text checked against two culture lists. first,
        /// second and thirteenth are the first, second and thirteenth values of a series, so
        /// thirteenth lies twelve steps after first.
        /// </summary>
        private void dateTimeDetection(DateTime first, DateTime second, DateTime thirteenth, TimeStep timestep)
        {            
            string errMessage = timestep.Name + " time step ";

            // Lists that hold a single culture each. Limiting the candidates shows whether
            // detection depends on the culture that was used to write the text.
            CultureInfo[] auCultures = new CultureInfo[] { englishAustralia };
            CultureInfo[] usCultures = new CultureInfo[] { englishUSA };

            // Australian English
            TimeStep timeStep = dateTimeDetection(first, second, thirteenth, englishAustralia, _threeCultures);
            // The text is written with the en-AU default format and all three cultures are
            // offered, so en-AU itself can read it back.
            Assert.AreEqual(timestep, timeStep, errMessage + "for En-au format not detected");

            // US English
            timeStep = dateTimeDetection(first, second, thirteenth, englishUSA, _threeCultures);
            // The same check with en-US text. The en-AU and invariant candidates are still
            // offered, so detection has to find the matching culture among the three.
            Assert.AreEqual(timestep, timeStep, errMessage + "for En-US format not detected");

            // US English shouldn't pass with only Australian detection formats
            timeStep = dateTimeDetection(first, second, thirteenth, englishUSA, auCultures);
            // en-US text offered only to en-AU must not produce a step, and the assertion expects
            // null rather than a wrong step. For the daily case, the strings for the second and
            // thirteenth of January put 2 and 13 in the month position when read as day-first.
            Assert.AreEqual(null, timeStep, errMessage + "for En-US format should not be detected if only En-AU is used at parsing");

            // ISO format parsed in all cutures
            timeStep = dateTimeDetection(first, second, thirteenth, "yyyy-MM-ddTHH:mm:ss", _threeCultures);
            // ISO-like text, year first with a literal separator before the time, must be detected
            // whatever cultures are candidates.
            Assert.AreEqual(timestep, timeStep, errMessage + "for ISO format not detected");

            // even for the US, ISO format should be parsable
            timeStep = dateTimeDetection(first, second, thirteenth, "yyyy-MM-ddTHH:mm:ss", usCultures);
            // Even when en-US is the only candidate culture, the ISO-like strings must still
            // produce the expected step.
            Assert.AreEqual(timestep, timeStep, errMessage + "for ISO format not detected. Even US settings should be OK here!");
        }

        /// <summary>
        /// Formats the three dates with one custom format string and then runs detection over the
        /// given cultures. The detected culture is returned through the out parameter but is not
        /// checked.
        /// </summary>
        private TimeStep dateTimeDetection(DateTime firstDate, DateTime secondDate, DateTime thirteenthDate, string format, CultureInfo[] cultures)
        {
            string first = firstDate.ToString(format);
            string second = secondDate.ToString(format);
            string thirteenth = thirteenthDate.ToString(format);

            CultureInfo culture;
            return TimeTools.detectTimeStep(first, second, thirteenth, cultures, out culture);
        }

        /// <summary>
        /// Formats the three dates with DateTime.ToString(IFormatProvider), which uses that
        /// culture's default general date and time pattern. The strings therefore carry the day and
        /// month order of that culture.
        /// </summary>
        private TimeStep dateTimeDetection(DateTime firstDate, DateTime secondDate, DateTime thirteenthDate, CultureInfo cultureInfo, CultureInfo[] cultures)
        {
            string first = firstDate.ToString(cultureInfo);
            string second = secondDate.ToString(cultureInfo);
            string thirteenth = thirteenthDate.ToString(cultureInfo);

            CultureInfo culture;
            return TimeTools.detectTimeStep(first, second, thirteenth, cultures, out culture);            
        }

        /// <summary>
        /// Compares IsoDateTime.preferredFormat for a date and step with the expected format
        /// string.
        /// </summary>
        private void checkPreferredFormat(string expected, DateTime date, TimeStep tstep)
        {
            Assert.AreEqual(expected, IsoDateTime.preferredFormat(date, tstep), "Unexpected preferred format for date " + date + " and time step " + tstep.Name);
        }

        /// <summary>
        /// With equal values, either argument is a correct result, because DateTime equality
        /// compares values.
        /// </summary>
        [Test]
        public void earlierIdenticalParameters()
        {
            DateTime d1 = new DateTime(1900, 1, 1);
            DateTime d2 = new DateTime(1900, 1, 1);

            Assert.AreEqual(TimeTools.Earlier(d1, d2), d1);
            Assert.AreEqual(TimeTools.Earlier(d2,d1), d1);
        }

        /// <summary>
        /// Checks both argument orders, so the result must not depend on which date is passed
        /// first.
        /// </summary>
        [Test]
        public void earlierNormalBehaviour()
        {
            DateTime d1 = new DateTime(1900, 1, 1);
            DateTime d2 = new DateTime(1900, 6, 6);

            Assert.AreEqual(TimeTools.Earlier(d1, d2), d1);
            Assert.AreEqual(TimeTools.Earlier(d2, d1), d1);
        }

        /// <summary>
        /// Equal inputs again, this time for Later. Either argument satisfies the assertion.
        /// </summary>
        [Test]
        public void laterIdenticalParameters()
        {
            DateTime d1 = new DateTime(1900, 1, 1);
            DateTime d2 = new DateTime(1900, 1, 1);

            Assert.AreEqual(TimeTools.Later(d1, d2), d2);
            Assert.AreEqual(TimeTools.Later(d2, d1), d2);
        }

        /// <summary>
        /// Later must return the June date whichever position it is passed in.
        /// </summary>
        [Test]
        public void laterNormalBehaviour()
        {
            DateTime d1 = new DateTime(1900, 1, 1);
            DateTime d2 = new DateTime(1900, 6, 6);

            Assert.AreEqual(TimeTools.Later(d1, d2), d2);
            Assert.AreEqual(TimeTools.Later(d2, d1), d2);
        }

        [Test]
        public void testDateTimeDetection()
        {
            // daily time step
            DateTime first = firstJan2000;
            // Daily case: the three dates are consecutive samples 0, 1 and 12 of a series with a
            // one-day step.
            DateTime second = secondJan2000;
            DateTime thirteenth = thirteenthJan2000;
            TimeStep timestep = TimeStep.Daily;
            dateTimeDetection(first, second, thirteenth, timestep);

            // monthly time step
            first = firstJan2000;
            // Monthly case: the thirteenth sample lies twelve months after the first, which is why
            // firstJan2001 is used.
            second = firstFeb2000;
            thirteenth = firstJan2001;
            timestep = TimeStep.Monthly;
            dateTimeDetection(first, second, thirteenth, timestep);

            // even (daily) time step            
            TimeSpan firstTimeSpan = new TimeSpan(1, 1, 1, 1); // says hooray it's not daily, it's even time step!
            // The step is 1 day, 1 hour, 1 minute and 1 second, so it fits neither the daily nor
            // the hourly fixed steps and should be reported as an EvenTimeStep.
            first = firstJan2000;
            second = first + firstTimeSpan;
            thirteenth = first;
            // Adds the span twelve times, so thirteenth ends up 12 × (1d 1h 1m 1s), that is 12
            // days, 12 hours, 12 minutes and 12 seconds, after first.
            for (int month = 0; month < 12; month++)
            {
                thirteenth += firstTimeSpan;
            }
            // Assert.AreEqual will compare this new instance with the detected step through its
            // Equals method.
            timestep = new EvenTimeStep(firstTimeSpan);
            dateTimeDetection(first, second, thirteenth, timestep);
        }

        [Test]
        public void testDateToInt()
        {
            // The day index counts days from DateTime.MinValue, so MinValue plus one day maps to
            // 1.
            int expected = 1;
            DateTime dateFrom = DateTime.MinValue;
            Assert.AreEqual(expected, TimeTools.dateToInt( dateFrom.AddDays(1)), "Error converting to index from a date ");

            // MinValue plus one year and two days is 3 January of year 2, which is 365 + 2 = 367
            // days from the start.
            expected = 367;
            dateFrom = DateTime.MinValue;            
            Assert.AreEqual(expected, TimeTools.dateToInt(dateFrom.AddYears(1).AddDays(2)), "Error converting to index from a date ");

            // 29 February of year 4: years 1 to 3 give 3 × 365 = 1095 days, January adds 31 to
            // reach 1126 for 1 February, and 28 more days give 1154.
            expected = 1154;            
            Assert.AreEqual(expected, TimeTools.dateToInt(new DateTime(4,2,29)), "Error converting to index from a date ");         
        }


		/// <summary>
		/// Passes only if an AssertionException escapes the method. The first assertion is built to
		/// fail, so the lines after it never run.
		/// </summary>
		[Test]
		[ExpectedException(typeof(NUnit.Framework.AssertionException))]
        public void testDateToIntExceptionCatch()
        {
            // MinValue plus two days maps to index 2, not the expected 1, so this assertion throws
            // the exception the test expects.
            int expected = 1;
            DateTime dateFrom = DateTime.MinValue;
            Assert.AreEqual(expected, TimeTools.dateToInt( dateFrom.AddDays(2)), "Exception not thrown converting to index from a date ");

            expected = 367;
            dateFrom = DateTime.MinValue;
            Assert.AreEqual(expected, TimeTools.dateToInt(dateFrom.AddYears(1).AddDays(3)), "Exception not thrown converting to index from a date ");
        }

        /// <summary>
        /// MinValue plus one day falls on 2 January of year 1, and January has 31 days.
        /// </summary>
        [Test]
        public void testDaysInMonth()
        {
            int expected = 31;
            DateTime dateFrom = DateTime.MinValue;
            Assert.AreEqual(expected, TimeTools.DaysInMonth(dateFrom.AddDays(1)), "Error converting to index from a date ");


            // February 2006 is not in a leap year, so it has 28 days.
            expected = 28;
            Assert.AreEqual(expected, TimeTools.DaysInMonth(new DateTime(2006,2,1)), "Error converting to index from a date ");
        }

        /// <summary>
        /// Expects the assertion below to fail, because February 2006 has 28 days and not 29.
        /// </summary>
        [Test]
        [ExpectedException(typeof(NUnit.Framework.AssertionException))]
        public void testDaysInMonthExceptionCatch()
        {                      
            Assert.AreEqual(29, TimeTools.DaysInMonth(new DateTime(2006, 2, 1)), "Exception not thrown converting to index from a date ");
        }

        /// <summary>
        /// Counts of whole calendar years between pairs of base-class dates. The last two pairs
        /// differ only in the end date, and the expected count drops from 3 to 2.
        /// </summary>
        [Test]
        public void testFullCalendarYears()
        {
            assertCalendarYears(firstJan2000, firstJan2003, 3);
            assertCalendarYears(secondJan1999, thirtyFirstDec2002, 3);
            assertCalendarYears(secondJan1999, thirtiethDec2002, 2);
        }

        [Test]
        public void testFullMonths()
        {
            // Boundary cases: the same start with end points just before, exactly on and just
            // after the start of 2003, expecting 35, 36 and 36 whole months.
            assertMonths(firstJan2000, firstJan2003, 36);
            assertMonths(firstJan2000, thirtyFirstDec2002Midday, 35);
            assertMonths(firstJan2000, firstJan2003Midday, 36);

            assertMonths(firstJan2003, eleventhApr2003, 3);
            assertMonths(eleventhApr2003, tenthApr2005, 23);
            // Starts on a leap day and ends on 28 February of the next year, and this is expected
            // to count as a full 12 months.
            assertMonths(twentyNineFeb1996, twentyEightFeb1997, 12);
        }

        [Test]
        public void testFullYears()
        {
            // The second and third calls differ only in a start date one day apart, and the
            // expected count changes from 4 to 3.
            assertYears(firstJan2000, firstJan2003, 3);
            assertYears(secondJan1999, firstJan2003, 4);
            assertYears(thirdJan1999, firstJan2003, 3);
            
            // Ranges shorter than a year give 0 in either argument order, so a reversed range is
            // expected to give 0 rather than a negative value.
            assertYears(secondJan2003, fourthApr2003, 0);
            assertYears(fourthApr2003, secondJan2003, 0);
            // Start days of the fourth, eleventh and twelfth of April against the same tenth of
            // April end, expecting 2, 2 and 1.
            assertYears(fourthApr2003, tenthApr2005, 2);
            assertYears(eleventhApr2003, tenthApr2005, 2);
            assertYears(twelfththApr2003, tenthApr2005, 1);
            // A leap-day start with a 28 February end the next year is expected to count as one
            // full year.
            assertYears(twentyNineFeb1996, twentyEightFeb1997, 1);

            // A start at midday rather than midnight moves the expected count for the same
            // calendar dates from 2, in the earlier call, to 1.
            DateTime date = eleventhApr2003Midday;
            DateTime date2 = tenthApr2005;

            Assert.AreEqual(1, TimeTools.FullYears(date, date2), "Incorrect number of full years between " + date + " and " + date2);
        }

        /// <summary>
        /// intToDate is expected to be the inverse of dateToInt, so index 1 and index 367 map back
        /// to the dates used in testDateToInt.
        /// </summary>
        [Test]
        public void testIntToDate()
        {
            DateTime expected = DateTime.MinValue;
            Assert.AreEqual(expected.AddDays(1), TimeTools.intToDate(1), "Error converting to date from a index ");

            expected = DateTime.MinValue;
            Assert.AreEqual(expected.AddYears(1).AddDays(2), TimeTools.intToDate(367), "Error converting to date from a index ");
        }

        /// <summary>
        /// Expects an AssertionException. Index 0 maps to MinValue itself, so the first assertion
        /// is built to fail.
        /// </summary>
        [Test]
        [ExpectedException(typeof(NUnit.Framework.AssertionException))]
        public void testIntToDatExceptionCatch()
        {
            DateTime expected = DateTime.MinValue;
            Assert.AreEqual(expected.AddDays(1), TimeTools.intToDate(0), "Exception not thrown converting to date from a index ");

            expected = DateTime.MinValue;
            Assert.AreEqual(expected.AddYears(1).AddDays(2), TimeTools.intToDate(365), "Exception not thrown converting to date from a index ");
        }

        [Test]
        public void testIsoDateTimeRecognised()
        {
            // Date-only text, text with a space before the time, text with a T separator, and text
            // with fractional seconds, all for midnight on the first day of 2000.
            string[] formats = {"2000-01-01", "2000-01-01 00:00:00", "2000-01-01T00:00:00", "2000-01-01T00:00:00.00", "2000-01-01T00:00:00" };
            DateTime d;
            foreach (string format in formats)
            {
                // Wraps any parse failure so that the message names the string that could not be
                // parsed.
                try
                {
                    d = DateTime.Parse(format, CultureInfo.InvariantCulture);
                }
                catch (Exception e)
                {
                    throw new Exception(e.Message + ": format is " + format, e);
                }
                // DateTime.Parse with the invariant culture is expected to yield the base-class
                // date firstJan2000 for each string.
                Assert.AreEqual(firstJan2000, d, format + " not recognised");
            }
        }
        /// <summary>
        /// Test temporal characteristics (time span) of a set of nonoverlapping time series. 
        /// Method used: TIME.DataTypes.TimeTools.findTemporalCharacteristics
        /// </summary>
        [Test]
        public void testNonOverlappingTimeSeriesTemporalCharacteristics()
        {
            //Create time series
            DateTime ts1 = new DateTime(2001, 1, 1);
            // The two daily series cover 1 to 20 January and 25 to 30 January, with a gap between
            // them.
            DateTime te1 = new DateTime(2001, 1, 20);
            DateTime ts2 = new DateTime(2001, 1, 25);
            DateTime te2 = new DateTime(2001, 1, 30);
            
            TimeSeries T1 = new TimeSeries(ts1, te1, TimeStep.Daily);
            TimeSeries T2 = new TimeSeries(ts2, te2, TimeStep.Daily);
            TimeSeries[] TS = { T1, T2 };

            // Passing MinValue and MaxValue as the requested start and end puts no external limit
            // on the span.
            TemporalCharacteristics temporalCharacteristics = TimeTools.findTemporalCharacteristics(
                TS, DateTime.MinValue, DateTime.MaxValue);

            // For the non-overlapping case, all four date fields are expected to hold 1 January
            // 2000.
            Assert.AreEqual(new DateTime(2000, 1, 1), temporalCharacteristics.minimum);
            Assert.AreEqual(new DateTime(2000, 1, 1), temporalCharacteristics.maximum);
            Assert.AreEqual(new DateTime(2000, 1, 1), temporalCharacteristics.start);
            Assert.AreEqual(new DateTime(2000, 1, 1), temporalCharacteristics.end);

            // The step list and series count still reflect both inputs even though no common span
            // exists.
            Assert.Contains(TimeStep.Daily, temporalCharacteristics.inputTimeSteps);
            Assert.AreEqual(2, temporalCharacteristics.numInputTimeSeries);
            //This flag is false because there is no intersection among time series
            Assert.IsFalse(temporalCharacteristics.validTimeSpan);
        }
        /// <summary>
        /// If no timeseries are given to TIME.DataTypes.TimeTools.findTemporalCharacteristics
        /// minimum is DateTime.MinValue, maximum is DateTime.MaxValue and start and end are the requested ones
        /// </summary>
        [Test]
        public void testNoTimeSeriesTemporalCharacteristics()
        {
            //Create time series
            TimeSeries[] TS = new TimeSeries[0];

            // With an empty array, the requested start and end are the only dates supplied.
            TemporalCharacteristics temporalCharacteristics = TimeTools.findTemporalCharacteristics(
                TS, new DateTime(2001, 1, 1), new DateTime(2002, 1, 1));

            // With no series, minimum and maximum are expected to be the DateTime extremes, while
            // start and end echo the request.
            Assert.AreEqual(DateTime.MinValue, temporalCharacteristics.minimum);
            Assert.AreEqual(DateTime.MaxValue, temporalCharacteristics.maximum);
            Assert.AreEqual(new DateTime(2001, 1, 1), temporalCharacteristics.start);
            Assert.AreEqual(new DateTime(2002, 1, 1), temporalCharacteristics.end);

            // The step list is expected to be an empty array rather than null, because its Length
            // is read directly.
            Assert.AreEqual(0, temporalCharacteristics.inputTimeSteps.Length);
            Assert.AreEqual(0, temporalCharacteristics.numInputTimeSeries);
            //This flag is false because there is no intersection among time series
            Assert.IsFalse(temporalCharacteristics.validTimeSpan);
        }

        /// <summary>
        /// Test temporal characteristics (time span) of a set of overlapping time series. 
        /// Method used: TIME.DataTypes.TimeTools.findTemporalCharacteristics
        /// </summary>
        [Test]
        public void testOverlappingTimeSeriesTemporalCharacteristics()
        {
            //Create time series
            DateTime ts1 = new DateTime(2001, 1, 1);
            // The two ranges, 1 to 20 January and 10 to 27 January, overlap from 10 to 20 January.
            DateTime te1 = new DateTime(2001, 1, 20);
            DateTime ts2 = new DateTime(2001, 1, 10);
            DateTime te2 = new DateTime(2001, 1, 27);
            
            TimeSeries T1 = new TimeSeries(ts1, te1, TimeStep.Daily);
            TimeSeries T2 = new TimeSeries(ts2, te2, TimeStep.Daily);
            TimeSeries[] TS = { T1, T2 };

            // As before, the requested bounds are unlimited, so the result depends only on the
            // series.
            TemporalCharacteristics temporalCharacteristics = TimeTools.findTemporalCharacteristics(
                TS, DateTime.MinValue, DateTime.MaxValue);

            //Check temporal charateristics in the numbers stored are the intersection.
            Assert.AreEqual(new DateTime(2001, 1, 10), temporalCharacteristics.minimum);
            // maximum is the earlier of the two end dates, 20 January, so these fields describe
            // the intersection and not the union.
            Assert.AreEqual(new DateTime(2001, 1, 20), temporalCharacteristics.maximum);
            Assert.AreEqual(new DateTime(2001, 1, 10), temporalCharacteristics.start);
            Assert.AreEqual(new DateTime(2001, 1, 20), temporalCharacteristics.end);

            Assert.Contains(TimeStep.Daily, temporalCharacteristics.inputTimeSteps);
            Assert.AreEqual(2, temporalCharacteristics.numInputTimeSeries);
            Assert.IsTrue(temporalCharacteristics.validTimeSpan);
        }

        [Test]
        public void testPreferredFormat()
        {
            // A value exactly on midnight lets the step alone decide how much of the time is
            // written.
            DateTime date = new DateTime(2000, 1, 1, 0, 0, 0, 0); // ZERO milliseconds
            checkPreferredFormat("yyyy-MM-dd", date, TimeStep.Annual);
            checkPreferredFormat("yyyy-MM-dd", date, TimeStep.Monthly);
            checkPreferredFormat("yyyy-MM-dd", date, TimeStep.Daily);

            // six-hourly and hourly use whole hours
            checkPreferredFormat("yyyy-MM-dd HH:00", date, TimeStep.SixHourly);
            // Six-hourly and hourly steps keep the hour but write the minutes as a literal 00.
            checkPreferredFormat("yyyy-MM-dd HH:00", date, TimeStep.Hourly);

            // other intervals support decent precision, no special case
            checkPreferredFormat("yyyy-MM-dd HH:mm", date, TimeStep.SixMinutes);
            // An even step of exactly one day behaves like Daily and writes the date only. The
            // step of 1d 1h 1m 1s, together with the 1 ms given to the TimeSpan, is written to the
            // second.
            checkPreferredFormat("yyyy-MM-dd", date, new EvenTimeStep(new TimeSpan(1, 0,0,0, 0)));
            checkPreferredFormat("yyyy-MM-dd HH:mm:ss", date, new EvenTimeStep(new TimeSpan(1, 1, 1, 1, 1)));

            // One second past midnight: the date is no longer on a step boundary, so the expected
            // formats below write seconds even for daily and monthly steps.
            date = new DateTime(2000, 1, 1, 0, 0, 1, 0); // ONE second
            // date is not on a whole day, we use up to second resolution
            checkPreferredFormat("yyyy-MM-dd HH:mm:ss", date, new EvenTimeStep(new TimeSpan(1, 0, 0, 0, 0)));
            // decent timesteps use up to second resolution, but no milliseconts
            checkPreferredFormat("yyyy-MM-dd HH:mm:ss", date, TimeStep.Monthly);
            // The Daily step with a non-midnight time also needs a format down to the second.
            checkPreferredFormat("yyyy-MM-dd HH:mm:ss", date, TimeStep.Daily);



            // 222 milliseconds with a two-digit "ff" pattern: the fraction is written as 22
            // hundredths, so the reparsed value carries 220 ms and not 222. The results are only
            // printed to the console, not asserted.
            DateTime d = new DateTime(0002,2,2,2,2,2,222);
            string preferedFormat = "yyyy-MM-dd HH:mm:ss.ff";
            Console.WriteLine(d.ToString());
            Console.WriteLine(d.ToString(preferedFormat));
            // ParseExact with the same pattern and the invariant culture round-trips the written
            // text.
            d = DateTime.ParseExact(d.ToString(preferedFormat), preferedFormat, CultureInfo.InvariantCulture);
            Console.WriteLine(d.ToString(preferedFormat));
        }

        /// <summary>
        /// Test temporal characteristics (time span) of a 
        /// single time series. 
        /// Method used: TIME.DataTypes.TimeTools.findTemporalCharacteristics
        /// </summary>
        [Test]
        public void testSingleTimeSeriesTemporalCharacteristics()
        {
            //Create time series
            DateTime ts1 = new DateTime(2001, 1, 1);
            // One daily series from 1 to 20 January, so its own range is the whole span.
            DateTime te1 = new DateTime(2001, 1, 20);

            TimeSeries T1 = new TimeSeries(ts1, te1, TimeStep.Daily);
            TimeSeries[] TS = { T1 };

            
            // With one series and unlimited request bounds, all four date fields are expected to
            // equal that series' start and end.
            TemporalCharacteristics temporalCharacteristics = TimeTools.findTemporalCharacteristics(
                TS,DateTime.MinValue, DateTime.MaxValue);

            //Check temporal charateristics in the numbers stored are the intersection.
            Assert.AreEqual(ts1, temporalCharacteristics.minimum);
            Assert.AreEqual(te1, temporalCharacteristics.maximum);
            Assert.AreEqual(ts1, temporalCharacteristics.start);
            Assert.AreEqual(te1, temporalCharacteristics.end);

            Assert.Contains(TimeStep.Daily, temporalCharacteristics.inputTimeSteps);
            Assert.AreEqual(1, temporalCharacteristics.numInputTimeSeries);
            Assert.IsTrue(temporalCharacteristics.validTimeSpan);
        }

        /// <summary>
        /// Test temporal characteristics (time span) of a set of time series
        /// with different time steps. 
        /// Method used: TIME.DataTypes.TimeTools.findTemporalCharacteristics
        /// </summary>
        [Test]
        public void testTimeSeriesWithDifferentTimeStepsTemporalCharacteristics()
        {
            //Create time series
            DateTime t1 = new DateTime(2001, 1, 1);
            // Both series cover January to May 2001 but with different steps. The span is
            // unaffected, and both steps appear in inputTimeSteps.
            DateTime t2 = new DateTime(2001, 5, 1);
            
            TimeSeries T1 = new TimeSeries(t1, t2, TimeStep.Daily);
            TimeSeries T2 = new TimeSeries(t1, t2, TimeStep.Monthly);
            TimeSeries[] TS = { T1, T2 };


            // The result should keep one entry per distinct step, so Daily and Monthly are both
            // expected.
            TemporalCharacteristics temporalCharacteristics = TimeTools.findTemporalCharacteristics(
                TS, DateTime.MinValue, DateTime.MaxValue);

            //Check temporal charateristics in the numbers stored are the intersection.
            Assert.AreEqual(new DateTime(2001, 1, 1), temporalCharacteristics.minimum);
            Assert.AreEqual(new DateTime(2001, 5, 1), temporalCharacteristics.maximum);
            Assert.AreEqual(new DateTime(2001, 1, 1), temporalCharacteristics.start);
            Assert.AreEqual(new DateTime(2001, 5, 1), temporalCharacteristics.end);

            Assert.Contains(TimeStep.Daily, temporalCharacteristics.inputTimeSteps);
            Assert.Contains(TimeStep.Monthly, temporalCharacteristics.inputTimeSteps);
            Assert.AreEqual(2, temporalCharacteristics.numInputTimeSeries);
            Assert.IsTrue(temporalCharacteristics.validTimeSpan);
        }

        /// <summary>
        /// Arguments are a day index from dateToInt and the first month of the water year. Except
        /// for the index-1 cases, the expected result is the day before the latest water-year start
        /// on or before that index.
        /// </summary>
        [Test]
        public void testWaterYearEnd()
        {
            // With January starts, index 366 (2 January of year 2) and index 365 (1 January of
            // year 2) both give 364, the last day of year 1.
            Assert.AreEqual(364, TimeTools.waterYearEnd(366, 1), "Error calculating the water year end (waterYearEnd( 366, 1 )).");
            Assert.AreEqual(364, TimeTools.waterYearEnd(365, 1), "Error calculating the water year end (waterYearEnd( 365, 1 )).");
            // Index 1 has only index 0 as an earlier January start, and 0 − 1 is not a valid
            // index, so the first year-end, 364, is expected. With July starts it is likewise the
            // first end, 180, which is 30 June of year 1.
            Assert.AreEqual(364, TimeTools.waterYearEnd(1, 1),   "Error calculating the water year end (waterYearEnd( 1, 1 )).");
            Assert.AreEqual(180, TimeTools.waterYearEnd(1, 7),   "Error calculating the water year end (waterYearEnd( 1, 7 )).");

            // Index 181 is 1 July of year 1 (31 + 28 + 31 + 30 + 31 + 30 = 181), itself a start,
            // so the end is 180.
            Assert.AreEqual(180, TimeTools.waterYearEnd(181, 7),  "Error calculating the water year end (waterYearEnd( 546, 1 )).");
            // Index 1095 is 1 January of year 4. The latest July start is 1 July of year 3, which
            // is 730 + 181 = 911, so the end is 910.
            Assert.AreEqual(910, TimeTools.waterYearEnd(1095, 7), "Error calculating the water year end (waterYearEnd( 1095, 7 )).");

            // Index 1154 is 29 February of year 4. The February start that year is 1095 + 31 =
            // 1126, so the end is 1125.
            Assert.AreEqual(1125, TimeTools.waterYearEnd(1154, 2), "Error calculating the water year end (waterYearEnd( 1154, 2 )).");

            // Index 1155 is 1 March of year 4, a March start, so the previous day, 1154 (the leap
            // day), is the end.
            Assert.AreEqual(1154, TimeTools.waterYearEnd(1155, 3), "Error calculating the water year end (waterYearEnd( 1155, 3 )).");
        }

        /// <summary>
        /// waterYearStart is expected to return the first water-year start on or after the given
        /// day index.
        /// </summary>
        [Test]
        public void testWaterYearStart()
        {
            // Index 1 is past 1 January of year 1, so the next January start is 365. Index 0 is
            // itself a start and comes back unchanged.
            Assert.AreEqual(365, TimeTools.waterYearStart(1, 1),    "Error calculating the water year start.");
            Assert.AreEqual(0,   TimeTools.waterYearStart(0, 1),    "Error calculating the water year start.");
            // The first July start after index 0 is 181, and after index 182 (2 July) it is 365 +
            // 181 = 546.
            Assert.AreEqual(181, TimeTools.waterYearStart(0, 7),    "Error calculating the water year start.");
            Assert.AreEqual(546, TimeTools.waterYearStart(182, 7),  "Error calculating the water year start.");
            // 1 July of year 4 is 1095 + 182 = 1277 in a leap year. It is a start, so it maps to
            // itself.
            Assert.AreEqual(1277, TimeTools.waterYearStart(TimeTools.dateToInt(new DateTime(4, 7, 1)), 7), "Error calculating the water year start.");


            // The three March cases: 29 March and 2 March of year 4 roll forward to 1 March of
            // year 5, while 1 March of year 4 is already a start and stays.
            Assert.AreEqual(TimeTools.dateToInt(new DateTime(5, 3, 1)), TimeTools.waterYearStart(TimeTools.dateToInt(new DateTime(4, 3, 29)), 3), "Error calculating the water year start.");
            Assert.AreEqual(TimeTools.dateToInt(new DateTime(4, 3, 1)), TimeTools.waterYearStart(TimeTools.dateToInt(new DateTime(4, 3, 1)), 3), "Error calculating the water year start.");
            Assert.AreEqual(TimeTools.dateToInt(new DateTime(5, 3, 1)), TimeTools.waterYearStart(TimeTools.dateToInt(new DateTime(4, 3, 2)), 3), "Error calculating the water year start.");
        }
    }
}
