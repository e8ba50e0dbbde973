namespace TIME.Tools.ModelExecution
{
    /// <summary>
    /// Sets up the parameter values of a simulation's model
    /// </summary>
    public interface ISimulationParameterization
    {
        void Parameterize(ITemporalSimulation simulation);
    }
}
