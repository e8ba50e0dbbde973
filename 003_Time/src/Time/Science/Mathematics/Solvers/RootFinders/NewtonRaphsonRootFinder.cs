using System;



namespace TIME.Science.Mathematics.Solvers.RootFinders
{
    /// <summary>
    /// Class which implements the Newton-Raphson method for root finding. It is based on the convergence of a tangent
    /// to approximate the root. Starting from an initial value the tangent of that value is used to determine the next
    /// value given by the intercept with the abscissa.
    /// </summary>
    /// <remarks>
    /// This method is based on a local convergence, the first value needs to be very close to the root 
    /// so that it works with an acceptable degree of accureacy. The function needs to be derivable.
    /// </remarks>
    [Serializable]
    public class NewtonRaphsonRootFinder : RootFinder
    {
        /// <summary>
        /// Tries to find a root of the function starting at a given value. 
        /// </summary>
        /// <param name="function">the function for which a root is desired</param>
        /// <param name="startX">the x value where the convergence should start</param>
        /// <param name="result">a variable in which the result should get stored</param>
        /// <returns>
        /// <c>true</c> if a root was found <paramref name="result"/> contains a valid value then
        /// <c>false</c> if no root was found <paramref name="result"/> might say NaN (not a number)
        /// </returns>
        public bool findRoot(IDerivableUnivariateFunction function, double startX, out double result)
        {
            reset();

            result = double.NaN;

            if (function == null)
            {
                return false;
            }

            return internalRecursiveFind(function, startX, ref result);
        }

        /// <summary>
        /// Tries to find a root of a given function. Uses the Newton-Raphson method for convergence.
        /// </summary>
        /// <param name="function">the function for which a root is desired</param>
        /// <param name="x">the current approximation of the root</param>
        /// <param name="result">a variable in which the result should get stored</param>
        /// <returns>
        /// <c>true</c> if a root was found <paramref name="result"/> contains a valid value then
        /// <c>false</c> if no root was found <paramref name="result"/> might say NaN (not a number)
        /// </returns>
        bool internalRecursiveFind(IDerivableUnivariateFunction function, double x, ref double result)
        {
            if (isSingularValue(x))
            {
                return false;
            }

            double fx = evaluateAndIncrementCounter(function, x);

            result = x;

            if (found(fx))
            {
                return true;
            }

            if (tooManyIterations())
            {
                return false;
            }


            double f_prime_x = function.df(x); 

            if (isSingularValue(f_prime_x))
            {
                return false;
            }

            double z = intersection(f_prime_x, x, fx);
            
            return internalRecursiveFind(function, z, ref result);
        }

        /// <summary>
        /// Calculates the intersection of the tangent with the abscissa.
        /// </summary>
        /// <param name="slope">the slope of the tangent</param>
        /// <param name="x">the x coordinate where the tangent is defined</param>
        /// <param name="y">the y coordinate where the tangent is defined</param>
        /// <returns>the intersection of the tangent with the abscissa</returns>
        private double intersection(double slope, double x, double y)
        {
            return x - (y / slope);
        }

        /// <summary>
        /// Checks wether the root has been found.
        /// </summary>
        /// <param name="y">the function value of x</param>
        /// <returns>
        /// <c>true</c> if root was found otherwise <c>false</c>
        /// </returns>
        private bool found(double y)
        {
            return Math.Abs(y) < _minYInterval;            
        }
    }
}
