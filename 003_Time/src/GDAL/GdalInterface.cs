using System;
using System.IO;
using Microsoft.Win32;
using System.Diagnostics;
using TIME.DataTypes;
using TIME.DataTypes.IO;
using TIME.Core;
using TIME.Utility;
using OSGeo.GDAL;
using OSGeo.OGR;


namespace GDAL
{
    public class GdalInterface
    {
        static bool isSet = false;

        public enum GdalFormat
        {
            GeoTiff,
            Gif,
            Imagine,
            ArcGIS_GRID,
            Idrisi,
            ENVI
        }

        internal static Precision TypeToPrecision(Type t)
        {
            if (t == typeof(double))
                return Precision.DOUBLE;
            else if (t == typeof(float))
                return Precision.SINGLE;
            else if (t == typeof(long))
                return Precision.LONG;
            else if (t == typeof(int))
                return Precision.INT;
            else if (t == typeof(byte))
                return Precision.BYTE;
            else if (t == typeof(short))
                return Precision.SHORT;
            else if (t == typeof(ushort))
                return Precision.USHORT;
            else
                return Precision.UNKNOWN;
        }

        public static void Register()
        {
            SetGdalEnvironment();
            OSGeo.GDAL.Gdal.AllRegister();
            OSGeo.OGR.Ogr.RegisterAll();
        }

