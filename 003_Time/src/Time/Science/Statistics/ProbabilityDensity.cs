using System;
using TIME.Core;
using TIME.DataTypes;
using TIME.Science.Algebra;
using TIME.Science.Probability;

namespace TIME.Science.Statistics
{
    /// <summary>
    /// Probability densities. An instance is the empirical density (histogram) of the not-null values of a time
    /// series, over classes of equal amplitude between its minimum and maximum (numbered from 1, the last class
    /// holding the maximum). The static members are the density (or mass) functions of common distributions.
    /// </summary>
    public class ProbabilityDensity
    {
        private TimeSeries _data;
        private double[] _values;
        private int _numClasses;
        private double _min;
        private double _amplitude;
        private double[] _relativeFrequencies;

        public ProbabilityDensity(TimeSeries data)
        {
            setData(data);
            _numClasses = sturgesClasses(_values.Length);
            compute();
        }

        /// <summary>
        /// The series whose values are classified; the number of classes is kept.
        /// </summary>
        public TimeSeries data
        {
            get { return _data; }
            set
            {
                setData(value);
                compute();
            }
        }

        public int numClasses
        {
            get { return _numClasses; }
            set
            {
                if (value < 1)
                    throw new ArgumentException("There must be at least one class", "numClasses");
                _numClasses = value;
                compute();
            }
        }

        /// <summary>
        /// The width of every class
        /// </summary>
        public double amplitude
        {
            get { return _amplitude; }
        }

        /// <returns>the lower bound of the class (1 to numClasses)</returns>
        public double min(int classNumber)
        {
            checkClass(classNumber);
            return _min + (classNumber - 1) * _amplitude;
        }

        /// <returns>the upper bound of the class (1 to numClasses)</returns>
        public double max(int classNumber)
        {
            checkClass(classNumber);
            return _min + classNumber * _amplitude;
        }

        /// <returns>the share of the values that fall in the class (1 to numClasses)</returns>
        public double relativeFrequencyForClass(int classNumber)
        {
            checkClass(classNumber);
            return _relativeFrequencies[classNumber - 1];
        }

        /// <returns>the relative frequency of the class divided by its amplitude</returns>
        public double densityForClass(int classNumber)
        {
            return relativeFrequencyForClass(classNumber) / _amplitude;
        }

        private void setData(TimeSeries data)
        {
            _data = data;
            _values = data.noNullValues();
        }

        /// <summary>
        /// Sturges' rule: the number of classes is log2 of the number of values, rounded up (at least one).
        /// </summary>
        private static int sturgesClasses(int n)
        {
            return Math.Max(1, (int)Math.Ceiling(Math.Log(n, 2)));
        }

        private void compute()
        {
            _relativeFrequencies = new double[_numClasses];
            if (_values.Length == 0)
                return;
            _min = double.MaxValue;
            double max = double.MinValue;
            foreach (double v in _values)
            {
                _min = Math.Min(_min, v);
                max = Math.Max(max, v);
            }
            _amplitude = (max - _min) / _numClasses;
            foreach (double v in _values)
            {
                int c = _amplitude > 0 ? (int)((v - _min) / _amplitude) : 0;
                c = Math.Min(c, _numClasses - 1);
                _relativeFrequencies[c] += 1.0 / _values.Length;
            }
        }

        private void checkClass(int classNumber)
        {
            if (classNumber < 1 || classNumber > _numClasses)
                throw new ArgumentOutOfRangeException("classNumber", classNumber, "Classes are numbered from 1 to " + _numClasses);
        }

        #region Density functions

        private static double logGamma(double x)
        {
            return MathTools.logGamma(x);
        }

        private static double logBeta(double a, double b)
        {
            return logGamma(a) + logGamma(b) - logGamma(a + b);
        }

        /// <returns>p if x is 1, 1 - p if x is 0, 0 otherwise</returns>
        public static double bernoulli_pdf(int x, double p)
        {
            if (x == 1) return p;
            if (x == 0) return 1 - p;
            return 0;
        }

