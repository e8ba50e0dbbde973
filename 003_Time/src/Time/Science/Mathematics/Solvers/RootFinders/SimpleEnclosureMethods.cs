using System;


namespace TIME.Science.Mathematics.Solvers.RootFinders
{
    /// <summary>
    /// Base abstract class for root finding methods of type closed interval. A closed interval root finding method 
    /// needs at start is a closed interval [lowerBound,upperBound] in which the endpoints of the intervals are given 
    /// different signs (of their function value). By definition of a continuous function a root would then lay in between
    /// these two values
    /// </summary>
    [Serializable]
    public abstract class SimpleEnclosureMethods : RootFinder
    {
        /// <summary>
        /// The polynom for which a root is desired.
        /// </summary>
        protected IUnivariateFunction _function;

        /// <summary>
        /// Abstract recursive method which finds the next value.
        /// </summary>
        protected abstract double nextValue(double lower, double f_lower, double upper, double f_upper);

        /// <summary>
        /// Tries to find a root of the function in the interval [lower..upper]. 
        /// </summary>
        /// <param name="function">the function for which a root is desired</param>
        /// <param name="lower">the lower value of the intervall</param>
        /// <param name="upper">the upper value of the intervall</param>
        /// <param name="result">a variable in which the result should get stored</param>
        /// <returns>
        /// <c>true</c> if a root was found <paramref name="result"/> contains a valid value then
        /// <c>false</c> if no root was found <paramref name="result"/> might say NaN (not a number)
        /// </returns>
        public bool findRoot(IUnivariateFunction function, double lower, double upper, out double result)
        {
            _function = function;
            reset();

            result = double.NaN;

            if (function == null || double.IsNaN(lower) || double.IsNaN(upper))
            {
                return false;
            }

            if (!checkInitialBounds(lower, upper))
            {
                return false;
            }

            double fl = function.f(lower);
            double fu = function.f(upper);

            if (almostZero(fl))
            {
                result = lower;
                return true;
            }

            if (almostZero(fu))
            {
                result = upper;
                return true;
            }

            if (samesign(fu, fl))
            {
                // if both values have the same sign the function doesn't contain a root within the intervall
                return false; 
            }            

            return internalRecursiveFind(function, lower, fl, upper, fu, ref result);
        }


        /// <summary>
        /// Tries to find a root around a guessed value for which a major change of sign is expected. 
        /// In some cases it's the only root of a function. If the function however has several roots 
        /// around a certain value no convergence criterion for the final result can be given.  
        /// </summary>
        /// <remarks>
        /// Examples : - water flow through part of channel is either fps (flow per second) or fpm (flow per minute)
        ///            - changing sign of a stream with increasing discharge when flooding starts to occur in a catchment
        /// </remarks>
        /// <param name="function">the function for which a root is desired</param>
        /// <param name="guessValue">the guessed value where<paramref name="function"/>changes it's sign</param>
        /// <param name="result">a variable in which the result should get stored</param>
        /// <returns>
        /// <c>true</c> if a root was found <paramref name="result"/> contains a valid value then
        /// <c>false</c> if no root was found <paramref name="result"/> might say NaN (not a number)
        /// </returns>
        public bool findRootAround(IUnivariateFunction function, double guessValue, out double result)
        {
            return findRootAround(function, guessValue, guessValue, out result);
        }

        /// <summary>
        /// Tries to find a root around two guessed value for which a major change of sign is expected. 
        /// In some cases it's the only root of a function. If the function however has several roots 
        /// around a certain value no convergence criterion for the final result can be given. 
        /// </summary>
        /// <remarks>
        /// Examples : - water flow through part of channel is either fps (flow per second) or fpm (flow per minute)
        ///            - changing sign of a stream with increasing discharge when flooding starts to occur in a catchment
        /// </remarks>
        /// <param name="function">the function for which a root is desired</param>
        /// <param name="lowerGuessValue">the guessed value where<paramref name="function"/>changes it's sign</param>
        /// <param name="upperGuessValue">the guessed value where<paramref name="function"/>should've change it's sign again</param>
        /// <param name="result">a variable in which the result should get stored</param>
        /// <returns>
        /// <c>true</c> if a root was found <paramref name="result"/> contains a valid value then
        /// <c>false</c> if no root was found <paramref name="result"/> might say NaN (not a number)
        /// </returns>
        public bool findRootAround(IUnivariateFunction function, double lowerGuessValue, double upperGuessValue, out double result)
        {
            double lowerBound;
            double upperBound;

            findStartingValues(function, lowerGuessValue, out lowerBound, upperGuessValue, out upperBound);

            return this.findRoot(function, lowerBound, upperBound, out result);
        }

        /// <summary>
        /// Check wether the initial bounds of the interval are okay.
        /// </summary>
        /// <param name="lower">the lower bound</param>
        /// <param name="upper">the upper bound</param>
        /// <returns><c>true</c> if okay otherwise <c>false</c></returns>
        protected virtual bool checkInitialBounds(double lower, double upper)
        {
            double fl = _function.f(lower);
            double fu =_function.f(upper);

            if (fl == 0.0D || fu == 0.0D || almostZero(fl) || almostZero(fu)) 
            {
                return true;
            }

            return !samesign(fl, fu);
        }

