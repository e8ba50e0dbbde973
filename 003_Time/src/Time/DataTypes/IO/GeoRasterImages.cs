/*
 * Reads and writes DIVA-GIS rasters, which are split into a text header (.grd) and a binary data
 * file (.gri) that share one base name. load and save look at the chosen file's extension to
 * decide which file comes from the FileReader or FileWriter stream and which is opened beside it.
 * ReadHeader fills a SpatialDescription and the _noDataValue field, ReadData fills a RasterState
 * with row-major 32-bit integers, and the raster becomes the only entry of _dataSets. WriteHeader
 * and WriteData write the same layout from that entry.
 */
using System;
using System.IO;
using TIME.Core;
using TIME.Core.Metadata;

namespace TIME.DataTypes.IO
{
    [WorksWith(typeof(Raster))]
    public class GeoRasterImages : DataFileIO
    {
        /// <summary>
        /// Holds the one raster this handler loads, saves and exposes; slot 0 stays null until load
        /// or useData fills it.
        /// </summary>
        private Data[] _dataSets = new Data[1];
        /// <summary>
        /// Set by ReadHeader and then copied onto the loaded raster, so it only holds the current
        /// file's value once that file's header has been read.
        /// </summary>
        private double _noDataValue;

        public GeoRasterImages() { }

        public override string filter()
        {
            return ".gri";
        }

        public override string description()
        {
            return "DIVA-GIS: Geo Raster Images";
        }

        public override void load(FileReader reader)
        {
            // Strips only the last extension, so "maps/dem.gri" gives "maps/dem"; a name with no
            // dot makes Substring throw ArgumentOutOfRangeException.
            string basefilename = reader.FileName.Substring(0, reader.FileName.LastIndexOf('.'));
            TIME.DataTypes.RasterImplementation.SpatialDescription header;
     
            RasterState state;
            System.IO.FileStream datastream = null;

            try
            {
            // The extension test ignores case, so ".GRI" counts too; any other extension, ".grd"
            // included, takes the else branch and reads the header from the reader's own stream.
            if (reader.FileName.Substring(basefilename.Length).Equals(".gri", StringComparison.OrdinalIgnoreCase))
            {
                //given the .gri version of the file, reading the header off of the .grd
                basefilename += ".grd";
                if (!File.Exists(basefilename))
                    throw new Exception("Could not find headder and data files");
                datastream = new System.IO.FileStream(basefilename, System.IO.FileMode.Open);
                // The header has to be parsed before ReadData, which sizes the grid from its row
                // and column counts.
                header = ReadHeader(datastream);

                //and data off of the .gri
                state = ReadData(reader.fileStream(), header);
            }
            else
            {
                basefilename += ".gri";
                if (!File.Exists(basefilename))
                    throw new Exception("Could not find headder and data files");
                datastream = new System.IO.FileStream(basefilename, System.IO.FileMode.Open);
                // Here the reader's stream is the header, and the .gri opened alongside it
                // supplies the data.
                header = ReadHeader(reader.fileStream());

                state = ReadData(datastream, header);
            }
            }
            finally
            {
                // Only the companion stream is closed here; the reader's own stream is closed
                // afterwards by reader.Close.
                if (datastream != null)
                    datastream.Close();
            }
            reader.Close();

            // Corner and cell sizes come from the header's MinX, MinY and Resolution keys; MaxX
            // and MaxY are never read.
            Raster raster = new Raster(state, header.rows, header.columns);
            raster.xllCorner = header.west;
            raster.yllCorner = header.south;
            raster.cellWidth = header.cellWidth;
            raster.cellHeight = header.cellHeight;
            raster.NullValue = _noDataValue;
            _dataSets[0] = raster;
        }

        public override void save(FileWriter writer)
        {
            // Uses the same base-name split as load: a .gri target gets its header written to a
            // new .grd, and any other target takes the header itself while the data goes to a new
            // .gri. FileMode.Create replaces any existing companion file.
            string basefilename = writer.FileName.Substring(0, writer.FileName.LastIndexOf('.'));
            // Throws InvalidCastException if useData stored something other than a Raster; if
            // nothing was stored, WriteHeader fails on the null raster.
            Raster raster = (Raster)_dataSets[0];
            System.IO.FileStream datastream = null;
            try
            {
            if (writer.FileName.Substring(basefilename.Length).Equals(".gri", StringComparison.OrdinalIgnoreCase))
            {
                //given the .gri version of the file, write the header to the corresponding .grd
                datastream = new System.IO.FileStream(basefilename + ".grd", FileMode.Create);
                WriteHeader(datastream, raster);

                //and the data to the .gri
                WriteData(writer.fileStream(), raster);
            }
            else
            {
                //or given the .grd version, write the header to it and the data to the .gri
                datastream = new System.IO.FileStream(basefilename + ".gri", System.IO.FileMode.Create);
                WriteHeader(writer.fileStream(), raster);
                WriteData(datastream, raster);
            }
            }
            finally
            {
                // Closing the companion FileStream pushes its buffered bytes to disk, since
                // WriteHeader only flushes its StreamWriter and WriteData never flushes.
                if (datastream != null)
                    datastream.Close();
            }
            writer.Close();
        }

