/*
 * Loads an ESRI binary float grid in two steps. First readHeader parses the .hdr file beside the
 * .flt and makes a raster of that size. Then the cell values are read as 4 byte floats, either
 * straight away or, when the static LOAD_ON_DEMAND is set, later through a PausedRasterState that
 * holds this reader and the file name. The header values are kept in private fields, so
 * describeRaster can apply them to whichever raster load ends up making. Saving writes the .hdr
 * first, then the floats row by row.
 */
using System;
using System.Globalization;
using System.IO;
using TIME.Core;
using TIME.DataTypes.RasterImplementation;

namespace TIME.DataTypes.IO
{
    /// <summary>
    /// Reads and writes ESRI binary float grids: the cell values as 4 byte floats, row by row from
    /// the north, in the .flt file, and the extent in a text header (.hdr) beside it. With
    /// LOAD_ON_DEMAND the values are read only when the raster is first used.
    /// </summary>
    public class ESRIBinaryRasterIO : BasicRasterIO
    {
        /// <summary>
        /// This field is static, so setting it changes every instance that loads after that.
        /// </summary>
        public static bool LOAD_ON_DEMAND = false;

        /// <summary>
        /// True when the file stores the least significant byte first. It starts as this machine's
        /// order and a byteorder header line overwrites it.
        /// </summary>
        internal bool _lsbfirst = BitConverter.IsLittleEndian;

        private int rows;
        private int columns;
        private double xllCorner;
        private double yllCorner;
        /// <summary>
        /// These defaults stay in place when the header omits cellsize or NODATA_value.
        /// </summary>
        private double cellSize = 1;
        private double nullValue = Data.DEFAULT_NULL_VALUE;

        public override string description()
        {
            return "ESRI Binary Raster";
        }

        public override string filter()
        {
            return ".flt";
        }

        private static string headerFile(string filename)
        {
            return Path.ChangeExtension(filename, ".hdr");
        }

        public override void load(FileReader reader)
        {
            // The header name comes from swapping the extension, so "dem.flt" gives "dem.hdr".
            using (StreamReader header = new StreamReader(headerFile(reader.FileName)))
            {
                readHeader(header);
            }
            if (LOAD_ON_DEMAND)
            {
                raster = new Raster(new PausedRasterState(null, this, reader.FileName), rows, columns);
                raster.Rows = rows;
                raster.Columns = columns;
                // The raster made here replaces the one readHeader made, so the extent and null
                // value are applied to it again.
                describeRaster();
            }
            else
            {
                readData(reader, reader.FileName);
            }
            raster.name = shortName(reader.FileName);
        }

        private void describeRaster()
        {
            raster.NullValue = nullValue;
            raster.xllCorner = xllCorner;
            raster.yllCorner = yllCorner;
            raster.cellSize = cellSize;
        }

        /// <summary>
        /// Reads the "key value" lines of the header, in any order.
        /// </summary>
        public void readHeader(StreamReader reader)
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                string[] words = splitOnWhitespace(line);
                // Lines with fewer than two words are skipped and unknown keys are ignored,
                // whereas ArcAsciiRasterIO throws on an unknown key.
                if (words.Length < 2)
                    continue;
                string value = words[1];
                switch (words[0].ToLowerInvariant())
                {
                    case "ncols": columns = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "nrows": rows = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "xllcorner": xllCorner = double.Parse(value, CultureInfo.InvariantCulture); break;
                    case "yllcorner": yllCorner = double.Parse(value, CultureInfo.InvariantCulture); break;
                    case "cellsize": cellSize = double.Parse(value, CultureInfo.InvariantCulture); break;
                    case "nodata_value": nullValue = double.Parse(value, CultureInfo.InvariantCulture); break;
                    // Any value other than MSBFIRST, in any case, means least significant byte
                    // first.
                    case "byteorder": _lsbfirst = value.ToUpperInvariant() != "MSBFIRST"; break;
                }
            }
            // The raster is made only after every line has been read, so the keys can come in any
            // order.
            raster = new Raster(rows, columns, false);
            describeRaster();
        }

        /// <summary>
        /// Reads the cell values of the file into the raster.
        /// </summary>
        public void readData(FileReader reader, string filename)
        {
            FileStream stream = reader.fileStream();
            try
            {
                readBinaryData(new BinaryReader(stream), raster, filename);
            }
            finally
            {
                // The stream is closed even when reading throws.
                stream.Close();
            }
        }

        public void readBinaryData(BinaryReader reader, Raster target, string filename)
        {
            int rowCount = target.Rows, columnCount = target.Columns;
            for (int r = 0; r < rowCount; r++)
            {
                // Each row is read in one block of 4 bytes per cell, so 1000 columns take 4000
                // bytes. A shorter block means the file ended early.
                byte[] bytes = reader.ReadBytes(columnCount * 4);
                if (bytes.Length < columnCount * 4)
                    throw new EndOfStreamException(filename + " holds fewer cells than its header says");
                for (int c = 0; c < columnCount; c++)
                {
                    // When the file's byte order differs from this machine's, each 4 byte value is
                    // reversed in place before it is converted.
                    if (_lsbfirst != BitConverter.IsLittleEndian)
                        Array.Reverse(bytes, c * 4, 4);
                    float value = BitConverter.ToSingle(bytes, c * 4);
                    // The header's null value is compared as a float because the cells are floats,
                    // and matching cells take the target raster's own NullValue.
                    target[r, c] = value == (float)nullValue ? target.NullValue : value;
                }
            }
        }

        /// <summary>
        /// Reads the cell values, stored in the given byte order, into a raster of the header's size.
        /// </summary>
        public void readBinaryData(BinaryReader reader, bool lsbfirst, string filename)
        {
            // The given byte order replaces whatever the header said, before the values are read
            // into the raster made by readHeader.
            _lsbfirst = lsbfirst;
            readBinaryData(reader, raster, filename);
        }

        public override void save(FileWriter writer)
        {
            // The header is written and closed before the data file's stream is opened.
            using (StreamWriter header = new StreamWriter(headerFile(writer.FileName)))
            {
                writeHeader(header);
            }
            FileStream stream = writer.fileStream();
            try
            {
                writeBinaryData(new BinaryWriter(stream), writer.FileName);
            }
            finally
            {
                stream.Close();
            }
        }

        public void writeHeader(StreamWriter header)
        {
            header.WriteLine("ncols " + raster.Columns.ToString(CultureInfo.InvariantCulture));
            header.WriteLine("nrows " + raster.Rows.ToString(CultureInfo.InvariantCulture));
            // The "R" round-trip format with InvariantCulture writes a double that parses back to
            // the same value, with a dot as the decimal point.
            header.WriteLine("xllcorner " + raster.xllCorner.ToString("R", CultureInfo.InvariantCulture));
            header.WriteLine("yllcorner " + raster.yllCorner.ToString("R", CultureInfo.InvariantCulture));
            header.WriteLine("cellsize " + raster.cellSize.ToString("R", CultureInfo.InvariantCulture));
            header.WriteLine("NODATA_value " + raster.NullValue.ToString("R", CultureInfo.InvariantCulture));
            header.WriteLine("byteorder " + (BitConverter.IsLittleEndian ? "LSBFIRST" : "MSBFIRST"));
        }

        /// <summary>
        /// Writes the cell values as 4 byte floats, row by row.
        /// </summary>
        public void writeBinaryData(BinaryWriter data, string filename)
        {
            for (int r = 0; r < raster.Rows; r++)
                for (int c = 0; c < raster.Columns; c++)
                    data.Write((float)raster[r, c]);
            data.Flush();
        }
    }
}
