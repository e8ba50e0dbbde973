using System;


namespace TIME.Science.Mathematics.Solvers.RootFinders
{
    /// <summary>
    /// Class which implements the Ragulia Falsi method for root finding. Starting from a given start interval [lower..upper],
    /// with a sign change of the function values on the interval boundaries and knowing that if the function was continous
    /// betwen these two boundaries there has to be a root. 
    /// </summary>
    /// <remarks>
    /// Starting with an initial interval where the function is continuos and the function values have a sign change we can state
    /// there exists a root within this intervall (because a continuous function can only change its sign when intersecting the abscissa).
    /// 
    /// Assume L = 3 and U = -3, the root then has to be somewhere in between, using linear interpolation we are pretty sure
    /// that this wet spot, where the line intersects the abscissa is a lot better than just taking the average between the interval. If however
    /// the gap between the two interval endpoints is too large as to expect linearity we can't be sure that the sign changes have to emerge from
    /// another change in convexity and that there wouldn't be several roots. This problematic is resolved in the following manner : 1) the sign changes
    /// are tested beforehand to ensure that it at least might be possible to converge. 2) the function is assumed to behave reasonably on the interval
    /// which should mean that root finder shouldn't take inifinitively long to converge because the error of the linear approximation 
    /// shrinks along with the iterations depending on the order of the regularity of the function (given the function should be smooth-ish otherwise problems
    /// will emerge, there is no way to assure accuracy or convergence because of the reasons mentioned in the beginning).
    /// </remarks>
    [Serializable]
    public class RegulaFalsiRootFinder : SimpleEnclosureMethods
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
            return upper - f_upper * (upper - lower) / (f_upper - f_lower);
        }
    }    
}
