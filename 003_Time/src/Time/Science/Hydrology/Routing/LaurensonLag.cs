/*
 * Laurenson routing followed by a lag. An inner Laurenson model routes the inflow each step, and
 * its outflow is pushed through the inherited queue, coming out lag steps later. The inflow and
 * time step setters pass their values to the inner model so both stay in step. K and M are
 * likewise held only by the inner model.
 */
using System;
using TIME.Core;
using TIME.Core.Metadata;

namespace TIME.Science.Hydrology.Routing
{
    [Serializable]
    [Aka("Laurenson Lag")]
    [Status(StatusEnum.Alpha)]
    public class LaurensonLag : LaggedFlowRouting
    {
        private Laurenson _routing;

        public LaurensonLag()
        {
            _routing = new Laurenson();
        }

        [Input]
        public override double inflow
        {
            get { return _inflow; }
            set
            {
                _inflow = value;
                _routing.inflow = value;
            }
        }

        [Output]
        public override double outflow
        {
            get { return _outflow; }
            // The setter ignores values, so outflow changes only through lumpedRouting.
            set { }
        }


        [Parameter]
        public override double timeStepInSeconds
        {
            get { return base.timeStepInSeconds; }
            set
            {
                base.timeStepInSeconds = value;
                _routing.timeStepInSeconds = value;
            }
        }

        protected override void lumpedRouting()
        {
            // Lateral inflow is copied every step because only inflow is forwarded by its setter.
            _routing.inflow = _inflow;
            _routing.lateralInflow = _lateralInflow;
            _routing.route();
            _outflows.Enqueue(_routing.outflow);
            _outflow = dequeueLinkOutflow();
        }

        public override void reset()
        {
            base.reset();
            // The base constructor calls reset before _routing is assigned, so this check avoids a
            // null reference during construction.
            if (_routing != null) _routing.reset();
        }

        public override LumpedFlowRouting deepCopy()
        {
            var lr = (LaurensonLag) this.semiShallowCopy();
            lr._routing = (Laurenson) _routing.deepCopy();
            // Setting lag rebuilds the copy's queue with default values, so pending lagged
            // outflows are not carried over.
            lr.lag = this.lag;
            return lr;
        }

        [Parameter]
        [Minimum(0)]
        [Maximum(SECONDS_IN_TEN_DAYS)]
        [Aka("k")]
        public double K
        {
            get { return _routing.K; }
            set { _routing.K = value; }
        }

        [Aka("m")]
        public double M
        {
            get { return _routing.M; }
            set { _routing.M = value; }
        }
    }
}
