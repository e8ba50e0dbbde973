using System;
using TIME.Core;
using TIME.Science.Mathematics;
using TIME.Core.Metadata;
using TIME.Science.Mathematics.Solvers.RootFinders;

namespace TIME.Science.Hydrology.Channels
{
	/// <summary>
	/// Horizontal cross section (e.g. functional shape, slope, friction for one location along a stream) in a channel.
	/// </summary>
	[Serializable]
    public abstract class ChannelGeometry : Subject
    {
        public const double DEFAULT_MANNINGS_N = 0.050;
        public const double DEFAULT_SLOPE = 0.001;
		
        [Minimum(0.0)]
        [Maximum(0.5)]
        [Parameter]
        public double manningsN; // [0.0, 0.5]
        
        [Minimum(0.0)]
        [Maximum(1.0)]
        [Parameter]
        public double slope;

        /// <returns>A deep copy of this object</returns>
        public abstract ChannelGeometry deepCopy();
        
        /// <returns>wetted perimeter at the given depth</returns>
        public abstract double wettedPerimeter(double flowDepth);

        /// <returns>cross-sectional area at the given depth</returns>
        public abstract double area(double flowDepth);

        /// <returns>discharge using the cross-sectional area at the given depth</returns>
        public abstract double discharge(double flowDepth);
        
        /// <returns>the width of the top horizontal of the irregular polygon shape defined by this geometry at a given flow depth</returns>
        public abstract double wettedWidth(double flowDepth);

		private HalvingRootFinder solver = new HalvingRootFinder();
        
        public ChannelGeometry()
        {
            defaultParameters();
            _dischargeFunctionDepth = new FlowDepthFinder(this);
        }

        private void defaultParameters()
        {
            slope = DEFAULT_SLOPE;
            manningsN = DEFAULT_MANNINGS_N;
        }

        private readonly FlowDepthFinder _dischargeFunctionDepth;

		/// <summary>
		/// Flow depth corresponding to a specific discharge for this geometry and with the currently set manning's n 
		/// and slope parameters.
		/// </summary>
		public virtual double flowDepth(double discharge)
        {
            _dischargeFunctionDepth.discharge = discharge;
            double flowDepth;
            bool success = solver.findRootAround(_dischargeFunctionDepth, 0, 1, out flowDepth);
            if (!success)
                throw new Exception("Could not find an approximation of the flow depth for a given discharge");
            return flowDepth;
        }

        /// <returns>Mean velocity at the given depth</returns>
        public double meanVelocity(double flowDepth)
        {
            double a = area(flowDepth);
            return a == 0 ? 0 : discharge(flowDepth) / a;
        }

        /// <summary>
        /// Function to find flow depth for a target discharge
        /// </summary>
        [Serializable]
        private class FlowDepthFinder : IUnivariateFunction
        {
            [Parameter] 
            public double discharge = ARBITRARY_FLOW_DEPTH;

            public const double ARBITRARY_FLOW_DEPTH = 1.0;
            private readonly ChannelGeometry _channelGeometry;

            public FlowDepthFinder(ChannelGeometry cg)
            {
                _channelGeometry = cg;
            }

            public double f(double flowDepth)
            {
                return _channelGeometry.discharge(flowDepth) - discharge;
            }
        }
    }
}
