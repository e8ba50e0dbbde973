/*
 * Checks the static probability functions in ProbabilityDensity, AbstractCumulativeDensityFunction
 * and CumulativeDensityFunInverse against fixed reference values, one test method per
 * distribution. Each assertion calls a function with literal arguments and compares the result to
 * an expected number, within a tolerance taken from constants on the TIMETestCase base class, or
 * exactly when no tolerance is given. Tests share no state and can run in any order. The only
 * fixture state is a series that SetUp builds and TearDown drops; no test reads it.
 */
using NUnit.Framework;
using TIME.Science.Statistics;
using TIME.Core;
using TIME.DataTypes;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.ScienceTests.Statistics
{
    /// <summary>
    /// NUnit runs SetUp before and TearDown after every test method, so each test starts with a
    /// freshly built series.
    /// </summary>
    [TestFixture]
    public class testProbDensityFunction : TIMETestCase
    {
        /// <summary>
        /// Holds the series built in SetUp; it is replaced before each test and set to null after
        /// it.
        /// </summary>
        private Data d;

        /// <summary>
        /// Overrides the base fixture hook and builds a 9-element TimeSeries, then calls uniform(5)
        /// on it.
        /// </summary>
        [SetUp]
        protected override void SetUp()
        {
            d = new TimeSeries(9);
            d.uniform(5);
        }
        
        /// <summary>
        /// Drops the reference to the series so nothing built for one test is kept after it ends.
        /// </summary>
        [TearDown]
        protected override void TearDown()
        {
            d = null;
        }

        [Test]
        public void testBernoulli()
        {
            // These assertions pass no tolerance, so the returned double must equal the expected
            // value exactly; the PDF at x = 0 is 1 - p, here 1 - 0.2 = 0.8.
            Assert.AreEqual(0.8, ProbabilityDensity.bernoulli_pdf(0, 0.2), "Bernoulli PDF(x = 0; p = 0.2)");
            Assert.AreEqual(0.2, ProbabilityDensity.bernoulli_pdf(1, 0.2), "Bernoulli PDF(x = 1; p = 0.2)");
            // The CDF is expected to be 0.0 below the support (x = -1), 1 - p at x = 0 and 1.0 at
            // x = 1, covering both sides of the single step.
            Assert.AreEqual(0.0, AbstractCumulativeDensityFunction.bernoulli_cdf(-1, 0.2), "Bernoulli CDF(x = -1; p = 0.2)");
            Assert.AreEqual(0.8, AbstractCumulativeDensityFunction.bernoulli_cdf(0, 0.2), "Bernoulli CDF(x =  0; p = 0.2)");
            Assert.AreEqual(1.0, AbstractCumulativeDensityFunction.bernoulli_cdf(1, 0.2), "Bernoulli CDF(x =  1; p = 0.2)");
        }

        [Test]
        public void testBeta()
        {
            // With a = b = 1 the beta distribution is uniform on [0, 1], so the density at 0.5 is
            // 1.0.
            Assert.AreEqual(1.0, ProbabilityDensity.beta_pdf(0.5, 1.0, 1.0), TEN_POWER_MINUS_NINE, "PDF(x = 1.0; a = 1.0, b = 1.0)");
            Assert.AreEqual(0.63661977236, ProbabilityDensity.beta_pdf(0.5, 0.5, 0.5), TEN_POWER_MINUS_NINE, "PDF(x = 0.5; a = 0.5, b = 0.5)");
            Assert.AreEqual(0.5, AbstractCumulativeDensityFunction.beta_cdf(0.5, 1.0, 1.0), TEN_POWER_MINUS_SEVEN, "CDF(x = 1.0; a = 1.0, b = 1.0)");
            // With a = b the distribution is symmetric about 0.5, so the CDF there must be 0.5
            // whatever the shape, checked for a = b = 0.5.
            Assert.AreEqual(0.5, AbstractCumulativeDensityFunction.beta_cdf(0.5, 0.5, 0.5), TEN_POWER_MINUS_SEVEN, "CDF(x = 0.5; a = 0.5, b = 0.5)");
            Assert.AreEqual(0.525237, AbstractCumulativeDensityFunction.beta_cdf(0.3, 0.4, 0.7), TEN_POWER_MINUS_SIX, "CDF(x = 0.3, a = 0.4, b = 0.7)");
        }

        [Test]
        public void testBetaBinomial()
        {
            // With a = b = 1 and n = 4 every outcome from 0 to 4 has the same probability, 1 / (n
            // + 1) = 0.2.
            Assert.AreEqual(0.2, ProbabilityDensity.beta_binomial_pdf(1, 1.0, 1.0, 4), TEN_POWER_MINUS_FIVE, "PDF(x = 1; a = 1.0, b = 1.0, n = 4)");
            Assert.AreEqual(0.15624941, ProbabilityDensity.beta_binomial_pdf(1, 0.5, 0.5, 4), TEN_POWER_MINUS_FIVE, "PDF(x = 1; a = 0.5, b = 0.5, n = 4)");
        }

        [Test]
        public void testBinomial()
        {
            //test binomial pdf
            Assert.AreEqual(0.0729, ProbabilityDensity.binomial_pdf(2, 5, TEN_POWER_MINUS_ONE), TEN_POWER_MINUS_NINE, "Binomial PDF: PDF(2;5,0.1)");
            // Worked value: C(20, 4) = 4845, and 4845 × 0.05^4 × 0.95^16 gives about 0.0133276, so
            // the argument order is successes, trials, probability.
            Assert.AreEqual(0.0133275857, ProbabilityDensity.binomial_pdf(4, 20, 0.05), TEN_POWER_MINUS_NINE, "Binomial PDF: PDF(4;20,0.05)");

            // Binomial coefficients are compared exactly, without a tolerance: C(4, 2) = 6 and
            // C(12, 5) = 792.
            Assert.AreEqual(6, ProbabilityDensity.binomial_coef(4, 2), "Binomial Coeffs C(4,2)");
            Assert.AreEqual(792, ProbabilityDensity.binomial_coef(12, 5), "Binomial Coeffs C(12,5)");

            //binomial cdf
            Assert.AreEqual(0.99144, AbstractCumulativeDensityFunction.binomial_cdf(2, 5, TEN_POWER_MINUS_ONE), TEN_POWER_MINUS_NINE, "Binomial CDF: CDF(2;5,0.1)");
            // The CDF sums the PMF from 0 up to and including the first argument, so it must
            // exceed the single PDF value asserted above for the same arguments.
            Assert.AreEqual(0.997426059665, AbstractCumulativeDensityFunction.binomial_cdf(4, 20, 0.05), TEN_POWER_MINUS_NINE, "Binomial CDF: CDF(4;20,0.05)");

            // The log form must equal the natural log of the coefficients above: ln 6 ≈
            // 1.791759469 and ln 792 ≈ 6.674561392.
            Assert.AreEqual(1.791759469, ProbabilityDensity.binomial_coef_log(4, 2), TEN_POWER_MINUS_NINE, "Log-binomial Coeffs Log_C(4,2)");
            Assert.AreEqual(6.674561392, ProbabilityDensity.binomial_coef_log(12, 5), TEN_POWER_MINUS_NINE, "Log-binomial Coeffs Log_C(12,5)");
        }

        [Test]
        public void testCauchy()
        {
            // Argument order is x, location, scale: at x = 4, location 2, scale 2 the density is 1
            // / (π × 2 × (1 + 1²)) = 1 / (4π) ≈ 0.0795775.
            Assert.AreEqual(0.07957747155, ProbabilityDensity.cauchy_pdf(4, 2, 2), TEN_POWER_MINUS_NINE, "Cauchy PDF(4;2,2)");
            Assert.AreEqual(0.12732395447, ProbabilityDensity.cauchy_pdf(7, 6, 2), TEN_POWER_MINUS_NINE, "Cauchy PDF(7;6,2)");
            // x is one scale above the location, so the CDF is 0.5 + atan(1) / π = 0.5 + 0.25 =
            // 0.75.
            Assert.AreEqual(0.75, AbstractCumulativeDensityFunction.cauchy_cdf(4, 2, 2), TEN_POWER_MINUS_NINE, "Cauchy CDF(4;2,2)");
            Assert.AreEqual(0.6475836175, AbstractCumulativeDensityFunction.cauchy_cdf(7, 6, 2), TEN_POWER_MINUS_NINE, "Cauchy CDF(7;6,2)");
            // The inverse CDF at probability 0.5 must return the location, here 2.
            Assert.AreEqual(2.0, CumulativeDensityFunInverse.cauchy_cdf_inv(0.5, 2, 2), TEN_POWER_MINUS_NINE, "Cauchy CDF_INV(0.5;2,2)");
            // Worked value: 6 + 2 × tan(π × (0.7 - 0.5)) = 6 + 2 × 0.72654 ≈ 7.4530851.
            Assert.AreEqual(7.4530850560107, CumulativeDensityFunInverse.cauchy_cdf_inv(0.7, 6, 2), TEN_POWER_MINUS_NINE, "Cauchy CDF_INV(0.7;6,2)");
        }

        [Test]
        public void testChi()
        {
            // The first argument is x and the second the degrees of freedom: for x = 4, k = 4 the
            // density is 4³ × e^(-8) / (2 × Γ(2)) ≈ 0.0107348.
            Assert.AreEqual(0.0107348041, ProbabilityDensity.chi_pdf(4, 4), TEN_POWER_MINUS_NINE, "Chi PDF: PDF(4;4)");
            Assert.AreEqual(0.239319814, ProbabilityDensity.chi_pdf(3, 5), TEN_POWER_MINUS_NINE, "Chi PDF: PDF(3;5)");
            // The four-argument overload called with 0 and 1 must give the same values as the
            // two-argument form above.
            Assert.AreEqual(0.0107348041, ProbabilityDensity.chi_pdf(4, 4, 0, 1), TEN_POWER_MINUS_NINE, "Chi PDF: PDF(4;4, 0, 1)");
            Assert.AreEqual(0.239319814, ProbabilityDensity.chi_pdf(3, 5, 0, 1), TEN_POWER_MINUS_NINE, "Chi PDF: PDF(3;5, 0, 1)");

            // The CDF is only checked through the four-argument overload, with a looser tolerance
            // than the PDF.
            Assert.AreEqual(0.9969808363488774, AbstractCumulativeDensityFunction.chi_cdf(4, 4, 0, 1), TEN_POWER_MINUS_SEVEN, "Chi CDF: CDF(4;4)");
            Assert.AreEqual(0.8909358420502278, AbstractCumulativeDensityFunction.chi_cdf(3, 5, 0, 1), TEN_POWER_MINUS_SEVEN, "Chi CDF: CDF(3;5)");
            }

        [Test]
        public void testChiSquare()
        {
            // The expected PDF at x = 0.38 with k = 15 is near zero, so the tolerance makes that
            // check very loose relative to its size.
            Assert.AreEqual(0.0870036967, ProbabilityDensity.chi_square_pdf(0.05, 3), TEN_POWER_MINUS_SEVEN, "Chi_Square_PDF(x = 0.05, k = 3)");
            Assert.AreEqual(4.5e-9, ProbabilityDensity.chi_square_pdf(0.38, 15), TEN_POWER_MINUS_SEVEN, "Chi_Square_PDF(x = 0.38, k = 15)");
            Assert.AreEqual(0.0001294751, AbstractCumulativeDensityFunction.chi_square_cdf(0.94, 10), TEN_POWER_MINUS_SEVEN, "Chi_Squre_CDF(x = 0.94, k = 10)");
            Assert.AreEqual(0.0811085883, AbstractCumulativeDensityFunction.chi_square_cdf(0.5, 3), TEN_POWER_MINUS_SEVEN, "Chi_Squre_CDF(x = 0.5, k = 3)");
        }

        [Test]
        public void testDirichlet()
        {
            // Both arrays hold the same four values, so each point is evaluated with a parameter
            // vector equal to itself; the second argument is the number of components.
            double[] x = new double[4] { 0.2, 0.3, 0.4, TEN_POWER_MINUS_ONE };
            double[] a = new double[4] { 0.2, 0.3, 0.4, TEN_POWER_MINUS_ONE };
            Assert.AreEqual(0.3997883604, ProbabilityDensity.dirichlet_pdf(x, 4, a), TEN_POWER_MINUS_SEVEN, "PDF for Dirichlet eg1");

            double[] x2 = new double[5] { TEN_POWER_MINUS_TWO, 0.06, 0.4, 0.28, 0.25 };
            double[] a2 = new double[5] { TEN_POWER_MINUS_TWO, 0.07, 0.89, 0.5, TEN_POWER_MINUS_ONE };
            Assert.AreEqual(0.34068843354, ProbabilityDensity.dirichlet_pdf(x2, 5, a2), TEN_POWER_MINUS_SEVEN, "PDF for Dirichlet eg2");

        }

        [Test]
        public void testDirichletMultinomial()
        {
            // The total count n and the category count k are derived from the array and passed in
            // as separate arguments next to it.
            int[] x = new int[3] { 5, 1, 2 };
            int n = x[0] + x[1] + x[2];
            int k = x.Length;
            double[] a = new double[3] { TEN_POWER_MINUS_ONE, 0.7, 0.2 };
            // Expected values are given to about 1e-7, matching the tolerance used.
            Assert.AreEqual(0.00205521, ProbabilityDensity.dirichlet_multinomial_pdf(x, n, k, a), TEN_POWER_MINUS_SEVEN, "PDF for dirichlet_multinomial eg1");

            int[] x2 = new int[4] { 5, 1, 0, 1 };
            int n2 = x2[0] + x2[1] + x2[2] + x2[3];
            int k2 = x2.Length;
            double[] a2 = new double[4] { 0.74, 0.15, 0.09, 0.02 };
            Assert.AreEqual(0.0015635849, ProbabilityDensity.dirichlet_multinomial_pdf(x2, n2, k2, a2), TEN_POWER_MINUS_SEVEN, "PDF for dirichlet_multinomial eg2");
        }

        [Test]
        public void testDiscrete() 
        {
            // The probability table has four entries that sum to 1.
            double[] p = new double[4] { 0.2, 0.3, TEN_POWER_MINUS_ONE, 0.4 };
            // The two calls swap the first two arguments; the test expects 0.0 when the first
            // exceeds the second and 0.5 the other way round.
            Assert.AreEqual(0.0, ProbabilityDensity.discrete_pdf(3, 2, p), "Discrete PDF eg1");
            Assert.AreEqual(0.5, ProbabilityDensity.discrete_pdf(2, 3, p), "Discrete PDF eg2");
        }

        [Test]
        public void testErlang() 
        {
            // Argument order is x, shape k, rate lambda.
            Assert.AreEqual(0.00592716567, ProbabilityDensity.erlang_pdf(2.0, 4, 0.3), TEN_POWER_MINUS_NINE, "Erlang PDF(x = 2; k = 4, lambda = 0.3)");
            Assert.AreEqual(0.0180447044, ProbabilityDensity.erlang_pdf(4.0, 6, 0.5), TEN_POWER_MINUS_NINE, "Erlang PDF(x = 4; k = 6, lambda = 0.5)");
            // Worked value: the CDF with k = 2 is 1 - e^(-λx)(1 + λx); with λx = 0.8 that is 1 -
            // 0.449329 × 1.8 ≈ 0.191208.
            Assert.AreEqual(0.191208, AbstractCumulativeDensityFunction.erlang_cdf(4.0, 2, 0.2), TEN_POWER_MINUS_SIX, "Erlang CDF(x = 4; k = 2, lambda = 0.2)");
            Assert.AreEqual(0.001321575, AbstractCumulativeDensityFunction.erlang_cdf(1.3, 6, 0.9), TEN_POWER_MINUS_SIX, "Erlang CDF(x = 1.3; k = 6, lambda = 0.9)");
        }

        [Test]
        public void testF() 
        {
            Assert.AreEqual(0.539155823, ProbabilityDensity.f_pdf(0.38, 10, 8), TEN_POWER_MINUS_SEVEN, "F_PDF(x = 0.38; d1 = 10, d2 = 8)");
            Assert.AreEqual(0.8647087469, ProbabilityDensity.f_pdf(0.79, 20, 12), TEN_POWER_MINUS_SEVEN, "F_PDF(x = 0.79; d1 = 20, d2 = 12)");
            Assert.AreEqual(0.0768574758, AbstractCumulativeDensityFunction.f_cdf(0.38, 10, 8), TEN_POWER_MINUS_SEVEN, "F_CDF(x = 0.38; d1 = 10, d2 = 8)");
            Assert.AreEqual(0.3097536942, AbstractCumulativeDensityFunction.f_cdf(0.79, 20, 12), TEN_POWER_MINUS_SEVEN, "F_CDF(x = 0.79; d1 = 20, d2 = 12)");
        }

        [Test]
        public void testGamma() 
        {
            // The labels name the third argument theta, a scale, and the density at x = 5 is very
            // small, so its check depends on the tolerance.
            Assert.AreEqual(0.0000350584, ProbabilityDensity.gamma_pdf(5.0, 0.7, 0.5), TEN_POWER_MINUS_SEVEN, "Gamma Scale PDF(x = 5; k = 0.7, theta = 0.5)");
            Assert.AreEqual(0.2941854767, ProbabilityDensity.gamma_pdf(1.0, 0.8, 0.8), TEN_POWER_MINUS_SEVEN, "Gamma Scale PDF(x = 1; k = 0.8, theta = 0.8)");
            Assert.AreEqual(0.9999829403, AbstractCumulativeDensityFunction.gamma_cdf(5.0, 0.7, 0.5), TEN_POWER_MINUS_SEVEN, "Gamma CDF(x = 5; k = 0.7, theta = 0.5)");
            Assert.AreEqual(0.7869364221, AbstractCumulativeDensityFunction.gamma_cdf(1.0, 0.8, 0.8), TEN_POWER_MINUS_SEVEN, "Gamma CDF(x = 1; k = 0.8, theta = 0.8)");
        }

        [Test]
        public void testGeometric()
        {
            // The PDF counts trials up to and including the first success: 0.6² × 0.4 = 0.144 for
            // k = 3.
            Assert.AreEqual(0.1440, ProbabilityDensity.geometric_pdf(3, 0.4), TEN_POWER_MINUS_NINE, "PDF(k = 3; p = 0.4)");
            Assert.AreEqual(0.013707076, ProbabilityDensity.geometric_pdf(16, 0.018), TEN_POWER_MINUS_NINE, "PDF(k = 16; p = 0.018)");

            // The CDF is 1 - (1 - p)^k: 1 - 0.6³ = 0.784.
            Assert.AreEqual(0.7840, AbstractCumulativeDensityFunction.geometric_cdf(3, 0.4), TEN_POWER_MINUS_NINE, "CDF(k = 3; p = 0.4)");
            Assert.AreEqual(0.252202852, AbstractCumulativeDensityFunction.geometric_cdf(16, 0.018), TEN_POWER_MINUS_NINE, "CDF(k = 16; p = 0.018)");
        }

        [Test]
        public void testGumbel()
        {
            // For location 0 and scale 1 the density is e^(-2) × exp(-e^(-2)) ≈ 0.135335 ×
            // 0.873423 ≈ 0.118205, and the CDF asserted below is exp(-e^(-2)) ≈ 0.873423.
            Assert.AreEqual(0.118204952, ProbabilityDensity.gumbel_pdf(2.0, 0.0, 1.0), TEN_POWER_MINUS_EIGHT, "PDF(x = 2; a = 0, b = 1)");
            Assert.AreEqual(0.103003327, ProbabilityDensity.gumbel_pdf(3.81, 1.2, 1.79), TEN_POWER_MINUS_EIGHT, "PDF(x = 3.81; a = 1.2, b = 1.79)");
            Assert.AreEqual(0.873423018, AbstractCumulativeDensityFunction.gumbel_cdf(2.0, 0.0, 1.0), TEN_POWER_MINUS_EIGHT, "CDF(x = 2; a = 0, b = 1)");
            Assert.AreEqual(0.792408836, AbstractCumulativeDensityFunction.gumbel_cdf(3.81, 1.2, 1.79), TEN_POWER_MINUS_EIGHT, "CDF(x = 3.81; a = 1.2, b = 1.79)");
        }

        [Test]
        public void testHypergeometric()
        {
            // Argument order is drawn successes, population size, successes in the population,
            // draws: C(4, 2) × C(2, 1) / C(6, 3) = 6 × 2 / 20 = 0.6.
            Assert.AreEqual(0.6, ProbabilityDensity.hypergeometric_pdf(2, 6, 4, 3), TEN_POWER_MINUS_EIGHT, "PDF(2; 6, 4, 3)");
            // Worked value: C(8, 2) × C(4, 2) / C(12, 4) = 28 × 6 / 495 ≈ 0.339394.
            Assert.AreEqual(0.339393939, ProbabilityDensity.hypergeometric_pdf(2, 12, 8, 4), TEN_POWER_MINUS_EIGHT, "PDF(2;12,8, 4)");
        }

        [Test]
        public void testInverseChiSquare()
        {
            Assert.AreEqual(0.005978552, ProbabilityDensity.inverse_chi_square_pdf(3.3, 4.0), TEN_POWER_MINUS_SEVEN, "PDF(3.3;4)");
            Assert.AreEqual(0.002948657, ProbabilityDensity.inverse_chi_square_pdf(4.71, 3.76), TEN_POWER_MINUS_SEVEN, "PDF(4.71;3.76)");
        }

        [Test]
        public void testInverseGaussian()
        {
            Assert.AreEqual(0.0388998887, ProbabilityDensity.inverse_gaussian_pdf(3.0, 1, 0.5), TEN_POWER_MINUS_SEVEN, "PDF(3; 1, 0.5)");
            Assert.AreEqual(0.035131197, ProbabilityDensity.inverse_gaussian_pdf(4.5, 2.0, 1.0), TEN_POWER_MINUS_SEVEN, "PDF(4.5; 2,1)");
            // With x, the mean and the shape all 1 the density reduces to 1 / √(2π) ≈ 0.398942.
            Assert.AreEqual(0.39894228, ProbabilityDensity.inverse_gaussian_pdf(1.0, 1.0, 1.0), TEN_POWER_MINUS_SEVEN, "PDF(1; 1, 1)");
        }

        [Test]
        public void testLogistic()
        {
            // Worked value: e^(-0.5) / (1 + e^(-0.5))² ≈ 0.606531 / 2.580937 ≈ 0.235004.
            Assert.AreEqual(0.235003712, ProbabilityDensity.logistic_pdf(2.5, 2.0, 1.0), TEN_POWER_MINUS_EIGHT, "PDF(2.5; 2, 1)");
            // Here x is half a scale below the location, so by symmetry the density is the one
            // above divided by the scale 2, giving 0.117502.
            Assert.AreEqual(0.117501856, ProbabilityDensity.logistic_pdf(2.0, 3.0, 2.0), TEN_POWER_MINUS_EIGHT, "PDF(2, 3, 2)");
        }

        [Test]
        public void testLogSeries()
        {
            Assert.AreEqual(0.09042817, ProbabilityDensity.log_series_pdf(3, 0.67), TEN_POWER_MINUS_SEVEN, "PDF(3, 0.67)");
            Assert.AreEqual(0.027535363911, ProbabilityDensity.log_series_pdf(7, 0.88), TEN_POWER_MINUS_SEVEN, "PDF(7, 0.88)");
        }

        [Test]
        public void testLogUniform()
        {
            Assert.AreEqual(0.30341307554, ProbabilityDensity.log_uniform_pdf(3.0, 1.5, 4.5), TEN_POWER_MINUS_SEVEN, "PDF(3,1.5, 4.5)");
            Assert.AreEqual(0.207595451862, ProbabilityDensity.log_uniform_pdf(3.178, 1.23, 5.6), TEN_POWER_MINUS_SEVEN, "PDF(3.178, 1.23, 5.6)");
        }

        [Test]
        public void testMultinomial()
        {
            int[] x = new int[] { 4, 10, 6 };
            double[] p = new double[3] { TEN_POWER_MINUS_ONE, 0.3, 0.6 };
            // n is the sum of the counts and k the array length; the expected values are rounded,
            // so the tolerance here is wider.
            Assert.AreEqual(0.00107, ProbabilityDensity.multinomial_pdf(x, x[0] + x[1] + x[2], x.Length, p), TEN_POWER_MINUS_FOUR, "PDF for multinomial eg1");

            int[] x2 = new int[] { 3, 0, 0, 2, 1 };
            double[] p2 = new double[] { 0.76, 0.04, 0.08, 0.11, TEN_POWER_MINUS_TWO };
            int n = x2[0] + x2[1] + x2[2] + x2[3] + x2[4];
            Assert.AreEqual(0.00319, ProbabilityDensity.multinomial_pdf(x2, n, x2.Length, p2), TEN_POWER_MINUS_FOUR, "PDF for multinomial eg2");
        }

        [Test]
        public void testNegativeBinomial()
        {
            // The second argument is non-integer in both calls, so the PMF must accept a
            // real-valued count parameter.
            Assert.AreEqual(0.113878617, ProbabilityDensity.negative_binomial_pmf(3, 1.2, 0.3), TEN_POWER_MINUS_SIX, "PMF(3;1.2,0.3)");
            Assert.AreEqual(0.016365426, ProbabilityDensity.negative_binomial_pmf(3, 0.19, 0.38), TEN_POWER_MINUS_SIX, "PMF(3;0.19,0.38)");
        }

        [Test]
        public void testPareto()
        {
            // Argument order is x, minimum, shape: 4 × 2⁴ / 3⁵ = 64 / 243 ≈ 0.263374, and the CDF
            // below is 1 - (2/3)⁴ ≈ 0.802469.
            Assert.AreEqual(0.263374486, ProbabilityDensity.pareto_pdf(3.0, 2.0, 4.0), TEN_POWER_MINUS_SEVEN, "PDF(3;2,4)");
            Assert.AreEqual(0.0350691426, ProbabilityDensity.pareto_pdf(6.8, 3.7, 5.0), TEN_POWER_MINUS_SEVEN, "PDF(6.8;3.7,5)");
            // When x is below the minimum the PDF is expected to return -1 as an error result,
            // compared exactly, while the CDF below returns 0.0.
            Assert.AreEqual(-1, ProbabilityDensity.pareto_pdf(4.1, 5.7, 4), "PDF(4.1.5.7,4)..testing xmin>x");

            Assert.AreEqual(0.802469136, AbstractCumulativeDensityFunction.pareto_cdf(3.0, 2.0, 4.0), TEN_POWER_MINUS_SEVEN, "CDF(3;2,4)");
            Assert.AreEqual(0.952305966, AbstractCumulativeDensityFunction.pareto_cdf(6.8, 3.7, 5.0), TEN_POWER_MINUS_SEVEN, "CDF(6.8;3.7,5)");
            Assert.AreEqual(0.0, AbstractCumulativeDensityFunction.pareto_cdf(4.1, 5.7, 4), "CDF(4.1;5.7,4)..testing xmin>x");
        }

        [Test]
        public void testPearson()
        {
            Assert.AreEqual(0.234308567, ProbabilityDensity.pearson_type3_pdf(3.5, 1.5, 1.5, 2.0), TEN_POWER_MINUS_SEVEN, "PDF(3.5;1.5,1.5,2)");
            Assert.AreEqual(0.06845302, ProbabilityDensity.pearson_type3_pdf(7.68, 1.2, 0.8, 5.01), TEN_POWER_MINUS_SEVEN, "PDF(7.68;1.2,0.8,5.01)");
        }

        [Test]
        public void testPoisson()
        {
            // Worked value: e^(-10) × 10³ / 3! ≈ 0.0000453999 × 1000 / 6 ≈ 0.0075667.
            Assert.AreEqual(0.00756665496, ProbabilityDensity.poisson_pmf(3, 10.0), TEN_POWER_MINUS_SEVEN, "PDF(3,10)");
            Assert.AreEqual(0.0115303672, ProbabilityDensity.poisson_pmf(7, 14.8), TEN_POWER_MINUS_SEVEN, "PDF(7, 14.8)");
            // A negative rate and a negative count both return -1.0 instead of a probability, so
            // callers must check for that result.
            Assert.AreEqual(-1.0, ProbabilityDensity.poisson_pmf(4, -1.0), "PDF(4,-1.0) .. Error: lambda has to be positive");
            Assert.AreEqual(-1.0, ProbabilityDensity.poisson_pmf(-4, 12.8), "PDF(-4, 12.8).. Error: k has to be a positive integer");
        }

        [Test]
        public void testPower()
        {
            // The expected values carry more digits than the tolerance needs.
            Assert.AreEqual(0.49149338731, ProbabilityDensity.power_pdf(1.3, 2.0, 2.3), TEN_POWER_MINUS_EIGHT, "PDF(1.3, 2.0, 2.3)");
            Assert.AreEqual(0.21136281971082, ProbabilityDensity.power_pdf(1.2, 0.3, 2.1), TEN_POWER_MINUS_EIGHT, "PDF(1.2, 0.3, 2.1)");
        }

        [Test]
        public void testScaleInverseChiSquare()
        {
            Assert.AreEqual(0.00071407825, ProbabilityDensity.scale_inverse_chi_square_pdf(2.31, 4, 1.5), TEN_POWER_MINUS_SEVEN, "PDF(2.31, 4. 1.5)");
            // Integer arguments are passed here while the first call uses a non-integer x, so both
            // forms must be accepted.
            Assert.AreEqual(0.0171311478, ProbabilityDensity.scale_inverse_chi_square_pdf(3, 1, 1), TEN_POWER_MINUS_SEVEN, "PDF(3,1,1)");

            Assert.AreEqual(0.627283311, AbstractCumulativeDensityFunction.scale_inverse_chi_square_cdf(2.31, 4, 1.5), TEN_POWER_MINUS_SEVEN, "CDF(2.31, 4. 1.5)");
            Assert.AreEqual(0.563702862, AbstractCumulativeDensityFunction.scale_inverse_chi_square_cdf(3, 1, 1), TEN_POWER_MINUS_SEVEN, "CDF(3,1,1)");
        }

        [Test]
        public void testStudent()
        {
            // Argument order is x, location, scale, degrees of freedom; the second call uses a
            // negative x and non-integer degrees of freedom.
            Assert.AreEqual(0.0229720354, ProbabilityDensity.student_pdf(3.0, 0.0, 1.0, 3.0), TEN_POWER_MINUS_SEVEN, "PDF(3;0,1,3)");
            Assert.AreEqual(0.175125054, ProbabilityDensity.student_pdf(-1.2, 0.0, 1.0, 4.29), TEN_POWER_MINUS_SEVEN, "PDF(-1.2,0,1,4.29)");
        }

        [Test]
        public void testWeibull()
        {
            // Argument order is x, shape, scale; the second call passes integers for all three.
            Assert.AreEqual(2.084650167, ProbabilityDensity.weibull_pdf(0.3, 1.7, 0.3), TEN_POWER_MINUS_EIGHT, "PDF(0.3; 1.7, 0.3)");
            Assert.AreEqual(0.213668559, ProbabilityDensity.weibull_pdf(3, 2, 4), TEN_POWER_MINUS_EIGHT, "PDF(3;2,4)");
            // A fourth argument of 0.0 must reproduce the three-argument result above within the
            // tolerance.
            Assert.AreEqual(2.084650167, ProbabilityDensity.weibull_pdf(0.3, 1.7, 0.3, 0.0), TEN_POWER_MINUS_EIGHT, "PDF(0.3; 1.7, 0.3, 0.0)");

            // A nonzero fourth argument changes the result: 0.2 raises the density from about
            // 2.0847 to about 2.2503 at the same x, shape and scale.
            Assert.AreEqual(2.250347768, ProbabilityDensity.weibull_pdf(0.3, 1.7, 0.3, 0.2), TEN_POWER_MINUS_EIGHT, "PDF(0.3; 1.7, 0.3, 0.2)");
            Assert.AreEqual(0.211448077, ProbabilityDensity.weibull_pdf(3, 2, 4, 0.5), TEN_POWER_MINUS_EIGHT, "PDF(3;2,4,0.5)");

        }
    }
}
