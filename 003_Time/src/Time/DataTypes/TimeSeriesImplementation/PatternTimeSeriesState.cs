using TIME.Core;

namespace TIME.DataTypes.TimeSeriesImplementation
{
    /// <summary>
    /// A non dense time series implementation.  Used mostly for pattern time series, where the values are repeated.
    /// </summary>
    [System.Serializable]
    public class PatternTimeSeriesState : TimeSeriesState
    {
        #region Instance variables
        protected int _count;
        protected System.DateTime _start, _end;
        protected TimeStep _timeStep;
        
        protected double[] values;
        #endregion

        #region Constructors
        protected PatternTimeSeriesState(){}

        public PatternTimeSeriesState(TimeStep ts)
        {
            _timeStep = ts;
            System.DateTime start = new System.DateTime(1904, 1, 1);
            init(start, _timeStep.add(start, _timeStep.period - 1));
        }
        #endregion

        public override TimeStep timeStep { get => _timeStep; }

        public string Name { get { return _timeStep.Name; } }

        public override int count { get { return _count; } }

        public override System.DateTime start { get { return _start; } set { _start = value; } }

        public override System.DateTime end { get { return _end; } set { _end = value; } }

        /// <summary>
        /// Returns the date after dt, coherently with the time step
        /// </summary>
        public System.DateTime next(System.DateTime dt)
        {
            return _timeStep.next(dt);
        }

        /// <summary>
        /// Returns the date previous to dt, coherently with the time step
        /// </summary>
        public System.DateTime previous(System.DateTime dt)
        {
            return _timeStep.previous(dt);
        }

        public int numSteps(System.DateTime start, System.DateTime end)
        {
            return _timeStep.numSteps(start, end);
        }

        public override void init(System.DateTime startTime, int numEntries)
        {
            _count = numEntries;
            values = new double[_count];
            _start = selectDate(startTime);
            _end = endDate(_start, numEntries - 1);
        }

        /// <summary>
        /// Returns the index i of the entry of this time series which occurs at time dt
        /// </summary>
        public override int itemForTime(System.DateTime dt)
        {
            return _timeStep.itemForTime(dt);
        }

        /// <summary>
        /// Returns the date and time of the ith entry in this time series
        /// </summary>
        public override System.DateTime timeForItem(int i)
        {
            return _timeStep.add(_start, i % count);
        }

        /// <summary>
        /// Takes a date and returns the start date in the repeating sequence
        /// </summary>
        protected System.DateTime selectDate(System.DateTime d)
        {
            return _timeStep.floor(d);
        }

        /// <summary>
        /// Supplies the ending date for this sequence over the pattern beginning at start
        /// </summary>
        protected System.DateTime endDate(System.DateTime start, int i)
        {
            return _timeStep.add(start, i);
        }

        /// <summary>
        /// Computes the number of entries in a sequence starting at s and ending at e
        /// </summary>
        protected int entriesFor(System.DateTime s, System.DateTime e)
        {
            return numSteps(s, e);
        }

        public override void init(System.DateTime startTime, System.DateTime endTime)
        {
            System.DateTime start = selectDate(startTime);
            System.DateTime end = selectDate(endTime);
            _count = entriesFor(start, end);
            values = new double[_count];
            _start = start;
            _end = end;
        }

        public override double item(int i)
        {
            if (i < 0)
            {
                i += ((-i / count) + 1) * count;
            }
            return values[i % count];
        }

        public override void setItem(int i, double v)
        {
            if (i < 0)
            {
                i += ((-i / count) + 1) * count;
            }
            values[i % count] = v;
        }

        public override TimeSeriesState Clone()
        {

            PatternTimeSeriesState x = new PatternTimeSeriesState(timeStep);
            x.init(start, end);
            for (int i = 0; i < values.Length; i++)
            {
                x.values[i] = values[i];
            }
            return x;
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public static bool ContainedIn(TimeSeries ts)
        {
            TimeSeriesState state = ts.state;
            while (state != null)
            {
                if (state is PatternTimeSeriesState)
                {
                    return true;
                }
                if (!(state is IWrapperTimeSeriesState))
                {
                    return false;
                }
                state = ((IWrapperTimeSeriesState)state).InnerTimeSeries.state;

            }
            return false;
        }
    
        public static PatternTimeSeriesState WrapTimeSeries(TimeSeries timeSeries)
        {
            PatternTimeSeriesState patternTimeSeries = new PatternTimeSeriesState();
            patternTimeSeries._count = timeSeries.state.count;
            patternTimeSeries._end = timeSeries.state.end;
            patternTimeSeries._observers = timeSeries.state.Observers;
            patternTimeSeries._start = timeSeries.state.start;
            patternTimeSeries._timeStep = timeSeries.state.timeStep;
            patternTimeSeries.init(timeSeries.state.start, timeSeries.state.end);

            if (timeSeries.count() > 0)
            {
                for (int i = 0; i < timeSeries.count(); ++i)
                {
                    patternTimeSeries.values[i] = ((Data)timeSeries)[i];
                }
            }

            timeSeries.subscribe(patternTimeSeries);
            return patternTimeSeries;
        }

    }

}
