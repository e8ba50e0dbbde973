/*
 * Checks the TIME time-step types in several ways: aggregating a step into a coarser one, counting
 * the steps between two dates for annual, monthly and seasonal steps, moving to the next and
 * previous seasonal boundary, labelling seasons, laying out a TimeSeries on seasonal steps, and
 * value equality with matching hash codes. Small private helpers wrap each assertion with a
 * message that names the steps involved. trimestre and itemsForEqualityTesting build new inputs on
 * every call, so tests never share these objects. Date fields such as firstJan2000 and the
 * tolerance TEN_POWER_MINUS_TWELVE come from the TemporalTestCase base class.
 */
using System;
using TIME.DataTypes;
using NUnit.Framework;

namespace TIME.Tests.DataTypesTests.TimeSeriesTests
{
    /// <summary>
    /// Unit test for timeSteps (daily, weekly, hourly, monthly, annual, seasonal) operations.
    /// 
    /// </summary>
    public class TestTimeStep : TemporalTestCase
    {
        /// <summary>
        /// Season boundaries on 1 Jan, 1 Mar, 1 Jun and 1 Sep of an arbitrary year. The getter
        /// builds a new array each time, so a test that changes its copy cannot affect another
        /// test.
        /// </summary>
        private DateTime[] trimestre
        {
            get { 
				return new DateTime[]{
					new DateTime(1234,1,1), 
					new DateTime(1234,3,1), 
					new DateTime(1234,6,1), 			
					new DateTime(1234,9,1), 
				}; 
            }
        }

        /// <summary>
        /// Equality alone is not enough here: the pair must also report the same hash code, as
        /// hashing collections need.
        /// </summary>
        private void AssertSameTimeSteps(
            TimeStep timeStep1,
            TimeStep  timeStep2)
        {
            Assert.IsTrue(
                timeStep1.Equals(timeStep2),
                "Unexpected inequality: " + msgTwoTimeSteps(timeStep1, timeStep2)
            );
            Assert.IsTrue(
                timeStep1.GetHashCode() == timeStep2.GetHashCode(),
                "Unexpected inequality of hashcodes: " + msgTwoTimeSteps(timeStep1, timeStep2)
            );
        }
        /// <summary>
        /// Stricter than inequality: these items must also hash differently, so a test fails if two
        /// distinct steps happen to collide.
        /// </summary>
        private void AssertNotSameTimeSteps(
            TimeStep timeStep1,
            TimeStep timeStep2)
        {
            Assert.IsTrue(
                !timeStep1.Equals(timeStep2),
                "Unexpected equality: " + msgTwoTimeSteps(timeStep1, timeStep2)
            );
            Assert.IsTrue(
                timeStep1.GetHashCode() != timeStep2.GetHashCode(),
                "Unexpected equality of hashcodes: " + msgTwoTimeSteps(timeStep1, timeStep2)
            );
        }
        private string msgTwoTimeSteps(TimeStep timeStep1, TimeStep timeStep2)
        {
            return timeStep1.Name + " and " + timeStep2.Name;
        }        
        /// <summary>
        /// Fifteen steps that are expected to be pairwise unequal. The seasonal entries differ only
        /// in cycle length (seasonal1 with 1 or 2), a two-day shift of every boundary (seasonal2)
        /// or the number of boundaries (seasonal3), so equality must compare these details and not
        /// just the type.
        /// </summary>
        private TimeStep[] itemsForEqualityTesting()
        {
            DateTime[] seasonal1 = new DateTime[] { 
				new DateTime(1900, 1, 1), 
				new DateTime(1900, 3, 1), 
				new DateTime(1900, 9, 1) };
            DateTime[] seasonal2 = new DateTime[] { 
				new DateTime(1900, 1, 3), 
				new DateTime(1900, 3, 3), 
				new DateTime(1900, 9, 3) };

			DateTime[] seasonal3 = new DateTime[] { 
				new DateTime(1900, 1, 1), 
				new DateTime(1900, 3, 1), 
                new DateTime(1900, 9, 1), 
				new DateTime( 1901, 1, 1 ), 
				new DateTime(1901, 4, 15)};

			// The last EvenTimeStep uses TimeSpan(days, hours, minutes, seconds, ms), so it is 1
			// minute 1 second, which is distinct from the 1 ms and 2 ms steps.
			return new TimeStep[] {
				new MultiAnnualTimeStep(3),
				TimeStep.Annual,
				new SeasonalTimeStep(seasonal1, 1),
				new SeasonalTimeStep(seasonal1, 2),
                new SeasonalTimeStep(seasonal2, 1),
                new SeasonalTimeStep(seasonal3, 2),
                new MultiMonthlyTimeStep(3),
				TimeStep.Monthly,
				TimeStep.Weekly,
				TimeStep.SixHourly,
				TimeStep.Hourly,
                TimeStep.SixMinutes,
				new EvenTimeStep(new TimeSpan(0, 0, 0, 0, 1)),
				new EvenTimeStep(new TimeSpan(0, 0, 0, 0, 2)),
				new EvenTimeStep(new TimeSpan(0, 0, 1, 1, 0))
			};
        }

