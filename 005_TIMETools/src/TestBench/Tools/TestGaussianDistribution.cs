/*
 * Draws 100000 values from a GaussianGenerator and checks that the sample mean is within 0.001 of
 * 0 and the sample standard deviation is within 0.01 of 1.
 */
using NUnit.Framework;
using TIME.DataTypes;
using TIME.Science.Probability.RandomNumbers;
using TIME.Tests.TestHelpers;
using TIME.Science.Statistics;

namespace TestBench.Tools {
	[TestFixture]
	public class TestGaussianDistribution : TIMETestCase
	{
		
		private GaussianGenerator gg;
		
		[ SetUp ] protected override void SetUp()
		{
			// A new generator with seed 1234 is built before every test, so each test starts from
			// the same seed.
			gg = new GaussianGenerator(1234);
		}
		
		[ TearDown ] protected override void TearDown()
		{
			gg = null;
		}
		
		[Test]
		public void testOutputStats()
		{
			TimeSeries ts = new TimeSeries(100000);
			for (int i=0; i<ts.count(); i++)
			{
				ts[i] = gg.NextDouble();
			}
			Assert.AreEqual(0, TIME.Science.Statistics.DataStatistics.mean(ts), 0.001, "Mean of 0");
			Assert.AreEqual(1, TIME.Science.Statistics.DataStatistics.stdDev(ts), 0.01, "St-dev of 1");
		}
	}
}
