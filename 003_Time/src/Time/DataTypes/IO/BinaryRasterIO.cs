/*
 * Reads and writes rasters in a binary layout. A header comes first: name, missing-data value,
 * units, row and column counts, west and south corners, cell height and width, and a precision
 * name. Every cell follows, row by row, as a double, 32-bit int or single. The header is held in a
 * RasterDescription: loading reads it, builds the raster from it and then fills the cells, while
 * saving first rebuilds it from the current raster and the chosen precision.
 */
using System;
using System.IO;
using TIME.Core;
using TIME.DataTypes;
using TIME.DataTypes.RasterImplementation;
using TIME.Core.Exceptions;
using TIME.Core.Metadata;

namespace TIME.DataTypes.IO
{
    public class BinaryRasterIO : BasicRasterIO, IDisposable
    {
        private RasterDescription _description = new RasterDescription();
        /// <summary>
        /// The output precision used by save, DOUBLE unless changed; defineDescription copies it
        /// into the description.
        /// </summary>
        private Precision _precision = Precision.DOUBLE;
        private BinaryReader br;
        private BinaryWriter bw;
        private FileStream fs;

        #region IO overrides

        /// <summary>
        /// The three steps must run in this order, because createRaster sizes the raster from the
        /// header that readHeader has just read. The file stream is closed whether or not loading
        /// succeeds.
        /// </summary>
        public override void load(FileReader reader)
        {
            try
            {
                fs = reader.fileStream(FileMode.Open, 1048576);
                br = new BinaryReader(fs);
                readHeader(br);
                createRaster();
                readData(br);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
        }

        /// <summary>
        /// Fields are read in exactly the order writeHeader writes them, with strings in
        /// BinaryReader's length-prefixed form. A precision name other than DOUBLE, INT or SINGLE
        /// leaves the new description's default precision. The description is assigned directly, so
        /// _precision is not updated from the file.
        /// </summary>
        internal void readHeader(BinaryReader br)
        {
            _description = new RasterDescription();
            _description.dataDescription.name = br.ReadString();
            _description.dataDescription.missingData = br.ReadDouble();
            _description.dataDescription.units = Unit.parse(br.ReadString());
            _description.spatialDescription.rows = br.ReadInt32();
            _description.spatialDescription.columns = br.ReadInt32();
            _description.spatialDescription.west = br.ReadDouble();
            _description.spatialDescription.south = br.ReadDouble();
            _description.spatialDescription.cellHeight = br.ReadDouble();
            _description.spatialDescription.cellWidth = br.ReadDouble();
            string p = br.ReadString();
            if (Precision.DOUBLE.ToString() == p)
                _description.dataDescription.precision = Precision.DOUBLE;
            else if (Precision.INT.ToString() == p)
                _description.dataDescription.precision = Precision.INT;
            else if (Precision.SINGLE.ToString() == p)
                _description.dataDescription.precision = Precision.SINGLE;
        }

        /// <summary>
        /// Cells are read row by row, each in the precision given by the header; for any precision
        /// outside the three cases nothing is read. Progress is reported after each row as
        /// 100*i/Rows, so four rows report 0, 25, 50 and 75.
        /// </summary>
        internal void readData(BinaryReader br)
        {
            try
            {
                for (int i = 0; i < raster.Rows; ++i)
                {
                    for (int j = 0; j < raster.Columns; ++j)
                    {
                        switch (_description.dataDescription.precision)
                        {
                            case Precision.DOUBLE:
                                raster[i, j] = br.ReadDouble();
                                break;
                            case Precision.INT:
                                raster[i, j] = br.ReadInt32();
                                break;
                            case Precision.SINGLE:
                                raster[i, j] = br.ReadSingle();
                                break;
                        }
                    }
                    this.OnUpdateProgress(100d * i / raster.Rows);
                }
            }
            catch (Exception)
            {
                // On failure the reader is closed before the exception is rethrown.
                if (br != null)
                    br.Close();
                throw;
            }
        }

        /// <summary>
        /// Copies every header field onto a new raster of the described size; cell values are set
        /// later by readData.
        /// </summary>
        private void createRaster()
        {
            raster = new Raster(_description.spatialDescription.rows, _description.spatialDescription.columns, false);
            raster.name = _description.dataDescription.name;
            raster.NullValue = _description.dataDescription.missingData;
            raster.units = _description.dataDescription.units;
            raster.xllCorner = _description.spatialDescription.west;
            raster.yllCorner = _description.spatialDescription.south;
            raster.cellHeight = _description.spatialDescription.cellHeight;
            raster.cellWidth = _description.spatialDescription.cellWidth;
        }

        /// <summary>
        /// The description is rebuilt from the current raster before writing, so the header matches
        /// the raster being saved. The stream is closed whether or not saving succeeds.
        /// </summary>
        public override void save(FileWriter writer)
        {
            try
            {
                fs = writer.fileStream(FileMode.Create, 1048576);
                bw = new BinaryWriter(fs);
                defineDescription();
                writeHeader(bw);
                writeData(bw);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
        }

        private void defineDescription()
        {
            _description = new RasterDescription();
            _description.dataDescription.name = raster.name;
            _description.dataDescription.missingData = raster.NullValue;
            _description.dataDescription.units = raster.units;
            _description.spatialDescription.rows = raster.Rows;
            _description.spatialDescription.columns = raster.Columns;
            _description.spatialDescription.west = raster.xllCorner;
            _description.spatialDescription.south = raster.yllCorner;
            _description.spatialDescription.cellHeight = raster.cellHeight;
            _description.spatialDescription.cellWidth = raster.cellWidth;
            // The output precision comes from _precision, not from the raster.
            _description.dataDescription.precision = _precision;
        }

        /// <summary>
        /// The order of these writes defines the header layout that readHeader expects; units and
        /// precision are stored as their string forms.
        /// </summary>
        internal void writeHeader(BinaryWriter bw)
        {
            try
            {
                bw.Write(_description.dataDescription.name);
                bw.Write(_description.dataDescription.missingData);
                bw.Write(_description.dataDescription.units.ToString());
                bw.Write(_description.spatialDescription.rows);
                bw.Write(_description.spatialDescription.columns);
                bw.Write(_description.spatialDescription.west);
                bw.Write(_description.spatialDescription.south);
                bw.Write(_description.spatialDescription.cellHeight);
                bw.Write(_description.spatialDescription.cellWidth);
                bw.Write(_description.dataDescription.precision.ToString());
            }
            catch (Exception)
            {
                if (bw != null)
                    bw.Close();
                throw;
            }
        }

        internal void writeData(BinaryWriter bw)
        {
            try
            {
                for (int i = 0; i < raster.Rows; ++i)
                {
                    for (int j = 0; j < raster.Columns; ++j)
                    {
                        switch (_description.dataDescription.precision)
                        {
                            case Precision.DOUBLE:
                                bw.Write(raster[i, j]);
                                break;
                            // INT output truncates toward zero, so 2.7 is written as 2, and SINGLE
                            // output keeps only float precision; reading such a file back does not
                            // return the original values.
                            case Precision.INT:
                                bw.Write((int)raster[i, j]);
                                break;
                            case Precision.SINGLE:
                                bw.Write((float)raster[i, j]);
                                break;
                        }
                    }
                    this.OnUpdateProgress(100d * i / raster.Rows);
                }
            }
            catch (Exception)
            {
                if (bw != null)
                    bw.Close();
                throw;
            }
        }

        /// <summary>
        /// Writes the missing-data value for every cell of the described size. The width of each
        /// value is chosen by the Precision property, not by the description's precision.
        /// </summary>
        internal void writeBlankData(BinaryWriter bw)
        {
            try
            {
                for (int i = 0; i < _description.spatialDescription.rows; ++i)
                {
                    for (int j = 0; j < _description.spatialDescription.columns; ++j)
                    {
                        switch (Precision)
                        {
                            case Core.Precision.DOUBLE:
                                bw.Write(_description.dataDescription.missingData);
                                break;
                            case Core.Precision.INT:
                                bw.Write((int)_description.dataDescription.missingData);
                                break;
                            case Core.Precision.SINGLE:
                                bw.Write((float)_description.dataDescription.missingData);
                                break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                if (bw != null)
                    bw.Close();
                throw;
            }
        }

        #endregion

        #region IDisposable Members

        public virtual void Dispose()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Setting the description also adopts its precision as the output precision.
        /// </summary>
        public RasterDescription Description
        {
            get { return _description; }
            set
            {
                _description = value;
                _precision = _description.dataDescription.precision;
            }
        }
        /// <summary>
        /// Setting the precision also writes it into the current description.
        /// </summary>
        public TIME.Core.Precision Precision
        {
            get { return _precision; }
            set
            {
                _precision = value;
                _description.dataDescription.precision = value;
            }
        }

        #endregion



        public override string description()
        {
            return "TIME Binary Raster";
        }

        public override string filter()
        {
            return ".br";
        }
    }
}
