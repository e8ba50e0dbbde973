/*
 * Builds a cumulative distribution table from an observed Data series and answers probability and
 * value lookups against it. It also provides static closed-form CDFs for named distributions.
 * Setting the data property subscribes to the series and rebuilds at once. Each later update from
 * that same series rebuilds _cdf (column 0 value, column 1 cumulative probability), refills the
 * curve point list, caches the non-null count and notifies this object's own observers. Queries
 * read only _cdf and the cached count, so they reflect the last update. Subclasses override
 * updateCDF or updateCurveDescription to derive further tables or curve shapes.
 */
using System;
using TIME.DataTypes;
using TIME.Core;
using TIME.Core.Metadata;
using TIME.Science.Probability;
using TIME.Science.Algebra;


namespace TIME.Science.Statistics
{

	public abstract class AbstractCumulativeDensityFunction : Subject, Observer
	{

		public const int INDEX_VALUE = 0;
		public const int INDEX_PROBABILITY = 1;

		protected double[,] _cdf;
		protected PointListData _curveDescription;
		protected Data _d;
		/// <summary>
		/// Snapshot of the series' NotNullCount from the last update; percentile uses it to size
		/// one sample's probability step.
		/// </summary>
		protected int _cachedNoNullCount;

		protected AbstractCumulativeDensityFunction(Data d)
		{
			_curveDescription = new PointListData();
			// Goes through the property setter, so construction subscribes to d and builds the
			// table straight away; the curve list is created first because that build refills it.
			data = d;
		}

		[Input]
		public Data data
		{
			get { return _d; }
			set
			{
				// Detach from the previous series first, otherwise its later notifications would
				// still pass the check in update against whatever _d held before.
				if (_d != null)
				{
					_d.unsubscribe(this);
				}

				_d = value;

				if (_d != null)
				{
					_d.subscribe(this);
					// Rebuild immediately; with null nothing is rebuilt and _cdf keeps its
					// previous table, or stays null if none was ever built.
					update(_d);
				}
			}
		}

		protected virtual void updateCDF()
		{
			if (_d == null)
			{
				return;
			}
			_cdf = DataStatistics.cumulativeDensityFunction(_d);
			updateCurveDescription();
		}

		public int Count
		{
			get
			{
				// _cdf is only assigned by updateCDF, so this throws if data has been null since
				// construction.
				return _cdf.GetLength(0);
			}
		}



		public virtual void update(Subject s)
		{
			// Reference comparison ignores notifications from any other subject; the table is
			// rebuilt before the count is cached and observers are notified.
			if (s != null && (object)_d == (object)s)
			{
				updateCDF();
				_cachedNoNullCount = _d.NotNullCount;
				notify();
			}
		}

		protected virtual void updateCurveDescription()
		{
			_curveDescription.silence = true;
			int count = Count;
			_curveDescription.Clear();
			for (int curveIndex = 0; curveIndex < count; curveIndex++)
			{
				// One curve point per table row: x is the value, y its cumulative probability.
				_curveDescription.add(_cdf[curveIndex, INDEX_VALUE], _cdf[curveIndex, INDEX_PROBABILITY]);
			}
			_curveDescription.silence = false;
		}

		protected double cdfValue(int itemIndex)
		{
			return _cdf[itemIndex, INDEX_VALUE];
		}

		protected double cdfProbability(int itemIndex)
		{
			return _cdf[itemIndex, INDEX_PROBABILITY];
		}

		public virtual PointListData curve
		{
			get { return _curveDescription; }
		}

		/// <summary>
		/// Step function: 0 below 0, 1 - p on [0, 1), 1 from 1 upward; x = 0, p = 0.3 gives 0.7.
		/// </summary>
		public static double bernoulli_cdf(int x, double p)
		{
			double retour = 0;

			if (x < 0)
			{
				retour = 0.0;
			}
			else if (x < 1)
			{
				retour = 1.0 - p;
			}
			else
			{
				retour = 1.0;
			}

			return retour;
		}

