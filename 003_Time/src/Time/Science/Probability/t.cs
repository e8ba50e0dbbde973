using System;

namespace TIME.Science.Probability
{
    /// <summary>
    /// Student's t distribution.
    /// </summary>
    public class t
    {
        /// <summary>
        /// Probability that a Student variable with v degrees of freedom exceeds x.
        /// </summary>
        public static double UpperTail(double x, int v)
        {
            double tail = 0.5 * Sfun.regularized_beta_inc(v / (v + x * x), v / 2.0, 0.5);
            return x >= 0 ? tail : 1.0 - tail;
        }

        /// <summary>
        /// The critical value x that a Student variable with v degrees of freedom exceeds with probability p
        /// (e.g. p = 0.025 gives the bound of a two-sided 95% interval).
        /// </summary>
        public static double Inverse(double p, int v)
        {
            if (!(p > 0) || !(p < 1))
                throw new ArgumentOutOfRangeException("p", p, "A probability strictly between 0 and 1 is needed");
            if (v < 1)
                throw new ArgumentOutOfRangeException("v", v, "At least one degree of freedom is needed");
            if (p > 0.5)
                return -Inverse(1 - p, v);
            double lower = 0.0;
            double upper = 1.0;
            while (UpperTail(upper, v) > p)
                upper *= 2;
            for (int i = 0; i < 200 && upper - lower > 1e-12 * upper; i++)
            {
                double middle = (lower + upper) / 2;
                if (UpperTail(middle, v) > p)
                    lower = middle;
                else
                    upper = middle;
            }
            return (lower + upper) / 2;
        }
    }
}
