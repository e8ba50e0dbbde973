using System;

namespace TIME.Science.Mathematics.Solvers.DifferentialEquations
{
    /// <summary>
    /// Solves the initial value problem dy/dx = f(x, y), y(x0) = y0 with the classical fourth order Runge-Kutta method,
    /// in steps of DeltaX (the last step shortened to land on the target x).
    /// </summary>
    [Serializable]
    public class FourthOrderRungeKutta
    {
        private double _deltaX = 0.01;
        private IBivariateFunction _function;

        /// <summary>
        /// The (positive) step size
        /// </summary>
        public double DeltaX
        {
            get { return _deltaX; }
            set { _deltaX = value; }
        }

        /// <summary>
        /// The right hand side f(x, y) of dy/dx = f(x, y)
        /// </summary>
        public IBivariateFunction Function
        {
            get { return _function; }
            set { _function = value; }
        }

        /// <summary>
        /// The value y(x) of the solution going through (x0, y0); x may be below x0.
        /// </summary>
        /// <returns><c>false</c> if there is no function, the step is not positive or the solution is not a number</returns>
        public bool valueAt(double x, out double result, double x0, double y0)
        {
            result = double.NaN;
            if (_function == null || !(_deltaX > 0))
                return false;

            double direction = x >= x0 ? 1.0 : -1.0;
            double xi = x0;
            double yi = y0;
            while (direction * (x - xi) > 0)
            {
                double h = direction * Math.Min(_deltaX, direction * (x - xi));
                double k1 = _function.f(xi, yi);
                double k2 = _function.f(xi + h / 2, yi + h * k1 / 2);
                double k3 = _function.f(xi + h / 2, yi + h * k2 / 2);
                double k4 = _function.f(xi + h, yi + h * k3);
                yi += h * (k1 + 2 * k2 + 2 * k3 + k4) / 6;
                xi += h;
                if (double.IsNaN(yi) || double.IsInfinity(yi))
                    return false;
            }
            result = yi;
            return true;
        }
    }
}
