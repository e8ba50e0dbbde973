using System;
using TIME.DataTypes;

namespace TIME.Tools.ModelExecution
{
    /// <summary>
    /// Records the values of outputs at each time step
    /// </summary>
    public interface IRecorder
    {
        void initTimeSeries(DateTime start, DateTime end, TimeStep tStep);
        void recordValues(DateTime now);
    }
}
