namespace TIME.Tools.Optimisation
{
    /// <summary>
    /// An optimiser that reports its progress and sums up its results
    /// </summary>
    public interface IGenericOptimiser : IOptimiser
    {
        ParameterSet calibratedParameters { get; }
        double progressReport();
        string summary();
    }
}
