using System;
using System.IO;
using TIME.Core;

namespace TIME.DataTypes.IO
{
    /// <summary>
    /// Base of the readers and writers of files holding one raster.
    /// </summary>
    [TIME.Core.Metadata.WorksWith(typeof(Raster))]
    public abstract class BasicRasterIO : DataFileIO
    {
        protected Raster raster;

        public Raster Raster
        {
            get { return raster; }
            set { raster = value; }
        }

        public override Data[] dataSets
        {
            get { return raster == null ? new Data[0] : new Data[] { raster }; }
        }

        public override IGeometry geometry
        {
            get { return raster; }
        }

        /// <summary>
        /// True when there is a raster to save; the file is written in this format whatever its name.
        /// </summary>
        public override bool canSave(string filename)
        {
            return raster != null;
        }

        protected override void useData(Data d)
        {
            raster = (Raster)d;
        }

        /// <summary>
        /// Reads a header line "key value" and returns the value.
        /// </summary>
        public static double readKeyedDouble(StreamReader reader)
        {
            return stringToValue(splitOnWhitespace(reader.ReadLine())[1]);
        }

        public static int readKeyedInt(StreamReader reader)
        {
            return (int)readKeyedDouble(reader);
        }
    }
}