        /// <summary>
        /// Checks wether a value is almost zero.
        /// </summary>
        /// <param name="y">the value</param>
        /// <returns><c>true</c> if the value is almost zero otherwise <c>false</c></returns>
        protected bool almostZero(double y)
        {
            return Math.Abs(y) < _minYInterval;
        }

        /// <summary>
        /// Tries to find a root of a given function. Uses <see cref="nextValue"/> of the chosen method to narrow 
        /// the interval until the root has been found.
        /// </summary>
        /// <param name="function">the function for which a root is desired</param>
        /// <param name="lower">the lower value of the intervall</param>
        /// <param name="y_one">the function value of the lower boundary</param>
        /// <param name="upper">the upper value of the intervall</param>
        /// <param name="y_two">the function value of the upper boundary</param>
        /// <param name="result">a variable in which the result should get stored</param>
        /// <returns><c>true</c> if a root was found <paramref name="result"/> contains a valid value then
        /// <c>false</c> if no root was found <paramref name="result"/> might say NaN (not a number)
        /// </returns>
        protected bool internalRecursiveFind(IUnivariateFunction function, double lower, double y_one, double upper, double y_two, ref double result)
        {
            if (isSingularValue(lower) || isSingularValue(upper))
            {
                return false;
            }

            if (found(lower, y_one, upper, y_two))
            {
                if (double.IsNaN(result))
                {
                    result = (lower + upper) / 2;
                }
                return true;
            }

            result = nextValue(lower, y_one, upper, y_two);

            if (isSingularValue(result))
            {
                return false;
            }

            double ymid = function.f(result);
            _nbIter++;

            if (almostZero(ymid))
            {
                return true;
            }

            if (double.IsNaN(ymid))
            {
                return false;
            }

            if (tooManyIterations())
            {
                return false;
            }

            if (samesign(y_one, ymid))
            {
                return internalRecursiveFind(function, result, ymid, upper, y_two, ref result);
            }
            if (samesign(y_two, ymid))
            {
                return internalRecursiveFind(function, lower, y_one, result, ymid, ref result);
            }

            return true;
        }

        /// <summary>
        /// Checks wether the root has been found.
        /// </summary>
        /// <param name="lower">the lower value of the intervall</param>
        /// <param name="y_one">the function value of the lower boundary</param>
        /// <param name="upper">the upper value of the intervall</param>
        /// <param name="y_two">the function value of the upper boundary</param>
        /// <returns>
        /// <c>true</c> if root was found otherwise <c>false</c>
        /// </returns>
        protected virtual bool found(double lower, double y_one, double upper, double y_two)
        {
            return absDiff(upper, lower) <= _minXInterval;
        }

        /// <summary>
        /// Wether two values have the same sign.
        /// </summary>
        /// <param name="a">the first value</param>
        /// <param name="b">the second value</param>
        /// <returns><c>true</c> when they both have the same sign otherwise <c>false</c></returns>
        protected bool samesign(double a, double b)
        {
            if (a == 0.0D)
            {
                return false;
            }

            return a * b >= 0.0D;
        }

        /// <summary>
        /// Finds a value as close as possible to a given approximation (<paramref name="tryFirst"/>) 
        /// which makes a given function negative negative.
        /// </summary>
        /// <param name="tryFirst">value that should be tried first</param>
        /// <returns>a value CloseAsPossible that makes the function negative negative </returns>
        protected double smallerUntilStrictlyNegative(double tryFirst)
        {
            return smallerUntilStrictlyNegative(_function, tryFirst);
        }

        /// <summary>
        /// Finds a value as close as possible to a given approximation (<paramref name="tryFirst"/>) 
        /// which makes a given function negative negative.
        /// </summary>
        /// <param name="tryFirst">value that should be tried first</param>
        /// <returns>a value CloseAsPossible that makes the function negative negative </returns>
        protected double largerUntilStrictlyNegative(double tryFirst)
        {
            return largerUntilStrictlyNegative(_function, tryFirst);
        }

        /// <summary>
        /// Finds a value as close as possible to a given approximation (<paramref name="tryFirst"/>) 
        /// which makes a given function positive positive.
        /// </summary>
        /// <param name="tryFirst">value that should be tried first</param>
        /// <returns>a value CloseAsPossible that makes the function negative positive </returns>
        protected double largerUntilPositive(double tryFirst)
        {
            return largerUntilPositive(_function, tryFirst);
        }

        /// <summary>
        /// Finds a value as close as possible to a given approximation (<paramref name="tryFirst"/>) 
        /// which makes a given function positive positive.
        /// </summary>
        /// <param name="tryFirst">value that should be tried first</param>
        /// <returns>a value CloseAsPossible that makes the function negative positive </returns>
        protected double smallerUntilPositive(double tryFirst)
        {
            return smallerUntilPositive(_function, tryFirst);
        }
    }
}