		/// <summary>
		/// Assert.AreEqual compares through Equals, so a newly built expected step passes when it
		/// has the same value as the result of aggregate.
		/// </summary>
		private void assertAggregation(TimeStep from, int numAggregated, TimeStep expectedEqualTo)
		{
			TimeStep aggStep = from.aggregate(numAggregated);
			Assert.AreEqual(expectedEqualTo, aggStep, "Incorrect aggregated time step obtained from aggregating " + from.Name + " time step every " + numAggregated + " steps ");
		}


		/// <summary>
		/// Assert that the time step yields the expected number of steps between two dates
		/// </summary>
		/// <param name="start">The start date</param>
		/// <param name="end">The end data</param>
		/// <param name="t">the time step</param>
		/// <param name="expected">The expected number expected of unit steps </param>
		private void assertNumSteps(DateTime start, DateTime end, TimeStep t,int expected)
		{
			Assert.AreEqual(expected, t.numSteps(start, end), "Incorrect number of steps for start and end dates " + start.ToShortDateString() + " and " + end.ToShortDateString() + " for " + t.Name + " time step ");
		}

		/// <summary>
		/// Tests the method aggregate in the TimeStep class
		/// </summary>
		[Test]
		public void testAggregation()
		{
			int agg = 4;
			EvenTimeStep oneSecond = new EvenTimeStep(TimeSpan.FromSeconds(1));
			EvenTimeStep fourSeconds = new EvenTimeStep(TimeSpan.FromSeconds(agg));
			EvenTimeStep oneMin = new EvenTimeStep(TimeSpan.FromMinutes(1));
			EvenTimeStep fourMin = new EvenTimeStep(TimeSpan.FromMinutes(agg));

			assertAggregation(oneSecond, 1, oneSecond);
			assertAggregation(oneSecond, agg, fourSeconds);
			assertAggregation(oneMin, 1, oneMin);
			assertAggregation(oneMin, agg, fourMin);
			assertAggregation(TimeStep.SixMinutes, 1, TimeStep.SixMinutes);
			// Aggregating fixed steps gives the named step of the total length: 10 × 6 minutes is
			// Hourly, 6 × 1 hour is SixHourly and 4 × 6 hours is Daily.
			assertAggregation(TimeStep.SixMinutes, 10, TimeStep.Hourly);
			assertAggregation(TimeStep.Hourly, 1, TimeStep.Hourly);
			assertAggregation(TimeStep.Hourly, 6, TimeStep.SixHourly);
			assertAggregation(TimeStep.SixHourly, 4, TimeStep.Daily);
			assertAggregation(TimeStep.Daily, agg, new EvenTimeStep(TimeSpan.FromDays(agg)));
			assertAggregation(TimeStep.Monthly, agg, new MultiMonthlyTimeStep(agg));
			assertAggregation(TimeStep.Annual, agg, new MultiAnnualTimeStep(agg));
			// Twelve months worth of Monthly steps must come back as Annual, not as a multi-month
			// step, and twice that must come back as MultiAnnualTimeStep(2).
			assertAggregation(TimeStep.Monthly, TimeStep.monthsPerYear, TimeStep.Annual);
			assertAggregation(TimeStep.Monthly, TimeStep.monthsPerYear * 2, new MultiAnnualTimeStep(2));
			// Aggregating a multi-month step multiplies the months and then normalises: 3 × 4 = 12
			// months gives Annual, and 4 × 6 = 24 months gives MultiAnnualTimeStep(2).
			assertAggregation(new MultiMonthlyTimeStep(3), 4, TimeStep.Annual);
			assertAggregation(new MultiMonthlyTimeStep(4), 6, new MultiAnnualTimeStep(2));

		}

