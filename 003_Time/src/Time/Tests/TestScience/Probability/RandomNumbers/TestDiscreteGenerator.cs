/*
 * Checks a two-valued discrete generator that yields 0 with probability 1/3 and 1 with probability
 * 2/3. A million seeded draws must give a ratio of ones to zeros within 0.01 of 2. A separate
 * public, non-test method prints that ratio over repeated batches, optionally with a freshly built
 * generator (no seed argument) for each batch, so convergence can be watched by eye.
 */
using System;
using TIME.Science.Probability.RandomNumbers;
using TIME.Tests.TestHelpers;
using NUnit.Framework;

namespace TIME.Tests.TestScience.Probability.RandomNumbers
{
	[TestFixture]
	public class TestDiscreteGenerator : TIMETestCase
	{
		public const int NUM_REALISATIONS = 1000000;
		public const int SEED = 1234;
		public const double TOLERANCE_RATIO_PROBA = 0.01;

		public void runInvestigateConvergenceProperties(bool newGenerator, int numRandom, int iterations)
		{
		    // This generator is used only when newGenerator is false, because otherwise it is
		    // replaced at the start of every batch.
		    DiscreteGenerator dg = newDG();

			int numZeros = 0;
			int numOnes = 0;

			double val;

			for(int i = 0; i < iterations; i++)
            {
            	if(newGenerator)
            	{
                	dg = newDG();
            	}
            	
            	numZeros = 0;
            	numOnes = 0;
            		
				for(int j = 0; j < numRandom; j++)
				{
					val = dg.NextDouble();
					if(val == 0) numZeros++;
					else if(val == 1) numOnes++;
				}

				// With no zeros in a batch this is a floating-point division by zero, giving
				// infinity or NaN and not an exception.
				double ratio = (double) numOnes / (double) numZeros;
				System.Console.WriteLine(ratio.ToString());
            }

		}

		private DiscreteGenerator newDG()
		{
			DiscreteGenerator dg = new DiscreteGenerator();

			double q = (2d/3d);
			double p = (1-q);
			// Each row pairs a value with its probability: 0 with 1/3 and 1 with 2/3.
			double[,] probs = { { 0, p}, { 1, q} };
			dg.probabilities = probs;
			return dg;
		}

		[Test]
		public void testDiscreteGenerator()
		{
			DiscreteGenerator dg = new DiscreteGenerator(SEED);

			double q = (2d/3d);
			double p = (1-q);
			double[,] probs = { { 0, p}, { 1, q} };
			dg.probabilities = probs;
	
			int numZeros = 0;
			int numOnes = 0;
	
			double val;
			for(int i = 0, n = NUM_REALISATIONS; i < n; i++)
			{
				val = dg.NextDouble();
				if(val == 0) numZeros++;
				else if(val == 1) numOnes++;
				else throw new AssertionException("The discrete values generator generated a value which should not have been: " + val);
			}

			// The expected ratio q/p = (2/3)/(1/3) = 2, which is about 666,667 ones to 333,333
			// zeros. The tolerance is absolute on the ratio.
			Assert.AreEqual(q / p, (double) numOnes / (double) numZeros, TOLERANCE_RATIO_PROBA, "The ratio of random numbers realisations is not within tolerance +/-1%");
		}

	}
}
