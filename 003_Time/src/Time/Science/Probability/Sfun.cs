using System;

namespace TIME.Science.Probability
{
    /// <summary>
    /// Special functions: gamma and beta functions and their incomplete forms. The incomplete gamma functions
    /// are regularised (P(a, x) and Q(a, x) = 1 - P(a, x)); beta_inc is the incomplete beta function B(x; a, b)
    /// and regularized_beta_inc is I_x(a, b) = B(x; a, b) / B(a, b).
    /// </summary>
    public static class Sfun
    {
        private const int MAX_ITERATIONS = 1000;
        private const double EPSILON = 1e-15;
        private const double TINY = 1e-300;

        public static double gamma(double x)
        {
            return MathTools.gamma(x);
        }

        public static double beta(double a, double b)
        {
            return Math.Exp(MathTools.logGamma(a) + MathTools.logGamma(b) - MathTools.logGamma(a + b));
        }

        /// <summary>
        /// Regularised lower incomplete gamma function P(a, x) = (1 / Gamma(a)) * integral from 0 to x of t^(a-1) e^-t dt
        /// </summary>
        public static double gamma_inc(double a, double x)
        {
            checkGammaArguments(a, x);
            if (x == 0.0)
                return 0.0;
            if (x < a + 1.0)
                return gammaSeries(a, x);
            return 1.0 - gammaContinuedFraction(a, x);
        }

        /// <summary>
        /// Regularised upper incomplete gamma function Q(a, x) = 1 - P(a, x)
        /// </summary>
        public static double gamma_inc_comp(double a, double x)
        {
            checkGammaArguments(a, x);
            if (x == 0.0)
                return 1.0;
            if (x < a + 1.0)
                return 1.0 - gammaSeries(a, x);
            return gammaContinuedFraction(a, x);
        }

        /// <summary>
        /// Incomplete beta function B(x; a, b) = integral from 0 to x of t^(a-1) (1-t)^(b-1) dt
        /// </summary>
        public static double beta_inc(double x, double a, double b)
        {
            return regularized_beta_inc(x, a, b) * beta(a, b);
        }

        /// <summary>
        /// Regularised incomplete beta function I_x(a, b)
        /// </summary>
        public static double regularized_beta_inc(double x, double a, double b)
        {
            if (x < 0.0 || x > 1.0)
                throw new ArgumentOutOfRangeException("x", x, "The incomplete beta function is defined for x in [0, 1]");
            if (x == 0.0 || x == 1.0)
                return x;
            double front = Math.Exp(MathTools.logGamma(a + b) - MathTools.logGamma(a) - MathTools.logGamma(b)
                + a * Math.Log(x) + b * Math.Log(1.0 - x));
            if (x < (a + 1.0) / (a + b + 2.0))
                return front * betaContinuedFraction(x, a, b) / a;
            return 1.0 - front * betaContinuedFraction(1.0 - x, b, a) / b;
        }

        private static void checkGammaArguments(double a, double x)
        {
            if (x < 0.0 || a <= 0.0)
                throw new ArgumentException("The incomplete gamma function needs a > 0 and x >= 0");
        }

        private static double gammaSeries(double a, double x)
        {
            double ap = a;
            double term = 1.0 / a;
            double sum = term;
            for (int n = 0; n < MAX_ITERATIONS; n++)
            {
                ap += 1.0;
                term *= x / ap;
                sum += term;
                if (Math.Abs(term) < Math.Abs(sum) * EPSILON)
                    break;
            }
            return sum * Math.Exp(-x + a * Math.Log(x) - MathTools.logGamma(a));
        }

        // Lentz's method for the continued fraction of Q(a, x)
        private static double gammaContinuedFraction(double a, double x)
        {
            double b = x + 1.0 - a;
            double c = 1.0 / TINY;
            double d = 1.0 / b;
            double h = d;
            for (int i = 1; i <= MAX_ITERATIONS; i++)
            {
                double an = -i * (i - a);
                b += 2.0;
                d = an * d + b;
                if (Math.Abs(d) < TINY) d = TINY;
                c = b + an / c;
                if (Math.Abs(c) < TINY) c = TINY;
                d = 1.0 / d;
                double del = d * c;
                h *= del;
                if (Math.Abs(del - 1.0) < EPSILON)
                    break;
            }
            return Math.Exp(-x + a * Math.Log(x) - MathTools.logGamma(a)) * h;
        }

        // Lentz's method for the continued fraction of the incomplete beta function
        private static double betaContinuedFraction(double x, double a, double b)
        {
            double qab = a + b;
            double qap = a + 1.0;
            double qam = a - 1.0;
            double c = 1.0;
            double d = 1.0 - qab * x / qap;
            if (Math.Abs(d) < TINY) d = TINY;
            d = 1.0 / d;
            double h = d;
            for (int m = 1; m <= MAX_ITERATIONS; m++)
            {
                int m2 = 2 * m;
                double aa = m * (b - m) * x / ((qam + m2) * (a + m2));
                d = 1.0 + aa * d;
                if (Math.Abs(d) < TINY) d = TINY;
                c = 1.0 + aa / c;
                if (Math.Abs(c) < TINY) c = TINY;
                d = 1.0 / d;
                h *= d * c;
                aa = -(a + m) * (qab + m) * x / ((a + m2) * (qap + m2));
                d = 1.0 + aa * d;
                if (Math.Abs(d) < TINY) d = TINY;
                c = 1.0 + aa / c;
                if (Math.Abs(c) < TINY) c = TINY;
                d = 1.0 / d;
                double del = d * c;
                h *= del;
                if (Math.Abs(del - 1.0) < EPSILON)
                    break;
            }
            return h;
        }
    }
}