		/// <summary>
		/// Test the annual dates
		/// </summary>
		[Test]
		public void testAnnualTimeStep()
		{
			TimeStep annual = TimeStep.Annual;
			// numSteps counts every step that the span touches, including the ones holding the
			// start and end dates, so an end date that opens a new year adds one step.
			assertNumSteps(firstJan2000, firstJan2003, annual, 4);
			assertNumSteps(firstJan2000, thirtyFirstDec2002, annual, 3);
			assertNumSteps(thirtyFirstDec2002, firstJan2003, annual, 2);
			annual = new MultiAnnualTimeStep(2);
			assertNumSteps(firstJan2000, firstJan2002, annual, 2);
			// For two-year steps the expectations fit steps that start at 1 January of the start
			// year: from July 2000 the steps cover 2000–2001 and 2002–2003, which gives 2, while
			// from July 2001 the single step 2001–2002 already contains 1 Jan 2002, which gives 1.
			assertNumSteps(firstJul2000, firstJan2002, annual, 2);
			assertNumSteps(firstJul2001, firstJan2002, annual, 1);
			assertNumSteps(firstJan2000, thirtyFirstDec2001, annual, 1);
			assertNumSteps(firstJan2000, firstJan2003, annual, 2);
		}

		[Test]
		public void testLabelTimeStep()
		{
			// A one-year cycle with four boundaries. Each date four days after a boundary should
			// take the label at that boundary's index.
			DateTime[] trimester = trimestre;
			var descriptions = new string[] { "spring", "summer", "autumn", "winter", "mistake" };
			var trim = new LabeledSeasonalTimeStep(descriptions, trimester, 1);
			Assert.AreEqual("spring", trim.label(trimester [0].AddDays(4)), "Incorrect Label");
			Assert.AreEqual("summer", trim.label(trimester [1].AddDays(4)), "Incorrect Label");
			Assert.AreEqual("autumn", trim.label(trimester [2].AddDays(4)), "Incorrect Label");
			Assert.AreEqual("winter", trim.label(trimester [3].AddDays(4)), "Incorrect Label");
			// Two years later the same calendar position maps back to the first label, so labels
			// repeat every cycle whatever the year of the boundary dates.
			Assert.AreEqual("spring", trim.label(trimester [0].AddYears(2).AddDays(4)), "Incorrect Label");
		}


		/// <summary>
		/// Test all methods for monthly
		/// </summary>
		[Test]
		public void testMonthlyTimeStep()
		{
			TimeStep monthly = TimeStep.Monthly;
			// Both end months are counted: from January 2000 to January 2003 that is 36 whole
			// months plus the month that holds the end date.
			assertNumSteps(firstJan2000, firstJan2003, monthly, 1 + 36);
			assertNumSteps(firstJan2000,thirtyFirstDec2002Midday, monthly, 36);
			assertNumSteps(thirdJan1999, firstJan2000, monthly, 13);
			monthly = new MultiMonthlyTimeStep(6);
			// The six-month expectations fit steps counted from the start date's month. From
			// February 1999 the steps begin in Feb 99, Aug 99, Feb 00, Aug 00, Feb 01, Aug 01 and
			// Feb 02, and the last of these still covers 1 Jul 2002, so the count is 7.
			assertNumSteps(firstJan2000, firstMay2002, monthly, 5);
            assertNumSteps(firstJan2000,firstJuly2002, monthly, 6);
            assertNumSteps(thirdJan1999,firstJuly2002, monthly, 8);
            assertNumSteps(thirdFeb1999,firstJuly2002, monthly, 7);
            assertNumSteps(thirdMay1999,firstJuly2002, monthly, 7);
            assertNumSteps(thirtyFirstMay1999, firstJuly2002, monthly, 7);
			assertNumSteps(firstJun1999, firstJuly2002, monthly, 7);
			assertNumSteps(firstJan2000, firstSeptember2002, monthly, 6);			
		}

