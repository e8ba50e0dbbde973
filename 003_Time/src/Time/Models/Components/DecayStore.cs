using System;
namespace TIME.Models.Components
{
    /// <summary>
    /// Defines a step change in outout with exponential decay from existing to new steady state output. This is 
    /// essentially an exponential weighting between new inputs and historical outputs.
    /// </summary>
    public class DecayStore
    {
        /// <summary>
        /// Weighting in [0,1] to apply to historical output
        /// </summary>
        protected double _weight;
        /// <summary>
        /// Output during timestep i-1 (so able to calculate for i)
        /// </summary>
        protected double _previousOutput;
        /// <summary>
        /// Calculates an exponentially weighted output 
        /// y(i) = inval(i)*w + series(i-1)*(1-w)
        /// </summary>
        /// <param name="weightPrevTime">Weighting in [0,1]  to apply to historical input</param>
        public DecayStore(double weightPrevTime)
        {
            _weight = Math.Min(Math.Max(0.0, weightPrevTime), 1.0);
            _previousOutput = 0.0;
        }
        /// <summary>
        /// Initialise internal state
        /// </summary>
        /// <param name="prevOutput">Output at timestep zero(i-1)</param>
        public void init(double prevOutput)
        {
            _previousOutput = Math.Max(0.0, prevOutput);
        }

        /// <summary>
        /// Gets or sets the weighting to apply to previous output values.
        /// The previous input is weighted (1-weight)
        /// </summary>
        public double weight
        {
            get { return _weight; }
            set { _weight = Math.Min(Math.Max(0, value), 1.0); }
        }

        /// <summary>
        /// Calculate an exponentially weighted output 
        /// y(i) = inval(i)*w + series(i-1)*(1-w)
        /// </summary>
        /// <param name="newInput">inval(i)</param>
        /// <returns>y(i)</returns>
        public virtual double output(double newInput)
        { 
            _previousOutput = (1-_weight) * newInput + _previousOutput * _weight;
            return _previousOutput;
        }

        public double previousOutput
        {
            get { return _previousOutput; }
        }
    }
}
