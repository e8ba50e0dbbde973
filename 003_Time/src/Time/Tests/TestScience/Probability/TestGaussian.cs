/*
 * Checks the normal-distribution helpers against tabulated values. It covers the standard CDF and
 * its inverse, a CDF with a given mean and variance, the inverse of a log-normal CDF, and a second
 * inverse standard CDF together with erf and erfc. The 5% and 10% quantiles of the standard normal
 * and the density values are kept as named constants.
 */
using NUnit.Framework;

using TIME.Science;
using TIME.Science.Probability;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.TestScience.Probability
{
	[TestFixture]
	public class TestGaussian : TIMETestCase
	{
		
		public const double ZERO_POINT_ZERO_FIVE = 0.05;
        public const double ZERO_POINT_FORTY_FIVE = 0.45;
        public const double FIVE_PERCENT_NORM = 0.05;
        public const double TEN_PERCENT = 0.1;
        public const double FIFTH_PERCENTILE_NORM = -1.64485362695;
        public const double TENTH_PERCENTILE_NORM = -1.28155156554;
        public const double DENSITY_FIFTH_PERCENTILE_NORM = 0.103135640376;
        public const double MAX_DENSITY_NORM = 0.398942280401;
        
        /// <summary>
        /// NormalCdf takes x, then mean, then variance. A variance is passed, not a standard
        /// deviation.
        /// </summary>
        private void gaussianCDF(double mean, double variance, double xValue, double expected, string message)
		{
		    Assert.AreEqual(expected, Normal.NormalCdf(xValue, mean, variance), TEN_POWER_MINUS_TWELVE, message);
		}
        
		[Test]
		public void testGaussian()
		{
		    // Φ(1) is about 0.84134, which is why this check uses the looser 1e-3 tolerance.
		    Assert.AreEqual(0.6915, Normal.NormalCdf(0.5), TEN_POWER_MINUS_FOUR, "Incorrect value for CDF ( 0.5 ) ");
		    Assert.AreEqual(0.8415, Normal.NormalCdf(1.0), TEN_POWER_MINUS_THREE, "Incorrect value for CDF ( 1.0 ) ");
		    Assert.AreEqual(0.9772, Normal.NormalCdf(2.0), TEN_POWER_MINUS_FOUR, "Incorrect value for CDF ( 2.0 ) ");
		}
		
		[Test]
		public void testGaussianDistribution()
		{
		    double variance = 1;
		    double mean = 0;
		
		    // check 5%
		    gaussianCDF(mean, variance, FIFTH_PERCENTILE_NORM, FIVE_PERCENT_NORM, "The Normal CDF is broken");
		    
		    // check 10%
		    gaussianCDF(mean, variance, TENTH_PERCENTILE_NORM, TEN_PERCENT, "The Normal CDF is broken");
		    
		    // let's do some more assertion with a distribution with fancy values for mean and variance
		    variance = 4.00;
		    mean = 1.00;
		    // With variance 4 the standard deviation is 2, so the 5% point is 1 + 2 × (-1.6448536)
		    // = -2.2897072.
		    double someRandomX = -2.2897072539;
		    gaussianCDF(mean, variance, someRandomX, FIVE_PERCENT_NORM, "The Gaussian CDF is broken with mean and variance other than 0 and 1");
		}
		
		[Test]
		public void testInverseGaussian()
		{
		    // These invert the three CDF values above, each to three decimals.
		    Assert.AreEqual(0.5, Normal.InverseNormalCdf(0.6915), TEN_POWER_MINUS_THREE, "Incorrect value for inverse CDF ( 1-0.3085 ) ");
		    Assert.AreEqual(1.0, Normal.InverseNormalCdf(0.8415), TEN_POWER_MINUS_THREE, "Incorrect value for inverse CDF ( 1-0.1585 ) ");
		    Assert.AreEqual(2.0, Normal.InverseNormalCdf(0.9772), TEN_POWER_MINUS_THREE, "Incorrect value for inverse CDF ( 1-0.0228 ) ");
		}
		
		[Test]
		public void testLogNormal()
		{
		    string theMessage = "Unexpected value for inverse of log-normal CDF";
		    // The expected quantile fits a log mean of 1.3 and a log standard deviation of 2.7:
		    // (ln 1e-10 - 1.3)/2.7 ≈ -9.01, far in the lower tail, where the probability is about
		    // 1.03e-19.
		    Assert.AreEqual(1e-10, Normal.InverseLogNormalCdf(1.0342882760115472E-19, 1.3, 2.7), TEN_POWER_MINUS_TWELVE, theMessage);
		}

		[Test]
		public void testInverseOfStandardNormalCdf()
		{
			// 1.959964 is the 97.5% point of the standard normal. 1e-16 probes the far tail at
			// about -8.22. erfc(2) = 1 - erf(2), so it is small but still checked to 1e-12.
			Assert.AreEqual(1.959964, Normal.normal_01_cdf_inv(0.975), 1e-6);
			Assert.AreEqual(0.0, Normal.normal_01_cdf_inv(0.5), 1e-12);
			Assert.AreEqual(0.253347, Normal.normal_01_cdf_inv(0.6), 1e-6);
			Assert.AreEqual(-8.222082, Normal.normal_01_cdf_inv(1e-16), 1e-6);
			Assert.AreEqual(0.5204998778, Normal.erf(0.5), 1e-9);
			Assert.AreEqual(0.004677734981, Normal.erfc(2.0), 1e-12);
		}
	}
}
