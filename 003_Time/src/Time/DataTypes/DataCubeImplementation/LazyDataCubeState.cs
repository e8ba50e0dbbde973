/*
 * Implements the cube on one binary file that holds a header followed by every value, and keeps
 * only one raster layer or one cell's time series in memory at a time. Reads and writes go to that
 * buffer. When a request falls outside it, prepMemoryState and updateState choose whether to load
 * a raster or a time series, using a small counter that tracks whether recent accesses repeat the
 * same cell or the same layer. Before any new load, cleanUp flushes the buffer's edited entries
 * back to the file using the recorded dirty addresses. The file is laid out either layer-major or
 * cell-major, and the position helpers turn a row, column and layer into a byte offset for the
 * layout in use. Each load and save opens and closes the file itself, and Dispose deletes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TIME.DataTypes.IO;

using TIME.Core;

namespace TIME.DataTypes.DataCubeImplementation
{
    /// <summary>
    /// <para>
    /// Lazy loading implementation of a DataCubeState; useful for minimizing memory use.  Creation of a LazyDataCubeState instance requires specifying
    /// a file name with which to read and write data (allowing for the cube to be previously saved to disk).
    /// </para>
    /// <para>
    /// This implementation keeps a small subset of the total data in memory (currently accessed
    /// data, either a raster or a timeseries), while keeping the rest of the data on disk.  This allows for efficient execution
    /// of time bound and space bond analysis on large data cubes that don't fit entirely in memory.
    /// </para>
    /// </summary>
    public class LazyDataCubeState : DataCubeState
    {
        /// <summary>
        /// Path of the backing file; every load and save reopens it by this name, and Dispose
        /// deletes it.
        /// </summary>
        private string _fileName;
        /// <summary>
        /// Selects both the element width returned by getNumBytesInPrecision and which BinaryReader
        /// call decodes each value.
        /// </summary>
        private Precision _precision;
        /// <summary>
        /// Byte offset where the values begin, just past the header; both position formulas add it
        /// first.
        /// </summary>
        private long _startDataIndex;
        /// <summary>
        /// True selects the layer-major layout, where each layer's rows × columns values lie
        /// together; false selects the cell-major layout, where each cell's full series lies
        /// together. New files get the flag from determineFormat, existing ones from the caller.
        /// </summary>
        private bool disk_format_mode = true; // Optimal setting for memory based cubes.

        /// <summary>
        /// Short-lived handles: each load or save assigns fresh ones and closes them before
        /// returning.
        /// </summary>
        FileStream fs;
        BinaryReader br;
        BinaryWriter bw;

        /// <summary>
        /// Indices of the most recent access. They also name what the buffer holds (cell memRow,
        /// memCol for a series; memLayer for a raster) and are the reference for detecting repeated
        /// cell or layer access. -1 matches no valid index, and the buffers start null, so the
        /// first access always loads.
        /// </summary>
        int memRow = -1;
        int memCol = -1;
        int memLayer = -1;
        /// <summary>
        /// At most one of these buffers is non-null after a load, because cleanUp clears both
        /// before either is filled.
        /// </summary>
        TimeSeries memTimeSeries;
        Raster memRaster;
        /// <summary>
        /// Set by every write; cleanUp uses it to decide whether the buffer must be saved before it
        /// is discarded.
        /// </summary>
        bool dirty = false;

        /// <summary>
        /// currentMode is a counter kept within -1..1: -1 makes updateState load a time series, 1 a
        /// raster, and 0 falls back on previousMode. Starting at 1 makes the first load a raster.
        /// </summary>
        int previousMode = 1; // 0 = ts, 1 = raster (lookup number) 
        int currentMode = 1;

        /// <summary>
        /// Addresses written since the last save: layers of the buffered cell, and cells of the
        /// buffered layer. Repeated writes add duplicates, which only rewrite the same value. The
        /// layer-major series save and the cell-major raster save write exactly these entries.
        /// </summary>
        List<tsAddress> dirtyTSAddresses = new List<tsAddress>();
        List<rasterAddress> dirtyRasterAddresses = new List<rasterAddress>();
        
        #region Instantiation
        /// <summary>
        /// Creates a LazyDataCubeState object to interface with the disk data.
        /// </summary>
        /// <param name="existingFileName">Link to the existing data cube data binary file</param>
        /// <param name="timeStep">Time step interval</param>
        /// <param name="startDate">Start date for temporal extent of the data cube</param>
        /// <param name="endDate">End date for the temporal extent of the data cube</param>
        /// <param name="rows">Total number of rows in the data cube</param>
        /// <param name="cols">Total number of columns in the data cube</param>
        /// <param name="xll">X lower left corner</param>
        /// <param name="yll">Y lower left corner</param>
        /// <param name="cellHeight">Cell height - north to south</param>
        /// <param name="cellWidth">Cell width - east to west</param>
        /// <param name="precision">Precision setting of the underlying data binary file</param>
        /// <param name="startDataIndex">Start of data index in the underlying data binary file</param>
        /// <param name="diskFormat">Flag on which type of disk format is used</param>
        public LazyDataCubeState(string existingFileName, TimeStep timeStep, DateTime startDate, DateTime endDate, int rows, int cols,
                                double xll, double yll, double cellHeight, double cellWidth, Precision precision, long startDataIndex, bool diskFormat) {
            // Opens nothing: the caller's offset, precision and layout flag are taken as
            // describing the existing file, which is first read on the first access.
            _fileName = existingFileName;
            _timeStep = timeStep;
            _start = startDate;
            _end = endDate;
            // The layer count comes from the time step, so it must agree with the layers stored in
            // the file for the offsets to line up.
            _length = _timeStep.numSteps(_start, _end);
            _rows = rows;
            _cols = cols;
            this.xllCorner = xll;
            this.yllCorner = yll;
            this._cellHeight = cellHeight;
            this._cellWidth = cellWidth;
            this._precision = precision;
            this._startDataIndex = startDataIndex;
            this.disk_format_mode = diskFormat;
        }

        /// <summary>
        /// Creates a lazy DataCubeState implementation that will persist to a file called "temp.bs" in the Environment.CurrentDirectory.
        /// </summary>
        /// <param name="startDate">Start date of the data</param>
        /// <param name="endDate">End date of the data</param>
        /// <param name="rows">Number of rows of the cube data</param>
        /// <param name="cols">Number of columns of the cube data</param>
        /// <param name="timeStep">Time step interval of the data</param>
        public LazyDataCubeState(DateTime startDate, DateTime endDate, int rows, int cols, TimeStep timeStep) {
            // Delegates to the overload that fills in a default extent, name and precision and
            // picks the file path.
            init(startDate, endDate, rows, cols, timeStep);
        }

        /// <summary>
        /// Creates a lazy DataCubeState implementation that will persist to a user defined file.
        /// </summary>
        /// <param name="newFileName">File name on disk to persist data.  Required: must be unique from other LazyDataCubeState implementations, will be overwritten if exists</param>
        /// <param name="timeStep">Time step of data</param>
        /// <param name="startDate">Start date of the data</param>
        /// <param name="endDate">End date of the data</param>
        /// <param name="rows">Number of rows</param>
        /// <param name="cols">Number of columns</param>
        /// <param name="xll">X coordinate of the south west corner of the data cube</param>
        /// <param name="yll">Y coordinate of the south west corner of the data cube</param>
        /// <param name="cellHeight">North-south cell boundary (height)</param>
        /// <param name="cellWidth">East-west cell boundary (width)</param>
        /// <param name="name">Name to use for the newly created data cube</param>
        /// <param name="missingData">Missing data value to set</param>
        /// <param name="units">Units to be used for the data cube</param>
        /// <param name="precision">Precision of the data values</param>
        public LazyDataCubeState(string newFileName, TimeStep timeStep, DateTime startDate, DateTime endDate, int rows, int cols,
                                double xll, double yll, double cellHeight, double cellWidth, string name, double missingData, Unit units, Precision precision) {
            init(newFileName, timeStep, startDate, endDate, rows, cols, xll, yll, cellHeight, cellWidth, name, missingData, units, precision);
        }

        private void init(DateTime startDate, DateTime endDate, int rows, int cols, TimeStep timeStep) {
            // Defaults: unit cell size at the origin, double precision, no units, and
            // Data.DEFAULT_NULL_VALUE as missing data.
            double xll = 0, yll = 0, cellHeight = 1, cellWidth = 1;
            string name = "TempDataCube";
            double missingData = Data.DEFAULT_NULL_VALUE;
            Unit units = Unit.PredefinedUnit(CommonUnits.none);
            Precision precision = Precision.DOUBLE;
            string newFileName = BinaryDataCubeIO.makeUniqueShadowPath(Environment.CurrentDirectory + "\\temp.bs");
            init(newFileName, timeStep, startDate, endDate, rows, cols, xll, yll, cellHeight, cellWidth, name, missingData, units, precision);
        }

        private void init(string newFileName, TimeStep timeStep, DateTime startDate, DateTime endDate, int rows, int cols,
            double xll, double yll, double cellHeight, double cellWidth, string name, double missingData, Unit units, Precision precision) {
            // Stored later as _length, the count every offset calculation multiplies by.
            int newNumLayers = timeStep.numSteps(startDate, endDate);

            BinaryDataCubeIO cubeIO = new BinaryDataCubeIO();
            DataCubeDescription cubeDesc = new DataCubeDescription();
            cubeDesc.spatialDescription.rows = rows;
            cubeDesc.spatialDescription.columns = cols;
            cubeDesc.spatialDescription.west = xll;
            cubeDesc.spatialDescription.south = yll;
            cubeDesc.spatialDescription.cellHeight = cellHeight;
            cubeDesc.spatialDescription.cellWidth = cellWidth;
            cubeDesc.dataDescription.name = name;
            cubeDesc.dataDescription.missingData = missingData;
            cubeDesc.dataDescription.units = units;
            cubeDesc.dataDescription.precision = precision;
            cubeDesc.temporalDescription.startDate = startDate;
            cubeDesc.temporalDescription.endDate = endDate;
            cubeDesc.temporalDescription.timeStep = timeStep;
            // Attached before writing, since writeHeader and writeBlankData run on this same
            // BinaryDataCubeIO instance.
            cubeIO.DataCubeDescription = cubeDesc;

            // Step 1, Write full dataset to disk, and then create class to manage writes
            try {
                // FileMode.Create replaces any existing file of this name; write-through and a 1
                // MiB buffer are used while the header and blank values go out.
                fs = new FileStream(newFileName, FileMode.Create, FileAccess.Write, FileShare.None, 1048576, FileOptions.WriteThrough);
                bw = new BinaryWriter(fs);
                cubeIO.writeHeader(bw);
                // Recorded right after the header, so every later offset is measured from the
                // first value.
                _startDataIndex = (bw.BaseStream.Position); // Keeps track of the start of the underlying data.

                // Must run before writeBlankData, which receives the chosen layout flag.
                determineFormat(rows, cols, newNumLayers);

                cubeIO.writeBlankData(bw, disk_format_mode);
            } finally {
                // Closing the writer also closes the FileStream beneath it, releasing the
                // exclusive handle before any later load opens the file again.
                if(bw != null) {
                    bw.Flush();
                    bw.Close();
                }
            }
            // The extent fields are set only after the file is written, so an exception while
            // writing leaves them unset and the constructor fails.
            this._precision = precision;
            this._fileName = newFileName;
            this._timeStep = timeStep;
            this._start = startDate;
            this._end = endDate;
            this._length = newNumLayers;
            this._rows = rows;
            this._cols = cols;
            this.xllCorner = xll;
            this.yllCorner = yll;
            this._cellHeight = cellHeight;
            this._cellWidth = cellWidth;
        }

        private void determineFormat(int rows, int cols, int layers) {
            // Layer-major wins when a layer holds more cells than there are layers: a 100 × 100
            // grid with 365 steps gives 10000 > 365 and picks it, while a 2 × 2 grid with 365
            // steps picks cell-major.
            disk_format_mode = rows * cols > layers;
        }
        #endregion

        #region Access
        /// <summary>
        /// Functions as an indexer method, returns the data value stored in the data cube
        /// </summary>
        /// <param name="row">Zero based row index</param>
        /// <param name="col">Zero based column index</param>
        /// <param name="layer">Zero based layer index</param>
        /// <value>The data value stored in the data cube at the provided row, column, and layer</value>
        public override double item(int row, int col, int layer) {
            // Serves the value from the buffered raster if the layer matches, else from the
            // buffered series if the cell matches, and loads only otherwise; bounds are checked
            // only on that load path, in prepMemoryState.
            double out_val;
            if(this.inMemoryRaster(layer))
                out_val = memRaster[row, col];
            else if(this.inMemoryTimeSeries(row, col))
                out_val = memTimeSeries[layer];
            else {
                prepMemoryState(row, col, layer);
                // Re-tested after loading because updateState may have loaded either kind;
                // prepMemoryState has already set memLayer, so the raster test can see a freshly
                // loaded raster.
                if(this.inMemoryRaster(layer))
                    out_val = memRaster[row, col];
                else
                    out_val = memTimeSeries[layer];
            }
            // Recording the access keeps the repeat detection in isConsecutiveTimeSeries and
            // isConsecutiveRaster working on the next call.
            memRow = row; memCol = col; memLayer = layer;
            return out_val;
        }
        /// <summary>
        /// Sets the indicated value in the specified row, column, and layer
        /// </summary>
        /// <param name="row">Zero based row index</param>
        /// <param name="col">Zero based column index</param>
        /// <param name="layer">Zero based layer index</param>
        /// <param name="v">Value to replace at the row, col, and layer</param>
        public override void setItem(int row, int col, int layer, double v) {
            // Same lookup as item, but the value only changes the buffer and its address is
            // queued; it reaches the file when a later load calls cleanUp.
            if(this.inMemoryRaster(layer)) {
                memRaster[row, col] = v;
                dirtyRasterAddresses.Add(new rasterAddress(row, col));
            } else if(this.inMemoryTimeSeries(row, col)) {
                memTimeSeries[layer] = v;
                dirtyTSAddresses.Add(new tsAddress(layer));
            } else {
                prepMemoryState(row, col, layer);
                if(this.inMemoryRaster(layer)) {
                    memRaster[row, col] = v;
                    dirtyRasterAddresses.Add(new rasterAddress(row, col));
                } else {
                    memTimeSeries[layer] = v;
                    dirtyTSAddresses.Add(new tsAddress(layer));
                }
            }
            memRow = row; memCol = col; memLayer = layer;
            // Marks the buffer so the next cleanUp saves it instead of discarding it.
            dirty = true;
        }

        /// <summary>
        /// Chooses and loads the buffer on a miss. Trace from the initial state: item(0,0,0)
        /// matches nothing and, with currentMode 1, loads raster 0. item(0,0,1) repeats the cell,
        /// moving currentMode to 0 with previousMode 1, so raster 1 is loaded. item(0,0,2) repeats
        /// the cell again, currentMode becomes -1 and the series of cell (0,0) is loaded, after
        /// which later layers of that cell are served from memory.
        /// </summary>
        private void prepMemoryState(int row, int col, int layer) {
            checkRowCol(row, col);
            checkLayer(layer);
            // The cell test runs first, so an access that repeats both the cell and the layer
            // shifts the mode toward time series and never reaches isConsecutiveRaster.
            if(this.isConsecutiveTimeSeries(row, col)) {
                if(!inMemoryTimeSeries(row, col))
                    updateState(row, col, layer);
            } else if(this.isConsecutiveRaster(layer)) {
                if(!inMemoryRaster(layer))
                    updateState(row, col, layer);
            } else {
                // Neither the cell nor the layer repeats, so the mode stays unchanged and the
                // buffer is reloaded in whatever form it currently favours.
                updateState(row, col, layer);
            }
            // Set here, before item and setItem re-test the buffers, so the freshly loaded raster
            // is recognised by inMemoryRaster.
            memRow = row; memCol = col; memLayer = layer;
        }

        private void updateState(int row, int col, int layer) {
            // With currentMode 0 and previousMode 0 nothing is loaded, and the buffers stay as
            // they are.
            switch(currentMode) {
                case -1: loadTimeSeries(row, col); break;
                case 0:
                    switch(previousMode) {
                        case 0: break;
                        case -1: loadTimeSeries(row, col); break;
                        case 1: loadRaster(layer); break;
                    }
                    break;
                case 1: loadRaster(layer); break;
                default: break;
            }
        }
        /// <summary>
        /// Returns true and steps currentMode one toward -1 when the cell equals the last accessed
        /// one; previousMode keeps the value from before the step.
        /// </summary>
        private bool isConsecutiveTimeSeries(int row, int col) {
            if(row == memRow && col == memCol) {
                previousMode = currentMode;
                if(currentMode > -1) currentMode -= 1;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Mirror of the cell test: a repeated layer steps currentMode one toward 1.
        /// </summary>
        private bool isConsecutiveRaster(int layer) {
            if(layer == memLayer) {
                previousMode = currentMode;
                if(currentMode < 1) currentMode += 1;
                return true;
            }
            return false;
        }

        private bool inMemoryTimeSeries(int row, int col) {
            // Requires the buffer itself, not just matching indices, because cleanUp nulls the
            // buffers while memRow and memCol still hold their old values.
            return row == memRow && col == memCol && memTimeSeries != null;
        }
        private bool inMemoryRaster(int layer) {
            // Same requirement for the raster buffer.
            return layer == memLayer && memRaster != null;
        }


        private void loadTimeSeries(int row, int col) {
            // Flushes and drops the current buffer first, so edits are on disk before they are
            // read back and the save's own exclusive handle is closed before this one opens.
            cleanUp();
            try {
                // An exclusive handle with the RandomAccess hint, suited to the many small seeks a
                // series read needs in the layer-major layout.
                fs = new FileStream(this._fileName, FileMode.Open, FileAccess.Read, FileShare.None, 1048576, FileOptions.RandomAccess);
                br = new BinaryReader(fs);
                // A new series sized from the cube's start, end and time step receives the values.
                memTimeSeries = new TimeSeries(_start, _end, _timeStep);
                if(disk_format_mode)
                    loadTimeSeriesFromRasterFormat(br, row, col);
                else loadTimeSeriesFromTSFormat(br, row, col);      
            } finally {
                // Closing the reader closes the stream as well.
                if(br != null) br.Close();
            }
        }

        private void loadTimeSeriesFromRasterFormat(BinaryReader br, int row, int col) {
            // One seek and read per layer, since a cell's values are a whole layer apart: with 3 ×
            // 4 cells in double precision, consecutive reads are 96 bytes apart.
            for(int i = 0; i < _length; ++i) {
               br.BaseStream.Seek(getPositionInRasterFormat(row, col, i), SeekOrigin.Begin);
               switch(_precision) {
                   case Precision.DOUBLE: memTimeSeries[i] = br.ReadDouble(); break;
                   case Precision.INT: memTimeSeries[i] = br.ReadInt32(); break;
                   case Precision.SINGLE: memTimeSeries[i] = br.ReadSingle(); break;
               }
            }
        }

        private void loadTimeSeriesFromTSFormat(BinaryReader br, int row, int col) {
            // In the cell-major layout the series is contiguous, so one seek to its first value
            // lets BinaryTimeSeriesIO read it in one pass.
            br.BaseStream.Seek(getPositionInTSFormat(row, col, 0), SeekOrigin.Begin);
            BinaryTimeSeriesIO tsIO = new BinaryTimeSeriesIO();
            tsIO.Precision = _precision;
            tsIO.timeSeries = memTimeSeries;
            tsIO.readData(br);
        }
        
        /// <summary>
        /// Writes the buffered series back through a write-only exclusive handle, in whichever
        /// layout the file uses.
        /// </summary>
        private void saveTimeSeries() {
            try {
                fs = new FileStream(this._fileName, FileMode.Open, FileAccess.Write, FileShare.None, 1048576, FileOptions.RandomAccess);
                bw = new BinaryWriter(fs);
                if(disk_format_mode)
                    saveTimeSeriesInRasterFormat(bw);
                else saveTimeSeriesInTSFormat(bw);
            } finally {
                if(bw != null) bw.Close();
                // The dirty list and flag are cleared in the finally block, so they are reset even
                // if the write throws.
                dirtyTSAddresses.Clear(); dirty = false;
            }
            
        }
        private void saveTimeSeriesInRasterFormat(BinaryWriter bw) {
             // Only the queued layers are written, each at its own layer-major offset for the
             // buffered cell.
             foreach(tsAddress t in dirtyTSAddresses) {
                 fs.Seek(getTSPositionInRasterFormat(t), SeekOrigin.Begin);
                 writeValue(bw, memTimeSeries[t.layer]);
             }
            
        }
        private void saveTimeSeriesInTSFormat(BinaryWriter bw) {
            // The whole series is rewritten from the cell's first value, so the dirty list is not
            // consulted in this layout.
            bw.BaseStream.Seek(getPositionInTSFormat(memRow, memCol, 0), SeekOrigin.Begin);
            for(int i = 0; i < _length; ++i)
                writeValue(bw, memTimeSeries[i]);
        }


        /// <summary>
        /// Same flush-then-open order as loadTimeSeries; the SequentialScan hint suits reading one
        /// contiguous layer in the layer-major layout.
        /// </summary>
        private void loadRaster(int layer) {
            cleanUp();
            try {
                fs = new FileStream(this._fileName, FileMode.Open, FileAccess.Read, FileShare.None, 1048576, FileOptions.SequentialScan);
                br = new BinaryReader(fs);
                memRaster = new Raster(_rows, _cols);
                if(disk_format_mode)
                    loadRasterFromRasterFormat(br, layer);
                else loadRasterFromTSFormat(br, layer);

            } finally {
                if(br != null) br.Close();
            }
        }

        private void loadRasterFromRasterFormat(BinaryReader br, int layer) {
            // A layer is contiguous in the layer-major layout, so one seek to cell (0,0) lets
            // BinaryRasterIO read all rows × columns values.
            br.BaseStream.Seek(getPositionInRasterFormat(0, 0, layer), SeekOrigin.Begin);
            BinaryRasterIO rIO = new BinaryRasterIO();
            rIO.Precision = _precision;
            rIO.Raster = memRaster;
            rIO.readData(br);
        }

        private void loadRasterFromTSFormat(BinaryReader br, int layer) {
            br.BaseStream.Seek(getPositionInRasterFormat(0, 0, layer), SeekOrigin.Begin);
            // In the cell-major layout, neighbouring cells of one layer are a full series apart,
            // so each cell needs its own seek and the cost grows with rows × columns.
            for(int r = 0; r < _rows; ++r) {
                for(int c = 0; c < _cols; ++c) {
                    br.BaseStream.Seek(getPositionInTSFormat(r, c, layer), SeekOrigin.Begin);
                    switch(_precision) {
                        case Precision.DOUBLE: memRaster[r, c] = br.ReadDouble(); break;
                        case Precision.INT: memRaster[r, c] = br.ReadInt32(); break;
                        case Precision.SINGLE: memRaster[r, c] = br.ReadSingle(); break;

                    }
                }
            }
            
        }

        /// <summary>
        /// Counterpart of saveTimeSeries for the raster buffer, with the same reset of dirty state
        /// in the finally block.
        /// </summary>
        private void saveRaster() {
            try {
                fs = new FileStream(this._fileName, FileMode.Open, FileAccess.Write, FileShare.None, 1048576, FileOptions.RandomAccess);
                bw = new BinaryWriter(fs);
                if(disk_format_mode)
                    saveRasterInRasterFormat(bw);
                else saveRasterInTSFormat(bw);
            } finally {
                if(bw != null) bw.Close();
                dirtyRasterAddresses.Clear(); dirty = false;
            }
        }

        private void saveRasterInRasterFormat(BinaryWriter bw) {
            // Rewrites the whole buffered layer from its first cell; the dirty list is not
            // consulted.
            bw.BaseStream.Seek(getPositionInRasterFormat(0, 0, memLayer), SeekOrigin.Begin);
            BinaryRasterIO rIO = new BinaryRasterIO();
            rIO.Precision = _precision;
            rIO.Raster = memRaster;
            rIO.writeData(bw);
        }
        private void saveRasterInTSFormat(BinaryWriter bw) {
            // Writes only the queued cells, each at its cell-major offset within the buffered
            // layer.
            foreach(rasterAddress r in dirtyRasterAddresses) {
                bw.BaseStream.Seek(getRasterPositionInTSFormat(r), SeekOrigin.Begin);
                writeValue(bw, memRaster[r.row, r.column]);
            }
        }
        private void writeValue(BinaryWriter bw, double v) {
            switch(_precision) {
                case Precision.DOUBLE: bw.Write(v); break;
                case Precision.INT: bw.Write((int)v); break;
                case Precision.SINGLE: bw.Write((float)v); break;
            }
        }
        private void cleanUp() {
            // After any load only one buffer is non-null, so only one of the two saves runs;
            // afterwards both buffers are dropped whether or not anything was saved.
            if(dirty) {
                if(memTimeSeries != null) saveTimeSeries();
                if(memRaster != null) saveRaster();
                dirty = false;
            }
            memTimeSeries = null;
            memRaster = null;
        }

        private long getTSPositionInTSFormat(tsAddress tsAddress) {
            // Converts a queued layer of the buffered cell into a cell-major offset.
            return getPositionInTSFormat(memRow, memCol, tsAddress.layer);
        }
        private long getRasterPositionInTSFormat(rasterAddress rasterAddress) {
            // Converts a queued cell of the buffered layer into a cell-major offset.
            return getPositionInTSFormat(rasterAddress.row, rasterAddress.column, memLayer);
        }

        private long getPositionInTSFormat(int row, int col, int layer) {
            int bytesPerValue = getNumBytesInPrecision(_precision);
            // Cell-major offset: (row × columns × length + col × length + layer) × width. With 2
            // rows, 3 columns and 4 layers in double precision, cell (0,1) layer 2 is (4 + 2) × 8
            // = 48 bytes past the start of data.
            long index = _startDataIndex + ((long)row * _cols * _length + (long)col * _length + layer) * bytesPerValue;
            return index;
        }

        private long getTSPositionInRasterFormat(tsAddress tsAddress) {
            // Layer-major offset for a queued layer of the buffered cell.
            return getPositionInRasterFormat(memRow, memCol, tsAddress.layer);
        }
        private long getRasterPositionInRasterFormat(rasterAddress rAddress) {
            // Layer-major offset for a queued cell of the buffered layer.
            return getPositionInRasterFormat(rAddress.row, rAddress.column, memLayer);
        }

        private long getPositionInRasterFormat(int row, int col, int layer) {
            int bytesPerValue = getNumBytesInPrecision(_precision);
            // Layer-major offset: (layer × rows × columns + row × columns + col) × width. The same
            // cell (0,1) layer 2 in that 2 × 3 × 4 cube is (12 + 1) × 8 = 104 bytes past the start
            // of data.
            long index = _startDataIndex + ((long)layer * _rows * _cols + (long)row * _cols + col) * bytesPerValue;
            return index;
        }

        /// <summary>
        /// Bytes per stored value; any other precision yields 0, which makes every offset equal
        /// _startDataIndex.
        /// </summary>
        private int getNumBytesInPrecision(Precision precision) {
            switch(precision) {
                case Precision.DOUBLE: return 8;
                case Precision.INT: return 4;
                case Precision.SINGLE: return 4;
                default: return 0;
            }
        }
        #endregion

        #region GetterSetter
        /// <summary>
        /// Gets the TimeSeries at the given zero based row and col indexes
        /// </summary>
        /// <param name="row">Zero based row index</param>
        /// <param name="column">Zero based column index</param>
        /// <returns>TimeSeries at row, column</returns>
        public override TimeSeries GetTimeSeriesAt(int row, int column) {
            checkRowCol(row, column);
            // Called only for its effect on the mode counter; the series is loaded here whatever
            // the mode.
            this.isConsecutiveTimeSeries(row, column);
            if(!inMemoryTimeSeries(row, column))
                loadTimeSeries(row, column);
            memRow = row;
            memCol = column;
            // A copy is returned, so the caller's changes do not reach the buffer or the file;
            // writes go through setTimeSeriesAt.
            return (TimeSeries)memTimeSeries.copy();
        }

        /// <summary>
        /// Replaces the TimeSeries at row, column
        /// </summary>
        /// <param name="row">Zero based row index</param>
        /// <param name="column">Zero based column index</param>
        /// <param name="t">TimeSeries to replace at row, column</param>
        public override void setTimeSeriesAt(int row, int column, TimeSeries t) {
            checkRowCol(row, column);
            // Validates before loading, so a wrong-length series changes nothing.
            checkTimeSeries(t);
            this.isConsecutiveTimeSeries(row, column);
            // Loading the old series first also saves any pending edits of the previous buffer.
            if(!inMemoryTimeSeries(row, column))
                loadTimeSeries(row, column);
            memRow = row;
            memCol = column;

            // Every layer is overwritten and queued, so the later save writes the full series in
            // either layout.
            for(int i = 0; i < length; ++i) {
                memTimeSeries[i] = t[i];
                dirtyTSAddresses.Add(new tsAddress(i));
            }

            dirty = true;
        }

        /// <summary>
        /// Gets the raster data at the provided layer
        /// </summary>
        /// <param name="layer">Layer of the raster to get; zero based layer index</param>
        /// <returns>Raster at the provided layer</returns>
        public override Raster GetRasterAt(int layer) {
            checkLayer(layer);
            // Updates the mode counter; the raster is loaded whatever the mode.
            this.isConsecutiveRaster(layer);
            if(!inMemoryRaster(layer))
                loadRaster(layer);
            memLayer = layer;
            // Returns a copy, so the buffer changes only through setItem or setRasterAt.
            return (Raster)memRaster.copy();
        }

        /// <summary>
        /// Replaces the raster at the provided layer
        /// </summary>
        /// <param name="layer">Layer of the raster to replace; zero based layer index</param>
        /// <param name="r">Raster to replace at the provided layer</param>
        public override void setRasterAt(int layer, Raster r) {
            checkLayer(layer);
            // Both checks run before any load, so a mismatched raster leaves the buffer untouched.
            checkRaster(r);
            this.isConsecutiveRaster(layer);
            if(!inMemoryRaster(layer))
                loadRaster(layer);
            memLayer = layer;

            // Copies cell by cell and queues each address, so the later save covers the whole
            // layer in either layout.
            for(int row = 0; row < rows; ++row)
                for(int col = 0; col < columns; ++col) {
                    memRaster[row, col] = r[row, col];
                    dirtyRasterAddresses.Add(new rasterAddress(row, col));
                }
            dirty = true;
        }
        #endregion

        #region Instance Members (IDisposable)
        /// <summary>
        /// Removes any data stored on disk for this instance.  If still needed, copy it before finished being used.
        /// </summary>
        /// <param name="disposing">Determines if the instance is being disposed of</param>
        protected override void Dispose(bool disposing) {
            // Deletes the backing file, including one supplied to the existing-file constructor.
            // Buffered edits not yet saved are dropped, since no cleanUp runs first.
            try {
                if(disposing) {
                    try {
                        if(File.Exists(_fileName))
                            File.Delete(_fileName);
                    } finally {
                        // Nested finally blocks make each close run even if the deletion or an
                        // earlier close throws.
                        try {
                            if(br != null) br.Close();
                        } finally {
                            try {
                                if(bw != null) bw.Close();
                            }  finally {
                                if(fs != null) fs.Close();
                            }
                        }
                    }
                }
            } finally {
                // The base cleanup runs whether or not disposing is true and whatever the steps
                // above throw.
                base.Dispose(disposing);
            }
        }
        /// <summary>
        /// Releases the LazyDataCube and removes any temporarially held data
        /// </summary>
        public override void Dispose() {
            // Same sequence as the base Dispose, dispatching to the override above.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }

    /// <summary>
    /// Stores the row and column for a LazyDataCubeState implementation
    /// </summary>
    public struct rasterAddress
    {
        /// <summary>
        /// Zero based row value
        /// </summary>
        public int row;
        /// <summary>
        /// Zero based column value
        /// </summary>
        public int column;
        /// <summary>
        /// Constructor for instantiating the rasterAdress
        /// </summary>
        /// <param name="row">Zero based row value</param>
        /// <param name="col">Zero based column value</param>
        public rasterAddress(int row, int col) {
            // A plain pair of zero-based indices with no validation; setItem and setRasterAt
            // record one for each raster write.
            this.row = row;
            this.column = col;
        }
    }
}
