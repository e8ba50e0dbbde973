using System;
using TIME.Core.Metadata;

namespace TIME.Science.Hydrology.Routing
{
    /// <summary>
    /// Muskingum routing with lateral inflow: the storage K (X I + (1 - X) Q) changes over a time step by the
    /// mean of the inflows less the mean of the outflows, plus the present lateral inflow, times the time step.
    /// K and X may change between time steps: the storage at the start of a step uses the values of the step before.
    /// </summary>
    [Serializable]
    [Aka("Muskingum-Cunge")]
    public class MuskingumCunge : CommonMuskingum
    {
        public const double DEFAULT_X = 0.2;

        private double _K;
        private double _X;
        private double _previousK;
        private double _previousX;
        protected double _c4;

        public MuskingumCunge()
        {
            _K = SECONDS_IN_ONE_DAY;
            _X = DEFAULT_X;
            _previousK = _K;
            _previousX = _X;
        }

        [Parameter]
        [Minimum(0)]
        [Maximum(SECONDS_IN_TEN_DAYS)]
        public double K
        {
            get { return _K; }
            set { _K = value; }
        }

        [Parameter]
        [Minimum(0)]
        [Maximum(0.5)]
        public double X
        {
            get { return _X; }
            set { _X = value; }
        }

        private void coefficients()
        {
            double halfDt = timeStepInSeconds / 2.0;
            double denominator = _K * (1.0 - _X) + halfDt;
            _c1 = (halfDt - _K * _X) / denominator;
            _c2 = (halfDt + _previousK * _previousX) / denominator;
            _c3 = (_previousK * (1.0 - _previousX) - halfDt) / denominator;
            _c4 = timeStepInSeconds / denominator;
        }

        protected override double muskingum()
        {
            coefficients();
            return Hydrodynamics.muskingumCunge(_c1, _c2, _c3, _c4, _inflow, _previousinflow, _lateralInflow, _previousoutflow);
        }

        protected override void lumpedRouting()
        {
            _outflow = muskingum();
            _storage = Muskingum.storageFunctionFlows(_K, _X, _inflow, _outflow);
        }

        protected override void setPrevious()
        {
            base.setPrevious();
            _previousK = _K;
            _previousX = _X;
        }
    }
}
