namespace TIME.Tools.ModelExecution
{
    /// <summary>
    /// Runs a system of models over a simulation time
    /// </summary>
    public interface ITemporalSystemRunner
    {
        SimulationTime SimulationTime { get; set; }
    }
}
