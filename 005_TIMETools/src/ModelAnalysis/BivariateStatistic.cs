using TIME.Core;

namespace TIME.Tools.ModelAnalysis
{
    /// <summary>
    /// The value of a bivariate statistic calculation applied to a reference and a data set
    /// </summary>
    public class BivariateStatistic : IStatistic
    {
        private readonly IBivariateStatisticCalculation calculation;
        private readonly Data reference;
        private readonly Data data;

        public BivariateStatistic(IBivariateStatisticCalculation calculation, Data reference, Data data)
        {
            this.calculation = calculation;
            this.reference = reference;
            this.data = data;
        }

        public double Value
        {
            get { return calculation.Calculate(reference, data); }
        }
    }
}
