namespace TIME.Tools.ModelExecution
{
    /// <summary>
    /// Sets up the initial states of a simulation's model
    /// </summary>
    public interface ISimulationStateInitialization
    {
        void SetupStateInitialization(ITemporalSimulation simulation);
    }
}
