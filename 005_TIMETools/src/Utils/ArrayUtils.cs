using System;

namespace TIME.Tools.Utils
{
    /// <summary>
    /// Helpers over arrays of values.
    /// </summary>
    public static class ArrayUtils
    {
        /// <summary>
        /// The smallest value in the array (double.MaxValue when it is empty).
        /// </summary>
        public static double min(double[] array)
        {
            double result = double.MaxValue;
            foreach (double d in array)
                result = Math.Min(result, d);
            return result;
        }

        /// <summary>
        /// The largest value in the array (double.MinValue when it is empty).
        /// </summary>
        public static double max(double[] array)
        {
            double result = double.MinValue;
            foreach (double d in array)
                result = Math.Max(result, d);
            return result;
        }
    }
}
