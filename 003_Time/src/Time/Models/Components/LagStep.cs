namespace TIME.Models.Components
{
    /// <summary>
    /// LagStep is used by the LagSchema.
    /// It contained the step number, and the % flux associated with it
    /// </summary>
    public class LagStep
    {
        public LagStep()
        {
        }

        int _stepNumber;
        double _percentFlux;

        /// <summary>
        /// Sets and Gets the Timestep Number
        /// </summary>
        public int StepNumber
        {
            get
            {
                return _stepNumber;
            }
            set
            {
                _stepNumber = value;
            }
        }

        /// <summary>
        /// Sets and Gets the Percentage of flux associated with this step number
        /// </summary>
        public double PercentFlux
        {
            get
            {
                return _percentFlux;
            }
            set
            {
                _percentFlux = value;
            }
        }
    } 
}
