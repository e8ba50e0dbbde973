/*
 * Static numeric helpers: linear interpolation through two points, two-point and
 * forward-difference slopes, clamping, and minimum and maximum over argument lists.
 */
using System;
using TIME.Science.Mathematics;

namespace TIME.Science.Utils
{
	public class MathUtils
	{
		public const double TEN_POWER_MINUS_NINE = 1E-09;
		public const double TEN_POWER_MINUS_ONE = 0.1;
		public const double TEN_POWER_MINUS_SEVEN = 1E-07;
		public const double TEN_POWER_MINUS_SIX = 0.000001;
		public const double TEN_POWER_MINUS_THREE = 0.001;

		public static double linearInterpolation(double x, double x_zero, double y_zero, double x_one, double y_one)
		{
			// Between (0,10) and (4,30) the slope is 5, so x 2 gives 10+2*5 = 20. Values of x
			// outside the two points extrapolate.
			double m = slope(x_zero, y_zero, x_one, y_one);
			double x_diff = x - x_zero;
			// Returning y_zero when x equals x_zero avoids a NaN result when x_zero equals x_one,
			// since 0 times an infinite slope is NaN.
			if ((x_diff == 0) | Double.IsInfinity(x_diff))
			{
				return y_zero;
			}
			return y_zero + (x_diff * m);
		}
		
		public static T linearInterpolation<T>(T x, T x_zero, T y_zero, T x_one, T y_one) where T : IConvertible
		{
			double result = linearInterpolation(x.ToDouble(null), x_zero.ToDouble(null), y_zero.ToDouble(null), x_one.ToDouble(null), y_one.ToDouble(null));
			// Convert.ChangeType rounds for integer types, with ties going to even. So an int
			// result of 2.5 comes back as 2.
			return (T)Convert.ChangeType(result, typeof(T));
		}
		
		public static double slope(double x_zero, double y_zero, double x_one, double y_one)
		{
			double x_diff = x_one - x_zero;
			double y_diff = y_one - y_zero;
			// Equal x values divide by zero, which gives infinity or NaN rather than an exception.
			return y_diff / x_diff;
		}
		
		public static double slope(IUnivariateFunction function, double x, double dx)
		{
			// This is a forward difference, so a smaller dx gives a closer value. A dx of zero
			// yields NaN or infinity.
			return (function.f(x + dx) - function.f(x)) / dx;
		}
		
		public static double bound(double value, double lower, double upper)
		{
			// If lower exceeds upper, the result is always lower.
			return Math.Max(lower, Math.Min(upper, value));
		}
		
		public static double boundZeroToOne(double value)
		{
			return bound(value, 0, 1);
		}
		
		public static double GetMinimum(params double[] values)
		{
			// An empty argument list returns positive infinity. GetMaximum likewise returns
			// negative infinity, and any NaN value makes the result NaN.
			double result = Double.PositiveInfinity;
			for (int i = 0; i < values.Length; i++)
			{
				result = Math.Min(result, values[i]);
			}
			return result;
		}

		public static double GetMaximum(params double[] values)
		{
			double result = Double.NegativeInfinity;
			for (int i = 0; i < values.Length; i++)
			{
				result = Math.Max(result, values[i]);
			}
			return result;
		}
	}
}
