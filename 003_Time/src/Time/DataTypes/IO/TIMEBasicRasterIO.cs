/*
 * Reads and writes rasters as one gzip-compressed binary stream. The stream holds a header
 * (columns, rows, lower-left corner, cell sizes, null value, a projection string, a precision
 * string and a continuous flag) and then every cell, row by row. Continuous cells are stored as
 * doubles or floats according to the precision; categorical cells are stored as their category
 * strings, and load rebuilds the category table from them. The field order in save must match the
 * read order in load exactly, since nothing in the stream marks where fields begin. Both methods
 * report progress per row through OnUpdateIO and close the reader or writer and the file stream in
 * finally blocks.
 */
using System;
using System.IO;
using Ionic.Zlib;
using TIME.DataTypes;
using TIME.Core;


namespace TIME.DataTypes.IO
{
    /// <summary>
    /// Implementation of the TIMEBasicRaster data type.
    /// Also common "header" for the savig / loading of BasicRaster as TIMEBasicRaster
    /// </summary>
    [Header(new string[] { "Cols", "Rows", "XLLCorner", "YLLCorner", "CellWidth", "CellHeight", "NoDataValue", "Projection", "Precision", "Categories" }, Description = "Ordered list of fields. Precision can be one of: float, double (with maybe more in the future")]
    public class TIMEBasicRasterIO : BasicRasterIO
    {
        // Load overwrites these from the file header, while save takes precision and the
        // continuous setting from the raster itself.
        protected bool _continuousData = true;
        protected string _precision = "double";
        protected string _projection = "0";

        /// <summary>
        /// let the framework know what filter we want to use for the file open box
        /// </summary>
        /// <returns>a string of "comma delimited file types - separated by | character - all one string</returns>
        public override string filter()
        {
            return ".tbr";
        }

        /// <summary>
        /// description of TIMEBasicRasterIO
        /// </summary>
        public override string description()
        {
            return "TIME Basic Raster Files";
        }

        /// <summary>
        /// the data type specific load of a TIMEBasicRasterIO file
        /// </summary>
        /// <param name="reader">the reader class, which holds the file name and path and provides the file stream to read from</param>
        public override void load(FileReader reader)
        {
            string fileName = reader.FileName;
            FileStream fileStream = null;
            BinaryReader br = null;

            try
            {
                fileStream = reader.fileStream();
                // The header is compressed together with the cells, so the whole file must pass
                // through the decompressor before anything can be read.
                GZipStream gz = new GZipStream(fileStream, CompressionMode.Decompress);
                br = new BinaryReader(gz);
                int cols = br.ReadInt32();
                int rows = br.ReadInt32();
                // The product is taken as a long so it cannot overflow: 50000 columns by 50000
                // rows gives 2,500,000,000, which exceeds int.MaxValue and is rejected.
                if (cols < 0 || rows < 0 || (long)cols * rows > int.MaxValue)
                    throw new InvalidDataException("Invalid raster dimensions in " + fileName);
                // The file stores columns first, but the Raster constructor takes rows first.
                raster = new Raster(rows, cols);
                raster.xllCorner=br.ReadDouble();
                raster.yllCorner=br.ReadDouble();
                raster.cellWidth=br.ReadDouble();
                raster.cellHeight=br.ReadDouble();
                raster.NullValue=br.ReadDouble();
                // The projection string is read only to move past it; save always writes "0" here.
                br.ReadString();
                _precision = br.ReadString();
                string isContinuousData = br.ReadString();
                // "gzip" also counts as continuous. Any other value goes to Convert.ToBoolean,
                // which accepts "True" or "False" in any case and throws FormatException for other
                // text.
                _continuousData = isContinuousData == "gzip" || Convert.ToBoolean(isContinuousData);

                if (_continuousData)
                {
                   switch (_precision)
                   {
                       case "double":
                            for (int r = 0; r < rows; r++)
                            {
                                for (int c = 0; c < cols; c++)
                                {
                                    raster[r, c] = br.ReadDouble();
                                }
                                // Progress uses the index of the row just finished, so with 100
                                // rows the last report is 99 percent; the "Loaded" message comes
                                // from the finally block.
                                OnUpdateIO(100.0 * ((double)r / raster.Rows), "Loading", fileName);
                            }
                            break;
                       case "single":
                            for (int r = 0; r < rows; r++)
                            {
                                for (int c = 0; c < cols; c++)
                                {
                                    raster[r, c] = br.ReadSingle();
                                }
                                OnUpdateIO(100.0 * ((double)r / raster.Rows), "Loading", fileName);
                            }
                            break;
                        default:
                            throw new ArgumentException("Not a supported precision type", _precision);
                    }
                }
                else // Not continuous data
                {
                    for (int r = 0; r < rows; r++)
                    {
                        for (int c = 0; c < cols; c++)
                        {
                            // Each categorical cell is a length-prefixed string, as
                            // BinaryWriter.Write(string) produces it in save.
                            String val = br.ReadString();

                            // Check value of data is equal to lookup table
                            if (val == raster.NullValue.ToString())
                                raster[r, c] = raster.NullValue;
                            else if (raster.Categories.ContainsValue(val))
                            {
                                // A string already in the table reuses its existing key, so
                                // repeated labels map to one cell value.
                                var rasCatValue = raster.Categories.GetKey(val);
                                raster[r, c] = rasCatValue;
                                raster.Categories[rasCatValue] = val;
                            }
                            else
                            {
                                // A new label gets the current category count as its key. For the
                                // cells "a", "b", "a" the keys are 0, 1, 0, and the table ends as
                                // {0:"a", 1:"b"}.
                                var newRasCat = raster.CategoryCount > 0 ? raster.CategoryCount : 0d;
                                raster[r, c] = newRasCat;
                                raster.Categories[newRasCat] = val;
                            }
                        }
                        OnUpdateIO(100.0 * ((double)r / raster.Rows), "Loading", fileName);
                    }
                }
                br.Close();
                fileStream.Close();
            }
            finally
            {
                if (br != null)
                {
                    br.Close();
                    // "Loaded" is reported whenever the reader was created, including when the
                    // load failed partway through.
                    OnUpdateIO(0, "Loaded", fileName);
                }
                if (fileStream != null)
                    fileStream.Close();
            }
        }

