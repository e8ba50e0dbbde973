/*
 * Tests the empirical and the interpolated cumulative distribution built from a time series, plus
 * a duration curve. SetUp fills ten values: one 1, three 2s, three 3s and three 4s. The empirical
 * steps are therefore 0.1, 0.3, 0.3 and 0.3. Helper assertions compare P(X < x), P(X ≥ x),
 * interval probabilities and percentiles to within 10^-12. Later tests cover duplicate collapse,
 * an all-equal series, null values, an empty series, and a series changed after its distribution
 * was built.
 */
using System;
using NUnit.Framework;

using TIME.Core;
using TIME.DataTypes;
using TIME.Science.Statistics;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.TestScience.Probability
{
	[TestFixture]
	public class TestCumulativeDensityFunction : TIMETestCase
	{
		private TimeSeries timeSeries;

		[SetUp]
		protected override void SetUp()
		{
			timeSeries = new TimeSeries(10);
			timeSeries[0] = 3.0;
			timeSeries[1] = 4.0;
			timeSeries[2] = 2.0;
			timeSeries[3] = 2.0;
			timeSeries[4] = 3.0;
			timeSeries[5] = 1.0;
			timeSeries[6] = 3.0;
			timeSeries[7] = 4.0;
			timeSeries[8] = 2.0;
			timeSeries[9] = 4.0;
		}

		[TearDown]
		protected override void TearDown()
		{
			timeSeries = null;
		}
		
		private void assertPoint(PointListData d, int index, double expectedX, double expectedY)
		{
			Assert.AreEqual(expectedX, d.xValue(index), TEN_POWER_MINUS_TWELVE, "Unexpected x-value at index " + index);
			Assert.AreEqual(expectedY, d.yValue(index), TEN_POWER_MINUS_TWELVE, "Unexpected y-value at index " + index);
		}

		/// <summary>
		/// Each point is checked from both sides. The callers pass complementary pairs, except
		/// where the series holds no usable value and both probabilities are expected to be 0.
		/// </summary>
		private void AssertProbaOn(CumulativeDensityFunction cdf, double x, double strictlyLess, double moreOrEqual)
		{
			assertProbaStrictlyLessThan(cdf, x, strictlyLess);
			assertProbaMoreThanOrEqualTo(cdf, x, moreOrEqual);
		}
		
		private void assertProbaStrictlyLessThan(CumulativeDensityFunction cdf, double x, double expected)
		{
			Assert.AreEqual(expected, cdf.probaLessStrictlyThan(x), TEN_POWER_MINUS_TWELVE, "Probability to be strictly less than " + x + " ");
		}

		private void assertProbaMoreThanOrEqualTo(CumulativeDensityFunction cdf, double x, double expected)
		{
			Assert.AreEqual(expected, cdf.probaMoreThanOrEqualTo(x), TEN_POWER_MINUS_TWELVE, "Probability to be more than or equal to " + x + " ");
		}

		private void assertProbaBetween(CumulativeDensityFunction cdf, double start, double end, double expected)
		{
			Assert.AreEqual(expected, cdf.probaBetween(start, end), TEN_POWER_MINUS_TWELVE, "Error in probability to be between " + start + " (inclusive) and " + end);
		}
		
		private void assertPercentile(CumulativeDensityFunction cdf, double probability, double expectedValue)
		{
			Assert.AreEqual(expectedValue, cdf.percentile(probability), TEN_POWER_MINUS_TWELVE, "Unexpected value for percentile " + probability);
		}

		[Test]
		public void testCDF()
		{
			TimeSeries s = timeSeries;
			CumulativeDensityFunction cdf = new CumulativeDensityFunction(s);
			
			double expMin = 0;
			// P(X < x) is still 0 at the minimum 1, because the comparison is strict.
			AssertProbaOn(cdf, -1, expMin, 1 - expMin);
			AssertProbaOn(cdf, 0.99, expMin, 1 - expMin);
			AssertProbaOn(cdf, 1, expMin, 1 - expMin);

			expMin = TEN_POWER_MINUS_ONE;
			// Just above 1 and up to 2 inclusive, only the single 1 lies strictly below, giving
			// 1/10.
			AssertProbaOn(cdf, 1.001, expMin, 1 - expMin);
			AssertProbaOn(cdf, 1.999, expMin, 1 - expMin);
			AssertProbaOn(cdf, 2, expMin, 1 - expMin);
			
			expMin = 0.4;
			// At 3, the 1 and the three 2s lie strictly below, giving 4/10. At 4, the three 3s are
			// added, giving 7/10.
			AssertProbaOn(cdf, 3, expMin, 1 - expMin);

			expMin = 0.7;
			AssertProbaOn(cdf, 4, expMin, 1 - expMin);
			
			expMin = 1;
			// Past the maximum 4, all ten values lie below.
			AssertProbaOn(cdf, 4.01, expMin, 1 - expMin);
			AssertProbaOn(cdf, 100, expMin, 1 - expMin);
			
			// test ProbaBetween first case inclusive inclusive
			assertProbaBetween(cdf, 2, 4, 0.6);
			
			// inclusive exclusive
			assertProbaBetween(cdf, 1.99, 4, 0.6);
			
			// exclusive exclusive
			assertProbaBetween(cdf, 2, 3.99, 0.6);
			
			// exclusive inclusive
			assertProbaBetween(cdf, 1.99, 3.99, 0.6);
			
			// ok same but with lower probability
			assertProbaBetween(cdf, -2, -1, 0);
			// Ranges wholly below 1 or wholly above 4 contain no samples.
			assertProbaBetween(cdf, 100, 1000, 0);
		
			// now percentiles
			// 0 % must return Infinity
			double percentile = 0;
			// Percentiles below 0.1, the weight of the smallest value, map to an infinity instead
			// of a sample value.
			Assert.IsTrue(double.IsInfinity(cdf.percentile(percentile)), "Unexpected value for percentile " + percentile);
			
			// very small percentile returns Infinity
			percentile = 0.099;
			Assert.IsTrue(double.IsInfinity(cdf.percentile(percentile)), "Unexpected value for percentile " + percentile);
			
			// Pairs such as 0.199/0.2 and 0.699/0.7 fix the probabilities at which the returned
			// value moves to the next distinct sample.
			assertPercentile(cdf, TEN_POWER_MINUS_ONE, 1);
			assertPercentile(cdf, 0.199, 1);
			assertPercentile(cdf, 0.2, 2);
			assertPercentile(cdf, 0.201, 2);
			assertPercentile(cdf, 0.4, 2);
			assertPercentile(cdf, 0.5, 3);
			assertPercentile(cdf, 0.699, 3);
			assertPercentile(cdf, 0.7, 4);
			assertPercentile(cdf, 0.701, 4);
			assertPercentile(cdf, 0.8, 4);
			assertPercentile(cdf, 1, 4);
		}
		
		[Test]
		public void testCDFSize()
		{
			TimeSeries s = new TimeSeries(6);
			s[0] = 3.0;
			s[1] = 3.0;
			s[2] = 3.0;
			s[3] = 4.0;
			s[4] = 5.0;
			s[5] = 5.0;
			CumulativeDensityFunction cdf = new CumulativeDensityFunction(s);
			// Six samples but only three distinct values (3, 4 and 5), so repeated values collapse
			// into one point each.
			Assert.AreEqual(3, cdf.Count, "Incorrect number of points in the CDF!");
		}

		[Test]
		public void testDurationCurve()
		{
			TimeSeries s = new TimeSeries(3);
			s[0] = 100.0;
			s[1] = 20.0;
			s[2] = 10.0;
			// With three samples the x-values step by 1/3 from 0 and pair with 100, 20 and 10.
			// That is the input order, which is also descending.
			DurationCurve curve = new DurationCurve(s);
			PointListData dataFrame = curve.curve;
			Assert.AreEqual(3, dataFrame.count(), "Expected three points in duration curve");
			
			assertPoint(dataFrame, 0, 0, 100);
			assertPoint(dataFrame, 1, (double) 1 / (double) 3, 20);
			assertPoint(dataFrame, 2, (double) 2 / (double) 3, 10);
		}
		
		[Test]
		public void testInterpolatedCDF()
		{
			// The expectations fit each value's weight being spread linearly over a band from 0.5
			// below it to 0.5 above it. For example, at 1.75 a quarter of the 2s' band is passed,
			// giving 0.1 + 0.3 × 0.25 = 0.175. At 4.25 the result is 0.85 + 0.3 × 0.25 = 0.925.
			ContinuousCumulativeDensityFunction cdf = new ContinuousCumulativeDensityFunction(timeSeries);

			double expectedMin = 0;
			AssertProbaOn(cdf, -1, expectedMin, 1 - expectedMin);
			AssertProbaOn(cdf, 0.5, expectedMin, 1 - expectedMin);
			
			expectedMin = 0.05;
			AssertProbaOn(cdf, 1.0, expectedMin, 1 - expectedMin);
			
			expectedMin = TEN_POWER_MINUS_ONE;
			AssertProbaOn(cdf, 1.5, expectedMin, 1 - expectedMin);

			expectedMin = 0.175;
			AssertProbaOn(cdf, 1.75, expectedMin, 1 - expectedMin);
			
			expectedMin = 0.25;
			AssertProbaOn(cdf, 2, expectedMin, 1 - expectedMin);

			expectedMin = 1.0;
			AssertProbaOn(cdf, 4.5, expectedMin, 1 - expectedMin);
			
			expectedMin = 0.925;
			AssertProbaOn(cdf, 4.25, expectedMin, 1 - expectedMin);

			expectedMin = 1.0;
			AssertProbaOn(cdf, 20, expectedMin, 1 - expectedMin);

			// testProbaBetween
			assertProbaBetween(cdf, 0.5, 1.5, TEN_POWER_MINUS_ONE);
			assertProbaBetween(cdf, 1, 1.5, 0.05);
			// Interval probabilities are differences of that curve. For example, from 2.5 to 4.25
			// the result is 0.925 - 0.4 = 0.525.
			assertProbaBetween(cdf, 2, 4, 0.6);
			assertProbaBetween(cdf, 2.5, 4.5, 0.6);
			assertProbaBetween(cdf, 2.5, 4.25, 0.525);
			assertProbaBetween(cdf, -1, 20, 1);
		}
		
		[Test]
		public void testInterpolatedCDFOfOneValue()
		{
			TimeSeries s = new TimeSeries(3);
			s.uniform(3);
			// All three samples equal 3, so the whole weight sits around 3: 0 below at 2, and 1
			// below at 4.
			ContinuousCumulativeDensityFunction cdf = new ContinuousCumulativeDensityFunction(s);
			AssertProbaOn(cdf, 2, 0, 1);
			AssertProbaOn(cdf, 4, 1, 0);
		}

		[Test]
		public void testProbaLessThanValueOnLastSegment()
		{
			CumulativeDensityFunction cdf = new CumulativeDensityFunction(timeSeries);
			// 0.55 lies halfway between P(X < 3) = 0.4 and P(X < 4) = 0.7, so the value at 3.5 is
			// interpolated linearly.
			Assert.AreEqual(0.55, cdf.probaLessThanValue(3.5), TEN_POWER_MINUS_TWELVE, "Probability to be less than 3.5");
		}
		
		[Test]
		public void testSimpleAndSingularCases()
		{
			TimeSeries s = new TimeSeries(3);
			// All three samples are 3, so P(X < 3) = 0 and P(X ≥ 3) = 1.
			s.uniform(3);
			CumulativeDensityFunction cdf = new CumulativeDensityFunction(s);
			
			AssertProbaOn(cdf, 2, 0, 1);
			AssertProbaOn(cdf, 3, 0, 1);
			AssertProbaOn(cdf, 4, 1, 0);
			
			// The series is refilled with its null value while silence is set. The assertions then
			// expect the cdf built earlier to report 0 on both sides, so it must reflect the
			// change without being rebuilt.
			s.silence = true;
			s.uniform(s.NullValue);
			s.silence = false;

			AssertProbaOn(cdf, 2, 0, 0);
			AssertProbaOn(cdf, 3, 0, 0);
			AssertProbaOn(cdf, 4, 0, 0);
			
			// now do another test with an empty series
			s = new TimeSeries(0);
			cdf = new CumulativeDensityFunction(s);
			AssertProbaOn(cdf, 2, 0, 0);
			AssertProbaOn(cdf, 3, 0, 0);
			AssertProbaOn(cdf, 4, 0, 0);
			
			s.silence = true;
			s.init(s.Start, s.timeStep, 3);
			s.uniform(s.NullValue);
			s[1] = 0;
			s.silence = false;
			
			AssertProbaOn(cdf, 0, 0, 1);
			AssertProbaOn(cdf, -1, 0, 1);
			AssertProbaOn(cdf, -0.01, 0, 1);
			AssertProbaOn(cdf, 1, 1, 0);
			AssertProbaOn(cdf, 1.001, 1, 0);
		}
	}
}
