/*
 * Base class for time series readers and writers that keeps every loaded or supplied TimeSeries in
 * one list and treats the first entry as the main series. Subclasses add series through useData,
 * the timeSeries setter or the buildTimeSeries helpers. The helpers first check that a value list
 * fits a given start, end and time step. They then build a series filled with the null value and
 * overwrite it with the given values.
 */
using System;
using System.IO;
using System.Collections.Generic;
using TIME.Core;
using TIME.DataTypes;
using TIME.Core.Exceptions;
using TIME.Core.Metadata;

namespace TIME.DataTypes.IO
{
    [WorksWith(typeof(TimeSeries))]
    public abstract class BasicTimeSeriesIO : DataFileIO
    {
        protected List<TimeSeries> _dataSets;

#region Constructor

        public BasicTimeSeriesIO()
        {
            _dataSets = new List<TimeSeries>();
        }

#endregion

#region Public members

        /// <summary>
        /// The setter ignores null. Otherwise it either adds the first entry or overwrites entry 0,
        /// leaving any further series in place.
        /// </summary>
        public virtual TimeSeries timeSeries
        {
            get
            {
                if (_dataSets.Count == 0)
                    return null; // NULL REF POSSIBLE
                return _dataSets[0];
            }
            set
            {
                if (value == null)
                    return;
                if (_dataSets.Count == 0)
                    _dataSets.Add(value);
                _dataSets[0] = value;
            }
        }
        protected TimeSeries[] series
        {
            get
            {
                return _dataSets.ToArray();
            }
        }

#endregion

        /// <summary>
        /// Returns a new array on each call, so changing the array does not change the held list.
        /// </summary>
        public override Data[] dataSets
        {
            get { return _dataSets.ToArray(); }
        }

        public override IGeometry geometry
        {
            get { return timeSeries; }
        }
        /// <summary>
        /// Saving needs a main series and an existing target directory; the file itself need not
        /// exist yet.
        /// </summary>
        public override bool canSave(string filename)
        {
            FileInfo fi = new FileInfo(filename);
            return timeSeries != null && fi.Directory.Exists;
        }

#region Private members

        /// <summary>
        /// This function is overriden with behaviour that adds the dataset to an internal TimeSeries list.
        /// </summary>
        /// <param name="d"></param>
        protected override void useData(Data d)
        {
            // Data of any other type is ignored.
            if (d as TimeSeries != null)
                _dataSets.Add((TimeSeries)d);
        }

        /// <summary>
        /// A list fits when the time step's step count from start to end equals the list's length.
        /// </summary>
        protected bool consistent(DateTime start, DateTime end, TimeStep tstep, int numEntries)
        {
            return (tstep.numSteps(start, end) == numEntries);
        }
        protected TimeSeries buildTimeSeries(DateTime start, DateTime end, TimeStep tstep,
                        List<double> values, string filename, double nullval)
        {
            // A list that does not fit yields an empty TimeSeries, not an exception.
            if (!consistent(start, end, tstep, values.Count))
                return new TimeSeries();
            TimeSeries ts = new TimeSeries();
            ts.init(start, end, tstep);
            ts.NullValue = nullval;
            // Every cell starts at the null value; only the first min(list length, cell count)
            // cells are overwritten.
            ts.uniform(nullval);
            int n = Math.Min(values.Count, ts.count());
            for (int i = 0; i < n; i++)
                ts[i] = values[i];
            ts.name = DataFileIO.shortName(filename);
            return ts;
        }
        // for now, assume this time series has not been created yet;
        // we must assume so, because there are n different time series
        // out there and we don't want to do n saves to the time series configuration file
        protected bool buildTimeSeries(DateTime start, DateTime end, TimeStep tstep,
                                      List<double>[] values, string filename, double nullval)
        {
            // All lists are checked before any series is added, so on failure the held list is
            // left unchanged and false is returned.
            for (int i = 0; i < values.Length; i++)
                if (!consistent(start, end, tstep, values[i].Count))
                    return false;
            for (int i = 0; i < values.Length; i++)
            {
                TimeSeries ts = null;
                ts = this.buildTimeSeries(start, end, tstep, values[i], filename, nullval);
                _dataSets.Add(ts);
            }
            return true;
        }

#endregion
    }
}
