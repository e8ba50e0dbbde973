using System;
using TIME.Core;

namespace TIME.DataTypes.TimeSeriesImplementation
{
    /// <summary>
    /// Wraps a state whose values have not been written yet: every item reads as the null value,
    /// so the wrapped state needs no filling until the first write. That write fills the wrapped
    /// state with the null value, stores the value and raises StateFull, after which the owner
    /// uses the wrapped state directly.
    /// </summary>
    public class NullTimeSeriesState : TimeSeriesState
    {
        private double _nullValue;
        private TimeSeriesState _state;
        private bool _full;

        /// <summary>
        /// Raised once, by the first write after init.
        /// </summary>
        public event EventHandler StateFull;

        public NullTimeSeriesState(double nullValue, TimeSeriesState state)
        {
            _nullValue = nullValue;
            _state = state;
        }

        /// <summary>
        /// The wrapped state.
        /// </summary>
        public TimeSeriesState State
        {
            get { return _state; }
        }

        public void SetNullValue(double nullValue)
        {
            _nullValue = nullValue;
        }

        public override TimeStep timeStep
        {
            get { return _state.timeStep; }
        }

        public override int count
        {
            get { return _state.count; }
        }

        public override DateTime start
        {
            get { return _state.start; }
            set { _state.start = value; }
        }

        public override DateTime end
        {
            get { return _state.end; }
            set { _state.end = value; }
        }

        public override Precision Precision
        {
            get { return _state.Precision; }
        }

        public override int itemForTime(DateTime dt)
        {
            return _state.itemForTime(dt);
        }

        public override DateTime timeForItem(int i)
        {
            return _state.timeForItem(i);
        }

        public override double item(int i)
        {
            return _full ? _state.item(i) : _nullValue;
        }

        public override void setItem(int i, double v)
        {
            if (_full)
            {
                _state.setItem(i, v);
                return;
            }

            for (int j = 0; j < _state.count; j++)
            {
                _state.setItem(j, _nullValue);
            }
            _full = true;
            _state.setItem(i, v);

            if (StateFull != null)
            {
                StateFull(this, EventArgs.Empty);
            }
        }

        public override void init(DateTime startTime, int numEntries)
        {
            _state.init(startTime, numEntries);
            _full = false;
        }

        public override void init(DateTime startTime, DateTime endTime)
        {
            _state.init(startTime, endTime);
            _full = false;
        }

        public override TimeSeriesState Clone()
        {
            NullTimeSeriesState result = new NullTimeSeriesState(_nullValue, _state.Clone());
            result._full = _full;
            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _state.Dispose();
            }
        }
    }
}
