using System;
using Kacher;
using TIME.Core;

namespace TIME.DataTypes.TimeSeriesImplementation
{
    class KacherTimeSeriesState : TimeSeriesState
    {
        #region private variables
        const int fieldSize = 8;
        private TimeStep _timeStep = TimeStep.Daily;
        private DateTime _startTime;
        private DateTime _endTime;
        private int _count;
        private TimeSeriesThread TSthread;
        private int kacherThreadNum = -1;
        private int kacherColumn = -1;
        #endregion

        #region Constructors
        public KacherTimeSeriesState() { }
        public KacherTimeSeriesState(TimeStep timeStep)
	    {
            _timeStep = timeStep;
	    }
        #endregion

        #region Destructors
        ~KacherTimeSeriesState()
        {
            if (TSthread != null && kacherColumn >= 0)
            {
                TSthread.DeassignTimeSeries(kacherColumn);
            }
        }
        #endregion
        #region Kacher management
        /// <summary>
        /// Assign a time series to a Kacher thread.
        /// </summary>
        /// <remarks>
        /// The approach is to look for the best match to thread characteristics, including record length and fields per record.
        /// If no match is found, create a new Kacher thread.
        /// The TSthread and kacherColumn are the generic mechanism to assign the Kacher thread to a TimeSeries.  The kacherThreadNum and 
        /// may be redundant.
        /// </remarks>
        internal bool AssignKacherTSThread()
        {
            TimeSeriesThread bestThread = GetBestTSthread();
            if(bestThread == null)//try to make one
            {
                bestThread = new TimeSeriesThread(fieldSize,_count + 365);
                Kacher.Kacher.AddTimeSeriesThread(bestThread);
            }
            if(bestThread != null)//assume the new series will complete the thread
            {
                kacherThreadNum = bestThread.KacherThread;
                TSthread = bestThread;
                TimeSeriesThread.AssignKacherTSThread(_count + 365, ref kacherColumn, ref TSthread);
            }
            return true;
        }
        internal TimeSeriesThread GetBestTSthread()
        {
            TimeSeriesThread tSthread;
            TimeSeriesThread bestThread = null;//start with no match
            int bestMatch = int.MaxValue;//initialize to a poor match
            //find the best match to TS requirements;
            for (int i = 0; i < Kacher.Kacher.TSthreadCount; i++)
            {
                tSthread = Kacher.Kacher.TimeSeriesBlock(i);
                int match = tSthread.GoodMatch(fieldSize, _count);
                if (match >= 0 && match < bestMatch)//collect best match
                {
                    bestMatch = match;
                    bestThread = tSthread;
                }
            }
            return bestThread;
        }
        #endregion

        #region TimeSeriesState Members

        /// <summary>
        /// Get the time step for the series
        /// </summary>
        public override TimeStep timeStep
        {
            get{ return _timeStep; }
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
        /// Implementation of ITimeSeriesState
        /// </summary>
        public override double item(int i)
        {
            //assume Kacher is available when this method is called.
            if (kacherThreadNum < 0)
            {//do lazy thread assignment because we don't know the record length when this object is created.
                AssignKacherTSThread();
            }
            return Kacher.Kacher.GetDouble(kacherThreadNum, i, kacherColumn);
        }

        /// <summary>
        /// Implementation of ITimeSeriesState
        /// </summary>
        public override void setItem(int i, double v)
        {
            if (kacherThreadNum < 0)
            {//do lazy thread assignment because we don't know the record length when this object is created.
                AssignKacherTSThread();
            }
            Kacher.Kacher.SetDouble(kacherThreadNum, i, kacherColumn, v);
        }

        /// <summary>
        /// Implementation of ITimeSeriesState
        /// </summary>
        public override void init(DateTime startTime, int numEntries)
        {
            if (numEntries < 0) { throw new System.Exception(); }
            _startTime = startTime;
            _endTime = _timeStep.add(_startTime, numEntries - 1);
            _count = numEntries;
        }

        /// <summary>
        /// Implementation of ITimeSeriesState
        /// </summary>
        public override void init(DateTime startTime, DateTime endTime)
        {
            _startTime = startTime;
            _endTime = endTime;
            _count = _timeStep.numSteps(_startTime, _endTime);
        }

        /// <summary>
        /// Implementation of ITimeSeriesState
        /// </summary>
        public override TimeSeriesState Clone()
        {
            KacherTimeSeriesState clone = new KacherTimeSeriesState(_timeStep);
            clone.init(_startTime, _count);
            for (int i = 0; i < _count; i++)
                clone.setItem(i, item(i));
            return clone;
        }
        #endregion
    }
}
