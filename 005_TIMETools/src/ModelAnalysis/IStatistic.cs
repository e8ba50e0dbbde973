namespace TIME.Tools.ModelAnalysis
{
    /// <summary>
    /// A statistic worked out from the data of a simulation
    /// </summary>
    public interface IStatistic
    {
        double Value { get; }
    }
}
