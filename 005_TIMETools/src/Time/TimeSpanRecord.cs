using System;
using TIME.Core;

namespace TIME.Tools.Time
{
    /// <summary>
    /// A span of time from begin to end that tells its observers when either end moves.
    /// </summary>
    /// <remarks>
    /// Setting middle moves the whole span so that it keeps its length.
    /// </remarks>
    public class TimeSpanRecord : Subject
    {
        private DateTime _begin;
        private DateTime _end;

        public TimeSpanRecord(DateTime begin, DateTime end)
        {
            _begin = begin;
            _end = end;
        }

        public DateTime begin
        {
            get { return _begin; }
            set { _begin = value; notify(); }
        }

        public DateTime end
        {
            get { return _end; }
            set { _end = value; notify(); }
        }

        public DateTime middle
        {
            get { return _begin + TimeSpan.FromTicks((_end - _begin).Ticks / 2); }
            set
            {
                TimeSpan shift = value - middle;
                _begin += shift;
                _end += shift;
                notify();
            }
        }
    }
}
