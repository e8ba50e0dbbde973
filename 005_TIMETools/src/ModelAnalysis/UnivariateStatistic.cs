using TIME.Core;

namespace TIME.Tools.ModelAnalysis
{
    /// <summary>
    /// The value of a univariate statistic calculation applied to a data set
    /// </summary>
    public class UnivariateStatistic : IStatistic
    {
        private readonly IUnivariateStatisticCalculation calculation;
        private readonly Data data;

        public UnivariateStatistic(IUnivariateStatisticCalculation calculation, Data data)
        {
            this.calculation = calculation;
            this.data = data;
        }

        public double Value
        {
            get { return calculation.Calculate(data); }
        }
    }
}