		/// <summary>
		/// Test  a seasonal timeseries
		/// </summary>
		[Test]
		public void testSeasonalTimeSeries()
		{
			DateTime[] trimester=trimestre;
			SeasonalTimeStep trim =new SeasonalTimeStep(trimester ,1);
			var ftrim = new TimeSeries();
			// The series starts at the season that holds 2 Feb 2000, which is 1 Jan 2000. Four
			// seasons a year over 2000 to 2004 gives the 20 items, even though the boundaries are
			// dated in year 1234.
			ftrim.init(new DateTime(2000, 2, 2), new DateTime(2004, 12, 29), trim);
			Assert.AreEqual(20, ftrim.itemCount(), "Seasonal time series: Incorrect num entries");
			// Items run Jan, Mar, Jun, Sep in each year from index 0, so index 3 is 1 Sep 2000,
			// index 6 is 1 Jun 2001 and index 9 is 1 Mar 2002.
			Assert.AreEqual(new DateTime(2000, 9, 1),ftrim.timeForItem(3) ,"Incorrect time for item" );
			Assert.AreEqual(new DateTime(2001, 6, 1),ftrim.timeForItem(6) ,"Incorrect time for item" );
			Assert.AreEqual(new DateTime(2002, 3, 1),ftrim.timeForItem( 9) ,"Incorrect time for item" );
			TestHelpers.DataGenerationHelper.ramp(ftrim);
			// 2 Apr 2002 falls inside the season that starts on 1 Mar 2002, so setTime must write
			// item 9.
			ftrim.setTime(new DateTime(2002, 4, 2), 6.666);
			Assert.AreEqual(6.666,ftrim [9], TEN_POWER_MINUS_TWELVE,"Failed to set the correct item" );
		}


