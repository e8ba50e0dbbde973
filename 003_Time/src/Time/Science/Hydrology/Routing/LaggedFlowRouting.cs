/*
 * Delays total inflow by a whole number of time steps through a FIFO queue that starts with lag
 * copies of defaultFlowValues. Each step enqueues inflow plus lateral inflow and dequeues the
 * oldest value as outflow, so the queue length stays at lag.
 */
using System;
using System.Collections;
using System.ComponentModel;
using TIME.Core.Metadata;

namespace TIME.Science.Hydrology.Routing
{
    [Serializable]
    [Aka("Lagged Flow Routing")]
    public class LaggedFlowRouting : LumpedFlowRouting
    {
	    protected const double ZERO = 0.0;

	    [Parameter]
	    [Minimum(0d)]
	    public double defaultFlowValues;

	    private int _lag;
	    protected Queue _outflows;

	    public LaggedFlowRouting()
        {
            // Goes through initLag, so the queue exists before any routing call.
            lag = 1;
        }

        [Parameter]
        [DefaultValue(1)]
        [Minimum(0)]
        [Maximum(100)]
        public int lag
        {
            get { return _lag; }
            set { initLag(value); }
        }

        protected void initLag(int numLag)
        {
            // Negative lags become zero. With lag 0, the value just enqueued is dequeued at once,
            // so outflow equals present inflow.
            _lag = Math.Max(0, numLag);
            int s = _lag;
            _outflows = new Queue();

            // defaultFlowValues is read here, so a later change to it only takes effect on the
            // next lag set or reset.
            for (int i = 0; i < s; i++)
                _outflows.Enqueue(defaultFlowValues);
        }

        public override LumpedFlowRouting deepCopy()
        {
            var lfr = (LaggedFlowRouting) semiShallowCopy();
            // Gives the copy its own queue, so routing one object leaves the other's pending
            // outflows unchanged.
            lfr._outflows = (Queue) _outflows.Clone();
            return lfr;
        }

        protected override void lumpedRouting()
        {
            _outflows.Enqueue(_inflow + _lateralInflow);
            _outflow = dequeueLinkOutflow();
        }

        protected double dequeueLinkOutflow()
        {
            return (double) _outflows.Dequeue();
        }

	    public override void reset()
	    {
	        base.reset();
	        // Rebuilds the queue, dropping pending values and refilling it with defaultFlowValues.
	        initLag(lag);
	    }
	}
}
