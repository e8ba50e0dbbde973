/*
 * Wraps a TimeSeries as a TemporalDataStore, exposing its values as boxed doubles by date or index
 * and passing span, step, initialisation and notification through to it. When the series units are
 * commensurate with the m3d or m3s predefined units, aggDisagg is set. The two-argument indexer
 * then rescales values to the caller's step length.
 */
using System;
using TIME.Core;
using TIME.DataTypes;
using TIME.Core.Metadata;

namespace TIME.Tools.ModelExecution
{
    [Serializable]
    public class TimeSeriesStore : TemporalDataStore
    {
        protected TimeSeries _timeSeries;

        // called by copy
        protected TimeSeriesStore() { }

        public TimeSeriesStore(TimeSeries ts)
        {
            _timeSeries = ts;
            Core.Units.Dimension dimension = ts.units.dimensions;

            if (dimension.commensurate(Core.Unit.PredefinedUnit(Core.CommonUnits.m3d).dimensions) || 
                dimension.commensurate(Core.Unit.PredefinedUnit(Core.CommonUnits.m3s).dimensions))
                this.aggDisagg = true;
        }

        public TimeSeries timeSeries{  get { return _timeSeries; }}

        public override object this[DateTime dt]
        {
            get { return _timeSeries[dt]; }
            // The cast unboxes, so the value must be a boxed double; an int or any other type
            // throws InvalidCastException.
            set { _timeSeries[dt] = (double)value; }
        }

        public override object this[int i]
        {
            get { return _timeSeries[i]; }
            set{ _timeSeries[i] = (double)value; }
        }

        public override object this[DateTime dt, double timeStepInSeconds]
        {
            get
            {
                if (!aggDisagg)
                    return this[dt];
                double dtStepInSeconds = _timeSeries.timeStep.timeStepLengthAfter(dt).TotalSeconds;
                if (timeStepInSeconds == dtStepInSeconds)
                    return this[dt];
                double avg, sum;
                // A longer requested step sums whole series items, starting from the one holding
                // dt and capped at End. An hourly series asked for 86400 s gives idiv 24 and sums
                // 24 values; a non-integer idiv such as 2.5 takes 3 values.
                if (timeStepInSeconds > dtStepInSeconds)
                {
                    double idiv = timeStepInSeconds / dtStepInSeconds;
                    sum = 0;
                    int first = _timeSeries.itemForTime(dt);
                    int last = _timeSeries.itemForTime(_timeSeries.End);
                    for (int i = 0; i < idiv && first + i <= last; i++)
                    {
                        sum += (double)this[first + i];
                    }
                    return sum;
                }
                // A shorter requested step splits the value evenly, so a daily value read for a
                // 3600 s step is divided by 24.
                avg = (dtStepInSeconds / timeStepInSeconds);
               
                return (double)this[dt] / avg;
            }
        }

        public override Data store { get { return _timeSeries; } }

        public Data Newcopy/*This should be used with care*/
        {
            get
            {
                TimeSeries temp = (TimeSeries)_timeSeries.Clone();
                // The store now holds the clone, so later writes no longer reach the series passed
                // to the constructor.
                _timeSeries = temp;
                return _timeSeries;
            }
        }

        #region TemporalDataStore Members

        public override Type instantType{  get { return typeof(System.Double); }}

        public override TimeStep timeStep{  get { return _timeSeries.timeStep; }}

        public override DateTime start{  get { return _timeSeries.Start; }}

        public override DateTime end{  get { return _timeSeries.End; }}

        public override void initialise(DateTime start, DateTime end, TimeStep tStep)
        {
            bool silence = _timeSeries.silence;
            // Silence is set only around init when it was off, and an already silent series is
            // left as it was.
            if (!silence) _timeSeries.silence = true;
            _timeSeries.init(start, end, tStep);
            if (!silence) _timeSeries.silence = false;
        }

        public override TemporalDataStore extract(DateTime newStart, DateTime newEnd)
        {
            return new TimeSeriesStore(_timeSeries.extract(newStart, newEnd));
        }

        public override void notify()
        {
            _timeSeries.notify();
        }

        public override TemporalDataStore copy()
        {
            // The new store wraps the same TimeSeries instance, not a copy, with flag carried over
            // and aggDisagg worked out again by the constructor.
            return new TimeSeriesStore(_timeSeries) {flag = flag};
        }
        #endregion
    }
}
