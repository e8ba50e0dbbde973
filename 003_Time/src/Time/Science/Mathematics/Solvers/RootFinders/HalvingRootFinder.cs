using System;


namespace TIME.Science.Mathematics.Solvers.RootFinders
{
    /// <summary>
    /// Class which implements the bisection method for root finding. Starting from a given start interval [lower..upper],
    /// with a sign change of the function values on the interval boundaries and knowing that if the function was continous
    /// betwen these two boundaries there has to be a root.
    /// </summary>
    /// <remarks>
    /// Convergence is linear but also guaranteed
    /// </remarks>
    [Serializable]
    public class HalvingRootFinder : SimpleEnclosureMethods
    {
        /// <summary>
        /// Find the next intersection by using previously calculated values of the function.
        /// </summary>
        /// <param name="lower">the lower bound of the window</param>
        /// <param name="f_lower">the function value at lower</param>
        /// <param name="upper">the upper bound of the window</param>
        /// <param name="f_upper">the function value at upper</param>
        /// <returns>the next intersection value</returns>
        protected override double nextValue(double lower, double f_lower, double upper, double f_upper)
        {
            return (upper + lower) / 2.0D;
        }       
    }
}
