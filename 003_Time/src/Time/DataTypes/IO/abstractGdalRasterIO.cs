using System;
using OSGeo.GDAL;
using TIME.DataTypes.RasterImplementation;

namespace TIME.DataTypes.IO
{
    /// <summary>
    /// Base of the raster readers and writers that go through GDAL.
    /// </summary>
    public abstract class abstractGdalRasterIO : BasicRasterIO
    {
        /// <summary>
        /// The GDAL driver name and file extension of a format, and room for three creation options.
        /// </summary>
        public static void ChooseGdalType(GdalFormat format, out string driver, out string extension, out string[] creationOptions)
        {
            creationOptions = new string[3];
            switch (format)
            {
                case GdalFormat.GeoTiff: driver = "GTiff"; extension = ".tif"; break;
                case GdalFormat.Gif: driver = "GIF"; extension = ".gif"; break;
                case GdalFormat.Imagine: driver = "HFA"; extension = ".img"; break;
                case GdalFormat.ArcGIS_GRID: driver = "AIG"; extension = ""; break;
                case GdalFormat.Idrisi: driver = "RST"; extension = ".rst"; break;
                case GdalFormat.ENVI: driver = "ENVI"; extension = ".bil"; break;
                default: throw new ArgumentException("Not a GDAL format: " + format);
            }
        }

        /// <summary>
        /// A raster on the first band of a GDAL file. Large rasters (with the GdalRaster large raster
        /// support) work on the file itself; others get a copy of its values.
        /// </summary>
        public static Raster OpenGdalTimeRaster(string filename, Access access)
        {
            int rows, columns;
            double cellHeight, cellWidth, nullValue, xllCorner, yllCorner;
            Core.Precision precision;
            if (!GdalInterface.RasterAttributesFromGdalFile(filename, out rows, out columns, out cellHeight, out cellWidth,
                out nullValue, out xllCorner, out yllCorner, out precision))
                return null;
            Raster raster = new Raster(filename, access == Access.GA_ReadOnly, columns, rows);
            raster.NullValue = nullValue;
            raster.xllCorner = xllCorner;
            raster.yllCorner = yllCorner;
            raster.cellWidth = cellWidth;
            raster.cellHeight = cellHeight;
            if (!(raster.State is GdalRasterState))
            {
                Band band = raster.GdalDataSet.GetRasterBand(1);
                double[] line = new double[columns];
                for (int r = 0; r < rows; r++)
                {
                    band.ReadRaster(0, r, columns, 1, line, columns, 1, 0, 0);
                    for (int c = 0; c < columns; c++)
                        raster[r, c] = line[c];
                }
            }
            raster.name = DataFileIO.shortName(filename);
            return raster;
        }
    }
}