        protected virtual Raster newRaster(int rows, int columns)
        {
            return new Raster(rows, columns);
        }

        /// <summary>
        /// the data type specific save of a TIMEBasicRaster file.  The FileWriter class member variable is outStream
        /// </summary>
        /// <param name="writer">the writer class includes: the file name and path and a fileStream() method to get the fileStream needed to write the file</param>
        public override void save(FileWriter writer)
        {
            // The fields below must be written in the same order and with the same types that load
            // reads them.
            string fileName = writer.FileName;
            FileStream fileStream = null;
            BinaryWriter br = null;
            try
            {
                fileStream = writer.fileStream();
                GZipStream gz = new GZipStream(fileStream, CompressionMode.Compress);
                br = new BinaryWriter(gz);
                // Columns go before rows, matching the read order in load.
                br.Write(raster.Columns);
                br.Write(raster.Rows);
                br.Write(raster.xllCorner);
                br.Write(raster.yllCorner);
                br.Write(raster.cellWidth);
                br.Write(raster.cellHeight);
                br.Write(raster.NullValue);
                // This projection placeholder is what load reads and discards.
                br.Write("0");  
                // Only SINGLE and DOUBLE are supported. Any other precision throws after the
                // numeric header has already been written.
                if (raster.Precision == Precision.SINGLE)
                    br.Write("single");
                else if (raster.Precision == Precision.DOUBLE)
                    br.Write("double");
                else
                    throw new NotImplementedException(
                        "Rasters can only be either Single or Double Precision.");

                // bool.ToString gives "True" or "False", which load parses back with
                // Convert.ToBoolean.
                br.Write(raster.continuousData.ToString());

                if (raster.continuousData)
                {
                    if (raster.Precision == Precision.SINGLE)
                    {
                        for (int r = 0; r < raster.Rows; r++)
                        {
                            for (int c = 0; c < raster.Columns; c++)
                            {
                                // Each value is narrowed to a 4-byte float to match ReadSingle in
                                // load.
                                br.Write((float)raster[r, c]);
                            }
                            OnUpdateIO(100.0 * ((double)r / raster.Rows), "Saving", fileName);
                        }
                    }
                    else if (raster.Precision == Precision.DOUBLE)
                    {
                        for (int r = 0; r < raster.Rows; r++)
                        {
                            for (int c = 0; c < raster.Columns; c++)
                            {
                                br.Write(raster[r, c]);
                            }
                            OnUpdateIO(100.0 * ((double)r / raster.Rows), "Saving", fileName);
                        }
                    }
                    else
                        throw new NotImplementedException(
                            "Rasters can only be either Single or Double Precision.");
                }
                else //saving categorical
                {
                    for (int r = 0; r < raster.Rows; r++)
                    {
                        for (int c = 0; c < raster.Columns; c++)
                        {
                            // Null cells are written as the null value's text, which load
                            // recognises by comparing against NullValue.ToString().
                            if (raster[r, c] == raster.NullValue) {
                                br.Write(raster.NullValue.ToString());
                            }
                            else
                            {
                                double key = raster[r, c];
                                // The cell value is used as the category key. The stored category
                                // must be a string for this cast to succeed.
                                br.Write((String) raster.Categories[key]);
                            }
                        }
                        OnUpdateIO(100.0 * ((double)r / raster.Rows), "Saving", fileName);
                    }
                }
            }
            finally
            {
                // Closing the writer closes the gzip stream, which flushes the remaining
                // compressed data before the file stream itself is closed.
                if (br != null)
                    br.Close();
                if (fileStream != null)
                    fileStream.Close();
            }
        }
    }
}
