using System;
using System.Collections.Generic;
using TIME.DataTypes;

namespace TIME.Tools.DataTools
{
    /// <summary>
    /// The weighted sum of time series over the period they share. Each series added resets the
    /// weights to equal shares; they can then be changed one by one.
    /// </summary>
    public class TimeSeriesWeighting
    {
        private readonly List<TimeSeries> series = new List<TimeSeries>();
        private readonly List<double> _weights = new List<double>();

        public void Add(TimeSeries ts)
        {
            series.Add(ts);
            _weights.Add(0);
            for (int i = 0; i < _weights.Count; i++) _weights[i] = 1.0 / _weights.Count;
        }

        public IList<double> weights
        {
            get { return _weights; }
        }

        /// <summary>
        /// The weighted sum at the time step of the first series, null where any series is null
        /// </summary>
        public TimeSeries output
        {
            get
            {
                DateTime start = DateTime.MinValue, end = DateTime.MaxValue;
                foreach (TimeSeries ts in series)
                {
                    if (ts.Start > start) start = ts.Start;
                    if (ts.End < end) end = ts.End;
                }
                TimeSeries result = new TimeSeries(start, end, series[0].timeStep);
                for (int i = 0; i < result.count(); i++)
                {
                    DateTime t = result.timeForItem(i);
                    double sum = 0;
                    for (int k = 0; k < series.Count && sum != result.NullValue; k++)
                    {
                        double v = series[k][t];
                        sum = v == series[k].NullValue ? result.NullValue : sum + _weights[k] * v;
                    }
                    result[i] = sum;
                }
                return result;
            }
        }
    }
}
