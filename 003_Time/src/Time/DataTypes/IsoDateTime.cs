using System;

namespace TIME.DataTypes
{
    /// <summary>
    /// ISO 8601 style date formats.
    /// </summary>
    public static class IsoDateTime
    {
        /// <summary>
        /// The shortest format that still shows date and every step after it: the day alone when
        /// both fall on whole days, then whole hours, minutes, and seconds otherwise.
        /// </summary>
        public static string preferredFormat(DateTime date, TimeStep timeStep)
        {
            TimeSpan span = timeStep.timeStepLengthAfter(date);
            if (date.TimeOfDay == TimeSpan.Zero && span.Ticks % TimeSpan.TicksPerDay == 0)
            {
                return "yyyy-MM-dd";
            }
            if (date.Ticks % TimeSpan.TicksPerHour == 0 && span.Ticks % TimeSpan.TicksPerHour == 0)
            {
                return "yyyy-MM-dd HH:00";
            }
            if (date.Ticks % TimeSpan.TicksPerMinute == 0 && span.Ticks % TimeSpan.TicksPerMinute == 0)
            {
                return "yyyy-MM-dd HH:mm";
            }
            return "yyyy-MM-dd HH:mm:ss";
        }
    }
}
