using System;

namespace TIME.Tools.Optimisation
{
    /// <summary>
    /// Association between an input data and the field of a TIME model.
    /// Used by ObjectiveCalculators to set new input data of models.
    /// </summary>
    public class FieldToData
    {
        private Core.Data _data;
        private System.Reflection.FieldInfo _field;

        /// <summary>
        /// Create an association between input data and TIME model field
        /// </summary>
        /// <param name="fi">TIME Model input field</param>
        /// <param name="d">Data to link to the field</param>
        public FieldToData(System.Reflection.FieldInfo fi, Core.Data d)
        {
            _field = fi;
            _data = d;
        }

        /// <summary>
        /// FieldInfo of the TIME model to which data are linked
        /// </summary>
        public System.Reflection.FieldInfo field
        {
            get { return _field; }
        }

        /// <summary>
        /// Data to attach to the field
        /// </summary>
        public Core.Data data
        {
            get { return _data; }
        }
    }


    /// <summary>
    /// An operator that takes a Data as input, and returns another data.
    /// </summary>
    [System.Serializable]
    public abstract class DataTransform : TIME.Core.Model, IDataTransform
    {
        /* input/output attributes are neither parameters nor variables,
         * but are used to state precisely in the modelling framework the
         * association in TIME between attributes. Attributes "input" (resp. "output")
         * must be tagged "Input" (resp. "Output")
         */

        /// <summary>
        /// Input of the transformation
        /// </summary>
        [Core.Metadata.Input]
        [System.Xml.Serialization.XmlIgnore]
        public Core.Data input;

        /// <summary>
        /// Output of the transformation
        /// </summary>
        [Core.Metadata.Output]
        [System.Xml.Serialization.XmlIgnore]
        public Core.Data output;

        protected string _name = "";

        protected DataTransform() { }

        /// <summary>
        /// Apply transformation on a given data
        /// </summary>
        public abstract Core.Data Transform(Core.Data d);

        /// <summary>
        /// Transform class attribute name.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Execute the transformation
        /// </summary>
        public override void runTimeStep()
        {
            output = Transform(input);
        }

        /// <summary>
        /// Apply transformation on an array of data
        /// </summary>
        /// <param name="d">Data to transform</param>
        /// <returns>An array of the same length as parameter d
        /// </returns>
        public Core.Data[] Transform(Core.Data[] d)
        {
            if (d == null)
            {
                return new Core.Data[0];
            }
            else
            {
                Core.Data[] dt = new Core.Data[d.Length];
                for (int i = 0; i < dt.Length; i++)
                {
                    dt[i] = Transform(d[i]);
                }
                return dt;
            }
        }
    }

    /// <summary>
    /// Transformation that applies on a TimeSeries
    /// </summary>
    public abstract class TimeSeriesTransform : DataTransform
    {
        /// <summary>
        /// Time series transformation
        /// </summary>
        /// <param name="t">TimeSeries to transform</param>
        /// <returns>dataTransform applied to t</returns>
        public abstract DataTypes.TimeSeries transformTimeSeries(DataTypes.TimeSeries t);

        /// <summary>
        /// Time series transformation
        /// </summary>
        /// <param name="d">TimeSeries to transform</param>
        /// <returns>Transformed data</returns>
        public sealed override Core.Data Transform(Core.Data d)
        {
            if (!(d is TIME.DataTypes.TimeSeries))
            {
                throw new ArgumentException(this.GetType() + " inherits from TimeSeriesTransform and thus accepts TimeSeries as parameters", "d");
            }

            DataTypes.TimeSeries ts = (DataTypes.TimeSeries)d;
            return this.transformTimeSeries(ts);
        }
    }

    /// <summary>
    /// Data transform where the original data remain unchanged (i.e. no transformation)
    /// </summary>
    public class DataNoTransform : DataTransform
    {
        public override Core.Data Transform(Core.Data d)
        {
            return d.copy();
        }
    }

