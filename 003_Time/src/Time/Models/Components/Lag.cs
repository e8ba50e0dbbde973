using System;
using TIME.Core.Metadata;

namespace TIME.Models.Components
{
    /// <summary>
    /// Generic Lag/temporal smoothing component - carries across timesteps.
    /// </summary>
    public class Lag : ILagFlux
    {
        public Lag()
        {
            surlag = 5.0;
            tconc = 10.0;
            _store = 0.0;
        }

        /// <summary>
        /// Percentage of total flow delayed.
        /// </summary>
        [Parameter,Minimum(0.0)]
        public double surlag;
        /// <summary>
        /// Delay factor.
        /// </summary>
        [Parameter]
        [Minimum(0.01)]
        public double tconc;
        protected double _store; //Carries across timesteps

        #region ILagFlux Members
        /// <summary>
        /// Calculate the lagged output for a given input
        /// </summary>
        /// <param name="inputFlow">Flow this timestep</param>
        /// <returns>Lagged flow</returns>
        public double run(double inputFlow)
        {
            double flow = (inputFlow + _store) * (1.0-Math.Exp(-surlag/tconc));
            _store = _store - flow + inputFlow;
            return flow;
        }

        public double store
        {
            get 
            { 
                return _store; 
            }
        }
        #endregion
    }
}
