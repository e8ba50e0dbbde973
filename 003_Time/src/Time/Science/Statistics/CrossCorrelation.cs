using System;
using System.Collections.Generic;
using TIME.Core;

namespace TIME.Science.Statistics
{
    /// <summary>
    /// Cross-correlations between series of the same length: crossCorrelation[i, j] is the correlation of series i
    /// and j at the same index, lag1CrossCorrelation[i, j] the correlation of series i at an index with series j at the
    /// index before. Null values are left out: with UseAllData, each pair uses every index where both of its values
    /// are known; otherwise only the indexes where all series are known are used.
    /// </summary>
    public class CrossCorrelation
    {
        private Data[] _series;
        private bool _useAllData = true;
        private double[,] _crossCorrelation;
        private double[,] _lag1CrossCorrelation;

        public Data[] series
        {
            get { return _series; }
            set { _series = value; }
        }

        public bool UseAllData
        {
            get { return _useAllData; }
            set { _useAllData = value; }
        }

        public double[,] crossCorrelation
        {
            get { return _crossCorrelation; }
        }

        public double[,] lag1CrossCorrelation
        {
            get { return _lag1CrossCorrelation; }
        }

        public void buildMatrices()
        {
            if (_series == null || _series.Length == 0)
                throw new InvalidOperationException("No series to correlate");
            int n = _series.Length;
            int length = _series[0].itemCount();
            foreach (Data d in _series)
                if (d.itemCount() != length)
                    throw new InvalidOperationException("The series to correlate must have the same length");

            bool[] allKnown = new bool[length];
            for (int t = 0; t < length; t++)
            {
                allKnown[t] = true;
                foreach (Data d in _series)
                    allKnown[t] &= known(d, t);
            }

            _crossCorrelation = new double[n, n];
            _lag1CrossCorrelation = new double[n, n];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < n; j++)
                {
                    _crossCorrelation[i, j] = correlation(_series[i], _series[j], 0, allKnown);
                    _lag1CrossCorrelation[i, j] = correlation(_series[i], _series[j], 1, allKnown);
                }
        }

        private static bool known(Data d, int index)
        {
            double v = d[index];
            return v != d.NullValue && !double.IsNaN(v);
        }

        /// <summary>
        /// Pearson correlation of a[t] with b[t - lag]
        /// </summary>
        private double correlation(Data a, Data b, int lag, bool[] allKnown)
        {
            List<double> x = new List<double>();
            List<double> y = new List<double>();
            for (int t = lag; t < allKnown.Length; t++)
            {
                bool use = _useAllData ? known(a, t) && known(b, t - lag) : allKnown[t] && allKnown[t - lag];
                if (!use)
                    continue;
                x.Add(a[t]);
                y.Add(b[t - lag]);
            }
            int count = x.Count;
            if (count < 2)
                return double.NaN;
            double meanX = 0, meanY = 0;
            for (int k = 0; k < count; k++)
            {
                meanX += x[k];
                meanY += y[k];
            }
            meanX /= count;
            meanY /= count;
            double sxy = 0, sxx = 0, syy = 0;
            for (int k = 0; k < count; k++)
            {
                double dx = x[k] - meanX, dy = y[k] - meanY;
                sxy += dx * dy;
                sxx += dx * dx;
                syy += dy * dy;
            }
            return sxy / Math.Sqrt(sxx * syy);
        }
    }
}
