/*
 * Reads an ArcInfo ASCII grid header into a new raster and writes one back; BasicAsciiRasterIO
 * reads and writes the cell values around these two methods. A header that gives the centre of the
 * lower-left cell is turned into corner coordinates on reading, and on writing the corner keys are
 * used.
 */
using System.IO;

namespace TIME.DataTypes.IO
{
    /// <summary>
    /// ArcInfo ASCII grids: "key value" header lines (ncols, nrows, xllcorner or xllcenter,
    /// yllcorner or yllcenter, cellsize, and optionally NODATA_value), then the cell values.
    /// </summary>
    public class ArcAsciiRasterIO : BasicAsciiRasterIO
    {
        public override string filter()
        {
            return ".asc";
        }

        public override string description()
        {
            return "Arc Info Ascii Grids";
        }

        protected override void readHeader(StreamReader sr)
        {
            int rows = 0, columns = 0;
            // These are the values used for any key the header leaves out: origin 0,0, cell size
            // 1, and Raster.DEFAULT_NULL_VALUE as the null.
            double x = 0, y = 0, cellSize = 1, nodata = Raster.DEFAULT_NULL_VALUE;
            bool centred = false;
            // The header ends where a line starts with something other than a letter.
            while (char.IsLetter((char)sr.Peek()))
            {
                string[] words = splitOnWhitespace(sr.ReadLine());
                double value = stringToValue(words[1]);
                // Keys match in any case, so NODATA_value and nodata_value are both read, and any
                // key not listed here throws.
                switch (words[0].ToLowerInvariant())
                {
                    case "ncols": columns = (int)value; break;
                    case "nrows": rows = (int)value; break;
                    case "xllcorner": x = value; break;
                    case "yllcorner": y = value; break;
                    case "xllcenter": x = value; centred = true; break;
                    case "yllcenter": y = value; centred = true; break;
                    case "cellsize": cellSize = value; break;
                    case "nodata_value": nodata = value; break;
                    default: throw new DataFileIOException(this, "Unknown header line: " + truncateLine(words[0]));
                }
            }
            raster = new Raster(rows, columns, false);
            raster.cellSize = cellSize;
            // A centre coordinate is the middle of the lower-left cell, so half a cell is taken
            // off: xllcenter 100.5 with cellsize 1 gives xllCorner 100.
            raster.xllCorner = centred ? x - cellSize / 2d : x;
            raster.yllCorner = centred ? y - cellSize / 2d : y;
            raster.NullValue = nodata;
        }

        /// <summary>
        /// Writes the six keys readHeader accepts, always with the corner form, so a grid read with
        /// centre keys is saved with corner keys.
        /// </summary>
        protected override void writeHeader(StreamWriter sw)
        {
            writeKeyedInt(sw, "ncols", raster.Columns);
            writeKeyedInt(sw, "nrows", raster.Rows);
            writeKeyedDouble(sw, "xllcorner", raster.xllCorner);
            writeKeyedDouble(sw, "yllcorner", raster.yllCorner);
            writeKeyedDouble(sw, "cellsize", raster.cellSize);
            writeKeyedDouble(sw, "NODATA_value", raster.NullValue);
        }
    }
}