    /// <summary>
    /// Generic class to transform a data given the values of another data.
    /// The only transform available convert the values of <see cref="{T}d"/> to the <see cref="Core.Data.NullValue"/> if, for the same position in <see cref="{T}otherData"/>, the value is <see cref="Core.Data.NullValue"/>.
    /// For instance, this transformation allows to change the <see cref="Core.Data.NullValue"/> of an observed discharge TimeSeries so that they match the modelled discharge.
    /// </summary>
    [System.Serializable]
    public class CoupledDataTransform
    {
        /// <summary>
        /// Public method allowing to transform the values of <see cref="{T}d"/> in function of the <see cref="Core.Data.NullValue"/> in <see cref="{T}otherData"/>.
        /// </summary>
        /// <param name="d">First data to transform.</param>
        /// <param name="otherData">Second data that will be used to transform <see cref="{T}d"/>.</param>
        /// <returns>A data of the same length as <see cref="{T}d"/>, with the values c so that:<br/>
        /// c[i] = <see cref="Core.Data.NullValue"/> if <see cref="{T}otherData[i]"/> = <see cref="Core.Data.NullValue"/>.<br/>
        /// c[i] = d[i] if <see cref="{T}otherData[i]"/> != <see cref="Core.Data.NullValue"/>.</returns>
        public virtual Core.Data Transform(Core.Data d, Core.Data otherData)
        {
            if (d == null)
            {
                return null;
            }
            if (otherData == null)
            {
                return d;
            }

            int nbItmDat = d.itemCount();
            int commonLength = Math.Min(nbItmDat, otherData.itemCount());
            double nullValueDat = d.NullValue;
            double nullValueOth = otherData.NullValue;

            Core.Data dt = d.geometry.blankData();
            for (int i = 0; i < commonLength; i++)
            {
                dt[i] = (otherData[i] == nullValueOth) ? nullValueDat : d[i];
            }
            for (int i = commonLength; i < nbItmDat; i++)
            {
                dt[i] = d[i];
            }

            return dt;
        }
    }

    /// <summary>
    /// Class allowing to transform a <see cref="Core.Data"/> to a <see cref="Core.Data"/> to compare it to the data it should be equal if :
    /// The transformation <see cref="DataTransform"/> is applied to the data;
    /// The list of <see cref="Period"/> are applied to the data.
    /// </summary>
    [System.Serializable]
    public class DualDataTransform : CoupledDataTransform
    {
        protected DataTransform _dt;
        protected SubIntervalsTransform _si;

        public DualDataTransform()
        {
            _dt = new DataNoTransform();
            _si = new SubIntervalsTransform();
        }

        public DualDataTransform(DualDataTransform source)
        {
            this._dt = source._dt;
            this._si = new SubIntervalsTransform(source._si);
        }

        public SubIntervalsTransform intervals
        {
            get { return _si; }
        }

        public DataTransform dt
        {
            get
            {
                return _dt;
            }
            set
            {
                if (value == null)
                {
                    _dt = new DataNoTransform();
                }
                else
                {
                    _dt = value;
                }
            }
        }

        public override Core.Data Transform(Core.Data d, Core.Data otherData)
        {
            Core.Data tmp = base.Transform(d, otherData);
            tmp = this._si.Transform(tmp);
            return this._dt.Transform(tmp);
        }
    }

    /// <summary>
    /// Special DataTransform keeping only the values of a data within a list of periods
    /// </summary>
    [System.Serializable]
    public class SubIntervalsTransform : DataTransform
    {
        protected MultiPeriod _calcPeriods;

        public SubIntervalsTransform()
        {
            _calcPeriods = new MultiPeriod();
        }

        public SubIntervalsTransform(SubIntervalsTransform source)
        {
            _calcPeriods = new MultiPeriod(source._calcPeriods);
        }

        /// <summary>
        /// Transform the data in function of the list of <see cref="Period"/> this object is made of.
        /// </summary>
        /// <param name="ts">Data to transform.</param>
        /// <returns>New instance of Data composed of the sub-periods of the data appended one after the other.</returns>
        public override Core.Data Transform(Core.Data ts)
        {
            return _calcPeriods.collateData(ts);
        }
        /// <summary>
        /// Instance of the <see cref="MultiPeriod"/> class this object is linked to.
        /// </summary>
        public MultiPeriod intervals
        {
            get { return _calcPeriods; }
        }
    }

    /// <summary>
    /// Apply a series of TimeSeriesTransformations to a data.
    /// </summary>
    public class SerialDataTransform : DataTransform
    {
        protected System.Collections.Generic.List<IDataTransform> _dtranforms;

        public SerialDataTransform()
            : base()
        {
            _dtranforms = new System.Collections.Generic.List<IDataTransform>();
        }

        public IDataTransform[] Transforms
        {
            get { return this._dtranforms.ToArray(); }
        }

