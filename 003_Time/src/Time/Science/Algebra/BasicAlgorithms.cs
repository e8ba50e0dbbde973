using System;

namespace TIME.Science.Algebra
{
    /// <summary>
    /// Elementary algorithms: factorials and sums.
    /// </summary>
    public static class BasicAlgorithms
    {
        /// <returns>n! as a real number</returns>
        public static double factorial(int n)
        {
            if (n < 0)
                throw new ArgumentException("factorial of a negative number", "n");
            double result = 1.0;
            for (int i = 2; i <= n; i++)
                result *= i;
            return result;
        }

        /// <returns>n! as an integer (n up to 12)</returns>
        public static int factorialInt(int n)
        {
            if (n < 0)
                throw new ArgumentException("factorial of a negative number", "n");
            int result = 1;
            for (int i = 2; i <= n; i++)
                result = checked(result * i);
            return result;
        }

        /// <returns>the natural logarithm of n!</returns>
        public static double factorial_log(int n)
        {
            if (n < 0)
                throw new ArgumentException("factorial of a negative number", "n");
            double result = 0.0;
            for (int i = 2; i <= n; i++)
                result += Math.Log(i);
            return result;
        }

        /// <returns>the sum of the first n values of the array</returns>
        public static double vec_sum(int n, double[] values)
        {
            double sum = 0.0;
            for (int i = 0; i < n; i++)
                sum += values[i];
            return sum;
        }
    }
}
