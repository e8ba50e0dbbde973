using System;
using TIME.DataTypes;

namespace TIME.Tools
{
    /// <summary>
    /// Direct access to the values of a time series, indexed from an offset date set once, so that
    /// a run can read and write step i without looking up dates.
    /// </summary>
    public interface ITimeSeriesFastIndexer
    {
        /// <summary>
        /// Index 0 becomes the item at firstTime; timeStep is the step the caller will move by.
        /// </summary>
        void InitialiseOffset(DateTime firstTime, TimeStep timeStep);

        double this[int i] { get; set; }
    }
}
