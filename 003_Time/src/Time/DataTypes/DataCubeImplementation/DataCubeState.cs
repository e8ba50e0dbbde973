/*
 * Defines the common contract and shared metadata for a cube of double values laid out as rows ×
 * columns × layers, where each layer is one time step. Subclasses provide the storage through six
 * abstract accessors: single values, per-cell time series and per-layer rasters. This base keeps
 * the extent in protected fields that subclass constructors fill in: rows, columns, length, start,
 * end, time step, corner and cell size. The protected check methods give subclasses uniform index
 * and size validation. layerForTime and timeForLayer convert between dates and layer indices
 * through the shared TimeStep, and disposal follows the Dispose(bool) pattern so subclasses can
 * release files or other resources.
 */
using System;
using TIME.Core;

namespace TIME.DataTypes.DataCubeImplementation
{
    /// <summary>
    /// Base class for data cube implementations
    /// </summary>
    /// <remarks>
    /// 	<para>At its most basic level, the DataCubeState class is the physical data representation of a given data cube
    /// class.  Any DataCubeState implementation is used by a DataCube to store data.  By decoupling the data storage (within
    /// a DataCubeState implementation) from the data cube API (a DataCube implementation), we can use alternative storage
    /// methods as needed, for example, in memory / on disk, as part of a streaming operation, etc.  For most purposes, you will
    /// not need to deal with the DataCubeState class directly, but should rather create a <see cref="DataCube">DataCube</see>
    /// class instance.</para>
    /// 	<para>Derived classes of DataCubeState must implement the virtual item(int, int, int), setItem(int, int, int, double),
    /// setTimeSeriesAt(int, int, TimeSeries t), setRasterAt(int, Raster r), GetTimeSeriesAt(int row, int column), and
    /// GetRasterAt(int layer) methods.  Each of these methods must take into account the zero-based index of the data in the cube
    /// as passed as parameters.</para>
    /// 	<para>As a DataCubeState implementation is a physical data represenation of a data cube, the implementation storage is set
    /// accordingly.  For example, a data cube implementation may store all data in memory, or alternatively, on disk.
    /// Implementations may also combine these approaches to provide hybrid storage methods (e.g. lazy loading data cube state;
    /// <see cref="LazyDataCubeState">LazyDataCubeState</see>), for example for efficient time-oriented access on disk storaged
    /// raster data cubes.  The LazyDataCubeState is a minimial time-oriented access implementation by storing the currently accessed
    /// data (time series at a given cell, or raster of a given layer) in memory, and saving all other data to disk.</para>
    /// </remarks>
    /// <seealso cref="DataCube"/>
    /// <seealso cref="LazyDataCubeState"/>
    public abstract class DataCubeState : IDisposable
    {
        #region Static Members
        #endregion