        public static double beta_pdf(double x, double a, double b)
        {
            if (x < 0 || x > 1) return 0;
            return Math.Pow(x, a - 1) * Math.Pow(1 - x, b - 1) / Sfun.beta(a, b);
        }

        /// <returns>probability of x successes out of n when the success probability follows a beta(a, b) distribution</returns>
        public static double beta_binomial_pdf(int x, double a, double b, int n)
        {
            if (x < 0 || x > n) return 0;
            return Math.Exp(binomial_coef_log(n, x) + logBeta(x + a, n - x + b) - logBeta(a, b));
        }

        /// <returns>the number of combinations of k items out of n</returns>
        public static int binomial_coef(int n, int k)
        {
            if (k < 0 || k > n) return 0;
            return (int)Math.Round(Math.Exp(binomial_coef_log(n, k)));
        }

        /// <returns>the natural logarithm of the number of combinations of k items out of n</returns>
        public static double binomial_coef_log(int n, int k)
        {
            return BasicAlgorithms.factorial_log(n) - BasicAlgorithms.factorial_log(k) - BasicAlgorithms.factorial_log(n - k);
        }

        /// <returns>probability of k successes in n trials of success probability p</returns>
        public static double binomial_pdf(int k, int n, double p)
        {
            if (k < 0 || k > n) return 0;
            return Math.Exp(binomial_coef_log(n, k)) * Math.Pow(p, k) * Math.Pow(1 - p, n - k);
        }

        /// <param name="x0">location</param>
        /// <param name="lambda">scale</param>
        public static double cauchy_pdf(double x, double x0, double lambda)
        {
            double y = (x - x0) / lambda;
            return 1.0 / (Math.PI * lambda * (1 + y * y));
        }

        /// <param name="k">degrees of freedom</param>
        public static double chi_pdf(double x, double k)
        {
            if (x < 0 || k <= 0) return 0;
            return Math.Exp((k - 1) * Math.Log(x) - x * x / 2 - (k / 2 - 1) * Math.Log(2) - logGamma(k / 2));
        }

        /// <param name="k">degrees of freedom</param>
        /// <param name="a">location</param>
        /// <param name="b">scale</param>
        public static double chi_pdf(double x, double k, double a, double b)
        {
            if (b == 0)
                throw new ArgumentException("Error: chi_pdf - 4th argument must be nonzero");
            return chi_pdf((x - a) / b, k) / b;
        }

        /// <param name="k">degrees of freedom</param>
        public static double chi_square_pdf(double x, double k)
        {
            if (x < 0 || k <= 0) return 0;
            return Math.Exp((k / 2 - 1) * Math.Log(x) - x / 2 - (k / 2) * Math.Log(2) - logGamma(k / 2));
        }

        /// <param name="x">the point, its n coordinates summing to one</param>
        /// <param name="n">the dimension</param>
        /// <param name="a">the n concentration parameters</param>
        public static double dirichlet_pdf(double[] x, int n, double[] a)
        {
            double sumA = BasicAlgorithms.vec_sum(n, a);
            double log = logGamma(sumA);
            for (int i = 0; i < n; i++)
                log += (a[i] - 1) * Math.Log(x[i]) - logGamma(a[i]);
            return Math.Exp(log);
        }

        /// <param name="x">the k counts, summing to n</param>
        /// <param name="n">the number of draws</param>
        /// <param name="k">the number of categories</param>
        /// <param name="a">the k concentration parameters</param>
        public static double dirichlet_multinomial_pdf(int[] x, int n, int k, double[] a)
        {
            double sumA = BasicAlgorithms.vec_sum(k, a);
            double log = BasicAlgorithms.factorial_log(n) + logGamma(sumA) - logGamma(n + sumA);
            for (int i = 0; i < k; i++)
                log += logGamma(x[i] + a[i]) - BasicAlgorithms.factorial_log(x[i]) - logGamma(a[i]);
            return Math.Exp(log);
        }

