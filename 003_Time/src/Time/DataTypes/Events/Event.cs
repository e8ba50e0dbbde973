using System;

namespace TIME.DataTypes.Events
{
    /// <summary>
    /// Something that happens from a start time for a duration, with or without a value.
    /// </summary>
    [Serializable]
    public class Event
    {
        private DateTime _start;
        private TimeSpan _duration;
        private double? _value;

        public Event(DateTime start, TimeSpan duration)
        {
            _start = start;
            _duration = duration;
        }

        public Event(DateTime start, TimeSpan duration, double value)
            : this(start, duration)
        {
            _value = value;
        }

        public DateTime Start
        {
            get { return _start; }
        }

        public TimeSpan Duration
        {
            get { return _duration; }
        }

        /// <summary>
        /// The event's value, or null when it has none.
        /// </summary>
        public double? Value
        {
            get { return _value; }
        }
    }
}
