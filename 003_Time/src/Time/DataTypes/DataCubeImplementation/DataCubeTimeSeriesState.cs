/*
 * Shows one cell of a data cube state as a time series: item i reads and writes layer i at the
 * fixed row and column. Time step, count and dates all come from the cube. Because the dates
 * belong to the cube, setting start or end and both init overloads throw NotSupportedException.
 * Clone copies the values into a standalone StandardTimeSeriesState.
 */
using System;
using TIME.DataTypes.TimeSeriesImplementation;

namespace TIME.DataTypes.DataCubeImplementation
{
    /// <summary>
    /// The values of one cell of a data cube seen as a time series: item i is read from and
    /// written to layer i of the cube.
    /// </summary>
    public class DataCubeTimeSeriesState : TimeSeriesState
    {
        private DataCubeState _cube;
        private int _row;
        private int _column;

        public DataCubeTimeSeriesState(DataCubeState cube, int row, int column)
        {
            _cube = cube;
            _row = row;
            _column = column;
        }

        public override TimeStep timeStep
        {
            get { return _cube.timeStep; }
        }

        public override int count
        {
            get { return _cube.length; }
        }

        public override DateTime start
        {
            get { return _cube.start; }
            set { throw new NotSupportedException("The dates of a data cube cell follow the cube"); }
        }

        public override DateTime end
        {
            // End is the time of the last layer. With 10 layers it is timeForLayer(9).
            get { return _cube.timeForLayer(_cube.length - 1); }
            set { throw new NotSupportedException("The dates of a data cube cell follow the cube"); }
        }

        public override int itemForTime(DateTime dt)
        {
            return _cube.layerForTime(dt);
        }

        public override DateTime timeForItem(int i)
        {
            return _cube.timeForLayer(i);
        }

        public override double item(int i)
        {
            return _cube.item(_row, _column, i);
        }

        public override void setItem(int i, double v)
        {
            _cube.setItem(_row, _column, i, v);
        }

        /// <summary>
        /// A copy of the cell's values, independent of the cube.
        /// </summary>
        public override TimeSeriesState Clone()
        {
            StandardTimeSeriesState result = new StandardTimeSeriesState(timeStep);
            // The copy starts at the cube's start with as many entries as layers, so its item i
            // lines up with layer i. Later writes to the cube do not reach it.
            result.init(start, count);
            for (int i = 0; i < count; i++)
                result.setItem(i, item(i));
            return result;
        }

        public override void init(DateTime startTime, int numEntries)
        {
            throw new NotSupportedException("The dates of a data cube cell follow the cube");
        }

        public override void init(DateTime startTime, DateTime endTime)
        {
            throw new NotSupportedException("The dates of a data cube cell follow the cube");
        }
    }
}