        /// <summary>
        /// Adds a TimeSeriesTransform in the serie of transformation.
        /// Transformations are applied on the Data according to their introduction order
        /// </summary>
        /// <param name="dt">DataTransform to add to the serie</param>
        public void add(IDataTransform dt)
        {
            if (dt != null)
            {
                _dtranforms.Add(dt);
            }
        }

        public void remove(IDataTransform dt)
        {
            if (dt != null)
            {
                if (_dtranforms.Contains(dt))
                {
                    _dtranforms.Remove(dt);
                }
            }
        }

        /// <summary>
        /// Apply transformation to a given Data
        /// </summary>
        /// <param name="d">Data to which series of transformation is processed</param>
        /// <returns>Resulting data</returns>
        public override Core.Data Transform(Core.Data d)
        {
            if (d == null)
            {
                return null;
            }
            Core.Data tmp = d;
            foreach (IDataTransform dlt in this.Transforms)
            {
                tmp = dlt.Transform(tmp);
            }
            return tmp;
        }
    }

    /// <summary>
    /// Calculate a sampled duration curve
    /// </summary>
    public class SampledDurationCurve : DataTransform
    {
        private int _sampling;

        /// <summary>
        /// Calculate a sampled duration curve
        /// </summary>
        public SampledDurationCurve()
            : base()
        {
            this._sampling = 100;
        }

        /// <summary>
        /// Number of samples in the duration-curve once transformed
        /// </summary>
        [Core.Metadata.Parameter]
        public int sampling
        {
            get { return _sampling; }
            set { _sampling = Math.Max(1, value); }
        }

        /// <summary>
        /// Create a sampled duration curve of data
        /// </summary>
        /// <param name="d">Data to transform as a Samepled duration-curve</param>
        /// <returns>The sampled duration-curve</returns>
        public override Core.Data Transform(Core.Data d)
        {
            if (d == null)
            {
                return null;
            }
            double[] values = d.noNullValues();
            Array.Sort(values);
            return sample(this._sampling, values);
        }

        /// <summary>
        /// Calculate the duration curve
        /// </summary>
        /// <param name="x">Data subject to duration-curve transformation</param>
        /// <returns>Sampled data transformed according to number of items given in sampling-property</returns>
        private Core.Data durationCurve(Core.Data x)
        {
            double[][] cf = Science.Statistics.DataStatistics.cumulatedFrequency(x);
            return sample(sampling, cf);
        }

        private Core.Data sampleOnDataSpread(int samplingNumber, double[][] exceedence)
        {
            Core.Data result = new DataTypes.TimeSeries(samplingNumber);

            double bMin = exceedence[0][0];
            double bMax = exceedence[exceedence.Length - 1][0];
            double step = (bMax - bMin) / (samplingNumber + 1);

            double x = bMin;
            int index = 0;

            for (int i = 0; i < samplingNumber - 1; i++)
            {
                x += step;
                for (; index < exceedence.Length && exceedence[index][0] <= x; index++)
                {
                    if (index + 1 > exceedence.Length - 1)
                    {
                        result[i] = exceedence[index][1];
                        break;
                    }
                    else
                    {
                        if (exceedence[index + 1][0] > x)
                        {
                            result[i] = exceedence[index][1];
                            break;
                        }
                    }
                }
            }

            return result;
        }

        private DataTypes.ResizeableData sample(int samplingNumber, double[] data)
        {
            DataTypes.ResizeableData sampled = new DataTypes.ResizeableData();

            int L = data.Length;
            if (L == 0)
            {
                sampled.add(sampled.NullValue, samplingNumber);
            }
            else
            {
                double fac = (double)L / (double)samplingNumber;
                int i = 0;
                for (int sn = 0; sn < samplingNumber; sn++)
                {
                    i = (int)Math.Floor(sn * fac);
                    sampled.add(data[i]);
                }
            }
            return sampled;
        }

