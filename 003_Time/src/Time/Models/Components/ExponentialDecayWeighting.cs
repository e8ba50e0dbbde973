using System;

namespace TIME.Models.Components
{
    /// <summary>
    /// Uses a forced exponential approach to derive the weighting
    /// </summary>
    public class ExponentialDecayWeighting : DecayStore
    {
        /// <summary>
        /// Sets the weighting 
        /// </summary>
        /// <param name="delta">Decay constant in timesteps</param>
        public ExponentialDecayWeighting(double delta)
            : base(0.0)
        {
            if (delta == 0)
            {
                _weight = 0.0; //no past influence
            }
            else
            {
                _weight = Math.Exp(-1.0 / delta);
            }
            _previousOutput = 0.0;
        }
    }
}
