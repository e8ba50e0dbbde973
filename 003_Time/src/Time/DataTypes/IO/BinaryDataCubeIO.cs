/*
 * Reads and writes a data cube as one binary file: a header holding the time step, the start and
 * end dates, a raster header and a layout flag, then the values. The values are laid out either
 * one grid per time step (the disk layout) or one time series per cell (the network layout).
 * Saving builds the description from the current cube, writes the header and then the data in the
 * layout the flag names. Loading first copies the file to a shadow file, reads its header and
 * hands the shadow path and data offset to a lazy cube. The cube is read later, so the original
 * file is not held open.
 */
using System;
using TIME.DataTypes;
using System.IO;
using TIME.DataTypes.DataCubeImplementation;
using TIME.Core;

namespace TIME.DataTypes.IO {
    /// <summary>
    /// Reads and writes data cubes in a binary format.
    /// </summary>
    public class BinaryDataCubeIO : AbstractDataCubeIO, IDisposable {
        /// <summary>
        /// Replaced wholesale by readHeaders on load and by defineDescription on save, so values
        /// set through the property before either call do not survive it.
        /// </summary>
        private DataCubeDescription _dataCubeDescription = new DataCubeDescription();
        private Precision _precision = Precision.DOUBLE;
        /// <summary>
        /// True selects the grid-per-time-step layout. It is written into the header, and a later
        /// load reads it back, so header and data must agree on it.
        /// </summary>
        private bool _disk_format_mode = true;

        #region File state fields
        /// <summary>
        /// The extension given to the private working copy made on load, replacing the file's own
        /// extension.
        /// </summary>
        private const string SHADOW_FILE_EXT = ".bs";
        private FileStream fs;
        //binary stream reader and writer
        private BinaryReader br;
        private BinaryWriter bw;
        private string filePath;
        private string shadowPath;
        #endregion

        /// <summary>
        /// A simple description of the format.
        /// </summary>
        /// <returns>"Binary Datacube"</returns>
        public override string description() {
            return "Binary Datacube";
        }

        /// <summary>
        /// The common file extension of the format.
        /// </summary>
        /// <returns>".bdc"</returns>
        public override string filter() {
            return ".bdc";
        }

        /// <summary>
        /// The grid description stored in the most recently loaded file.
        /// </summary>
        public DataCubeDescription DataCubeDescription {
            get { return _dataCubeDescription; }
            set { _dataCubeDescription = value; }
        }

        /// <summary>
        /// The numeric precision of grids written by this I/O object.
        /// </summary>
        public Precision precision {
            get { return _precision; }
            set { _precision = value; }
        }

        /// <summary>
        /// Whether this object is configured to use the disk optimized format (by default) or, if set to false, the network optimized format.
        /// </summary>
        public bool disk_format_mode {
            get { return _disk_format_mode; }
            set { _disk_format_mode = value; }
        }

        /// <summary>
        /// Create a copy of the input file to work with. The copy is closed (and can be passed around).
        /// </summary>
        private void makeShadowFile() {
            // Copies the file so the lazy cube can keep reading after load returns. The copy never
            // overwrites, because makeUniqueShadowPath only returns a name that does not exist
            // yet.
            shadowPath = makeUniqueShadowPath(filePath);
            File.Copy(filePath, shadowPath);
        }

        /// <summary>
        /// Search the local disk for a file name with the desired shadow file extension - uses a fragment of the file to be shadowed and appends a number as necessary
        /// </summary>
        /// <param name="filePath">the file to be shadowed</param>
        /// <returns>a shadow file path that is as short and appears as similar to the file path as possible. if the function suggested "my_data.bs" and that file existed, it would search "my_data0.bs" and so on until it found a name without a conflict.</returns>
        public static string makeUniqueShadowPath(string filePath) {
            // Expects a path separated by backslashes or slashes whose last part has an extension.
            // Without a separator the index is -1 and Substring throws; a name without a dot is
            // kept whole.
            String directory = filePath.Substring(0, filePath.LastIndexOfAny(new char[] { '\\', '/' }));
            // Keeps the leading backslash, so joining with directory later needs no separator.
            String fileName = filePath.Substring(filePath.LastIndexOfAny(new char[] { '\\', '/' }));
            if (fileName.LastIndexOf(".") >= 0)
                fileName = fileName.Substring(0, fileName.LastIndexOf("."));


            String shadowPath = directory + fileName + SHADOW_FILE_EXT;

            int tag = 0;

            // For a path like C:\data\rain.bdc, the first candidate is C:\data\rain.bs. If it
            // exists, the loop tries rain0.bs, then rain1.bs and so on, taking the first free
            // name. This check-then-copy is not atomic across processes.
            while (File.Exists(shadowPath)) {
                shadowPath = directory + fileName + tag + SHADOW_FILE_EXT;
                tag++;
            }

            return shadowPath;
        }
        