		/// <summary>
		/// Test seasonal timeseries getNextTime, ts2Time, etc..
		/// </summary>
		[Test]
		public void testSeasonalTimeSteps()
		{
			 DateTime[] d1 =new DateTime[]{ 
				new DateTime(2000, 1, 1), 
                new DateTime(2000, 3, 1), 
                new DateTime(2000, 9, 1),
                new DateTime(2001, 1, 1), 
                new DateTime(2001, 4, 15)};
			DateTime[] d2 =new DateTime[]{ 
				new DateTime(1900, 1, 1), 
                new DateTime(1900, 3, 1), 
                new DateTime(1900, 9, 1), 
				new DateTime(1901, 1, 1), new DateTime(1901, 4, 15)};
			DateTime[] d3 =new DateTime[]{ 
				new DateTime(3000, 1, 1), 
				new DateTime(3000, 3, 1), 
                new DateTime(3000, 9, 1), 
				new DateTime(3001, 1, 1),
                new DateTime(3001, 4, 15)};
			DateTime start = new DateTime(2000, 1, 1);
			DateTime end = new DateTime(2002, 1, 1);
			// Five boundaries spread over a two-year cycle. The loop below gives this step the
			// same month and day pattern in 1900, 2000 and 3000 and expects identical answers, so
			// the boundaries are treated as cyclic and not tied to their own years.
			SeasonalTimeStep abcd = new SeasonalTimeStep(d1, 2);
			DateTime[][] interpretations = new DateTime[3][];
			interpretations[0] = d2;
			interpretations[1] = d1;
			interpretations[2] = d3;
			for (int i = 0; i < 3; i++)
			{
				Assert.AreEqual(interpretations[i][1], abcd.next(interpretations[i][0]), "Second date should follow first date");
				Assert.AreEqual(interpretations[i][1], abcd.next(interpretations[i][0].AddDays(3)), "Second date should follow first date + a few days");
				// 2000-01-01 to 2002-01-01 touches the five seasons of one cycle plus the season
				// that opens on 1 Jan 2002, which gives Length + 1 = 6.
				Assert.AreEqual(interpretations[i].Length + 1, abcd.numSteps(start, end), "There should be t[i].Length + 1 steps for whole period");
				// Two days after the fourth boundary lies in the season that starts there, and
				// previous is expected to return the boundary before it.
				Assert.AreEqual(interpretations[i][2], abcd.previous(interpretations[i][3].AddDays(2)), "");
				Assert.AreEqual(abcd.next(interpretations[i][0]), interpretations[i][1], "Second date should follow first date");
				// After the last boundary the cycle wraps: the next step is the first boundary two
				// years later.
				Assert.AreEqual(interpretations[i][0].AddYears(2), abcd.next(interpretations[i][4]), "First date + cycle should follow last period");
				//now test some difficult dates
				Assert.AreEqual(6, abcd.numSteps(d1[0].AddDays(-1), d1[d1.Length - 1].AddDays(1)), "calculation of num steps, just larger than min date span:");
				//now longer step first time
				Assert.AreEqual(7, abcd.numSteps(d1[0].AddDays(-1), d1[0].AddYears(2).AddDays(1)), "calculation of num steps, start and end span slightly more than 2 years:");
				// The count of 6 above comes from 31 Dec 1999 falling in the season that began on
				// 15 Apr 1999, followed by the five seasons up to 15 Apr 2001. Ending just past
				// the next boundaries of the second cycle adds one step each: 7, 8, 9 and 10.
				Assert.AreEqual(8, abcd.numSteps(d1[0].AddDays(-1), d1[1].AddYears(2).AddDays(1)), "calculation of num steps, start and end span slightly more than 2 years:");
				Assert.AreEqual(9, abcd.numSteps(d1[0].AddDays(-1), d1[2].AddYears(2).AddDays(1)), "calculation of num steps, start and end span slightly more than 2 years:");
				Assert.AreEqual(10, abcd.numSteps(d1[0].AddDays(-1), d1[3].AddYears(2).AddDays(1)), "calculation of num steps, start and end span slightly more than 2 years:");
                // 31 Aug 2000 lies in the season from 1 Mar 2000; the count then adds 1 Sep 2000
                // and 1 Jan 2001, which gives 3.
                Assert.AreEqual(3, abcd.numSteps(d1[2].AddDays(-1), d1[3].AddDays(1)), "calculation of num steps, sub-period of dates");
                // Five cycles of five seasons from January 2000 are 25 seasons, and the season
                // that opens on 1 Jan 2010 makes 26.
                Assert.AreEqual(26, abcd.numSteps(d1[0].AddDays(3), d1[0].AddYears(10).AddDays(1)), "calculation of num steps, start and end span several cycles:");
			}

		}

        [Test]
        public void testTimeStepEquality()
        {
            // Two separate builds, so the diagonal checks compare distinct instances and prove
            // value equality rather than reference identity.
            var timeSteps1 = itemsForEqualityTesting();
            var timeSteps2 = itemsForEqualityTesting();

            // Every ordered pair is checked: 15 × 15 comparisons, with only the diagonal expected
            // equal.
            for (int i = 0; i < timeSteps1.Length; i++)
            {
                for (int j = 0; j < timeSteps2.Length ; j++)
                {
                    if (i == j)
                    {
                        this.AssertSameTimeSteps(timeSteps1[i], timeSteps2[j]);
                    }
                    else
                    {
                        this.AssertNotSameTimeSteps(timeSteps1[i], timeSteps2[j]);
                    }
                }
            }

            // Test the time steps with special names (i.e. other annual and monthly)
            AssertSameTimeSteps(new MultiAnnualTimeStep(1), TimeStep.Annual);
            // Like MultiAnnualTimeStep(1) against Annual, a one-month MultiMonthlyTimeStep must
            // equal the named Monthly step and give the same hash code.
            AssertSameTimeSteps(new MultiMonthlyTimeStep(1), TimeStep.Monthly);
        }
    }
}
