using System;

namespace TIME.DataTypes
{
    /// <summary>
    /// The period shared by a set of time series, found by TimeTools.findTemporalCharacteristics.
    /// </summary>
    public class TemporalCharacteristics
    {
        /// <summary>
        /// The latest start of the series.
        /// </summary>
        public DateTime minimum;
        /// <summary>
        /// The earliest end of the series.
        /// </summary>
        public DateTime maximum;
        /// <summary>
        /// The requested period cut down to the shared one.
        /// </summary>
        public DateTime start;
        public DateTime end;
        /// <summary>
        /// The distinct time steps of the series.
        /// </summary>
        public TimeStep[] inputTimeSteps;
        public int numInputTimeSeries;
        /// <summary>
        /// True when there is at least one series and the series share a period.
        /// </summary>
        public bool validTimeSpan;
    }
}