        /// <summary>
        /// Loads all piksl data from the current file.
        /// </summary>
        public override void load(FileReader reader) {
            filePath = reader.FileName;
            makeShadowFile();
            
            try {
                // The stream is opened on the shadow copy, not on the caller's file.
                fs = reader.newFileStream(shadowPath, 1048576);
                br = new BinaryReader(fs);
                // Advances the reader past the header and overwrites _precision and
                // _disk_format_mode with the values stored in the file. This must run before the
                // lazy state is built, because those fields are passed to it.
                readHeaders(br);

                DataCubeImplementation.LazyDataCubeState lazyState = new DataCubeImplementation.LazyDataCubeState(shadowPath,
                    DataCubeDescription.temporalDescription.timeStep, DataCubeDescription.temporalDescription.startDate, DataCubeDescription.temporalDescription.endDate,
                    DataCubeDescription.spatialDescription.rows, DataCubeDescription.spatialDescription.columns,
                    DataCubeDescription.spatialDescription.west, DataCubeDescription.spatialDescription.south, DataCubeDescription.spatialDescription.cellHeight, DataCubeDescription.spatialDescription.cellWidth,
                    precision, br.BaseStream.Position, disk_format_mode);

                _cube = new DataCube(lazyState);
                _cube.name = DataCubeDescription.dataDescription.name;
                _cube.NullValue = DataCubeDescription.dataDescription.missingData;
                _cube.units = DataCubeDescription.dataDescription.units;
            } finally {
                // Closed even on success. The lazy cube works from shadowPath, not from this
                // stream.
                if (fs != null) fs.Close();
            }
        }

        /// <summary>
        /// Reads fields in exactly the order writeHeader writes them: time step name, start and end
        /// as DateTime binary values, the raster header, then the layout flag. Changing either side
        /// alone breaks files.
        /// </summary>
        private void readHeaders(BinaryReader br) {
            try {
                _dataCubeDescription = new DataCubeDescription();

                _dataCubeDescription.temporalDescription.timeStep = TimeStep.FromName(br.ReadString());
                _dataCubeDescription.temporalDescription.startDate = DateTime.FromBinary(br.ReadInt64());
                _dataCubeDescription.temporalDescription.endDate = DateTime.FromBinary(br.ReadInt64());

                BinaryRasterIO rio = new BinaryRasterIO();
                rio.readHeader(br);

                // use raster header to populate time series desc.
                this._dataCubeDescription.dataDescription = rio.Description.dataDescription;
                this._dataCubeDescription.spatialDescription = rio.Description.spatialDescription;
                
                // Precision comes from the raster header, so this object's precision now follows
                // the file, not what was set before loading.
                _precision = rio.Description.dataDescription.precision;

                _disk_format_mode = br.ReadBoolean();
            } catch {
                // Closing the reader also closes the underlying stream, and then the exception is
                // rethrown unchanged.
                if (br != null) br.Close();
                throw;
            }
        }

        /// <summary>
        /// Saves the current data cube to the current file.
        /// </summary>
        public override void save(FileWriter writer) {
            // Unlike load, no shadow copy is made; the writer's own stream is written directly.
            filePath = writer.FileName;

            try {
                fs = writer.fileStream(1048576);
                bw = new BinaryWriter(fs);

                // The description must be rebuilt from _cube before writing, because both header
                // writers and writeData read it rather than the cube.
                defineDescription();
                writeHeader(bw);
                writeData(bw);
            } finally {
                if (fs != null) fs.Close();
            }
        }

        /// <summary>
        /// Copies name, missing value, units and grid and time layout from the cube. Precision is
        /// the one value taken from this object, so setting precision before save controls how
        /// grids are stored.
        /// </summary>
        private void defineDescription() {
            _dataCubeDescription = new DataCubeDescription();
            _dataCubeDescription.dataDescription.name = _cube.name;
            _dataCubeDescription.dataDescription.missingData = _cube.NullValue;
            _dataCubeDescription.dataDescription.units = _cube.units;
            _dataCubeDescription.dataDescription.precision = _precision;
            _dataCubeDescription.temporalDescription.startDate = _cube.start;
            _dataCubeDescription.temporalDescription.endDate = _cube.end;
            _dataCubeDescription.temporalDescription.timeStep = _cube.timeStep;
            _dataCubeDescription.spatialDescription.rows = _cube.Rows;
            _dataCubeDescription.spatialDescription.columns = _cube.Columns;
            _dataCubeDescription.spatialDescription.west = _cube.xllCorner;
            _dataCubeDescription.spatialDescription.south = _cube.yllCorner;
            _dataCubeDescription.spatialDescription.cellHeight = _cube.cellHeight;
            _dataCubeDescription.spatialDescription.cellWidth = _cube.cellWidth;
        }

        /// <summary>
        /// Writes the temporal and spatial headers and the storage format flag.
        /// </summary>
        internal void writeHeader(BinaryWriter bw) {
            // The order here, time header then raster header then flag, is the order readHeaders
            // expects.
            writeTemporalHeader(bw);
            writeSpatialHeader(bw);
            // The flag is written from the field as it stands now. A later writeData(bw, mode)
            // call with a different mode would make the data disagree with this header.
            bw.Write(_disk_format_mode);
        }

