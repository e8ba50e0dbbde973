using System;
using System.Collections;
using TIME.Core;
using TIME.Core.Metadata;

namespace TIME.DataTypes.IO
{
    /// <summary>
    /// Base of the formats whose files hold several time series, kept in data in file order.
    /// </summary>
    [WorksWith(typeof(TimeSeries))]
    public abstract class MultiTimeSeriesIO : DataFileIO
    {
        protected ArrayList data = new ArrayList();

        public virtual void clearData()
        {
            data.Clear();
        }

        /// <summary>
        /// Gives d to save under label; formats that write no labels drop it.
        /// </summary>
        public virtual void use(string label, Data d)
        {
            use(d);
        }

        public override Data[] dataSets
        {
            get { return (TimeSeries[])data.ToArray(typeof(TimeSeries)); }
        }

        public override IGeometry geometry
        {
            get { return data.Count == 0 ? null : (TimeSeries)data[0]; }
        }

        protected override void useData(Data d)
        {
            if (d is TimeSeries)
                data.Add(d);
        }

        public override void save(FileWriter writer)
        {
            throw new NotSupportedException("Saving is not supported by " + description() + ".");
        }

        protected bool isDouble(string s)
        {
            double value;
            return _doubleFormatter.tryParse(s, out value);
        }

        /// <summary>
        /// The data as time series, when they all are time series over the same dates;
        /// otherwise throws DataFileIOException, as they cannot be written side by side.
        /// </summary>
        protected TimeSeries[] checkCompatibleTimeSeries(Data[] d)
        {
            TimeSeries[] result = new TimeSeries[d.Length];
            for (int i = 0; i < d.Length; i++)
            {
                result[i] = d[i] as TimeSeries;
                if (result[i] == null)
                    throw new DataFileIOException(this, "Data set " + (i + 1) + " is not a time series");
                if (!result[0].IsCompatibleWith(result[i]))
                    throw new DataFileIOException(this, "Time series " + (i + 1) + " does not cover the same dates as the first one");
            }
            return result;
        }
    }
}
