namespace TIME.Tools.ModelExecution
{
    /// <summary>
    /// Sets up the inputs (external forcings) of a simulation
    /// </summary>
    public interface ISimulationInputsDefinition
    {
        void SetupInputs(ITemporalSimulation simulation);
    }
}
