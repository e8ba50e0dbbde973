using System;

namespace TIME.Science.Statistics
{
    /// <summary>
    /// Inverses of cumulative density functions (quantile functions).
    /// </summary>
    public static class CumulativeDensityFunInverse
    {
        /// <param name="p">the probability, in (0, 1)</param>
        /// <param name="x0">location</param>
        /// <param name="lambda">scale</param>
        /// <returns>the x whose Cauchy cumulative probability is p</returns>
        public static double cauchy_cdf_inv(double p, double x0, double lambda)
        {
            if (p <= 0 || p >= 1)
                throw new ArgumentOutOfRangeException("p", p, "A probability strictly between 0 and 1 is needed");
            return x0 + lambda * Math.Tan(Math.PI * (p - 0.5));
        }
    }
}
