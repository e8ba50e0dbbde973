namespace TIME.Tools.Optimisation
{
    /// <summary>
    /// An optimiser that can give its best parameter sets, best first
    /// </summary>
    public interface IMultipleBestParameterSetsProvider
    {
        ParameterSet[] GetBestParameterSets(int numBestSets);
    }
}
