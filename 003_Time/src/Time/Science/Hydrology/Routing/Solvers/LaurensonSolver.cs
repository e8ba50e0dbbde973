using System;
using TIME.Science.Mathematics;
using TIME.Science.Mathematics.Solvers.RootFinders;

namespace TIME.Science.Hydrology.Routing.Solvers
{
    /// <summary>
    /// Laurenson's non linear storage S = K Q^M. Over a time step dt the outflow Q2 solves
    /// S(Q2) + dt Q2 = S(Q1) + dt I (the storage grows by the inflow less the outflow, both taken at the end of the step).
    /// </summary>
    [Serializable]
    public class LaurensonSolver
    {
        private const double RELATIVE_PRECISION = 1e-12;

        private double _k;
        private double _m;
        private readonly HalvingRootFinder _rootFinder = new HalvingRootFinder();

        public double K
        {
            get { return _k; }
            set { _k = value; }
        }

        public double M
        {
            get { return _m; }
            set { _m = value; }
        }

        public double storageGivenOutflow(double outflow)
        {
            if (outflow <= 0)
                return 0.0;
            return _k * Math.Pow(outflow, _m);
        }

        /// <param name="timeStep">time step in seconds</param>
        /// <param name="presentInflow">inflow over the time step</param>
        /// <param name="previousOutflow">outflow at the start of the time step</param>
        /// <param name="success">whether an outflow was found</param>
        /// <returns>the outflow at the end of the time step</returns>
        public double presentOutflow(double timeStep, double presentInflow, double previousOutflow, out bool success)
        {
            double rhs = storageGivenOutflow(previousOutflow) + timeStep * presentInflow;
            if (rhs <= 0)
            {
                success = true;
                return 0.0;
            }
            double upper = rhs / timeStep;
            _rootFinder.MinXInterval = upper * RELATIVE_PRECISION;
            _rootFinder.MinYInterval = rhs * RELATIVE_PRECISION;
            double outflow;
            success = _rootFinder.findRoot(new ContinuityBalance(this, timeStep, rhs), 0.0, upper, out outflow);
            return outflow;
        }

        /// <summary>
        /// S(Q) + dt Q - (S(Q1) + dt I)
        /// </summary>
        private class ContinuityBalance : IUnivariateFunction
        {
            private readonly LaurensonSolver _solver;
            private readonly double _timeStep;
            private readonly double _rhs;

            public ContinuityBalance(LaurensonSolver solver, double timeStep, double rhs)
            {
                _solver = solver;
                _timeStep = timeStep;
                _rhs = rhs;
            }

            public double f(double outflow)
            {
                return _solver.storageGivenOutflow(outflow) + _timeStep * outflow - _rhs;
            }
        }
    }
}
