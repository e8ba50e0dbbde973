namespace TIME.Tools.ModelExecution
{
    /// <summary>
    /// Sets up the outputs recorded by a simulation
    /// </summary>
    public interface ISimulationOutputsDefinition
    {
        void SetupOutputs(ITemporalSimulation simulation);
    }
}
