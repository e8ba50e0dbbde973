using TIME.Core;

namespace TIME.Tools.ModelAnalysis
{
    /// <summary>
    /// Works out a statistic comparing a data set (e.g. a model output) with a reference (e.g. observations)
    /// </summary>
    public interface IBivariateStatisticCalculation
    {
        double Calculate(Data reference, Data data);
    }
}
