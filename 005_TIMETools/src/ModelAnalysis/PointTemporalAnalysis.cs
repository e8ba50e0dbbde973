/*
 * Collects univariate and bivariate statistic definitions and later evaluates them against the
 * series that a point time-series simulation recorded under each output name. The definitions live
 * in two separate lists. statisticsOrder remembers the sequence of Add calls, so GetStatistics
 * returns results in that same order whatever their kind. Internal accessors expose the ordering
 * and both lists for read access.
 */
using System;
using System.Collections.Generic;

using TIME.Core;
using TIME.Tools.ModelExecution;
using TIME.DataTypes;
using TIME.Science.Statistics;

namespace TIME.Tools.ModelAnalysis
{
    /// <summary>
    /// a means for analysing the output from a point time distributed simulation (aka IPointModelExecution)
    /// </summary>
    public class PointTemporalAnalysis : ITemporalAnalysis<IPointTimeSeriesSimulation>
    {
        /// <summary>
        /// Each entry pairs a kind (0 univariate, 1 bivariate) with an index into the matching
        /// list. For example, adding univariate A, then bivariate B, then univariate C gives (0,0),
        /// (1,0), (0,1).
        /// </summary>
        private List<Tuple<int, int>> statisticsOrder = new List<Tuple<int,int>>();

        private List<Tuple<string, IUnivariateStatisticCalculation>> univariateStatsCalculations =
            new List<Tuple<string, IUnivariateStatisticCalculation>>();

        private List<Tuple<string, Data, IBivariateStatisticCalculation>> bivariateStatsCalculations =
            new List<Tuple<string, Data, IBivariateStatisticCalculation>>();

        public void AddUnivariateStatistic(string modelOutputName, IUnivariateStatisticCalculation stat)
        {
            //modelOutputName is the same as the statistic name
            int statCalcIndex = univariateStatsCalculations.Count;
            // The index is read before the list grows, so it is the position the new tuple will
            // occupy.
            statisticsOrder.Add(Tuple.Create(0, statCalcIndex));
            univariateStatsCalculations.Add(Tuple.Create(modelOutputName, stat));
        }

        public void AddBivariateStatistic(Data observedData, string modelOutputName, IBivariateStatisticCalculation stat)
        {
            int statCalcIndex = bivariateStatsCalculations.Count;
            statisticsOrder.Add(Tuple.Create(1, statCalcIndex));
            bivariateStatsCalculations.Add(Tuple.Create(modelOutputName, observedData, stat));
        }

        public IStatistic[] GetStatistics(IPointTimeSeriesSimulation temporalSimulation)
        {
            //Here we take advantage of the model executition, to know the names of all outputs
            List<IStatistic> stats = new List<IStatistic>(univariateStatsCalculations.Count + bivariateStatsCalculations.Count);
            // Walking statisticsOrder instead of the two lists keeps results in Add order; the A,
            // B, C example yields univariate A, bivariate B, univariate C. Each output name is
            // looked up with GetRecorded and cast to Data only at this point.
            for (int i = 0; i < statisticsOrder.Count; i++)
            {
                int univarOrBivar = statisticsOrder[i].Item1;

                switch (univarOrBivar)
                {
                    case 0:
                        {
                            Tuple<string, IUnivariateStatisticCalculation> statBasis = univariateStatsCalculations[statisticsOrder[i].Item2];
                            stats.Add(new UnivariateStatistic(statBasis.Item2, (Data)temporalSimulation.GetRecorded(statBasis.Item1)));
                            break;
                        }
                    case 1:
                        {
                            Tuple<string, Data, IBivariateStatisticCalculation> statBasis = bivariateStatsCalculations[statisticsOrder[i].Item2];
                            // BivariateStatistic receives the calculation first, then the observed
                            // data, then the recorded model output.
                            stats.Add(new BivariateStatistic(statBasis.Item3, statBasis.Item2, (Data)temporalSimulation.GetRecorded(statBasis.Item1)));
                            break;
                        }
                    default:
                        throw new ArgumentOutOfRangeException("statistics index must be 0 or 1 (uni- or bi-variate)");
                }
            }
            return stats.ToArray();
        }

        #region Internal Methods
        //use these carefully!

        internal List<int[]> GetStatisticsOrdering()
        {
            // Copies each pair into a fresh two-element array, so callers cannot alter the stored
            // ordering. The two lists below are returned as read-only views.
            return statisticsOrder.ConvertAll(x => new int[] { x.Item1, x.Item2 });
        }

        internal IList<Tuple<string, IUnivariateStatisticCalculation>> GetUnivariateStatistics()
        {
            return univariateStatsCalculations.AsReadOnly();
        }

        internal IList<Tuple<string, Data, IBivariateStatisticCalculation>> GetBivariateStatistics()
        {
            return bivariateStatsCalculations.AsReadOnly();
        }
        #endregion
    }
}
