using System;

namespace TIME.DataTypes
{
    /// <summary>
    /// Marks a sequence of values laid out in time.
    /// </summary>
    public interface ITimeSeries
    {
    }

    /// <summary>
    /// A sequence of values of type T laid out in time, from StartDate to EndDate.
    /// </summary>
    public interface ITimeSeries<T> : ITimeSeries
    {
        DateTime StartDate { get; }
        DateTime EndDate { get; }
        int Count { get; }
    }
}