        #region Instance Members (public)
        /// <summary>
        /// Indexer method for the DataCubeState class
        /// </summary>
        /// <param name="row">Zero based row index</param>
        /// <param name="col">Zero based column index</param>
        /// <param name="layer">Zero based layer index</param>
        /// <value>The data value stored in cube at row, col, layer</value>
        public abstract double item(int row, int col, int layer);
        /// <summary>
        /// Sets the value at the provided index
        /// </summary>
        /// <param name="row">Zero based row index</param>
        /// <param name="col">Zero based column index</param>
        /// <param name="layer">Zero based layer index</param>
        /// <param name="v">Value to set at the row, col, layer</param>
        public abstract void setItem(int row, int col, int layer, double v);
        /// <summary>
        /// Gets the TimeSeries at the given zero based row and col indexes
        /// </summary>
        /// <param name="row">Zero based row index</param>
        /// <param name="column">Zero based column index</param>
        /// <returns>TimeSeries at row, column</returns>
        public abstract TimeSeries GetTimeSeriesAt(int row, int column);
        /// <summary>
        /// Replaces the TimeSeries at row, column
        /// </summary>
        /// <param name="row">Zero based row index</param>
        /// <param name="column">Zero based column index</param>
        /// <param name="t">TimeSeries to replace at row, column</param>
        public abstract void setTimeSeriesAt(int row, int column, TimeSeries t);
        /// <summary>
        /// Gets the raster data at the provided layer
        /// </summary>
        /// <param name="layer">Layer of the raster to get; zero based layer index</param>
        /// <returns>Raster at the provided layer</returns>
        public abstract Raster GetRasterAt(int layer);
        /// <summary>
        /// Replaces the raster at the provided layer
        /// </summary>
        /// <param name="layer">Layer of the raster to replace; zero based layer index</param>
        /// <param name="r">Raster to replace at the provided layer</param>
        public abstract void setRasterAt(int layer, Raster r);
        /// <summary>
        /// </summary>
        /// <value>The total number of rows of the data cube</value>
        public int rows
        {
            // Read-only to callers; the value comes from _rows, which a subclass sets while it is
            // being constructed.
            get { return _rows; }
        }
        /// <summary>
        /// </summary>
        /// <value>The total number of columns in the data cube</value>
        public int columns
        {
            // Backed by _cols; checkRowCol and checkRaster compare against this property rather
            // than the field.
            get { return _cols; }
        }
        /// <summary>
        /// </summary>
        /// <value>The total number of lengths in the data cube</value>
        public int length
        {
            // Number of layers, one per time step; checkLayer uses it as the exclusive upper bound
            // and checkTimeSeries as the required series length.
            get { return _length; }
        }
        /// <summary>
        /// Start date in the temporal extent of the data cube
        /// </summary>
        public DateTime start
        {
            // Layer 0 is measured from this date: both layerForTime and timeForLayer count steps
            // from _start.
            get { return _start; }
        }
        /// <summary>
        /// End date in the temporal extent of the data cube
        /// </summary>
        public DateTime end
        {
            // Not used by the layer conversions in this class; LazyDataCubeState derives _length
            // from the span between _start and _end.
            get { return _end; }
        }
        /// <summary>
        /// </summary>
        /// <value>The data cube's <see cref="TimeStep">TimeStep</see> object</value>
        public TimeStep timeStep
        {
            // All date arithmetic in this class goes through this object's numSteps and add
            // methods.
            get { return _timeStep; }
        }
        /// <summary>
        /// Cell width, distance between north-south cell boundaries
        /// </summary>
        public double cellWidth
        {
            get { return _cellWidth; }
            // Negative input is clamped to zero, so setting -2.5 stores 0.0; subclass code that
            // assigns _cellWidth directly, as the LazyDataCubeState constructors do, bypasses this
            // clamp.
            set { _cellWidth = Math.Max(value, 0.0); }
        }
        /// <summary>
        /// Cell Height, distance between east-west cell boundaries
        /// </summary>
        public double cellHeight
        {
            get { return _cellHeight; }
            // Same clamp as cellWidth: any negative height is stored as 0.0.
            set { _cellHeight = Math.Max(value, 0.0); }
        }
        /// <summary>
        /// Calculates the corresponding layer (zero-based) index for the given datetime
        /// </summary>
        /// <param name="dt">Datetime for which to get the layer index</param>
        /// <returns>Zero-based layer index</returns>
        public int layerForTime(DateTime dt)
        {
            // Subtracting one turns the step count into a zero-based index; for a subclass that
            // sets _length to numSteps(_start, _end), as LazyDataCubeState does, passing _end
            // yields length - 1, the last layer. The result is not range-checked, so dates outside
            // the extent can give negative or too-large indices.
            return _timeStep.numSteps(_start, dt) - 1;
        }
        /// <summary>
        /// Calculates the corresponding datetime for the zero-based layer value provided.
        /// </summary>
        /// <param name="i">Zero-based layer index</param>
        /// <returns>Datetime corresponding to the provided layer</returns>
        public DateTime timeForLayer(int i)
        {
            // Adds i steps to the start date through the TimeStep, the opposite direction to
            // layerForTime; i is not range-checked.
            return _timeStep.add(_start, i);
        }
        #endregion