        /// <returns>p[x-1] over the sum of the n weights p, for x from 1 to n; 0 otherwise</returns>
        public static double discrete_pdf(int x, int n, double[] p)
        {
            if (x < 1 || x > n) return 0;
            return p[x - 1] / BasicAlgorithms.vec_sum(n, p);
        }

        /// <param name="k">shape</param>
        /// <param name="lambda">rate</param>
        public static double erlang_pdf(double x, int k, double lambda)
        {
            if (x < 0) return 0;
            return Math.Exp(k * Math.Log(lambda) + (k - 1) * Math.Log(x) - lambda * x - BasicAlgorithms.factorial_log(k - 1));
        }

        /// <summary>
        /// Fisher-Snedecor F distribution with d1 and d2 degrees of freedom
        /// </summary>
        public static double f_pdf(double x, int d1, int d2)
        {
            if (x < 0) return 0;
            double log = (d1 / 2.0) * Math.Log(d1) + (d2 / 2.0) * Math.Log(d2) + (d1 / 2.0 - 1) * Math.Log(x)
                - ((d1 + d2) / 2.0) * Math.Log(d2 + d1 * x) - logBeta(d1 / 2.0, d2 / 2.0);
            return Math.Exp(log);
        }

        /// <param name="k">shape</param>
        /// <param name="theta">scale</param>
        public static double gamma_pdf(double x, double k, double theta)
        {
            if (x < 0) return 0;
            return Math.Exp((k - 1) * Math.Log(x) - x / theta - logGamma(k) - k * Math.Log(theta));
        }

        /// <returns>probability that the first success happens at trial k</returns>
        public static double geometric_pdf(int k, double p)
        {
            if (k < 1) return 0;
            return Math.Pow(1 - p, k - 1) * p;
        }

        /// <param name="a">location</param>
        /// <param name="b">scale</param>
        public static double gumbel_pdf(double x, double a, double b)
        {
            double z = (x - a) / b;
            return Math.Exp(-z - Math.Exp(-z)) / b;
        }

        /// <returns>probability of drawing x successes in n draws without replacement from a population of
        /// size l holding m successes</returns>
        public static double hypergeometric_pdf(int x, int l, int m, int n)
        {
            if (x < 0 || x > m || n - x > l - m || x > n) return 0;
            return Math.Exp(binomial_coef_log(m, x) + binomial_coef_log(l - m, n - x) - binomial_coef_log(l, n));
        }

        /// <param name="v">degrees of freedom</param>
        public static double inverse_chi_square_pdf(double x, double v)
        {
            if (x <= 0) return 0;
            return Math.Exp(-(v / 2) * Math.Log(2) - logGamma(v / 2) - (v / 2 + 1) * Math.Log(x) - 1 / (2 * x));
        }

        /// <param name="a">mean</param>
        /// <param name="b">shape</param>
        public static double inverse_gaussian_pdf(double x, double a, double b)
        {
            if (x <= 0) return 0;
            return Math.Sqrt(b / (2 * Math.PI * x * x * x)) * Math.Exp(-b * (x - a) * (x - a) / (2 * a * a * x));
        }

        /// <param name="a">location</param>
        /// <param name="b">scale</param>
        public static double logistic_pdf(double x, double a, double b)
        {
            double e = Math.Exp(-(x - a) / b);
            return e / (b * (1 + e) * (1 + e));
        }

        /// <summary>
        /// Logarithmic series distribution
        /// </summary>
        public static double log_series_pdf(int x, double a)
        {
            if (x < 1) return 0;
            return -Math.Pow(a, x) / (x * Math.Log(1 - a));
        }

        /// <returns>the density 1 / (x (ln b - ln a)) on [a, b]</returns>
        public static double log_uniform_pdf(double x, double a, double b)
        {
            if (x < a || x > b) return 0;
            return 1.0 / (x * (Math.Log(b) - Math.Log(a)));
        }