		public static double beta_cdf(double x, double a, double b)
		{
			double retour = 0;

			if (x <= 0.0)
			{
				retour = 0.0;
			}
			else if (x <= 1.0)
			{
				retour = Sfun.regularized_beta_inc(x, a, b);
			}
			else
			{
				retour = 1.0;
			}

			return retour;
		}

		/// <summary>
		/// Sums C(n,i) p^i (1-p)^(n-i) for i = 0 up to floor(k); k at or past n gives 1, and for k
		/// &lt; n, p = 0 gives 1 and p = 1 gives 0. Example: k = 1, n = 2, p = 0.5 gives 0.25 + 0.5
		/// = 0.75.
		/// </summary>
		public static double binomial_cdf(double k, int n, double p)
		{
			double retour = 0;

			if (k < 0.0)
			{
				retour = 0.0;
			}
			else if (n <= k)
			{
				retour = 1.0;
			}
			else if (p == 0.0)
			{
				retour = 1.0;
			}
			else if (p == 1.0)
			{
				retour = 0.0;
			}
			else
			{
				retour = 0.0;
				for (int i = 0; i <= k; i++)
				{
					int coef = ProbabilityDensity.binomial_coef(n, i);
					double coef2 = coef * Math.Pow(p, i) * Math.Pow(1.0 - p, n - i);
					retour = retour + coef2;
				}
			}

			return retour;
		}

		/// <summary>
		/// Returns 0 when lambda is not positive; otherwise x = x0 gives 0.5 since atan(0) is 0.
		/// </summary>
		public static double cauchy_cdf(double x, double x0, double lambda)
		{
			double retour = 0;

			if (lambda > 0)
			{
				double tmp1 = (x - x0) / lambda;
				retour = 0.5 + (Math.Atan(tmp1) / Math.PI);
			}

			return retour;
		}

		public static double chi_cdf(double x, double k)
		{
			double retour = 0;

			if ((k > 0) && (x > 0))
			{
				retour = Sfun.gamma_inc((k / 2), (x * x / 2));
			}

			return retour;
		}

		/// <summary>
		/// Standardises x by location a and scale b before the gamma_inc call; b = 0 is rejected to
		/// avoid dividing by zero.
		/// </summary>
		public static double chi_cdf(double x, double k, double a, double b)
		{
			double retour = 0;

			if (b == 0)
			{
				throw new System.ArgumentException("Error: chi_cdf - 4th argument must be nonzero");
			}

			double tmp3 = (x - a) / b;
			if ((k > 0) && (tmp3 > 0.0))
			{
				retour = Sfun.gamma_inc((k / 2), (tmp3 * tmp3 / 2));
			}

			return retour;
		}

		public static double chi_square_cdf(double x, double a)
		{
			double retour = 0;

			retour = Sfun.gamma_inc(a / 2.0, x / 2.0);

			return retour;
		}

		public static double gamma_cdf(double x, double k, double theta)
		{
			double retour = 0;

			if ((k > 0) && (theta > 0) && (x >= 0))
			{
				retour = Sfun.gamma_inc(k, x / theta);
			}

			return retour;
		}

		/// <summary>
		/// Treats p[0..n-1] as weights and returns the share of total weight in the first x
		/// entries. Example: x = 2, n = 4, p = {1,1,1,1} gives 2 / 4 = 0.5.
		/// </summary>
		public static double discrete_cdf(int x, int n, double[] p)
		{
			double retour = 0;
			double sum1 = 0;
			double sum2 = 0;

			if (x < 1)
			{
				retour = 0.0;
			}
			else if (x < n)
			{
				for (int i = 0; i < x; i++)
				{
					sum1 = sum1 + p[i];
				}

				sum2 = sum1;
				for (int i = x; i < n; i++)
				{
					sum2 = sum2 + p[i];
				}

				retour = sum1 / sum2;
			}
			else if (n <= x)
			{
				retour = 1.0;
			}

			return retour;
		}

