/*
 * Turns the stepped table into a piecewise-linear CDF with a density per segment. After each base
 * rebuild, it lays out 2n - 1 points that alternate original values and midpoints. It adds padding
 * rows at probability 0 and 1 and stores each segment's slope in a third column. The overridden
 * lookup and probabilityDensity locate x among these points; the rebuild also caches the steepest
 * slope and its start value.
 */
using System;
using TIME.Core;
using TIME.Science.Statistics;
using TIME.Science.Utils;

namespace TIME.Science.Statistics
{

	public class ContinuousCumulativeDensityFunction : CumulativeDensityFunction
	{

		public const int INDEX_PROBABILITY_DENSITY = 2;

		/// <summary>
		/// Columns are value, cumulative probability and density of the segment starting at that
		/// row; the last row's density stays 0.
		/// </summary>
		protected double[,] _interpolatedCdf;

		public double _maxProbabilityDensity;

		///<summary>The value corresponding to the maximum probability density</summary>
		private double _modalValue;

		public ContinuousCumulativeDensityFunction(Data d) : base(d)
		{
		}

		private int interpolationPointCount
		{
			get
			{
				return _interpolatedCdf.GetLength(0);
			}
		}


		protected override void updateCDF()
		{
			base.updateCDF();
			updateInterpolatedCurves();
		}

		private void updateInterpolatedCurves()
		{
			int nonInterpolatedPointCount = this.Count;
			int i, n;

			// Example: original rows (0,1/3),(10,2/3),(20,1) become
			// (-5,0),(5,2/3),(10,5/6),(15,1),(25,1).
			int n2 = (nonInterpolatedPointCount * 2) - 1;
			_interpolatedCdf = new double[Math.Max(n2, 0), 3];

			// One row yields a single point at probability 1 and no densities or mode; no rows
			// leave the table empty.
			if (nonInterpolatedPointCount < 2)
			{
				if (nonInterpolatedPointCount == 1)
				{
					_interpolatedCdf[0, INDEX_VALUE] = _cdf[0, INDEX_VALUE];
					_interpolatedCdf[0, INDEX_PROBABILITY] = 1;
				}
				return;
			}

			i = 1;

			while ((i < (nonInterpolatedPointCount - 1)))
			{
				n = 2 * i;
				_interpolatedCdf[n, INDEX_VALUE] = _cdf[i, INDEX_VALUE];
				_interpolatedCdf[n, INDEX_PROBABILITY] = (_cdf[i, INDEX_PROBABILITY] + _cdf[i + 1, INDEX_PROBABILITY]) / 2.0;
				_interpolatedCdf[n + 1, INDEX_VALUE] = (_cdf[i, INDEX_VALUE] + _cdf[i + 1, INDEX_VALUE]) / 2.0;
				_interpolatedCdf[n + 1, INDEX_PROBABILITY] = _cdf[i + 1, INDEX_PROBABILITY];
				i++;
			}

			n = 0;
			i = 0;
			_interpolatedCdf[n + 1, INDEX_VALUE] = (_cdf[i, INDEX_VALUE] + _cdf[i + 1, INDEX_VALUE]) / 2.0;
			_interpolatedCdf[n + 1, INDEX_PROBABILITY] = _cdf[i + 1, INDEX_PROBABILITY];
			// Places row 0 half an original gap below the first value at probability 0.
			_interpolatedCdf[n, INDEX_VALUE] = _interpolatedCdf[n + 1, INDEX_VALUE] - (_cdf[i + 1, INDEX_VALUE] - _cdf[i, INDEX_VALUE]);
			_interpolatedCdf[n, INDEX_PROBABILITY] = 0;

			// Must follow the first-segment block: with two original rows, row n - 1 is that
			// block's midpoint. The last row goes half a gap past the last value.
			i = nonInterpolatedPointCount - 1;
			n = 2 * i;
			_interpolatedCdf[n, INDEX_VALUE] = _interpolatedCdf[n - 1, INDEX_VALUE] + (_cdf[i, INDEX_VALUE] - _cdf[i - 1, INDEX_VALUE]);
			_interpolatedCdf[n, INDEX_PROBABILITY] = 1;

			_maxProbabilityDensity = Double.MinValue;
			double proba = 0;

			n = 0;

			while (n < (n2 - 1))
			{
				proba = MathUtils.slope(_interpolatedCdf[n, INDEX_VALUE], _interpolatedCdf[n, INDEX_PROBABILITY], _interpolatedCdf[n + 1, INDEX_VALUE], _interpolatedCdf[n + 1, INDEX_PROBABILITY]);

				_interpolatedCdf[n, INDEX_PROBABILITY_DENSITY] = proba;
				// Strict comparison keeps the first of equally steep segments as the mode.
				if (proba > _maxProbabilityDensity)
				{
					_modalValue = xValue(n);
					_maxProbabilityDensity = proba;
				}
				n++;
			}

		}

		public override double probaLessStrictlyThan(double x)
		{
			if (_cdf.Length == 0)
			{
				return 0.0;
			}

			int lowerIndex = findLowerIndex(x);
			if (lowerIndex < 0)
			{
				return 0;
			}

			// findLowerIndex returns the row count only when x lies beyond the last point.
			if (lowerIndex >= (interpolationPointCount - 1))
			{
				return 1;
			}

			return interpolatedCumulatedProbability(lowerIndex, x);
		}

		public double modalValue()
		{
			return (_modalValue);
		}

		public double maxDensity()
		{
			return (_maxProbabilityDensity);
		}


		public double probabilityDensity(double x)
		{
			if (_cdf.Length == 0)
			{
				return 0.0;
			}
			int lowerIndex = findLowerIndex(x);
			if (!indexInBounds(lowerIndex))
			{
				return 0;
			}

			return _interpolatedCdf[lowerIndex, INDEX_PROBABILITY_DENSITY];
		}

		///<summary>@param x The value to search</summary>
		///<returns> Returns -1 if lower than minValue, max when it's after maxValue </returns>
		private int findLowerIndex(double x)
		{
			// Returns the start row of the first segment whose upper end is at or above x, so a
			// value exactly on a row belongs to the segment ending there.
			double lowerValue = _interpolatedCdf[0, INDEX_VALUE];

			if (x <= lowerValue)
			{
				return -1;
			}

			int max = this.interpolationPointCount;

			int i = 0;

			while (i < max - 1)
			{
				i++;
				double upperValue = _interpolatedCdf[i, INDEX_VALUE];

				if (x <= upperValue)
				{
					return i - 1;
				}
			}
			return max;
		}

		private double xValue(int index)
		{
			return _interpolatedCdf[index, INDEX_VALUE];
		}

		private double interpolatedCumulatedProbability(int lowerIndex, double value)
		{
			int index = lowerIndex;
			checkCorrectIndex(index);

			if (index == interpolationPointCount - 1)
			{
				return 1;
			}

			return MathUtils.linearInterpolation(value
			, _interpolatedCdf[index, INDEX_VALUE]
			, _interpolatedCdf[index, INDEX_PROBABILITY]
			, _interpolatedCdf[index + 1, INDEX_VALUE]
			, _interpolatedCdf[index + 1, INDEX_PROBABILITY]);
		}

		private void checkCorrectIndex(int index)
		{
			if (!indexInBounds(index))
			{
				throw new ArgumentException("ContinuousCumulativeDensityFunction: Specified index is out of bounds");
			}
		}


		private bool indexInBounds(int index)
		{
			if (index < 0 || index >= this.interpolationPointCount)
			{
				return false;
			}
			return true;
		}

	}

}