        private Core.Data sample(int samplingNumber, double[][] cumulatedFrequency)
        {
            DataTypes.ResizeableData sampled = new DataTypes.ResizeableData();
            sampled.silence = true;


            sampled.uniform(0);
            double bMin = 0;
            double bMax = 1;
            double step = (bMax - bMin) / (samplingNumber + 2);

            // sample
            double x = bMin;
            int index = 1;

            if (cumulatedFrequency.Length == 0)
            {
                return sampled;
            }

            for (int i = 0; i < samplingNumber - 1; i++)
            {
                sampled.add(sampled.NullValue);
                x += step;
                if (x < cumulatedFrequency[index][1])
                {
                    sampled[i] = cumulatedFrequency[index - 1][0];
                    continue;
                }
                while (index < cumulatedFrequency.Length && cumulatedFrequency[index][1] < x)
                {
                    index++;
                }
                if (index >= cumulatedFrequency.Length)
                {
                    sampled[i] = cumulatedFrequency[cumulatedFrequency.Length - 1][0];
                    sampled.silence = false;
                    return sampled;
                }
                else
                {
                    sampled[i] = cumulatedFrequency[index - 1][0];
                }
            }

            sampled.silence = false;
            return sampled;
        }
    }

    /// <summary>
    /// Special DataTransform multiplying a data by a constant.
    /// After the multiplying factor is Data-based (and not TimeSeries-based),
    /// it is applicable to any data.
    /// </summary>
    public class ScaleDataTransform : DataTransform
    {
        /// <summary>
        /// Multiplicative factor
        /// </summary>
        [Core.Metadata.Parameter]
        public double factor;

        public ScaleDataTransform()
        {
            factor = 1.0;
        }

        /// <summary>
        /// Transform the data
        /// </summary>
        /// <param name="d"></param>
        public override Core.Data Transform(Core.Data d)
        {
            return d * factor;
        }
    }

    /// <summary>
    /// Association between start-time and end-time.
    /// It is used in calibration and other actions to delineate a subset of a Data.
    /// The period is defined through starting time and ending time allowing compability between periods for Data instances with different start times.
    /// </summary>
    [System.Serializable]
    public class Period
    {
        protected int _end;
        protected int _start;

        /// <summary>
        /// Period constructor. This class allows to extract sub-period of a larger data set. 
        /// Inputs are dates in the time series. Only positive time steps are accepted (start &lt;= end).
        /// </summary>
        /// <param name="start">Start date</param>
        /// <param name="end">End date</param>
        public Period(int start, int end)
        {
            this._start = Math.Max(0, start);
            this._end = Math.Max(this._start, end);
        }

        public Period(Period source)
        {
            if (source == null)
            {
                this._start = this._end = 0;
                return;
            }
            this._start = Math.Max(0, source.start);
            this._end = Math.Max(this._start, source.end);
        }

        /// <summary>
        /// Beginning of the period (start included)
        /// </summary>
        public int start
        {
            get { return _start; }
        }

        /// <summary>
        /// Ending of the period (end included)
        /// </summary>
        public int end
        {
            get { return _end; }
        }

        public static Period instanceFor(DataTypes.TimeSeries ts, DateTime start, DateTime end)
        {
            if (ts == null)
            {
                return null;
            }

            if (start < ts.Start)
            {
                start = ts.Start;
            }
            if (start > ts.End)
            {
                start = ts.End;
            }
            if (end < ts.Start)
            {
                end = ts.Start;
            }
            if (end > ts.End)
            {
                end = ts.End;
            }

            if (start > end)
            {
                DateTime tmpTime = start;
                start = end;
                end = tmpTime;
            }
            return new Period(ts.itemForTime(start), ts.itemForTime(end));
        }
    }

    /// <summary>
    /// Collection of periods.
    /// It is used in calibration and other actions to delineate a subset of a Data
    /// </summary>
    [System.Serializable]
    public class MultiPeriod : Core.Subject
    {
        protected System.Collections.Generic.List<Period> _p;

        /// <summary>
        /// Create an empty collection of periods.
        /// </summary>
        public MultiPeriod()
            : base()
        {
            init();
        }

        public MultiPeriod(MultiPeriod source) : base()
        {
            init();
            if (source._p.Count != 0)
            {
                foreach (Period p in source._p)
                {
                    add(new Period(p));
                }
            }
        }

        public Period[] periods
        {
            get { return _p.ToArray(); }
        }

        public int Count
        {
            get { return _p.Count; }
        }

        protected void init()
        {
            _p = new System.Collections.Generic.List<Period>();
        }

        /// <summary>
        /// Add a sub-period
        /// </summary>
        public void add(Period p)
        {
            if (p != null)
            {
                _p.Add(p);
            }
            notify();
        }