        /// <summary>
        /// Always the same one-element array instance.
        /// </summary>
        public override TIME.Core.Data[] dataSets
        {
            get { return _dataSets; }
        }

        public override TIME.Core.IGeometry geometry
        {
            // Casts slot 0, so it returns null before any data is set and throws if the stored
            // data is not an IGeometry.
            get { return (TIME.Core.IGeometry)_dataSets[0]; }
        }

        protected override void useData(TIME.Core.Data d)
        {
            // Replaces whatever was loaded; save later casts this value to Raster.
            _dataSets[0] = d;
        }

        public override bool canSave(string filename)
        {
            // Accepts any name, because the extension only decides which of the two files gets the
            // header.
            return true;
        }

        /// <summary>
        /// Scans every line for the seven keys regardless of section, so a key repeated later
        /// overwrites the earlier value. Keys are case-sensitive and must start the line. Values go
        /// through int.Parse or double.Parse with the current culture, the same culture ToString
        /// uses in WriteHeader. A missing key raises an Exception with no message, and a malformed
        /// value raises FormatException.
        /// </summary>
        private TIME.DataTypes.RasterImplementation.SpatialDescription ReadHeader(System.IO.Stream stream)
        {
            TIME.DataTypes.RasterImplementation.SpatialDescription header = new TIME.DataTypes.RasterImplementation.SpatialDescription();
            System.IO.StreamReader streamReader = new System.IO.StreamReader(stream);
            string line;
            bool hasColumns = false;
            bool hasRows = false;
            bool hasMinX = false;
            bool hasMinY = false;
            bool hasResolutionX = false;
            bool hasResolutionY = false;
            bool hasNoData = false;

            while ((line = streamReader.ReadLine()) != null)
            {
                if (line.StartsWith("Columns="))
                {
                    header.columns = int.Parse(line.Substring("Columns=".Length, line.Length - "Columns=".Length));
                    hasColumns = true;
                }
                if (line.StartsWith("Rows="))
                {
                    header.rows = int.Parse(line.Substring("Rows=".Length, line.Length - "Rows=".Length));
                    hasRows = true;
                }
                if (line.StartsWith("MinX="))
                {
                    header.west = double.Parse(line.Substring("MinX=".Length, line.Length - "MinX=".Length));
                    hasMinX = true;
                }
                if (line.StartsWith("MinY="))
                {
                    header.south = double.Parse(line.Substring("MinY=".Length, line.Length - "MinY=".Length));
                    hasMinY = true;
                }
                if (line.StartsWith("ResolutionX="))
                {
                    header.cellWidth = double.Parse(line.Substring("ResolutionX=".Length, line.Length - "ResolutionX=".Length));
                    hasResolutionX = true;
                }
                if (line.StartsWith("ResolutionY="))
                {
                    header.cellHeight = double.Parse(line.Substring("ResolutionY=".Length, line.Length - "ResolutionY=".Length));
                    hasResolutionY = true;
                }
                if (line.StartsWith("NoDataValue="))
                {
                    _noDataValue = double.Parse(line.Substring("NoDataValue=".Length, line.Length - "NoDataValue=".Length));
                    hasNoData = true;
                }
            }
            if(!(hasColumns && hasRows && hasMinX && hasMinY && hasResolutionX && hasResolutionY && hasNoData))
                throw new Exception();
            return header;
        }

        private RasterState ReadData(System.IO.Stream sourceStream, TIME.DataTypes.RasterImplementation.SpatialDescription header)
        {
            // The size flag compares rows*columns with Raster.RASTER_THRESHOLD; resize then makes
            // the state cover the header's full grid before indexing.
            RasterState state = Raster.getState(null,header.rows*header.columns >= Raster.RASTER_THRESHOLD);
            state.resize(header.rows, header.columns);
            // Reads little-endian 4-byte integers from the stream's current position, so the data
            // file must hold at least rows*columns*4 bytes (48 for 3 rows by 4 columns), or an
            // EndOfStreamException is thrown.
            System.IO.BinaryReader reader = new System.IO.BinaryReader(sourceStream);
            // Row-major order, with all columns of row 0 first, which is the same order WriteData
            // produces.
            for (int i = 0; i < header.rows; i++)
            {
                for (int j = 0; j < header.columns; j++)
                {
                    state[i, j] = reader.ReadInt32();
                }
            }
            return state;
        }