		/// <summary>
		/// Adds p[i] / total for each xi[i] not above x and stops at the first xi[i] greater than
		/// x, so xi is read as ascending. Example: xi = {1,2,3}, p = {1,1,2}, x = 2.5 gives 0.25 +
		/// 0.25 = 0.5.
		/// </summary>
		public static double empirical_discrete_cdf(double x, int n, double[] p, double[] xi)
		{
			double retour = 0;
			double P = 0;
			for (int i = 0; i < n; i++)
			{
				P = P + p[i];
			}
			for (int i = 0; i < n; i++)
			{
				if (x < xi[i])
				{
					return retour;
				}
				retour = retour + (p[i] / P);
			}
			return retour;
		}

		public static double erlang_cdf(double x, int k, double lambda)
		{
			double retour = 0;

			if ((k > 0) && (lambda > 0) && (x >= 0))
			{
				// For integer k, gamma(k) equals (k - 1)!, so the two factors are equal in value.
				retour = (Sfun.gamma_inc(k, lambda * x) * Sfun.gamma(k)) / BasicAlgorithms.factorial(k - 1);
			}

			return retour;
		}

		public static double f_cdf(double x, int d1, int d2)
		{
			double retour = 0;

			if (d1 <= 0 || d2 <= 0)
			{
				throw new System.ArgumentException("Error: f_cdf - the degree of freedom must be a positive integer.");
			}

			double arg1 = (d1 * x) / ((d1 * x) + d2);

			// Dividing by 2.0 keeps the half degrees of freedom fractional instead of truncating
			// them as integer division would.
			retour = Sfun.regularized_beta_inc(arg1, d1 / 2.0, d2 / 2.0);

			return retour;
		}

		public static double geometric_cdf(int k, double p)
		{
			double retour = 0;

			if (k > 0)
			{
				if (p == 1)
				{
					retour = 1.0;
				}
				else if ((p >= 0) && (p < 1))
				{
					retour = 1 - Math.Pow(1 - p, k);
				}
			}

			return retour;
		}

		public static double gumbel_cdf(double x, double a, double b)
		{
			double retour = 0;

			if (b <= 0)
			{
				throw new System.ArgumentException("Error: gumbel_cdf - the scale parameter must be positive.");
			}

			double tmp1 = (a - x) / b;

			retour = Math.Exp(-Math.Exp(tmp1));

			return retour;
		}

		public static double hypergeometric_cdf(int x, int n, int m, int l)
		{
			double retour = 0;

			// Rejected because x - 1 in the loop bound would wrap around to int.MaxValue.
			if (x == int.MinValue)
			{
				throw new System.OverflowException();
			}

			double coef1 = ProbabilityDensity.binomial_coef_log(l - m, n);
			double coef2 = ProbabilityDensity.binomial_coef_log(l, n);

			double tmp1 = Math.Exp(coef1 - coef2);
			retour = tmp1;
			for (int i = 0; i <= x - 1; i++)
			{
				// Each term is built from the previous one by a ratio, starting from exp(log
				// C(l-m, n) - log C(l, n)), so no large binomial coefficients are formed.
				tmp1 = tmp1 * ((m - i) * (n - i)) / ((i + 1) * (l - m - n + 1 + i));
				retour = retour + tmp1;
			}

			return retour;
		}

		public static double inverse_gaussian_cdf(double x, double a, double b)
		{
			double retour = 0;

			if (x > 0)
			{
				double tmp2, tmp3;

				double tmp1 = Math.Sqrt(b / x) * (x - a) / a;
				tmp2 = Normal.normal_01_cdf(tmp1);

				double tmp4 = -(Math.Sqrt(b / x) * (x + a) / a);
				tmp3 = Normal.normal_01_cdf(tmp4);

				retour = tmp2 + (Math.Exp(2 * b / a) * tmp3);
			}

			return retour;
		}

