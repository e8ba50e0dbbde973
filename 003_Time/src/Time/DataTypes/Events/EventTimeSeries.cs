using System;
using TIME.Core;

namespace TIME.DataTypes.Events
{
    /// <summary>
    /// A series of events. As Data its items are the events' values, in the order given; an event
    /// without a value reads as NullValue. It is its own geometry: the events' starts and durations.
    /// </summary>
    [Serializable]
    public class EventTimeSeries : Data, IGeometry
    {
        private Event[] events;
        private double[] values;

        public EventTimeSeries(Event[] events)
        {
            this.events = events;
            values = new double[events.Length];
            for (int i = 0; i < events.Length; i++)
                values[i] = events[i].Value ?? NullValue;
        }

        public override double this[int i]
        {
            get { return values[i]; }
            set
            {
                values[i] = value;
                notify();
            }
        }

        public override IGeometry geometry
        {
            get { return this; }
        }

        public int count()
        {
            return events.Length;
        }

        public string description(int i)
        {
            return events[i].Start + " for " + events[i].Duration;
        }

        public double weight(int i)
        {
            return 1.0;
        }

        /// <summary>
        /// The same events, each without a value.
        /// </summary>
        public Data blankData()
        {
            Event[] blanks = new Event[events.Length];
            for (int i = 0; i < events.Length; i++)
                blanks[i] = new Event(events[i].Start, events[i].Duration);
            EventTimeSeries result = new EventTimeSeries(blanks);
            result.NullValue = NullValue;
            result.uniform(NullValue);
            return result;
        }

        public bool IsCompatibleWith(IGeometry other)
        {
            EventTimeSeries e = other as EventTimeSeries;
            if (e == null || e.count() != count())
                return false;
            for (int i = 0; i < events.Length; i++)
                if (e.events[i].Start != events[i].Start || e.events[i].Duration != events[i].Duration)
                    return false;
            return true;
        }
    }
}
