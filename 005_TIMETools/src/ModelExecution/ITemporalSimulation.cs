using System;

namespace TIME.Tools.ModelExecution
{
    /// <summary>
    /// A simulation run over a period of time
    /// </summary>
    public interface ITemporalSimulation
    {
        void UseStateInitializer(ISimulationStateInitialization stateInit);
        DateTime StartDate { get; }
        DateTime EndDate { get; }
        void SetPeriod(DateTime startDate, DateTime endDate);
    }
}
