using System;
using TIME.Core;
using TIME.Core.Metadata;

namespace TIME.Science.Hydrology.Routing
{
    [Serializable]
    public abstract class FlowRouting : Model
    {
        public const double SECONDS_IN_ONE_DAY = 86400.0;
        public const double SECONDS_IN_TEN_DAYS = 864000.0;

        [Input]
        public abstract double inflow { get; set; }

        [Output]
        public abstract double outflow { get; set; }

        /// <summary>
        /// Perhaps should be in units of flow (cubic meters per second for example), instead of volume, since
        /// in many routing schemes their is no quantification of a storage volume. In many free surface hydraulics implementations
        /// a flow table is used that results in a dependent "storage" both by Euler and Muskingum routing, which in both cases is merely
        /// an integration term (have reimann conditions that serve as the boundary or initial condition for the solution
        /// to their respective 1S-SV PDE). Thus is in flow units, not volume.
        /// </summary>
        [State]
        public abstract double storage { get; set; }
    }

    [Serializable]
    public abstract class LumpedFlowRouting : FlowRouting
    {
        protected double _inflow;
        protected double _lateralInflow;
        protected double _outflow;
        protected double _previousinflow;
        protected double _previousLateralInflow;
        protected double _previousoutflow;
        protected double _previousstorage;
        protected double _storage;

        public LumpedFlowRouting()
        {
            reset();
        }

        [Input]
        public override double inflow
        {
            get { return _inflow; }
            set { _inflow = value; }
        }

        [Input]
        public double lateralInflow
        {
            get { return _lateralInflow; }
            set { _lateralInflow = value; }
        }

        [Output]
        public override double outflow
        {
            get { return _outflow; }
            set { _outflow = value; }
        }

        [MemoryState]
        public override double storage
        {
            get { return _storage; }
            set { _storage = value; }
        }

        [MemoryState]
        public virtual double previousInflow
        {
            get { return _previousinflow; }
            set { _previousinflow = value; }
        }

        [MemoryState]
        public virtual double previousOutflow
        {
            get { return _previousoutflow; }
            set { _previousoutflow = value; }
        }

        [MemoryState]
        public virtual double previousStorage
        {
            get { return _previousstorage; }
            set { _previousstorage = value; }
        }

        public override void reset()
        {
            resetAntecedentStates();
	        resetPresentStates();
        }

        public void resetAntecedentStates()
        {
            _previousinflow = 0d;
	        _previousLateralInflow = 0d;
	        _previousoutflow = 0d;
	        _previousstorage = 0d;
        }

        public void resetPresentStates()
        {
            _inflow = 0d;
            _lateralInflow = 0d;
            _outflow = 0d;
            _storage = 0d;
        }

        public void route()
        {
            lumpedRouting();
            setPrevious();
        }

        protected abstract void lumpedRouting();

        public void callLumpedRoutingForTesting()
        {
            lumpedRouting();
        }

		public override void runTimeStep()
		{
		    route();
		}

		public virtual LumpedFlowRouting deepCopy()
		{
			return (LumpedFlowRouting)semiShallowCopy();
		}

		protected virtual void setPrevious()
        {            
			this._previousinflow = _inflow;
			this._previousLateralInflow = _lateralInflow;
            this._previousoutflow = _outflow;
            this._previousstorage = _storage;
		}

        protected void defaultUpdatePresentStorage()
        {
            _storage = _previousstorage + timeStepInSeconds*(totalPresentInflow() - _outflow);
        }

	    protected virtual double totalPresentInflow()
	    {
	        return _inflow + _lateralInflow;
	    }

        protected virtual double totalPreviousInflow()
	    {
	        return _previousinflow + _previousLateralInflow;
	    }
	}
}
