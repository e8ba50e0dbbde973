using System;
using TIME.Science.Hydrology.Channels;
using TIME.Core.Metadata;
using TIME.Science.Mathematics.Solvers.RootFinders;

namespace TIME.Science.Hydrology.Routing 
{
    [Serializable]
    [Aka("EMSS routing")]
    public class EMSSRouting : LumpedFlowRouting, IChannelGeometryProvider
    {
        public const double CHANNEL_DEFAULT_BASE_WIDTH_METERS = 10;
        public const double CHANNEL_DEFAULT_SIDE_SLOPE_METERS_PER_METERS = 1.0;
		
		private ChannelGeometry _channelGeometry;
        protected int _iterations = 1;
        
        protected double _c1;
        protected double _c2;
        protected double _c3;
        protected double _c4;
        
        [Output]
        protected double _k;
        
        [Output]
        protected double _x;

        private double _subTimeStep;

        [Parameter]
        [Minimum(0)]
        [Maximum(100000)]
        public double lengthInMeters;

        public EMSSRouting()
        {
			_channelGeometry = emssDefaultChannelGeometry();
        }

        public override LumpedFlowRouting deepCopy()
        {
            EMSSRouting emss = (EMSSRouting) semiShallowCopy();
			emss.channelGeometry = this._channelGeometry.deepCopy();

            return emss;
        }

		private ChannelGeometry emssDefaultChannelGeometry()
		{
			MultiStageChannelGeometry geo = new MultiStageChannelGeometry();
			geo.add(new StageChannelGeometryEntry(0, CHANNEL_DEFAULT_BASE_WIDTH_METERS, CHANNEL_DEFAULT_SIDE_SLOPE_METERS_PER_METERS));
			return geo;
		}

        public ChannelGeometry channelGeometry 
        {
            get { return _channelGeometry; }
            set { _channelGeometry = value; }
        }

        public int numberOfSubTimeSteps => _iterations;

	    public double subTimeStep => _subTimeStep;

	    protected override void lumpedRouting()
        {
			evaluateParameters();
            internalRouting();
        }

        protected virtual void internalRouting()
        {
            for (int i = 0; i < _iterations; i++)
                runSubTimeStep();
        }

        public void runSubTimeStep()
        {
            _outflow = Hydrodynamics.muskingumCunge(_c1, _c2, _c3, _c4, _inflow, _previousinflow, _lateralInflow, _previousoutflow);
            setPrevious();
        }

        public void evaluateParameters()
        {            
            double estimatedQ = estimatedDischarge();
            estimateRoutingParameters(estimatedQ);
        }

        public void estimateRoutingParameters(double estimatedFlow)
        {
            if (almostZero(lengthInMeters) || almostZero(estimatedFlow))
            {
                setPassThrough();
                return;
            }

            double estimatedDepth = _channelGeometry.flowDepth(estimatedFlow);
			// we are using the discharge factor approximation for wave celerity, which
	        // could be incorrect for irregular cross sections, but when fast routing for model development
	        // reasons, we should decide on a cross section generally with a computation engine consistency in mind.
            double c = 5.0 / 3.0 * _channelGeometry.meanVelocity(estimatedDepth);
            double wW = _channelGeometry.wettedWidth(estimatedDepth); // approximation

            _k = Hydrodynamics.muskingumKParameter(lengthInMeters, c);
            _x = Hydrodynamics.muskingumXParameter(lengthInMeters, c, estimatedFlow, _channelGeometry.slope, wW);

            bool success;
            Hydrodynamics.muskingumCungeCoeffcients(lengthInMeters, c, estimatedFlow, _channelGeometry.slope,
                                                          timeStepInSeconds, wW,
                                                          out _c1, out _c2, out _c3, out _c4, out _subTimeStep,
                                                          out _iterations, out success);
            if (!success)
                setPassThrough();
        }

        private void setPassThrough()
        {
            _iterations = 1;
            _subTimeStep = timeStepInSeconds;
            _c1 = 1.0;
            _c2 = 0.0;
            _c3 = 0.0;
            _c4 = 1.0;
        }

        private bool almostZero(double value)
        {
            return Math.Abs(value) < 1e-5;
        }
        
		public double estimatedDischarge()
		{
			/* previous outflow should set the initial condition, using the mean of inflow and outflow gives us
			 * a better estimate of what will happen to the channel and will reduce model error in convergence *IF* convergence happens (still questionable),
			 * otherwise higher the estimate is, the better, since we want the numerical solution to still be stable
			 * (group velocity of different wave *trains* each with their own frequencies and amplitudes stays 
			 * below speed of light and the approximated cross-sectional geometry of the channel in this routing implementation)
			 */
			double estimatedQ = (totalPresentInflow() + _previousoutflow) / 2.0; 
			
			if (estimatedQ <= 0)
			{
				/* trajectory that prevents complete oscillation if the initial condition previousOutflow -> large,
					* brings higher order outflow terms down in the model by bringing oscillations expected of the last few terms in 
					* the exponential series of the Muskingum weighting term
					*/
				estimatedQ = _previousstorage / timeStepInSeconds;
			}
				
			return estimatedQ;
        }
	}
}
