using System;
using TIME.Core;
using TIME.DataTypes.DataCubeImplementation;

namespace TIME.DataTypes
{
    /// <summary>
    /// A cube of values: one raster layer per time step from start to end, kept by a
    /// DataCubeState (in memory, or on disk through a LazyDataCubeState). getRaster and
    /// getTimeSeries give views that read and write the cube; getRasterCopy and getTimeSeriesCopy
    /// give copies. Item i is cell (i mod cells) of layer (i div cells).
    /// </summary>
    [Serializable]
    public class DataCube : Data, IGeometry
    {
        private DataCubeState state;

        /// <summary>
        /// A cube of rows x columns cells held in memory, every value missing.
        /// </summary>
        public DataCube(int rows, int columns, DateTime start, DateTime end, TimeStep timeStep)
        {
            NullValue = DEFAULT_NULL_VALUE;
            state = new MemoryDataCubeState(start, end, rows, columns, timeStep, NullValue);
        }

        /// <summary>
        /// A cube with the size, extent and missing value of the basis raster, every value missing.
        /// </summary>
        public DataCube(Raster basis, DateTime start, DateTime end, TimeStep timeStep)
        {
            NullValue = basis.NullValue;
            state = new MemoryDataCubeState(start, end, basis.Rows, basis.Columns, timeStep, NullValue);
            state.xllCorner = basis.xllCorner;
            state.yllCorner = basis.yllCorner;
            state.cellWidth = basis.cellWidth;
            state.cellHeight = basis.cellHeight;
        }

        /// <summary>
        /// A cube whose values are kept on disk by the given state.
        /// </summary>
        public DataCube(LazyDataCubeState lazyState)
        {
            NullValue = DEFAULT_NULL_VALUE;
            state = lazyState;
        }

        public DateTime start
        {
            get { return state.start; }
        }

        public DateTime end
        {
            get { return state.end; }
        }

        public TimeStep timeStep
        {
            get { return state.timeStep; }
        }

        public int length
        {
            get { return state.length; }
        }

        public int Rows
        {
            get { return state.rows; }
        }

        public int Columns
        {
            get { return state.columns; }
        }

        public double xllCorner
        {
            get { return state.xllCorner; }
            set { state.xllCorner = value; }
        }

        public double yllCorner
        {
            get { return state.yllCorner; }
            set { state.yllCorner = value; }
        }

        public double cellWidth
        {
            get { return state.cellWidth; }
            set { state.cellWidth = value; }
        }

        public double cellHeight
        {
            get { return state.cellHeight; }
            set { state.cellHeight = value; }
        }

        public int layerForTime(DateTime dt)
        {
            return state.layerForTime(dt);
        }

        public DateTime timeForLayer(int layer)
        {
            return state.timeForLayer(layer);
        }

        public double item(int row, int column, int layer)
        {
            return state.item(row, column, layer);
        }

        /// <summary>
        /// The layer as a raster whose cells are the cube's: writing to it writes to the cube.
        /// </summary>
        public Raster getRaster(int layer)
        {
            Raster result = new Raster(new DataCubeRasterState(state, layer), Rows, Columns);
            placeRaster(result);
            return result;
        }

        public Raster getRaster(DateTime dt)
        {
            return getRaster(layerForTime(dt));
        }

        /// <summary>
        /// A copy of the layer, independent of the cube.
        /// </summary>
        public Raster getRasterCopy(int layer)
        {
            Raster result = state.GetRasterAt(layer);
            placeRaster(result);
            return result;
        }

        public void setRaster(int layer, Raster r)
        {
            state.setRasterAt(layer, r);
            notify();
        }

        /// <summary>
        /// The cell's values as a time series that reads and writes the cube.
        /// </summary>
        public TimeSeries getTimeSeries(int row, int column)
        {
            TimeSeries result = new TimeSeries(new DataCubeTimeSeriesState(state, row, column));
            result.NullValue = NullValue;
            return result;
        }

        /// <summary>
        /// A copy of the cell's values, independent of the cube.
        /// </summary>
        public TimeSeries getTimeSeriesCopy(int row, int column)
        {
            TimeSeries result = state.GetTimeSeriesAt(row, column);
            result.NullValue = NullValue;
            return result;
        }

        private void placeRaster(Raster r)
        {
            r.NullValue = NullValue;
            r.xllCorner = xllCorner;
            r.yllCorner = yllCorner;
            r.cellWidth = cellWidth;
            r.cellHeight = cellHeight;
        }

        /// <summary>
        /// A new cube in memory holding copies of the layers from newStart to newEnd.
        /// </summary>
        public DataCube extract(DateTime newStart, DateTime newEnd)
        {
            DataCube result = new DataCube(Rows, Columns, newStart, newEnd, timeStep);
            copyMetadata(result);
            result.xllCorner = xllCorner;
            result.yllCorner = yllCorner;
            result.cellWidth = cellWidth;
            result.cellHeight = cellHeight;
            for (int i = 0; i < result.length; i++)
            {
                result.setRaster(i, getRasterCopy(layerForTime(result.timeForLayer(i))));
            }
            return result;
        }

        public override Data copy()
        {
            return extract(start, end);
        }

        public override double this[int i]
        {
            get { return state.item((i % cellsPerLayer) / Columns, i % Columns, i / cellsPerLayer); }
            set { state.setItem((i % cellsPerLayer) / Columns, i % Columns, i / cellsPerLayer, value); }
        }

        public override int itemCount()
        {
            return count();
        }

        /// <summary>
        /// The cube is its own geometry: rows x columns x layers.
        /// </summary>
        public override IGeometry geometry
        {
            get { return this; }
        }

        private int cellsPerLayer
        {
            get { return Rows * Columns; }
        }

        #region IGeometry

        public int count()
        {
            return length * cellsPerLayer;
        }

        public string description(int i)
        {
            return "Row " + (i % cellsPerLayer) / Columns + ", column " + i % Columns + ", " + timeForLayer(i / cellsPerLayer);
        }

        public double weight(int i)
        {
            return 1.0;
        }

        /// <summary>
        /// A cube in memory of the same size and extent, every value missing.
        /// </summary>
        public Data blankData()
        {
            DataCube result = new DataCube(Rows, Columns, start, end, timeStep);
            result.NullValue = NullValue;
            result.uniform(NullValue);
            result.xllCorner = xllCorner;
            result.yllCorner = yllCorner;
            result.cellWidth = cellWidth;
            result.cellHeight = cellHeight;
            return result;
        }

        public bool IsCompatibleWith(IGeometry other)
        {
            DataCube cube = other as DataCube;
            return cube != null && cube.Rows == Rows && cube.Columns == Columns && cube.length == length;
        }

        #endregion
    }
}