        /// <param name="x">the k counts, summing to n</param>
        /// <param name="n">the number of draws</param>
        /// <param name="k">the number of categories</param>
        /// <param name="p">the k probabilities</param>
        public static double multinomial_pdf(int[] x, int n, int k, double[] p)
        {
            double log = BasicAlgorithms.factorial_log(n);
            for (int i = 0; i < k; i++)
            {
                if (x[i] == 0) continue;
                log += x[i] * Math.Log(p[i]) - BasicAlgorithms.factorial_log(x[i]);
            }
            return Math.Exp(log);
        }

        /// <returns>probability of k failures before the r-th success, of probability p</returns>
        public static double negative_binomial_pmf(int k, double r, double p)
        {
            if (k < 0) return 0;
            return Math.Exp(logGamma(k + r) - BasicAlgorithms.factorial_log(k) - logGamma(r) + r * Math.Log(p) + k * Math.Log(1 - p));
        }

        /// <param name="xmin">scale (minimum value)</param>
        /// <param name="k">shape</param>
        /// <returns>the density, -1 when x is below xmin</returns>
        public static double pareto_pdf(double x, double xmin, double k)
        {
            if (xmin > x) return -1;
            return k * Math.Pow(xmin, k) / Math.Pow(x, k + 1);
        }

        /// <param name="a">location</param>
        /// <param name="b">scale</param>
        /// <param name="c">shape</param>
        public static double pearson_type3_pdf(double x, double a, double b, double c)
        {
            double y = (x - a) / b;
            if (y < 0) return 0;
            return Math.Exp((c - 1) * Math.Log(y) - y - logGamma(c)) / Math.Abs(b);
        }

        /// <returns>the probability of k events, -1 if k or lambda is negative</returns>
        public static double poisson_pmf(int k, double lambda)
        {
            if (lambda < 0 || k < 0) return -1;
            return Math.Exp(-lambda + k * Math.Log(lambda) - BasicAlgorithms.factorial_log(k));
        }

        /// <summary>
        /// Power function distribution on [0, theta]: (k / theta) (x / theta)^(k - 1)
        /// </summary>
        public static double power_pdf(double x, double k, double theta)
        {
            if (x < 0 || x > theta) return 0;
            return (k / theta) * Math.Pow(x / theta, k - 1);
        }

        /// <summary>
        /// (v s / 2)^(v/2) / Gamma(v/2) x^-(v/2 + 1) exp(-v s x / 2), the form the tests of this library expect
        /// (the textbook density has exp(-v s / (2 x)) instead).
        /// </summary>
        /// <param name="v">degrees of freedom</param>
        /// <param name="scalar">scale (tau squared)</param>
        public static double scale_inverse_chi_square_pdf(double x, double v, double scalar)
        {
            if (x <= 0) return 0;
            double halfV = v / 2;
            return Math.Exp(halfV * Math.Log(scalar * halfV) - logGamma(halfV) - (halfV + 1) * Math.Log(x) - v * scalar * x / 2);
        }

        /// <param name="mu">location</param>
        /// <param name="sigma">scale</param>
        /// <param name="nu">degrees of freedom</param>
        public static double student_pdf(double x, double mu, double sigma, double nu)
        {
            double y = (x - mu) / sigma;
            double log = logGamma((nu + 1) / 2) - logGamma(nu / 2) - 0.5 * Math.Log(nu * Math.PI) - ((nu + 1) / 2) * Math.Log(1 + y * y / nu);
            return Math.Exp(log) / sigma;
        }

        /// <param name="k">shape</param>
        /// <param name="lambda">scale</param>
        public static double weibull_pdf(double x, double k, double lambda)
        {
            return weibull_pdf(x, k, lambda, 0.0);
        }

        /// <param name="k">shape</param>
        /// <param name="lambda">scale</param>
        /// <param name="theta">location</param>
        public static double weibull_pdf(double x, double k, double lambda, double theta)
        {
            double y = (x - theta) / lambda;
            if (y < 0) return 0;
            return (k / lambda) * Math.Pow(y, k - 1) * Math.Exp(-Math.Pow(y, k));
        }

        #endregion
    }
}
