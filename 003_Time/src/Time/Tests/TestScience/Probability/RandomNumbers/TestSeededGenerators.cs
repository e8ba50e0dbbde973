/*
 * Checks that two Gaussian generators given the same seed produce identical sequences. Over 20000
 * draws it also checks the sample mean and variance of the Gaussian and the mean of a gamma
 * generator against their expected values.
 */
using NUnit.Framework;
using TIME.Science.Probability.RandomNumbers;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.TestScience.Probability.RandomNumbers
{
	[TestFixture]
	public class TestSeededGenerators : TIMETestCase
	{
		private const int N = 20000;

		[Test]
		public void testSameSeedSameSequenceAndExpectedMoments()
		{
			GaussianGenerator g1 = new GaussianGenerator(7), g2 = new GaussianGenerator(7);
			GammaGenerator gamma = new GammaGenerator(7) {t = 2.5, lambda = 0.5};
			double sum = 0, sumSq = 0, gammaSum = 0;
			for (int i = 0; i < N; i++)
			{
				double x = g1.NextDouble();
				Assert.AreEqual(x, g2.NextDouble(), "Same seed should give the same sequence");
				sum += x;
				sumSq += x * x;
				gammaSum += gamma.NextDouble();
			}
			// The standard error of the mean is 1 / sqrt(20000), about 0.007, so 0.03 leaves wide
			// margin.
			Assert.AreEqual(0.0, sum / N, 0.03, "Gaussian mean");
			Assert.AreEqual(1.0, sumSq / N, 0.05, "Gaussian variance");
			// The expected gamma mean is t / lambda = 2.5 / 0.5 = 5.
			Assert.AreEqual(5.0, gammaSum / N, 0.1, "Gamma mean t / lambda");
		}
	}
}