		public static double log_series_cdf(double x, double a)
		{
			double retour = 0;

			double tmp1 = -a / (Math.Log(1.0 - a));
			retour = tmp1;
			// Runs for i from 2 to floor(x), so x below 2 returns only the first term -a / ln(1 -
			// a).
			for (int i = 2; i <= x; i++)
			{
				tmp1 = (i - 1) * a * tmp1 / i;
				retour = retour + tmp1;
			}

			return retour;
		}

		public static double log_uniform_cdf(double x, double a, double b)
		{
			double retour = 0;

			// Log-linear between a and b, 1 for x at or above b, 0 for x at or below a.
			if (x > a && x < b)
			{
				retour = (Math.Log(x) - Math.Log(a)) / (Math.Log(b) - Math.Log(a));
			}
			else if (x > a)
			{
				retour = 1;
			}

			return retour;
		}

		public static double logistic_cdf(double x, double a, double b)
		{
			return 1.0 / (1.0 + Math.Exp((a - x) / b));
		}

		public static double pareto_cdf(double x, double xmin, double k)
		{
			double retour = 0;

			if (x >= xmin)
			{
				retour = 1 - Math.Pow(xmin / x, k);
			}

			return retour;
		}

		public static double poisson_cdf(int k, double lambda)
		{
			double retour = 0;

			if (lambda <= 0)
			{
				return 0;
			}
			else if (k < 0)
			{
				return retour;
			}

			double tmp = Math.Exp(-lambda);
			retour = tmp;
			// Each term is the previous times lambda / i, which avoids factorials; k = 1, lambda =
			// 1 gives 2e^-1, about 0.7358.
			for (int i = 1; i <= k; i++)
			{
				double tmp1 = tmp;
				tmp = tmp1 * lambda / i;
				retour = retour + tmp;
			}
			return retour;
		}

		public static double power_cdf(double x, double k, double theta)
		{
			if (x <= 0.0)
			{
				return 0.0;
			}
			else if (x <= theta)
			{
				return Math.Pow(x / theta, k);
			}
			return 1.0;
		}

		public static double student_cdf(double x, double mu, double sigma, double nu)
		{
			double retour = 0;

			double z = (x - mu) / sigma;

			// The half beta_inc value is the tail area beyond |z|; it is returned as is for z at
			// or below 0 and complemented for z above 0.
			retour = 0.5 * Sfun.beta_inc(0.5 * nu, 0.5, nu / (nu + (z * z)));

			if (z <= 0.0)
			{
				return retour;
			}
			return 1.0 - retour;
		}

		public static double weibull_cdf(double x, double k, double lambda)
		{
			double retour = 0;

			if (x >= 0)
			{
				retour = 1 - Math.Exp(-Math.Pow(x / lambda, k));
			}

			return retour;
		}

		public static double weibull_cdf(double x, double k, double lambda, double theta)
		{
			double retour = 0;

			retour = weibull_cdf(x - theta, k, lambda);

			return retour;
		}

		public static double inverse_chi_square_cdf(double x, double v)
		{
			double retour = 0;

			if (v <= 0 || x <= 0)
			{
				throw new System.ArgumentException("Error: inverse_chi_square_cdf - arguments must be positive.");
			}

			retour = 1.0 - Sfun.gamma_inc(v / 2.0, 1.0 / (2.0 * x));

			return retour;
		}

		public static double scale_inverse_chi_square_cdf(double x, double v, double scalar)
		{
			double retour = 0;

			if (x < 0 || v < 0)
			{
				throw new System.ArgumentException("Error: scale_inverse_chi_square_cdf - the argumente and parameter must be positive.");
			}

			retour = 1.0 - Sfun.gamma_inc(v / 2.0, scalar * v / (2 * x));

			return retour;
		}

