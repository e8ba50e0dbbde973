/*
 * Tracks the current simulation instant as it steps from Start to End on a TimeStep, together with
 * the length of the current step. rewind places Now one step before Start, so each
 * TickToNextTimeStep lands on the next step and then measures the gap to the step after it.
 * FindSteps uses that pair to list every step in the range.
 */
using System;
using System.Collections.Generic;
using TIME.DataTypes;
using TIME.Core;

namespace TIME.Tools.ModelExecution
{
    /// <summary>
    /// The SimulationTime class takes care of the calculation of simulation time
    /// </summary> 
    [Serializable]
    public class SimulationTime
    {
        #region SimulationTime data fields

        //those are the time-related data for the time attribute (triple)
        private DateTime _now;
        private DateTime end;
        private DateTime start;
        private TimeStep timeStep;
        private TimeSpan _timeStepLength = TimeSpan.Zero;

        #endregion

        #region SimulationTime public methods and accessors

        public SimulationTime()
        {
            start = new DateTime(2000, 1, 1);
            end = new DateTime(2000, 1, 1);
            timeStep = TimeStep.Daily;
            _now = new DateTime(2000, 1, 1);
            this.Steps = new List<DateTime>();
        }

        public DateTime Now
        {
            get { return _now; }
        }

        public TimeSpan timeStepLength
        {
            get { return _timeStepLength; }
        }

        virtual public double timeStepInSeconds
        {
            // TimeSpan ticks are 100 ns, so dividing by 1e7 gives seconds; this is zero until the
            // first tick sets the length.
            get { return this._timeStepLength.Ticks / 1e7; }
        }

        public TimeStep TimeStep
        {
            get { return timeStep; }
            set { timeStep = value; }
        }

        public DateTime End
        {
            get { return end; }
            set { end = value; }
        }

        public DateTime Start
        {
            get { return start; }
            set { start = value; }
        }

        virtual public void rewind()
        {
            _now = timeStep.previous(start);
        }

        /// <summary>
        /// Tries to progress to the next timestep from current timestep, respating boundaries
        /// </summary>
        virtual public void TickToNextTimeStep()
        {
            _now = timeStep.next(_now);
            // AdjustTimeStep does nothing here. Because it is virtual and runs before the length
            // is taken, any change an override makes to Now or the step is reflected in the
            // length.
            AdjustTimeStep();
            CalculateTimeStepLength();
        }

        protected void CalculateTimeStepLength()
        {
            DateTime next = timeStep.next(_now);
            _timeStepLength = next - _now;
        }

        virtual protected void AdjustTimeStep()
        {
            return;
        }

        public DateTime next(DateTime time)
        {
            return timeStep.next(time);
        }

        /// <summary>
        /// The steps between and including start and end
        /// </summary>
        public List<DateTime> Steps { get; private set; }

        virtual public SimulationTime clone()
        {
            SimulationTime st = new SimulationTime();
            st._now = _now;
            st.start = start;
            st.end = end;
            st.timeStep = timeStep;
            st._timeStepLength = _timeStepLength;
            return st;
        }

        public void FindSteps()
        {
            Steps.Clear();
            rewind();
            // Example: daily steps, Start 1 Jan, End 3 Jan. rewind gives 31 Dec, then 1, 2 and 3
            // Jan are added, and the loop stops because 4 Jan is past End. It leaves Now at the
            // last step, so rewind before running again.
            while(next(Now) <= End)
            {
                TickToNextTimeStep();
                Steps.Add(Now);
            }
        }
    
        #endregion
    }
}
