using System;
using TIME.DataTypes;

namespace TIME.Tools.ModelExecution
{
    /// <summary>
    /// Plays or records by step index instead of by date, once set up for the first simulation time
    /// </summary>
    public interface IFastIndexingSupport
    {
        bool SupportsFastIndexing { get; }
        void SetupFastIndexing(DateTime firstSimulationTime, TimeStep timeStep);
        void PerformFastIndexingAction(int index);
    }
}