		public static double negative_binomial_cdf(int k, double r, double p)
		{
			double retour = 0;

			// Rejected because k + 1 would wrap to int.MinValue.
			if (k == int.MaxValue)
			{
				throw new System.OverflowException();
			}

			retour = Sfun.regularized_beta_inc(p, r, (k + 1));

			return retour;
		}

		/// <summary>
		/// Step lookup with no interpolation. Rows (1, 0.25), (2, 0.5), (3, 1.0): x = 2 returns
		/// 0.5, x = 2.5 returns 1.0, x at or below 1 returns 0, past the last value 1.
		/// </summary>
		public virtual double probaLessStrictlyThan(double x)
		{
			if (_cdf.Length == 0)
			{
				return 0.0;
			}

			double lowerValue = _cdf[0, INDEX_VALUE];

			if (x <= lowerValue)
			{
				return 0;
			}

			int n = this.Count;
			int curveIndex = 0;
			while ((curveIndex < n - 1))
			{
				curveIndex++;
				lowerValue = _cdf[curveIndex, INDEX_VALUE];

				if (x <= lowerValue)
				{
					return _cdf[curveIndex, INDEX_PROBABILITY];
				}
			}
			return 1;
		}

		public virtual double probaBetween(double startInclusive, double end)
		{
			if (startInclusive > end)
			{
				throw new System.ArgumentException("Incorrect interval specification");
			}

			return (probaLessStrictlyThan(end) - probaLessStrictlyThan(startInclusive));
		}

		public virtual double probaMoreThanOrEqualTo(double x)
		{
			if (_cdf.Length == 0)
			{
				return 0.0;
			}
			return 1 - probaLessStrictlyThan(x);
		}

		/// <summary>
		/// Returns -infinity when there are no non-null samples, p is below one step, or no earlier
		/// row exists; once p reaches the last row's probability it returns the last value.
		/// </summary>
		public virtual double percentile(double probability)
		{
			double p = probability;
			checkProbability(p);

			double step = 1.0 / _cachedNoNullCount;

			if (_cachedNoNullCount <= 0)
			{
				return Double.NegativeInfinity;
			}

			step = 1.0 / _cachedNoNullCount;
			if (p < step)
			{
				return Double.NegativeInfinity;
			}

			if (p >= maxInternalProbability())
			{
				return maxInternalValue();
			}

			int indexPercentile = findIndexPercentile(p);
			if (indexPercentile <= 0)
			{
				return Double.NegativeInfinity;
			}

			// Rows (10,0.25),(20,0.5),(30,0.75),(40,1.0) with 4 samples: p = 0.75 finds index 2
			// and 0.75 - 0.5 - 0.25 is 0, so it returns 20; p = 0.6 falls back to row 0 and
			// returns 10.
			if (positiveOrAlmostZero(p - cdfProbability(indexPercentile - 1) - step))
			{
				return cdfValue(indexPercentile - 1);
			}

			int validIndex = indexPercentile - 2;
			if (validIndex > -1)
			{
				return cdfValue(validIndex);
			}

			return Double.NegativeInfinity;
		}

		public virtual double nonInfinityPercentile(double probability)
		{
			double result = percentile(probability);

			if (Double.IsInfinity(result))
			{
				return minInternalValue();
			}
			return result;
		}

		private bool positiveOrAlmostZero(double value)
		{
			if (value > 0)
			{
				return true;
			}

			// Tolerates rounding left when accumulated probabilities are subtracted, so an
			// exact-boundary p is not pushed back a row.
			if (Math.Abs(value) < 0.000000000001) // Very small error
			{
				return true;
			}
			return false;
		}

		private void checkProbability(double p)
		{
			if (p > 1 || p < 0)
			{
				throw new Exception("Probability must be in range 0-1 inclusive");
			}
		}

