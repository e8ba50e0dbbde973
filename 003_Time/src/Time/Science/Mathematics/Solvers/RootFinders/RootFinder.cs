using System;


namespace TIME.Science.Mathematics.Solvers.RootFinders
{
    /// <summary>
    /// Base abstract class for root finding methods: holds the tolerances on x and on f(x), counts the 
    /// iterations and gives the helpers the methods share.
    /// </summary>
    [Serializable]
    public abstract class RootFinder
    {
        public const double DEFAULT_MIN_INTERVAL = 1E-09;
        public const int MAX_ITERATIONS = 1000;

        protected double _minXInterval = DEFAULT_MIN_INTERVAL;
        protected double _minYInterval = DEFAULT_MIN_INTERVAL;
        protected int _nbIter;

        /// <summary>
        /// The root is found when the interval enclosing it is no wider than this.
        /// </summary>
        public double MinXInterval
        {
            get { return _minXInterval; }
            set { _minXInterval = value; }
        }

        /// <summary>
        /// The root is found when the absolute function value is smaller than this.
        /// </summary>
        public double MinYInterval
        {
            get { return _minYInterval; }
            set { _minYInterval = value; }
        }

        protected void reset()
        {
            _nbIter = 0;
        }

        protected bool tooManyIterations()
        {
            return _nbIter >= MAX_ITERATIONS;
        }

        protected static bool isSingularValue(double value)
        {
            return double.IsNaN(value) || double.IsInfinity(value);
        }

        protected static double absDiff(double a, double b)
        {
            return Math.Abs(a - b);
        }

        protected double evaluateAndIncrementCounter(IUnivariateFunction function, double x)
        {
            _nbIter++;
            return function.f(x);
        }

        /// <summary>
        /// Finds an interval enclosing a sign change of the function, whichever way the function runs: while the
        /// function has the same sign at both bounds, the bound where it is nearer zero is moved outwards by the
        /// interval's width. The bounds may still share a sign when no change of sign was found.
        /// </summary>
        protected void findStartingValues(IUnivariateFunction function, double lowerGuessValue, out double lowerBound, double upperGuessValue, out double upperBound)
        {
            lowerBound = lowerGuessValue;
            upperBound = upperGuessValue > lowerGuessValue ? upperGuessValue : lowerGuessValue + Math.Max(1.0, Math.Abs(lowerGuessValue));
            double fl = function.f(lowerBound), fu = function.f(upperBound);
            for (int i = 0; i < MAX_ITERATIONS && fl * fu > 0; i++)
            {
                if (Math.Abs(fl) < Math.Abs(fu))
                    fl = function.f(lowerBound -= upperBound - lowerBound);
                else
                    fu = function.f(upperBound += upperBound - lowerBound);
            }
        }

        protected double smallerUntilStrictlyNegative(IUnivariateFunction function, double tryFirst)
        {
            return searchUntil(function, tryFirst, -1, true);
        }

        protected double largerUntilStrictlyNegative(IUnivariateFunction function, double tryFirst)
        {
            return searchUntil(function, tryFirst, 1, true);
        }

        protected double largerUntilPositive(IUnivariateFunction function, double tryFirst)
        {
            return searchUntil(function, tryFirst, 1, false);
        }

        protected double smallerUntilPositive(IUnivariateFunction function, double tryFirst)
        {
            return searchUntil(function, tryFirst, -1, false);
        }

        /// <summary>
        /// Steps from <paramref name="tryFirst"/> in the given direction, doubling the step each time, until the function
        /// is strictly negative (or positive, i.e. not negative) there; gives the last value tried.
        /// </summary>
        private double searchUntil(IUnivariateFunction function, double tryFirst, int direction, bool strictlyNegative)
        {
            double x = tryFirst;
            double step = Math.Max(1.0, Math.Abs(tryFirst));
            for (int i = 0; i < MAX_ITERATIONS; i++)
            {
                double y = function.f(x);
                if (strictlyNegative ? y < 0 : y >= 0)
                    return x;
                x += direction * step;
                step *= 2;
            }
            return x;
        }
    }
}