        #region Instance Members (protected)
        /// <summary>
        /// Extent fields written by subclass constructors and exposed through the read-only
        /// properties above.
        /// </summary>
        protected int _rows;
        protected int _cols;
        protected int _length;
        protected DateTime _start;
        protected DateTime _end;
        protected TimeStep _timeStep;
        /// <summary>
        /// Lower-left corner coordinates, public and unvalidated; LazyDataCubeState also passes
        /// them to the spatial description as west and south when it creates a new file.
        /// </summary>
        public double xllCorner;
        public double yllCorner;
        /// <summary>
        /// Backing stores for cellWidth and cellHeight; only the property setters apply the
        /// non-negative clamp.
        /// </summary>
        protected double _cellWidth;
        protected double _cellHeight;
        /// <summary>
        /// Checks the index's row and column for validity.  Throws an exception if not valid.
        /// </summary>
        /// <param name="row">Zero based row index</param>
        /// <param name="col">Zero based column index</param>
        protected void checkRowCol(int row, int col)
        {
            // Bounds are half-open: with rows = 10, indices 0 through 9 pass and 10 throws
            // ArgumentOutOfRangeException naming the parameter and the limit.
            if(row < 0 || row >= rows)
                throw new ArgumentOutOfRangeException("row", row, "row must be >= 0 and < " + rows.ToString());
            // Columns are tested only after the row passes, so when both indices are bad the
            // exception reports the row.
            if(col < 0 || col >= columns)
                throw new ArgumentOutOfRangeException("col", col, "col must be >= 0 and < " + columns.ToString());
        }
        /// <summary>
        /// Checks the index's layer for validity.  Throws an exception if not valid.
        /// </summary>
        /// <param name="layer">Zero based layer index</param>
        protected void checkLayer(int layer)
        {
            // Same half-open range for layers: with length = 365, valid layers are 0 through 364.
            if(layer < 0 || layer >= length)
                throw new ArgumentOutOfRangeException("layer", layer, "layer must be >= 0 and < " + length.ToString());
        }
        /// <summary>
        /// Checks the TimeSeries size for validity.  Throws an exception if not valud.
        /// </summary>
        /// <param name="t">TimeSeries to check for validity</param>
        protected void checkTimeSeries(TimeSeries t)
        {
            // A null series is rejected before count() is called on it.
            if(t == null)
                throw new ArgumentNullException("t", "TimeSeries t cannot be null");
            // The series must match the layer count exactly, so a 366-value series against a
            // 365-layer cube throws; only its size is compared, not its dates.
            if(t.count() != length)
                throw new ArgumentException("TimeSeries t must have " + length.ToString() + " elements", "t");
        }
        /// <summary>
        /// Checks the Raster size for validity.  Throws an exception if not valid.
        /// </summary>
        /// <param name="r">Raster to check for validity</param>
        protected void checkRaster(Raster r)
        {
            // Only the dimensions are compared and there is no null test here, so a null raster
            // fails at r.Rows with a NullReferenceException rather than an ArgumentException.
            if(r.Rows != rows)
                throw new ArgumentException("Raster r must have " + rows.ToString() + " rows", "r");
            // A raster whose row count matches but whose column count differs is caught by this
            // second test.
            if(r.Columns != columns)
                throw new ArgumentException("Raster r must have " + columns.ToString() + " columns", "r");
        }
        #endregion

        #region Instance Members (IDisposable)
        /// <summary>
        /// Dispose Pattern
        /// http://msdn.microsoft.com/en-us/library/fs2xkftw (VS .9).aspx
        /// </summary>
		protected virtual void Dispose(bool disposing)
		{
		}

        /// <summary>
        /// Release DataCubeState implementation.
        /// </summary>
        /// <remarks>Call this method when data cube operations are completed so that
        /// implementations can clean up any system resources.
        /// </remarks>
		public virtual void Dispose()
		{
			// Calls the overridable Dispose(bool) with true; it does nothing in this base, so any
			// real cleanup lives in subclass overrides.
			this.Dispose(true);
			// Tells the garbage collector not to run a finalizer for this instance, since disposal
			// has already happened.
			GC.SuppressFinalize(this);
		}
        #endregion
    }
}
