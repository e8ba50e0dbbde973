using System.Collections.Generic;

namespace TIME.Models.Components
{
    /// <summary>
    /// Holds a set of LagSteps
    /// </summary>
    public class LagSchema
    {
        /// <summary>
        /// Creates a new LagStep class with the input parameters and adds it to the schema list
        /// </summary>
        /// <param name="StepNumber">Step in number</param>
        /// <param name="PercentFlux">Percentage of flux for that step</param>
        public void AddStep(int StepNumber, double PercentFlux)
        {
            if (_steps.ContainsKey(StepNumber)) {_steps.Remove(StepNumber);}
            LagStep aStep = new LagStep();
            aStep.StepNumber = StepNumber;
            aStep.PercentFlux = PercentFlux;
            _steps.Add(aStep.StepNumber, aStep);
        }

        /// <summary>
        /// returns true if the schema has step value , false if not
        /// </summary>
        /// <param name="step">Step value requiring evaluation</param>
        /// <returns>
        /// true if the schema has step value , false if not
        /// </returns>
        public bool hasStep(int step)
        {
            return _steps.ContainsKey(step);
        }

        /// <summary>
        /// returns true if the lagstep class is conatined in the schenma, false if not
        /// </summary>
        /// <param name="lagStep">LagStep Value to be evaluated</param>
        /// <returns>true if the LagStep class is conatined in the schenma, false if not</returns>
        public bool hasStep(LagStep lagStep)
        {
            return _steps.ContainsValue(lagStep);
        }
        /// <summary>
        /// Adds a given LagStep to the schema list of steps
        /// </summary>
        /// <param name="StepNumber"> new Lag Step</param>
        public void AddStep(LagStep StepNumber)
        {
            if (_steps.ContainsKey(StepNumber.StepNumber)) {_steps.Remove(StepNumber.StepNumber);}
            _steps.Add(StepNumber.StepNumber, StepNumber);
        }

        /// <summary>
        /// Returns the schema step value requested
        /// </summary>
        /// <param name="StepNumber">Step value requested</param>
        /// <returns>When found array[StepNumber] contains a double value specifying % flux for this step</returns>
        public double this[int StepNumber]
        {
            get
            {
                if (_steps.ContainsKey(StepNumber))
                {
                    return _steps[StepNumber].PercentFlux;
                }
                else
                {
                    return -9999.0;
                }
            }
        }

        /// <summary>
        /// Returns true if the values are between 0 and 101%
        /// or false if the value is negative or over 100%
        /// </summary>
        /// <returns>true if the values are between 0 and 101%
        /// or false if the value is negative or over 100%</returns>
        public bool CheckPercent()
        {
            double TotalPercentage = 0.0;
            foreach (LagStep ls in _steps.Values)
            {
                TotalPercentage += ls.PercentFlux;
            }
            return ((TotalPercentage < 101.0 && TotalPercentage > -1.0));
        }

        /// <summary>
        /// Returns the current value for % Flux over all steps
        /// </summary>
        /// <returns>current value for total % Flux over all steps</returns>
        public double CurrentPercent()
        {
            double TotalPercentage = 0.0;
            foreach (LagStep ls in _steps.Values)
            {
                TotalPercentage += ls.PercentFlux;
            }
            return TotalPercentage;
        }

        /// <summary>
        /// Returns the number of steps in the schema
        /// </summary>
        /// <returns>Number of steps in the schenma</returns>
        public int numberOfSteps()
        {
            return _steps.Count;
        }

        /// <summary>
        /// Returns the value of the largest step in the schema
        /// </summary>
        /// <returns>value of the higest <c>StepNumber</c> in the schema</returns>
        public int LargestStep()
        {
            int LargestStepSofar = 0;
            foreach (LagStep ls in _steps.Values)
            {
                if ( ls.StepNumber > LargestStepSofar) LargestStepSofar = ls.StepNumber;
            }
            return LargestStepSofar;
        }
        private SortedDictionary<int, LagStep> _steps = new SortedDictionary<int, LagStep>();

        /// <summary>
        /// removes from the schema list a given lag step
        /// </summary>
        /// <param name="StepNumber"> </param>
        public void removeStep(int StepNumber)
        {
            if (_steps.ContainsKey(StepNumber))
            {
                _steps.Remove(StepNumber);
            }
        }

        /// <summary>
        /// removes a lag step from the schema list
        /// </summary>
        /// <param name="lagStep"></param>
        public void removeStep(LagStep lagStep)
        {
            if (_steps.ContainsValue(lagStep))
            {
                _steps.Remove(lagStep.StepNumber);
            }
        }

        /// <summary>
        /// returns the schema list of lag steps
        /// </summary>
        /// <returns>returns the schema list of lag steps</returns>
        public LagStep[] Steps()
        {
            LagStep[] mySteps = new LagStep[_steps.Values.Count];
            int i = 0;
            foreach (LagStep ls in _steps.Values)
            {
                mySteps[i] = ls;
                i++;
            }
            return mySteps;
        }
    }
}
