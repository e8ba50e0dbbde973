namespace TIME.Tools.ModelAnalysis
{
    /// <summary>
    /// Analyses the outputs of a temporal simulation
    /// </summary>
    public interface ITemporalAnalysis<T>
    {
        IStatistic[] GetStatistics(T temporalSimulation);
    }
}
