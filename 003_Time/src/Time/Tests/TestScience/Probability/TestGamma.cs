/*
 * Spot-checks special functions against fixed reference values. It covers the beta function with
 * its incomplete and regularized forms, and the gamma function with its logarithm for small whole
 * numbers. It also checks a large gamma value, the regularized lower and upper incomplete gamma,
 * and one gamma cumulative probability. Tolerances run from 10^-4 to 10^-9, and the large-argument
 * case uses a tolerance scaled to the expected value.
 */
using System;
using NUnit.Framework;

using TIME.Science;
using TIME.Science.Probability;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.TestScience.Probability
{
	[TestFixture]
	public class TestGamma : TIMETestCase
	{
		[Test]
		public void testBetaFunction()
		{
		    // B(1,1) = 1, and B(0.5,0.5) = Γ(0.5)²/Γ(1) = π, which matches within 1e-5.
		    Assert.AreEqual(1.0, Sfun.beta(1.0, 1.0), TEN_POWER_MINUS_FIVE, "Beta(a = 1, b = 1)");
		    Assert.AreEqual(3.14159267, Sfun.beta(0.5, 0.5), TEN_POWER_MINUS_FIVE, "Beta(a = 0.5, b = 0.5)");
		    Assert.AreEqual(2.5058, Sfun.beta(0.5, 0.7), TEN_POWER_MINUS_FIVE, "Beta(a = 0.5, b = 0.7)");
		}
		
		[Test]
		public void testBetaIncFunction()
		{
		    // beta_inc is not regularized. B(0.5; 1, 2) = ∫ from 0 to 0.5 of (1 - t) dt = 0.375,
		    // and dividing by B(1,2) = 0.5 gives the 0.75 checked by regularized_beta_inc.
		    Assert.AreEqual(1.3694384036017226, Sfun.beta_inc(0.4, 0.5, 0.5), TEN_POWER_MINUS_SEVEN, "Beta_inc(x = 0.4; a = 0.5, b = 0.5)");
		    Assert.AreEqual(1.0579001356, Sfun.beta_inc(0.5, 0.7, 0.3), TEN_POWER_MINUS_SEVEN, "Beta_inc(x = 0.5; a = 0.7, b = 0.3)");
		    Assert.AreEqual(0.375, Sfun.beta_inc(0.5, 1.0, 2.0), TEN_POWER_MINUS_NINE, "Beta_inc(x = 0.5 a = 1, b = 2)");
		}
		
		[Test]
		public void testGammaCDF()
		{
		    // With shape 1 the gamma distribution is exponential with rate 1, so P(X ≤ ln 2) = 1 -
		    // e^(-ln 2) = 0.5. Here 0.69314718056 is ln 2.
		    double theValue = Gamma.gammaCumulativeProba(0.69314718056, 1);
		    Assert.AreEqual(0.5, theValue, TEN_POWER_MINUS_FOUR, "Incorrect value for CDF for X = 0.69314718056, shape and scale param both at 1");
		}
		
		[Test]
		public void testGammaFunction()
		{
			// Γ(n) = (n-1)! for whole n, so 1 to 4 give 0!, 1!, 2! and 3!.
			Assert.AreEqual(1.0, MathTools.gamma(1.0), TEN_POWER_MINUS_NINE, "Gamma ( 1.0 )");
			Assert.AreEqual(1.0, MathTools.gamma(2.0), TEN_POWER_MINUS_NINE, "Gamma ( 2.0 )");
			Assert.AreEqual(2.0, MathTools.gamma(3.0), TEN_POWER_MINUS_NINE, "Gamma ( 3.0 )");
			Assert.AreEqual(6.0, MathTools.gamma(4.0), TEN_POWER_MINUS_NINE, "Gamma ( 4.0 )");
		}
		
		[Test]
		public void testGammaFunctionOfLargeArgument()
		{
			// Γ(40) = 39!, about 2.04e46, so an absolute tolerance would be meaningless and the
			// allowed error is scaled by the expected value.
			Assert.AreEqual(2.0397882081197444E+46, Gamma.gamma(40.0), 2.0397882081197444E+46 * TEN_POWER_MINUS_NINE, "Gamma ( 40.0 )");
		}
		
		[Test]
		public void testGammaIncComp()
		{
		    // The matching gamma_inc results add to 1 (0.0884 + 0.9116 and 0.7254 + 0.2746), so
		    // the two functions are the regularized upper and lower forms. The first argument is
		    // the shape: for shape 3 at x = 5.5, e^(-5.5)(1 + 5.5 + 15.125) ≈ 0.0884.
		    Assert.AreEqual(0.08837643235678554, Sfun.gamma_inc_comp(3.0, 5.5), TEN_POWER_MINUS_SEVEN, "gamma_inc_comp(3,5.5)");
		    Assert.AreEqual(0.7254449533140611, Sfun.gamma_inc_comp(5.0, 3.5), TEN_POWER_MINUS_SEVEN, "gamma_inc_comp(5,3.5)");
		}
		
		[Test]
		public void testGammaIncFunction()
		{
		    Assert.AreEqual(0.9116235676432145, Sfun.gamma_inc(3.0, 5.5), TEN_POWER_MINUS_SEVEN, "gamma_inc(3,5.5)");
		    Assert.AreEqual(0.2745550466859389, Sfun.gamma_inc(5.0, 3.5), TEN_POWER_MINUS_SEVEN, "gamma_inc(5,3.5)");
		}
		
		[Test]
		public void testLogGammaFunction()
		{
			// The same whole numbers as the gamma test, compared on the log scale, where log Γ(1)
			// = log Γ(2) = 0.
			Assert.AreEqual(Math.Log(1.0), MathTools.logGamma(1.0), TEN_POWER_MINUS_NINE, "Log Gamma ( 1.0 )");
			Assert.AreEqual(Math.Log(1.0), MathTools.logGamma(2.0), TEN_POWER_MINUS_NINE, "Log Gamma ( 2.0 )");
			Assert.AreEqual(Math.Log(2.0), MathTools.logGamma(3.0), TEN_POWER_MINUS_NINE, "Log Gamma ( 3.0 )");
			Assert.AreEqual(Math.Log(6.0), MathTools.logGamma(4.0), TEN_POWER_MINUS_NINE, "Log Gamma ( 4.0 )");
		}
		
		[Test]
		public void testRegularizedBetaValue()
		{
		    // Each value is the unregularized one divided by the full beta. For example, 1.3694 /
		    // π = 0.4359, and 1.0579 / B(0.7,0.3) with B(0.7,0.3) = π / sin(0.3π) ≈ 3.883 gives
		    // 0.2724.
		    Assert.AreEqual(0.43590578238618005, Sfun.regularized_beta_inc(0.4, 0.5, 0.5), TEN_POWER_MINUS_SEVEN, "Reg_beta_inc(0.4,0.5,0.5)");
		    Assert.AreEqual(0.2724284407, Sfun.regularized_beta_inc(0.5, 0.7, 0.3), TEN_POWER_MINUS_SEVEN, "Reg_beta_inc(0.5,0.7,0.0.3)");
		    Assert.AreEqual(0.75, Sfun.regularized_beta_inc(0.5, 1.0, 2.0), TEN_POWER_MINUS_SEVEN, "Reg_beta_inc(0.5,1,2)");
		}
	}
}
