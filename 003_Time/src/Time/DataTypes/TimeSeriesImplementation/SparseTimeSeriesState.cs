/*
 * Keeps a series as a dictionary from item index to value, holding nonzero entries only, so a
 * mostly zero series costs memory only for its nonzero items. Init sets start, end and count
 * together and drops every stored value; item and setItem check the index against count, and times
 * map to items by stepping from start with the daily time step.
 */
using System;
using System.Collections.Generic;
using TIME.Core;

namespace TIME.DataTypes.TimeSeriesImplementation
{
    /// <summary>
    /// A daily state that stores only the items that are not zero; every other item reads as zero.
    /// </summary>
    [Serializable]
    public class SparseTimeSeriesState : TimeSeriesState
    {
        /// <summary>
        /// Stays daily unless Clone copies another value into it; no other code here changes it.
        /// </summary>
        protected TimeStep _timeStep = TimeStep.Daily;
        protected DateTime _start, _end;
        protected int _count;
        protected Dictionary<int, double> values = new Dictionary<int, double>();

        public override TimeStep timeStep
        {
            get { return _timeStep; }
        }

        public override int count
        {
            get { return _count; }
        }

        public override DateTime start
        {
            get { return _start; }
            set { _start = value; }
        }

        public override DateTime end
        {
            get { return _end; }
            set { _end = value; }
        }

        public override int itemForTime(DateTime dt)
        {
            // The minus one turns the number of steps from start into a zero-based item.
            return _timeStep.numSteps(_start, dt) - 1;
        }

        public override DateTime timeForItem(int i)
        {
            return _timeStep.add(_start, i);
        }

        public override double item(int i)
        {
            // The check is needed because a missing key would otherwise read as zero for any
            // index, even outside the series.
            if (i < 0 || i >= _count)
            {
                throw new IndexOutOfRangeException();
            }
            double v;
            return values.TryGetValue(i, out v) ? v : 0.0;
        }

        public override void setItem(int i, double v)
        {
            if (i < 0 || i >= _count)
            {
                throw new IndexOutOfRangeException();
            }
            // Writing zero removes the entry instead of storing it, so the dictionary keeps only
            // nonzero values; -0.0 also equals 0.0 and is removed, while NaN is not equal to zero
            // and is stored.
            if (v == 0.0)
            {
                values.Remove(i);
            }
            else
            {
                values[i] = v;
            }
        }

        public override void init(DateTime startTime, int numEntries)
        {
            _start = startTime;
            // End is numEntries - 1 steps after start, the time of the last item rather than one
            // step past it.
            _end = _timeStep.add(startTime, numEntries - 1);
            _count = numEntries;
            values.Clear();
        }

        public override void init(DateTime startTime, DateTime endTime)
        {
            _start = startTime;
            _end = endTime;
            _count = _timeStep.numSteps(startTime, endTime);
            values.Clear();
        }

        public override TimeSeriesState Clone()
        {
            // Creating the runtime type keeps subclasses such as the rainfall state intact in the
            // clone, which needs a public parameterless constructor; the dictionary is copied, so
            // writes to the clone do not reach this state.
            SparseTimeSeriesState result = (SparseTimeSeriesState)Activator.CreateInstance(GetType());
            result._timeStep = _timeStep;
            result._start = _start;
            result._end = _end;
            result._count = _count;
            result.values = new Dictionary<int, double>(values);
            return result;
        }
    }
}
