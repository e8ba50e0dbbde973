using System;
using TIME.Amnesia;
using TIME.Core;

namespace TIME.DataTypes.TimeSeriesImplementation
{
    /// <summary>
    /// An implementation of a time series that is backed by an amnesia stream
    /// to store the actual series' data.
    /// </summary>
    public class AmnesiaTimeSeriesState : TimeSeriesState
    {
        /// <summary>
        /// The time step used for the series
        /// </summary>
        private TimeStep _timeStep;

        /// <summary>
        /// The time stamp of the first entries in the series
        /// </summary>
        private DateTime _startTime;

        /// <summary>
        /// The end date of the series
        /// </summary>
        private DateTime _endTime;

        /// <summary>
        /// The number of entries in the series
        /// </summary>
        private int _count;

        /// <summary>
        /// The amnesia stream holding the actual data.
        /// </summary>
        private AmnesiaStream _stream;

        /// <summary>
        /// The amnesia time series's precision
        /// </summary>
        private Precision _precision;

        /// <summary>
        /// Instantiates a new instance of an amnesia time series state given the time step and the
        /// desired precision.
        /// </summary>
        /// <param name="timeStep">An instance of TimeStep (e.g. Daily) for use in the series</param>
        /// <param name="precision">Indicates the enumerated precision for the data in the series (e.g. Precision.Double, or Precision.Single)</param>
        public AmnesiaTimeSeriesState(TimeStep timeStep, Precision precision)
        {
            _timeStep = timeStep;
            _stream = new AmnesiaStream();
            _precision = precision;
        }        

        /// <summary>
        /// The amnesia stream used to hold the time series's data.
        /// </summary>
        public AmnesiaStream Stream
        {
            get
            {
                return _stream;
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Implementation of the IDisposable interface.
        /// </summary>
        public override void Dispose()
        {
        }

        /// <summary>
        /// Implementation of the IDisposable interface.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
        }
        #endregion

        #region TimeSeriesState Members

        /// <summary>
        /// Gets the TimeStep for the time series
        /// </summary>
        public override TimeStep timeStep
        {
            get { return _timeStep; }
        }

        /// <summary>
        /// This method does allow to "change" the time step but only as long as the change does not
        /// change to monthly and annual time steps.  It is not practical to implement this operation
        /// for backtracked time series.
        /// </summary>
        /// <param name="timeStep">The new desired time step</param>
        public void SetTimeStep(TimeStep timeStep)
        {
            _timeStep = timeStep;
            _endTime = _timeStep.add(_startTime, _count - 1);
        }

        /// <summary>
        /// Implementation of ITimeSeriesCommon
        /// </summary>
        public override int itemForTime(DateTime dt)
        {
            return _timeStep.numSteps(_startTime, dt) - 1;
        }

        /// <summary>
        /// Implementation of ITimeSeriesCommon
        /// </summary>
        public override DateTime timeForItem(int i)
        {
            return _timeStep.add(_startTime, i);
        }

        /// <summary>
        /// Implementation of ITimeSeriesCommon
        /// </summary>
        public override int count
        {
            get { return _count; }
        }

        /// <summary>
        /// Implementation of ITimeSeriesCommon
        /// </summary>
        public override DateTime start { get => _startTime; set => _startTime = value; }

        /// <summary>
        /// Implementation of ITimeSeriesCommon
        /// </summary>
        public override DateTime end { get => _endTime; set => _endTime = value; }


        /// <summary>
        /// Implementation of ITimeSeriesState - returns the value at the specified index by looking it up with the
        /// amnesia stream.  Since this is a double implementation we just read the double from the stream.
        /// </summary>
        public override double item(int i)
        {
            return _stream.ReadDouble(i * 8);
        }

        /// <summary>
        /// Implementation of ITimeSeriesState - sets the value at the specified index by looking it up with the
        /// amnesia stream.  Since this is a double implementation we just write the double to the stream.
        /// </summary>
        public override void setItem(int i, double v)
        {
            _stream.Write(i * 8, v);
        }

        /// <summary>
        /// Implementation of ITimeSeriesState
        /// </summary>
        public override TimeSeriesState Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Implementation of ITimeSeriesState
        /// </summary>
        public override void init(DateTime startTime, int numEntries)
        {
            if (numEntries < 0)
            {
                throw new Exception();
            }
            _startTime = startTime;
            _endTime = _timeStep.add(_startTime, numEntries - 1);
            _count = numEntries;
            _stream.SetLength(_count * 8);
        }

        /// <summary>
        /// Implementation of ITimeSeriesState
        /// </summary>
        public override void init(DateTime startTime, DateTime endTime)
        {
            _startTime = startTime;
            _endTime = endTime;
            _count = _timeStep.numSteps(_startTime, _endTime);
            _stream.SetLength(_count * 8);
        }
        #endregion

        #region ITimeSeriesDataType Members

        /// <summary>
        /// Implementation of ITimeSeriesDataType.  Gets the precision of the amnesia time series.
        /// </summary>
        public override Precision Precision
        {
            get { return _precision; }
        }
        #endregion

        // Amnensia doesn't understand that all this data is just double...
        #region More TimeSeries members for all the other data types
        /// <summary>
        /// Implementation of ITimeSeriesDataType
        /// </summary>
        public override void setItem(int index, int value)
        {
            _stream.Write(index * 4, value);
        }

        /// <summary>
        /// Implementation of ITimeSeriesDataType
        /// </summary>
        public override void setItem(int index, float value)
        {
            _stream.Write(index * 4, value);
        }

        /// <summary>
        /// Implementation of ITimeSeriesDataType
        /// </summary>
        public override void setItem(int index, byte value)
        {
            _stream.Write(index, value);
        }

        /// <summary>
        /// Implementation of ITimeSeriesDataType
        /// </summary>
        public override void setItem(int index, ushort value)
        {
            _stream.Write(index * 2, value);
        }

        /// <summary>
        /// Implementation of ITimeSeriesDataType
        /// </summary>
        public override void setItem(int index, short value)
        {
            _stream.Write(index * 2, value);
        }
        /// <summary>
        /// Implementation of ITimeSeriesDataType
        /// </summary>
        public override void setItem(int index, long value)
        {
            _stream.Write(index * 8, value);
        }

        /// <summary>
        /// Implementation of ITimeSeriesDataType
        /// </summary>
        public override int getInt(int index)
        {
            return _stream.ReadInt(index * 4);
        }

        /// <summary>
        /// Implementation of ITimeSeriesDataType
        /// </summary>
        public override float getSingle(int index)
        {
            return _stream.ReadFloat(index * 4);
        }

        /// <summary>
        /// Implementation of ITimeSeriesDataType
        /// </summary>
        public override byte getByte(int index)
        {
            return _stream.ReadByte(index);
        }

        /// <summary>
        /// Implementation of ITimeSeriesDataType
        /// </summary>
        public override ushort getUshort(int index)
        {
            return _stream.ReadUshort(index * 2);
        }

        /// <summary>
        /// Implementation of ITimeSeriesDataType
        /// </summary>
        public override short getShort(int index)
        {
            return _stream.ReadShort(index * 2);
        }

        /// <summary>
        /// Implementation of ITimeSeriesDataType
        /// </summary>
        public override long getLong(int index)
        {
            return _stream.ReadLong(index * 8);
        }
        #endregion
    }
}
