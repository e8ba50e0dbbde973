namespace TIME.Tools.Optimisation
{
    /// <summary>
    /// An optimiser whose starting points can include given parameter sets
    /// </summary>
    public interface IMultipleSeededOptimiser
    {
        void UseSeedParameterSets(params ParameterSet[] seeds);
    }
}