        private void WriteData(System.IO.Stream stream, Raster raster)
        {
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
            for (int y = 0; y < raster.Rows; y++)
            {
                for (int x = 0; x < raster.Columns; x++)
                {
                    // The int cast truncates toward zero, so 2.7 is stored as 2 and -2.7 as -2;
                    // only whole values survive a save and reload unchanged.
                    writer.Write((int)raster[y, x]);
                }
            }
        }

        /// <summary>
        /// Writes the header as INI-style sections. ReadHeader reads back only Columns, Rows, MinX,
        /// MinY, ResolutionX, ResolutionY and NoDataValue; the remaining lines, including both
        /// legend sections, are the same fixed text for every raster.
        /// </summary>
        private void WriteHeader(System.IO.Stream stream, Raster raster)
        {
            System.IO.StreamWriter writer = new System.IO.StreamWriter(stream);
            writer.WriteLine("[General]");
            writer.WriteLine("Creator=TIME");
            // Stamps the current local date as yyyyMMdd, so saving the same raster on different
            // days gives different headers.
            writer.WriteLine("Created=" + DateTime.Now.ToString("yyyyMMdd"));
            writer.WriteLine("Title=" + raster.name);

            writer.WriteLine();

            writer.WriteLine("[GeoReference]");
            writer.WriteLine("Projection=unknown");
            writer.WriteLine("Datum=");
            writer.WriteLine("Mapunits=");
            writer.WriteLine("Columns=" + raster.Columns.ToString());
            writer.WriteLine("Rows=" + raster.Rows.ToString());
            writer.WriteLine("MinX=" + raster.west.ToString());
            writer.WriteLine("MaxX=" + raster.east.ToString());
            writer.WriteLine("MinY=" + raster.south.ToString());
            writer.WriteLine("MaxY=" + raster.north.ToString());
            writer.WriteLine("ResolutionX=" + raster.cellWidth.ToString());
            writer.WriteLine("ResolutionY=" + raster.cellHeight.ToString());
            writer.WriteLine("");

            writer.WriteLine("[Data]");
            writer.WriteLine("DataType=INT4BYTES");
            writer.WriteLine("MinValue=" + raster.Min.ToString());
            writer.WriteLine("MaxValue=" + raster.Max.ToString());
            writer.WriteLine("NoDataValue=" + raster.NullValue.ToString());
            writer.WriteLine("Transparent=0");
            writer.WriteLine("Units=");
            writer.WriteLine("");

            writer.WriteLine("[Application]");
            writer.WriteLine("Opt0=");
            writer.WriteLine("");

            writer.WriteLine("[ContLegend]");
            writer.WriteLine("Count=2");
            writer.WriteLine("Color1=16711680");
            writer.WriteLine("Value1=1");
            writer.WriteLine("Label1=");
            writer.WriteLine("Color2=255");
            writer.WriteLine("Value2=166");
            writer.WriteLine("Label2=");
            writer.WriteLine("");

            writer.WriteLine("[Legend]");
            writer.WriteLine("Count=5");
            writer.WriteLine("Color1=32768");
            writer.WriteLine("Min1=1");
            writer.WriteLine("Max1=34");
            writer.WriteLine("Label1=1 - 34");
            writer.WriteLine("Color2=65280");
            writer.WriteLine("Min2=34");
            writer.WriteLine("Max2=67");
            writer.WriteLine("Label2=34 - 67");
            writer.WriteLine("Color3=65535");
            writer.WriteLine("Min3=67");
            writer.WriteLine("Max3=100");
            writer.WriteLine("Label3=67 - 100");
            writer.WriteLine("Color4=38655");
            writer.WriteLine("Min4=100");
            writer.WriteLine("Max4=133");
            writer.WriteLine("Label4=100 - 133");
            writer.WriteLine("Color5=255");
            writer.WriteLine("Min5=133");
            writer.WriteLine("Max5=166");
            writer.WriteLine("Label5=133 - 166");
            writer.WriteLine("Transparent=0");
            writer.WriteLine("NoDataColor=0");
            writer.WriteLine("NoDataLabel=No Data");
            writer.WriteLine("isContinuous=0");
            writer.WriteLine("SpacedByColor=0");

            // Flushes but does not close the StreamWriter, which leaves the underlying stream open
            // for the caller to close.
            writer.Flush();
        }
    }
}