        private void writeTemporalHeader(BinaryWriter bw) {
            try {
                bw.Write(this.DataCubeDescription.temporalDescription.timeStep.Name);
                bw.Write(this.DataCubeDescription.temporalDescription.startDate.ToBinary());
                bw.Write(this.DataCubeDescription.temporalDescription.endDate.ToBinary());
            } catch {
                if (bw != null) bw.Close();
                throw;
            }
        }

        private void writeSpatialHeader(BinaryWriter bw) {
            try {
                BinaryRasterIO rio = new BinaryRasterIO();
                // The raster header carries the data description (name, units, missing value,
                // precision) along with the grid layout, which is how load recovers them.
                rio.Description.dataDescription = this.DataCubeDescription.dataDescription;
                rio.Description.spatialDescription = this.DataCubeDescription.spatialDescription;
                rio.writeHeader(bw);
            } catch {
                if (bw != null) bw.Close();
                throw;
            }
        }

        
        /// <summary>
        /// Sets the layout field as a side effect, so it also applies to any later writeHeader or
        /// save on this object.
        /// </summary>
        internal void writeData(BinaryWriter bw, bool disk_format_mode) {
            this._disk_format_mode = disk_format_mode;
            this.writeData(bw);
        }
        private void writeData(BinaryWriter bw) {
            try {
                if (this._disk_format_mode) {
                    BinaryRasterIO rio = new BinaryRasterIO();
                    rio.Description.dataDescription = this.DataCubeDescription.dataDescription;
                    rio.Description.spatialDescription = this.DataCubeDescription.spatialDescription;

                    // Disk layout: one full grid after another, time step 0 first, for
                    // _cube.length steps.
                    for (int t = 0; t < this._cube.length; t++) {
                        rio.Raster = this._cube.getRaster(t);
                        rio.writeData(bw);
                    }
                } else {
                    BinaryTimeSeriesIO tio = new BinaryTimeSeriesIO();
                    tio.Description.dataDescription = this.DataCubeDescription.dataDescription;
                    tio.Description.temporalDescription = this.DataCubeDescription.temporalDescription;

                    // Network layout: one complete series per cell. The outer counter runs over
                    // Rows and is passed first, so a 2 by 3 grid writes cells (0,0), (0,1), (0,2),
                    // (1,0), (1,1), (1,2).
                    for (int c = 0; c < this._cube.Rows; c++) {
                        for (int r = 0; r < this._cube.Columns; r++) {
                            tio.timeSeries = this._cube.getTimeSeries(c, r);
                            tio.writeData(bw);
                        }
                    }
                }
            } catch {
                if (bw != null) bw.Close();
                throw;
            }
        }

        /// <summary>
        /// Like the writeData overload, this changes the stored layout flag for later calls.
        /// </summary>
        internal void writeBlankData(BinaryWriter bw, bool disk_format_mode) {
            this._disk_format_mode = disk_format_mode;
            this.writeBlankData(bw);
        }

        /// <summary>
        /// Writes placeholder values in the same layout as writeData, sized only from
        /// DataCubeDescription, so no cube is needed. The description must be set before calling.
        /// </summary>
        private void writeBlankData(BinaryWriter bw) {
            try {
                if (this._disk_format_mode) {
                    BinaryRasterIO rio = new BinaryRasterIO();
                    rio.Description.dataDescription = this.DataCubeDescription.dataDescription;
                    rio.Description.spatialDescription = this.DataCubeDescription.spatialDescription;

                    // The step count comes from the temporal description, not from a cube length;
                    // a description with zero steps writes no grids.
                    int numSteps = this.DataCubeDescription.temporalDescription.numSteps();
                    for (int t = 0; t < numSteps; t++) {
                        rio.writeBlankData(bw);
                    }
                } else {
                    BinaryTimeSeriesIO pio = new BinaryTimeSeriesIO();
                    pio.Description.dataDescription = this.DataCubeDescription.dataDescription;
                    pio.Description.temporalDescription = this.DataCubeDescription.temporalDescription;

                    int rows = this.DataCubeDescription.spatialDescription.rows;
                    int cols = this.DataCubeDescription.spatialDescription.columns;
                    // Same cell order as writeData: row by row, columns within each row.
                    for (int r = 0; r < rows; r++) {
                        for (int c = 0; c < cols; c++) {
                            pio.writeBlankData(bw);
                        }
                    }
                }
            } catch {
                if (bw != null) bw.Close();
                throw;
            }
        }

        #region Cleanup: Dispose etc.
        protected virtual void Dispose(bool disposing) {
        }

        /// <summary>
        /// Standard dispose pattern; SuppressFinalize tells the runtime not to run a finalizer for
        /// this object once it has been disposed.
        /// </summary>
        public virtual void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
