/*
 * Nonlinear storage routing delegated to LaurensonSolver. Each step asks the solver for present
 * outflow from the time step, total present inflow and previous outflow, then sets storage from
 * that outflow. K and M are not stored here but are forwarded to the solver, so they live only
 * there. The defaults are one day in seconds and 0.6.
 */
using System;
using TIME.Core.Metadata;
using TIME.Core;
using TIME.Science.Hydrology.Routing.Solvers;

namespace TIME.Science.Hydrology.Routing
{
	[Serializable]
	public class Laurenson : LumpedFlowRouting
	{
        private LaurensonSolver _solver;

		public Laurenson()
		{
            _solver = new LaurensonSolver();
            K = SECONDS_IN_ONE_DAY;
            M = 0.6;
		}

		public override LumpedFlowRouting deepCopy()
		{
			Laurenson ls =  (Laurenson)this.semiShallowCopy();
            // Gives the copy its own solver, then reapplies K and M to it, since only the solver
            // holds them.
            ls._solver = new LaurensonSolver();
            ls.K = K;
            ls.M = M;
			return ls;
		}

		private double laurenson()
		{
			bool success;
		    double Q = _solver.presentOutflow(timeStepInSeconds, totalPresentInflow(), _previousoutflow, out success);
            // A solver that does not converge stops the step with an exception instead of
            // returning an outflow.
            if (!success)
                throw new InvalidOperationException("Laurenson solver failed to converge for the current time step.");
            return Q;
		}

		protected override void lumpedRouting()
		{
            _outflow = laurenson();
            _storage = _solver.storageGivenOutflow(_outflow);
        }

		[Parameter]
        [Minimum(0)]
        [Maximum(SECONDS_IN_TEN_DAYS)]
        [Aka("k")]
        public double K
        {
            get { return _solver.K; }
            set { _solver.K = value; }
        }

        [Parameter]
        [Minimum(0.001)]
        [Maximum(2)]
        [Aka("m")]
        public double M
        {
            get { return _solver.M; }
            set { _solver.M = value; }
        }
	}
}