        public static void SetGdalEnvironment()
        {
            string fwtools_dir;

            fwtools_dir = Environment.GetEnvironmentVariable("FWTOOLS_OVERRIDE");
            if (fwtools_dir == null)
                fwtools_dir = Environment.GetEnvironmentVariable("FWTOOLS_DIR");
            if (fwtools_dir == null)
            {
                using (RegistryKey rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\FWtools"))
                {
                    if (rk != null)
                        fwtools_dir = (String)rk.GetValue("Install_Dir");
                }
            }
            SetGdalEnvironment(fwtools_dir);
        }

        public static void SetGdalEnvironment(string fwtools_dir)
        {
            Environment.SetEnvironmentVariable("FWTOOLS_DIR", fwtools_dir);

            String bin_path = fwtools_dir + "\\bin;";
            String data_path = fwtools_dir + "\\data;";
            String plugin_path = "";
            plugin_path += bin_path;
            plugin_path += data_path;

            String path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", plugin_path + path);


            Environment.SetEnvironmentVariable("PYTHONPATH", fwtools_dir + "\\pymod");
            Environment.SetEnvironmentVariable("PROJ_LIB", fwtools_dir + "\\proj_lib");
            Environment.SetEnvironmentVariable("GEOTIFF_CSV", fwtools_dir + "\\data");
            Environment.SetEnvironmentVariable("GDAL_DATA", fwtools_dir + "\\data");
            Environment.SetEnvironmentVariable("GDAL_DRIVER_PATH", fwtools_dir + "\\gdal_plugins");

            isSet = true;
        }

        /// <summary>
        /// Gets some basic raster attributes from a raster.
        /// </summary>
        /// <param name="filename">Filename of a raster</param>
        /// <param name="rows">returns the number of rows in the raster</param>
        /// <param name="columns">returns the number of columns in the raster</param>
        /// <param name="cellHeight">returns the height of the raster cells</param>
        /// <param name="cellWidth">returns the width of the raster cells</param>
        /// <param name="nullValue">returns the NODATA value for the raster</param>
        /// <returns></returns>
        public static bool rasterAttributesFromGDALFile(string filename, out int rows, out int columns, out double cellHeight, out double cellWidth, out double nullValue,
                                                         out double xllCorner, out double yllCorner, out Precision precision)
        {
            rows = -1;
            columns = -1;
            cellHeight = double.NaN;
            cellWidth = double.NaN;
            nullValue = double.NaN;
            xllCorner = double.NaN;
            yllCorner = double.NaN;
            precision = Precision.UNKNOWN;

            // Open the dataset
            Dataset InDS = null;
            try
            {
                InDS = Gdal.Open(filename, Access.GA_ReadOnly);
            }
            catch { return false; }

            if (InDS == null)
                return false;

            // Use that function
            if (!rasterAttributesFromGdalDataset(InDS, 1, out rows, out columns, out cellHeight, out cellWidth, out nullValue, out xllCorner, out yllCorner, out precision))
            {
                InDS.Dispose();
                return false;
            }

            // Close the dataset
            InDS.Dispose();
            return true;
        }

        public static bool rasterAttributesFromGdalDataset(Dataset InDS, int reqBand,
                                                                out int rows, out int columns, out double cellHeight, out double cellWidth, out double nullValue,
                                                                out double xllCorner, out double yllCorner, out Precision precision)
        {
            rows = -1;
            columns = -1;
            cellHeight = double.NaN;
            cellWidth = double.NaN;
            nullValue = double.NaN;
            xllCorner = double.NaN;
            yllCorner = double.NaN;
            precision = Precision.UNKNOWN;

            double[] transform = new double[6];
            Band band;
            try
            {
                if (InDS == null || reqBand < 0)
                    return false;

                // Get the band
                band = InDS.GetRasterBand(reqBand);

                // If it's bad, exit
                if (band == null)
                    return false;

                // Get the transform
                InDS.GetGeoTransform(transform);

                // Read out the nodata value - if not there, it will be invalid
                int hasVal;
                band.GetNoDataValue(out nullValue, out hasVal);

                // Get the data type
                precision = PrecisionFromGdalType(band.DataType);
            }
            catch { return false; }

            // Get the extent of the grid
            rows = InDS.RasterYSize;
            columns = InDS.RasterXSize;
            xllCorner = transform[0];
            yllCorner = transform[3] + transform[5] * InDS.RasterYSize;

            // Compute the cell size
            cellHeight = Math.Abs(transform[5]);
            cellWidth = Math.Abs(transform[1]);

            // If they are close, set them.
            if (Math.Abs(cellWidth - cellHeight) < (Math.Abs(cellWidth) + Math.Abs(cellHeight)) / 1000000)
                cellWidth = cellHeight;

            // Close the band
            band.Dispose();

            return true;
        }

        public static Precision PrecisionFromGdalType(DataType gdalType)
        {
            switch (gdalType)
            {
                case DataType.GDT_Float32:
                    return Precision.SINGLE;
                case DataType.GDT_Float64:
                    return Precision.DOUBLE;
                default:
                    return Precision.DOUBLE;
            }
        }

        public static DataType GdalTypeForPrecision(Precision precision)
        {
            switch (precision)
            {
                case Precision.SINGLE:
                    return DataType.GDT_Float32;
                case Precision.DOUBLE:
                    return DataType.GDT_Float64;
                default:
                    return DataType.GDT_Unknown;
            }
        }

        public static Dataset CreateBlankGdalRasterFromTimeRaster(string filename, Raster inRaster, GdalFormat outFormat)
        {
            Register();

            if (inRaster == null)
                return null;
            String gdalformat, gdalext;
            string[] creationOptions;
            TIME.DataTypes.IO.abstractGdalRasterIO.ChooseGdalType(outFormat, out gdalformat, out gdalext, out creationOptions);

            double[] geoTransform = GeoTransform(inRaster);
            if (!CreateFile(outFormat, filename, geoTransform, inRaster.Precision, inRaster.Columns, inRaster.Rows, inRaster.NullValue, false))
                return null;
                
            return Gdal.Open(filename, Access.GA_Update);
        }

        public static Raster CreateGdalTimeRaster(string outFilename,
                                                    string templateDataset,
                                                    GdalFormat outFormat, double NDval)
        {
            // Register tiff drivers
            Register();

            // Get window and template
            if (!File.Exists(templateDataset))
                return null;

            // Open the image and get info
            try
            {
                Dataset _inDS = Gdal.Open(templateDataset, Access.GA_ReadOnly);
                Band _inBand1 = _inDS.GetRasterBand(1);
                Precision _precision = PrecisionFromGdalType(_inBand1.DataType);

                double[] gt = new double[6];
                _inDS.GetGeoTransform(gt);

                bool created = GdalInterface.CreateFile(outFormat,
                                                        outFilename,
                                                        gt,
                                                        _precision,
                                                        _inDS.RasterXSize,
                                                        _inDS.RasterYSize,
                                                        NDval,
                                                        false);
                _inBand1.Dispose();
                _inDS.Dispose();
                if (!created)
                    return null;
                return TIME.DataTypes.IO.abstractGdalRasterIO.OpenGdalTimeRaster(outFilename, Access.GA_Update);
            }
            catch // something went wrong.
            {
                return null;
            }
        }

        public static Dataset CreateBlankGdalRaster(string outFilename, Dataset inDS, int bandNum, GdalFormat outFormat, bool FillWithND)
        {
            if (inDS == null || bandNum < 1 || bandNum > inDS.RasterCount)
                throw new System.ApplicationException("Dataset passed to CreateBlankGdalRaster is null or doesn't contain the specified band number. " + bandNum);

            double nodataval;
            int hasval;
            Band band = inDS.GetRasterBand(bandNum);
            band.GetNoDataValue(out nodataval, out hasval);

            Precision precision = PrecisionFromGdalType(band.DataType);

            double[] geoTransform = new double[6];
            inDS.GetGeoTransform(geoTransform);

            if (!CreateFile(outFormat, outFilename, geoTransform, precision,
                                            band.XSize, band.YSize, nodataval, FillWithND))
                return null;
                
            return Gdal.Open(outFilename, Access.GA_Update);
        }

        /// <summary>
        /// Create a blank raster file at outFilename with the size of inRaster.
        /// </summary>
        /// <param name="outFilename">Path and filename of the new raster.</param>
        /// <param name="inRaster">The raster whose size will be used to determine the size of the new raster.</param>
        /// <param name="outFormat">The GDAL file format of the new raster.</param>
        /// <param name="FillWithND">If true, fill the new raster with NODATA.</param>
        /// <remarks>Additional dependantcies will be created in the output raster file.</remarks>
        /// <returns>A Gdal Dataset representing the new file or null upon failure.</returns>
        public static Dataset CreateBlankGdalRaster(string outFilename, Raster inRaster, GdalFormat outFormat, Boolean FillWithND)
        {
            if (inRaster == null)
                return null;

            double[] gt = GeoTransform(inRaster);

            if (!CreateFile(outFormat, outFilename, gt, inRaster.Precision,
                                            inRaster.Columns, inRaster.Rows, inRaster.NullValue, FillWithND))
                return null;

            return Gdal.Open(outFilename, Access.GA_Update);
        }

        public static Dataset CreateBlankGdalRaster(string outFilename, GdalFormat outFormat, Precision precision,
                                                        int rows, int columns,
                                                        double xllCorner, double yllCorner, double cellHeight, double cellWidth,
                                                        double nullValue, bool FillWithND)
        {
            if (rows <= 0 || columns <= 0)
                return null;
            double[] geoTransform = GeoTransform(rows, columns, xllCorner, yllCorner + rows * cellHeight, cellHeight, cellWidth);

            if (!CreateFile(outFormat, outFilename, geoTransform,
                                    precision, columns, rows, nullValue, FillWithND))
                return null;

            return Gdal.Open(outFilename, Access.GA_Update);
        }

        public static Dataset CreateBlankGdalRaster(string outFilename, string inShapefilePathName, Raster refWindow,
                                                    GdalFormat outFormat, Boolean FillWithND)
        {
            if (!File.Exists(inShapefilePathName))
                return null;

            Int32 rows, columns;
            Type t;
            double[] geotransform;
            geotransform = GeoTransform(refWindow, out t, refWindow.cellSize, out columns, out rows);

            Precision precision = TypeToPrecision(t);

            if (!CreateFile(outFormat, outFilename, geotransform, precision, columns, rows, -9999.0, FillWithND))
                return null;
            
            return Gdal.Open(outFilename, Access.GA_Update);
        }
        public static Dataset CreateBlankGdalRaster(string outFilename, string inShapefilePathName, double cellSize, GdalFormat outFormat, Boolean FillWithND)
        {
            if (!File.Exists(inShapefilePathName))
                return null;

            Int32 rows, columns;
            Type t;
            double[] geotransform;
            geotransform = GeoTransform(inShapefilePathName, out t, cellSize, out columns, out rows);
            Precision precision = TypeToPrecision(t);

            if (!CreateFile(outFormat, outFilename, geotransform, precision, columns, rows, -9999.0, FillWithND))
                return null;

            return Gdal.Open(outFilename, Access.GA_Update);
        }

        /// <summary>
        /// Create a geo-referenced raster file with some basic attributes.
        /// </summary>
        /// <param name="outFormat">The GDAL file format of the new raster.</param>
        /// <param name="filename">Path and filename of the new raster.</param>
        /// <param name="inGeoTransform">The geo transform of the new raster.</param>
        /// <param name="precision">The type of data in the new raster.</param>
        /// <param name="rasterRows">The vertical size of the new raster.</param>
        /// <param name="rasterColumns">The horizontal size of the new raster.</param>
        /// <param name="nullValue">The NODATA value of the new raster.</param>
        /// <param name="FillWithND">If true, the new raster will be filled with nullValue cells.  Otherwise they will be filled with undetermined values.</param>
        /// <remarks>Additional dependantcies will be created in the output raster file.</remarks>
        /// <returns>True if the file was created, otherwise false.</returns>
        public static bool CreateFile(GdalFormat outFormat, string filename, double[] inGeoTransform, Precision precision,
                                        int rasterColumns, int rasterRows, Double nullValue, Boolean FillWithND)
        {
            // Delete file if it exists
            if (File.Exists(filename))
            {
                try
                {
                    File.Delete(filename);
                }
                catch { }
            }

            // Get the right numerical type and size
            DataType rasterPixelType = GdalTypeForPrecision(precision);
            int cellSize = 8;

            // Float?
            if (rasterPixelType == DataType.GDT_Float32)
                cellSize = 4;

            // Unkown? Treat as double
            if (rasterPixelType == DataType.GDT_Unknown)
            {
                rasterPixelType = DataType.GDT_Float64;
                cellSize = 8;
            }

            // Choose the type and extension
            String gdalformat, gdalext;
            string[] creationoptions;
            TIME.DataTypes.IO.abstractGdalRasterIO.ChooseGdalType(outFormat, out gdalformat, out gdalext, out creationoptions);

            // Set compression
            creationoptions[0] = "COMPRESSED=YES";
            creationoptions[0] = "COMPRESS=LZW";           // LZW compression

            // Set export of TFW file
            creationoptions[1] = "TFW=YES";                // create geotiff world

            // Set bigtiff support
            creationoptions[2] = "BIGTIFF=IF_SAFER";

            // Try to make this file
            Band gdalBand;
            Dataset gdalDataset;
            try
            {
                // Open a dataset - forcing update mode to create the tiff and tiff world files
                OSGeo.GDAL.Driver gdalDriver = Gdal.GetDriverByName(gdalformat);
                gdalDataset = gdalDriver.Create(filename,
                                                rasterColumns,
                                                rasterRows,
                                                1,
                                                rasterPixelType,
                                                creationoptions);

                gdalDataset.SetGeoTransform(inGeoTransform);

                // Get the band 
                gdalBand = gdalDataset.GetRasterBand(1);

            }
            catch
            {
                return false;
            }

            // Next, we set the noData value
            gdalBand.SetNoDataValue(nullValue);
            if (FillWithND)
                gdalBand.Fill(nullValue, nullValue);

            // Write data to the new raster
            gdalBand.FlushCache();
            gdalDataset.FlushCache();

            // Close the dataset and band
            gdalBand.Dispose();
            gdalDataset.Dispose();

            return true;
        }

        /// <summary>
        /// Create an array of doubles to be used for a geo-transform from some raster properties.
        /// </summary>
        /// <param name="rows">The number of rows in the raster.</param>
        /// <param name="columns">The number of columns in the raster.</param>
        /// <param name="xllCorner">The easting for the lower left corner of the raster.</param>
        /// <param name="yUpperRightCorner">The northing for the upper right corner of the raster.</param>
        /// <param name="cellHeight">The height of a raster cell.</param>
        /// <param name="cellWidth">The width of a raster cell.</param>
        /// <returns>A ready-to-use geo-transform array.</returns>
        internal static double[] GeoTransform(Int32 rows, Int32 columns, Double xllCorner, Double yUpperRightCorner, Double cellHeight, Double cellWidth)
        {
            double[] result = new double[6];
            result[1] = cellWidth;

            if (yUpperRightCorner < 0)
                result[5] = (cellHeight) * -1;
            else
            {
                result[5] = (cellHeight) * -1;
            }

            result[0] = xllCorner;
            result[3] = yUpperRightCorner;
            return result;
        }

        public static double[] GeoTransform(Raster inRaster)
        {
            return GeoTransform(inRaster.Rows, inRaster.Columns, inRaster.west, inRaster.north, inRaster.cellHeight, inRaster.cellWidth);
        }

        /// <summary>
        /// Create an array of doubles to be by Gdal.Dataset.SetGeoTransform to create new rasters.
        /// </summary>
        /// <param name="RefWindow"></param>
        /// <param name="t">returns the Precision of the cells in the window</param>
        /// <param name="cellSize">returns the height and width of each cell in the reference window</param>
        /// <param name="columns">returns the number of columns in the reference window</param>
        /// <param name="rows">returns the number of rows in the reference window</param>
        /// <returns></returns>
        internal static double[] GeoTransform(Raster RefWindow, out Type t, Double cellSize, out Int32 columns, out Int32 rows)
        {
            double[] result = new double[6];
            t = null;
            columns = 0;
            rows = 0;

            try
            {
                columns = RefWindow.Columns;
                rows = RefWindow.Rows;
                result = GeoTransform(rows, columns, RefWindow.west, RefWindow.north, cellSize, cellSize);
            }
            catch { return null; }
            return result;
        }

        /// <summary>
        /// Create an array of doubles to be by Gdal.Dataset.SetGeoTransform to create new rasters.
        /// </summary>
        /// <param name="inShapefilePathName"></param>
        /// <param name="t">returns the Precision of the cells in the window that will be created from the new information</param>
        /// <param name="cellSize">returns the height and width of each cell in the reference window</param>
        /// <param name="columns">returns the number of columns in the reference window</param>
        /// <param name="rows">returns the number of rows in the reference window</param>
        /// <returns></returns>
        internal static double[] GeoTransform(string inShapefilePathName, out Type t, Double cellSize, out Int32 columns, out Int32 rows)
        {
            double[] result = new double[6];
            t = null;
            columns = 0;
            rows = 0;

            FileInfo inFileInfo = new FileInfo(inShapefilePathName);
            String inShapeName = inFileInfo.Name.Replace(inFileInfo.Extension, "");

            DataSource inDs = null;
            try
            {
                OSGeo.OGR.Driver vectorDrv = Ogr.GetDriverByName("ESRI Shapefile");
                inDs = vectorDrv.Open(inShapefilePathName, 0);

                Layer shapeLayer = inDs.GetLayerByName(inShapeName);

                Envelope extent = new Envelope();

                shapeLayer.GetExtent(extent, 0);

                t = extent.GetType();

                columns = (Int32)(Math.Ceiling((extent.MaxX - extent.MinX) / cellSize));
                rows = (Int32)(Math.Ceiling((extent.MaxY - extent.MinY) / cellSize));

                result = GeoTransform(rows, columns, extent.MinX, extent.MaxY, cellSize, cellSize);

                Debug.WriteLine("Got Projection Information From Shapefile");

                shapeLayer.Dispose();
                inDs.Dispose();
                vectorDrv.Dispose();
            }
            catch
            {
                if (inDs != null)
                    inDs.Dispose();
                return null;
            }

            return result;
        }
    }
}
