/*
 * Builds three series with known relations and checks the correlations that CrossCorrelation
 * computes from them: a with itself, a against b = 1 - 2a, and c, which is a shifted by one step,
 * at lag 1.
 */
using NUnit.Framework;
using TIME.Core;
using TIME.DataTypes;
using TIME.Science.Statistics;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.ScienceTests.Mathematics
{
	[TestFixture]
	public class TestCrossCorrelationKnownSeries : TIMETestCase
	{
		[Test]
		public void testLinearlyRelatedAndLaggedSeries()
		{
			double[] x = {1, 4, 2, 8, 5, 7, 3, 6};
			TimeSeries a = new TimeSeries(x.Length), b = new TimeSeries(x.Length), c = new TimeSeries(x.Length);
			for (int i = 0; i < x.Length; i++)
			{
				a[i] = x[i];
				b[i] = 1 - 2 * x[i];
				// c at step i copies a at step i - 1; step 0 has no predecessor and is made null
				// below.
				c[i] = i == 0 ? 0 : x[i - 1];
			}
			c[0] = c.NullValue;
			CrossCorrelation cc = new CrossCorrelation {UseAllData = true, series = new Data[] {a, b, c}};
			cc.buildMatrices();
			Assert.AreEqual(1.0, cc.crossCorrelation[0, 0], TEN_POWER_MINUS_NINE, "A series is fully correlated with itself");
			Assert.AreEqual(-1.0, cc.crossCorrelation[0, 1], TEN_POWER_MINUS_NINE, "b = 1 - 2a");
			// Entry [2, 0] pairs c with a one step back, and c is exactly that lagged copy, so it
			// reads 1.
			Assert.AreEqual(1.0, cc.lag1CrossCorrelation[2, 0], TEN_POWER_MINUS_NINE, "c at t is a at t - 1");
		}
	}
}
