using System;
using System.Collections.Generic;
using TIME.DataTypes;

namespace TIME.Tools.DataTools
{
    /// <summary>
    /// Statistics of time series over their years
    /// </summary>
    public static class TimeSeriesStatistics
    {
        /// <summary>
        /// The mean and the unbiased (n - 1) standard deviation of the annual totals, over the
        /// whole years counted from the start of the series; null values are left out of the totals.
        /// </summary>
        public static void annualUnbiasedStats(TimeSeries ts, out double annualMean, out double annualStdDev)
        {
            List<double> totals = new List<double>();
            for (DateTime year = ts.Start; year.AddYears(1) <= ts.timeStep.next(ts.End); year = year.AddYears(1))
            {
                double total = 0;
                for (int i = ts.itemForTime(year), end = ts.itemForTime(year.AddYears(1)); i < end && i < ts.count(); i++)
                {
                    if (ts[i] != ts.NullValue) total += ts[i];
                }
                totals.Add(total);
            }
            double sum = 0;
            foreach (double t in totals) sum += t;
            annualMean = sum / totals.Count;
            double squares = 0;
            foreach (double t in totals) squares += (t - annualMean) * (t - annualMean);
            annualStdDev = Math.Sqrt(squares / (totals.Count - 1));
        }
    }
}