		/// <summary>
		/// Returns the first row from 1 to Count - 2 whose probability reaches p, else the last
		/// row; p = 0 gives 0, p = 1 the last row, an empty table -1.
		/// </summary>
		private int findIndexPercentile(double probability)
		{
			double proba = probability;

			if (_cdf.Length == 0)
			{
				return -1;
			}
			if (proba == 0)
			{
				return 0;
			}
			if (proba == 1)
			{
				return (this.Count - 1);
			}


			for (int curveIndex = 1; curveIndex < this.Count - 1; curveIndex++)
			{
				double otherCumulProba = _cdf[curveIndex, INDEX_PROBABILITY];
				if (proba <= otherCumulProba)
				{
					return curveIndex;
				}
			}
			return this.Count - 1;
		}


		private double maxInternalProbability()
		{
			return _cdf[this.Count - 1, INDEX_PROBABILITY];
		}

		private double maxInternalValue()
		{
			return _cdf[this.Count - 1, INDEX_VALUE];
		}

		private double minInternalValue()
		{
			return _cdf[0, INDEX_VALUE];
		}

		/// <summary>
		/// Interpolates linearly between the found row and the one before it. With the rows above,
		/// p = 0.4 gives index 1 and 10 + (0.4 - 0.25) * 10 / 0.25 = 16; p below 0.25 extrapolates
		/// below 10.
		/// </summary>
		public virtual double valWithProbaEqualTo(double probability)
		{
			double p = probability;
			checkProbability(p);

			if (_cdf.Length == 0)
			{
				return 0;
			}
			if (p == 0)
			{
				return _cdf[0, INDEX_VALUE];
			}
			if (p == 1)
			{
				return _cdf[this.Count - 1, INDEX_VALUE];
			}

			int lowerIndex = findIndexPercentile(p);
			double cumulProbaCurvePointP;
			double valeurCurvePointP;

			double cumulProbaAfterCurvePointP = _cdf[lowerIndex, INDEX_PROBABILITY];
			double valueAfterCurvePoint = _cdf[lowerIndex, INDEX_VALUE];
			if (lowerIndex == 0)
			{
				return valueAfterCurvePoint;
			}
			cumulProbaCurvePointP = _cdf[lowerIndex - 1, INDEX_PROBABILITY];
			valeurCurvePointP = _cdf[lowerIndex - 1, INDEX_VALUE];

			if (p == cumulProbaAfterCurvePointP)
			{
				return valueAfterCurvePoint;
			}
			if (p < cumulProbaAfterCurvePointP)
			{
				return (((p - cumulProbaCurvePointP) * (valueAfterCurvePoint - valeurCurvePointP)) / (cumulProbaAfterCurvePointP - cumulProbaCurvePointP))
				+ valeurCurvePointP;
			}

			return _cdf[this.Count - 1, INDEX_VALUE];
		}

		/// <summary>
		/// Interpolates between consecutive rows: below the first value gives the first
		/// probability, v = 15 between (10,0.25) and (20,0.5) gives 0.375, and past the last value,
		/// or with a single row, gives 1.
		/// </summary>
		public virtual double probaLessThanValue(double v)
		{
			if (_cdf.Length == 0)
			{
				return 0;
			}

			double cumulProbaCurvePointP, valueCurvePointP;
			double cumulProbaAfter, valueAfter;

			for (int upperIndex = 1; upperIndex < this.Count; upperIndex++)
			{
				cumulProbaCurvePointP = _cdf[upperIndex - 1, INDEX_PROBABILITY];
				valueCurvePointP = _cdf[upperIndex - 1, INDEX_VALUE];
				cumulProbaAfter = _cdf[upperIndex, INDEX_PROBABILITY];
				valueAfter = _cdf[upperIndex, INDEX_VALUE];

				if (v < valueCurvePointP)
				{
					return cumulProbaCurvePointP;
				}
				if (v == valueAfter)
				{
					return cumulProbaAfter;
				}
				if (v < valueAfter)
				{
					return (((v - valueCurvePointP) * (cumulProbaAfter - cumulProbaCurvePointP)) / (valueAfter - valueCurvePointP)) + cumulProbaCurvePointP;
				}
			}

			return 1;
		}

	}

}
