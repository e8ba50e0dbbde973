/*
 * Init sets start, end and the array length together; afterwards the start and end setters change
 * only the dates, so count stays the array length. Item and setItem go straight to the array with
 * no checks of their own, so an index outside it raises the array's exception. The fast indexer it
 * hands out reads and writes through this same state, shifted to the item of a chosen first time.
 */
using System;
using TIME.Core;
using TIME.Tools;

namespace TIME.DataTypes.TimeSeriesImplementation
{
    /// <summary>
    /// Keeps every value of the series in memory, in one double array; item i is at
    /// timeStep.add(start, i).
    /// </summary>
    [Serializable]
    public class StandardTimeSeriesState : TimeSeriesState, ITimeSeriesFastIndexerProvider
    {
        protected TimeStep _timeStep;
        protected DateTime _start, _end;
        protected double[] values;

        public StandardTimeSeriesState(TimeStep timeStep)
        {
            _timeStep = timeStep;
            // An empty array makes count zero until init is called.
            values = new double[0];
        }

        public override TimeStep timeStep
        {
            get { return _timeStep; }
        }

        /// <summary>
        /// The length of the value array; changing start or end does not resize it.
        /// </summary>
        public override int count
        {
            get { return values.Length; }
        }

        public override DateTime start
        {
            get { return _start; }
            set { _start = value; }
        }

        public override DateTime end
        {
            get { return _end; }
            set { _end = value; }
        }

        public int numSteps(DateTime start, DateTime end)
        {
            return _timeStep.numSteps(start, end);
        }

        public override int itemForTime(DateTime dt)
        {
            // The minus one turns the number of steps from start into a zero-based item.
            return numSteps(_start, dt) - 1;
        }

        public override DateTime timeForItem(int i)
        {
            return _timeStep.add(_start, i);
        }

        public override double item(int i)
        {
            return values[i];
        }

        public override void setItem(int i, double v)
        {
            values[i] = v;
        }

        public override void init(DateTime startTime, int numEntries)
        {
            _start = startTime;
            // End is the time of the last item; with zero entries it is add(start, -1) and the
            // array is empty.
            _end = _timeStep.add(startTime, numEntries - 1);
            // A new array replaces the old one, so every earlier value is dropped and every item
            // reads 0 until written.
            values = new double[numEntries];
        }

        public override void init(DateTime startTime, DateTime endTime)
        {
            _start = startTime;
            _end = endTime;
            // The length comes from the time step's numSteps over the two dates, so it follows
            // that step's counting rule.
            values = new double[numSteps(startTime, endTime)];
        }

        public override TimeSeriesState Clone()
        {
            StandardTimeSeriesState result = new StandardTimeSeriesState(_timeStep);
            result._start = _start;
            result._end = _end;
            // The array is copied, so the clone's writes do not reach this state; the time step
            // object is shared.
            result.values = (double[])values.Clone();
            return result;
        }

        #region ITimeSeriesFastIndexerProvider Members

        bool ITimeSeriesFastIndexerProvider.ProvidesFastIndexer
        {
            get { return true; }
        }

        ITimeSeriesFastIndexer ITimeSeriesFastIndexerProvider.GetFastIndexer()
        {
            return new FastIndexer(this);
        }

        /// <summary>
        /// Reads and writes items by index, shifted by the item of the offset date.
        /// </summary>
        private class FastIndexer : ITimeSeriesFastIndexer
        {
            private readonly StandardTimeSeriesState _state;
            /// <summary>
            /// Zero until InitialiseOffset runs, so index i is then item i.
            /// </summary>
            private int _offset;

            public FastIndexer(StandardTimeSeriesState state)
            {
                _state = state;
            }

            public void InitialiseOffset(DateTime firstTime, TimeStep timeStep)
            {
                // Stepping by another time step would not move one item per index.
                if (!timeStep.Equals(_state._timeStep))
                {
                    throw new ArgumentException("The fast indexer steps by " + _state._timeStep.Name + ", not " + timeStep.Name);
                }
                // The offset is worked out once: if firstTime is item 5, this[0] reads item 5 and
                // this[3] reads item 8. Changing the state's start later does not update it.
                _offset = _state.itemForTime(firstTime);
            }

            public double this[int i]
            {
                // No range check of its own; an index outside the array raises the array's
                // exception.
                get { return _state.item(_offset + i); }
                set { _state.setItem(_offset + i, value); }
            }
        }

        #endregion
    }
}
