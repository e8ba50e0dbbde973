/*
 * Keeps every value of a data cube state in one flat array and maps a row, column and layer to a
 * position in it. The constructor sizes the array from the number of steps between the dates and
 * fills it with the missing value. Time series and rasters are copied out of the array and back
 * into it one value at a time.
 */
using System;

namespace TIME.DataTypes.DataCubeImplementation
{
    /// <summary>
    /// Keeps every value of the cube in memory, layer after layer, each layer row by row.
    /// </summary>
    public class MemoryDataCubeState : DataCubeState
    {
        private double[] _data;

        /// <summary>
        /// A cube of rows x cols cells with one layer per time step from startDate to endDate,
        /// every value set to nullValue.
        /// </summary>
        public MemoryDataCubeState(DateTime startDate, DateTime endDate, int rows, int cols, TimeStep timeStep, double nullValue)
        {
            _start = startDate;
            _end = endDate;
            _timeStep = timeStep;
            // The layer count is the number of time steps the step type finds from startDate to
            // endDate.
            _length = timeStep.numSteps(startDate, endDate);
            _rows = rows;
            _cols = cols;
            // The cell size starts at 1; callers such as DataCube replace it with a raster's
            // extent.
            _cellWidth = 1;
            _cellHeight = 1;
            _data = new double[rows * cols * _length];
            for (int i = 0; i < _data.Length; i++)
                _data[i] = nullValue;
        }

        private int index(int row, int col, int layer)
        {
            // With 3 rows and 4 columns, each layer holds 12 values. Layer 2, row 1, column 3
            // gives (2*3+1)*4+3 = 31: layer 2 starts at 24, row 1 at 28, and column 3 adds 3.
            return (layer * _rows + row) * _cols + col;
        }

        public override double item(int row, int col, int layer)
        {
            return _data[index(row, col, layer)];
        }

        public override void setItem(int row, int col, int layer, double v)
        {
            _data[index(row, col, layer)] = v;
        }

        public override TimeSeries GetTimeSeriesAt(int row, int column)
        {
            checkRowCol(row, column);
            // The series spans the cube's own dates and step, so its item i matches layer i.
            TimeSeries result = new TimeSeries(_start, _end, _timeStep);
            for (int i = 0; i < _length; i++)
                result[i] = item(row, column, i);
            return result;
        }

        public override void setTimeSeriesAt(int row, int column, TimeSeries t)
        {
            checkRowCol(row, column);
            checkTimeSeries(t);
            for (int i = 0; i < _length; i++)
                setItem(row, column, i, t[i]);
        }

        public override Raster GetRasterAt(int layer)
        {
            checkLayer(layer);
            // Only cell values are copied here; DataCube.getRasterCopy then sets the null value
            // and extent.
            Raster result = new Raster(_rows, _cols);
            for (int r = 0; r < _rows; r++)
                for (int c = 0; c < _cols; c++)
                    result[r, c] = item(r, c, layer);
            return result;
        }

        public override void setRasterAt(int layer, Raster r)
        {
            checkLayer(layer);
            checkRaster(r);
            for (int row = 0; row < _rows; row++)
                for (int col = 0; col < _cols; col++)
                    setItem(row, col, layer, r[row, col]);
        }
    }
}
