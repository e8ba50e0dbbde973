using TIME.Core;

namespace TIME.Tools.ModelAnalysis
{
    /// <summary>
    /// Works out a statistic of one data set
    /// </summary>
    public interface IUnivariateStatisticCalculation
    {
        double Calculate(Data data);
    }
}