        /// <summary>
        /// Remove a period from the list
        /// </summary>
        public void Remove(Period p)
        {
            if (p != null)
            {
                _p.Remove(p);
            }
            notify();
        }

        /// <summary>
        /// Remove all periods in the collection
        /// </summary>
        public void Clear()
        {
            _p.Clear();
            notify();
        }

        /// <summary>
        /// Transform a data so that it contains only values in the sub-periods this class holds
        /// </summary>
        /// <param name="d">Data to collapse</param>
        /// <returns>Collapsed data, i.e. data with time sections removed. And ensemble of sub periods appened one after the other to form the collapsed set.</returns>
        public Core.Data collateData(Core.Data d)
        {
            if (d == null)
            {
                return null;
            }
            if (d is DataTypes.TimeSeries)
            {
                return collateTimeSeries((DataTypes.TimeSeries)d);
            }
            else
            {
                return collate(d);
            }
        }

        private Core.Data collate(Core.Data d)
        {
            DataTypes.ResizeableData rd = new DataTypes.ResizeableData();
            Period[] lp = periods;

            if (lp.Length == 0)
            {
                return d;
            }

            for (int i = 0; i < lp.Length; i++)
            {
                rd.add(d, lp[i].start, lp[i].end - lp[i].start + 1);
            }
            rd.geometry.blankData();
            return rd;
        }

        /// <summary>
        /// Create a TimeSeries containing the TimeSeries
        /// </summary>
        private DataTypes.TimeSeries collateTimeSeries(DataTypes.TimeSeries ts)
        {
            if (ts == null)
            {
                return ts;
            }

            if (periods.Length == 0)
            {
                return ts;
            }

            DateTime startNewSeries = ts.timeForItem(periods[0].start);
            Core.Data d = this.collate(ts);

            DataTypes.TimeSeries tst = new DataTypes.TimeSeries();

            int nbVal = d.itemCount();
            tst.init(startNewSeries, ts.timeStep, nbVal);
            for (int i = 0; i < nbVal; i++)
            {
                tst[i] = d[i];
            }
            return tst;
        }
    }

    /// <summary>
    /// Implementation of a quickflow/baseflow splitting algorithm published in
    /// Boughton, W.C. (1993), A hydrograph-based model for estimating the water
    /// yield of ungauged catchments, Hydrology and Water Resources Symposium,
    /// I.E.Aust. Natl. Conf. Series, No. 93/14, 317-324.
    /// </summary>
    public sealed class BaseFlowFilter_2 : DataTransform
    {
        private double _C;
        private double _k;

        /// <summary>
        /// Constructor ensuring valid state-upon-creation
        /// </summary>
        public BaseFlowFilter_2()
        {
            _k = 0.95;
            _C = 0.15;
            output = new DataTypes.TimeSeries();
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source">Object to copy from</param>
        public BaseFlowFilter_2(BaseFlowFilter_2 source)
        {
            if (source == null)
            {
                return;
            }

            _k = source._k;
            _C = source._C;
        }

        /// <summary>
        /// Filter parameter given by the recession constant
        /// </summary>
        [Core.Metadata.Maximum(1)]
        [Core.Metadata.Minimum(0)]
        [Core.Metadata.Parameter]
        [System.ComponentModel.Description("Filter parameter given by the recession constant")]
        public double k
        {
            get
            {
                return _k;
            }
            set
            {
                _k = value;
            }
        }

        /// <summary>
        /// Shape parameter
        /// </summary>
        [Core.Metadata.Maximum(1)]
        [Core.Metadata.Minimum(0)]
        [Core.Metadata.Parameter]
        [System.ComponentModel.Description("Shape parameter")]
        public double C
        {
            get
            {
                return _C;
            }
            set
            {
                _C = value;
            }
        }

        public override Core.Data Transform(Core.Data d)
        {
            if (!(d is DataTypes.TimeSeries))
            {
                return d;
            }
            return Science.Hydrology.Filters.baseflow_2(d, k, C);
        }

        public override void runTimeStep()
        {
            if (!(output is DataTypes.TimeSeries))
            {
                output = new DataTypes.TimeSeries();
            }
            DataTypes.TimeSeries tmp = (DataTypes.TimeSeries)Transform(input);
            output.silence = true;
            ((DataTypes.TimeSeries)output).init(tmp.Start, tmp.End, tmp.timeStep);
            tmp.CopyTo(output);
            output.silence = false;
        }
    }
}
