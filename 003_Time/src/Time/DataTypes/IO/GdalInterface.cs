#if GDAL
namespace TIME.DataTypes.IO
{
    using OSGeo.GDAL;
    using OSGeo.OGR         ;
    using System;
    using System.IO;
    using TIME.Core;


    using DataSet = OSGeo.GDAL.Dataset;
    using Driver = OSGeo.GDAL.Driver;
    using TIME.DataTypes.RasterImplementation;
    public static class GdalInterface
    {
        private static bool DriversHaveBeenRegistered = false;
        static GdalInterface()
        {
            Register();
        }

        public static DataSet CreateBlankGdalRaster(string outFilename,  Raster inRaster,  GdalFormat outFormat, bool fillWithNullData)
        {
            if (inRaster == null)
                return null;

            double[] geoTransform = GeoTransform(inRaster);
            if (!CreateFile(outFormat, outFilename, geoTransform, inRaster.Precision, inRaster.Columns, inRaster.Rows, inRaster.NullValue, fillWithNullData))
                return null;

            return Gdal.Open(outFilename, Access.GA_Update);
        }

        public static DataSet CreateBlankGdalRaster(string outFilename,  DataSet inDataset, int bandNum, GdalFormat outFormat, bool fillWithNullData)
        {
            if (inDataset == null || bandNum < 1 || bandNum > inDataset.RasterCount)
                throw new ApplicationException("Dataset passed to CreateBlankGdalRaster is null" +
                " or doesn't contain the specified band number. " + bandNum);

            double dblNullVal;
            int hasVal;
            Band templateRasterBand = inDataset.GetRasterBand(bandNum);
            templateRasterBand.GetNoDataValue(out dblNullVal, out hasVal);
            Precision tempPrecis = PrecisionFromGdalType(templateRasterBand.DataType);

            double[] geoTransform = new double[6];
            inDataset.GetGeoTransform(geoTransform);

            if (!CreateFile(outFormat, outFilename, geoTransform, tempPrecis, templateRasterBand.XSize, templateRasterBand.YSize, dblNullVal, fillWithNullData))
                return null;

            return Gdal.Open(outFilename, Access.GA_Update);
        }

        public static DataSet CreateBlankGdalRaster(string outFilename, string inShapefilePathName,  double cellSize,  GdalFormat outFormat, bool fillWithNullData)
        {
            if (!File.Exists(inShapefilePathName))
                return null;

            int rows, cols;
            Type t;
            double[] geoTransform = GeoTransform(inShapefilePathName, out t, cellSize, out cols, out rows);
            Precision prec = TypeToPrecision(t);

            if (!CreateFile(outFormat, outFilename, geoTransform, prec, cols, rows, -9999, fillWithNullData))
                return null;

            return Gdal.Open(outFilename, Access.GA_Update);
        }

        public static DataSet CreateBlankGdalRaster(string outFilename, string inShapefilePathName, Raster refWindow, GdalFormat outFormat, bool fillWithNullData)
        {
            if (!File.Exists(inShapefilePathName))
                return null;

            int rows, cols;
            Type t;
            double[] geoTransform = GeoTransform(refWindow, out t, refWindow.cellSize, out cols, out rows);
            Precision prec = TypeToPrecision(t);

            if (!CreateFile(outFormat, outFilename, geoTransform, prec, cols, rows, -9999, fillWithNullData))
                return null;

            return Gdal.Open(outFilename, Access.GA_Update);
        }

        public static DataSet CreateBlankGdalRaster(string outFilename, GdalFormat outFormat, Precision precision,
                                                    int rows, int columns,
                                                    double xllCorner, double yllCorner,
                                                    double cellHeight, double cellWidth,
                                                    double nullValue, bool FillWithND)
        {
            if (rows <= 0 || columns <= 0)
                return null;

            double[] geoTransform = GeoTransform(xllCorner, yllCorner + rows * cellHeight,
                                    cellHeight, cellWidth);

            if (!CreateFile(outFormat, outFilename, geoTransform, precision, columns, rows, nullValue, FillWithND))
                return null;

            return Gdal.Open(outFilename, Access.GA_Update);
        }

        public static DataSet CreateBlankGdalRasterFromTimeRaster(string filename, Raster inRaster,
                                                                GdalFormat outFormat)
        {
            if (inRaster == null)
                return null;

            string strDriver, extension;
            string[] creationOpts;
            abstractGdalRasterIO.ChooseGdalType(outFormat, out strDriver, out extension, out creationOpts);


            double[] geoTransform = GeoTransform(inRaster);
            if (!CreateFile(outFormat, filename, geoTransform, inRaster.Precision, inRaster.Columns, inRaster.Rows, inRaster.NullValue, false))
                return null;

            return Gdal.Open(filename, Access.GA_Update);
        }

        public static bool CreateFile(GdalFormat outFormat, string filename,
                                double[] inGeoTransform, Precision precision,
                                int rasterColumns, int rasterRows,
                                double nullValue, bool fillWithNullData)
        {
            if (File.Exists(filename))
            {
                try
                {
                    File.Delete(filename);
                }
                catch
                {
                }
            }
            DataType gdalType = GdalTypeForPrecision(precision);
            int typeSize = 8;
            if (gdalType == DataType.GDT_Float32)
                typeSize = 4;

            if (gdalType == DataType.GDT_Unknown)
            {
                gdalType = DataType.GDT_Float64;
                typeSize = 8;
            }

            string strDriver, extension;
            string[] creationOpts;
            abstractGdalRasterIO.ChooseGdalType(outFormat, out strDriver, out extension, out creationOpts);

            creationOpts[0] = "COMPRESSED=YES";
            creationOpts[0] = "COMPRESS=LZW";
            creationOpts[1] = "TFW=YES";
            creationOpts[2] = "BIGTIFF=IF_SAFER";

            Band rBand;
            DataSet dataset;
            try
            {
                Driver glbDriver = Gdal.GetDriverByName(strDriver);
                dataset = glbDriver.Create(filename, rasterColumns, rasterRows, 1, gdalType, creationOpts);
                dataset.SetGeoTransform(inGeoTransform);
                rBand = dataset.GetRasterBand(1);
            }
            catch
            {
                return false;
            }
            rBand.SetNoDataValue(nullValue);

            if (fillWithNullData)
                rBand.Fill(nullValue, nullValue);

            rBand.FlushCache();
            dataset.FlushCache();

            rBand.Dispose();
            dataset.Dispose();

            return true;
        }

        public static Raster CreateGdalTimeRaster(string outFilename, string templateDataset,  GdalFormat outFormat, double noDataVal)
        {
            if (!File.Exists(templateDataset))
                return null;
            try
            {
                DataSet templateDS = Gdal.Open(templateDataset, Access.GA_Update);

                Band templateRasterBand = templateDS.GetRasterBand(1);
                Precision prec = PrecisionFromGdalType(templateRasterBand.DataType);

                double[] geoTransform = new double[6];
                templateDS.GetGeoTransform(geoTransform);

                bool created = CreateFile(outFormat, outFilename, geoTransform, prec,
                            templateDS.RasterXSize, templateDS.RasterYSize, noDataVal, false);
                templateRasterBand.Dispose();
                templateDS.Dispose();
                if (!created)
                    return null;

                return abstractGdalRasterIO.OpenGdalTimeRaster(outFilename, Access.GA_Update);
            }
            catch
            {
                return null;
            }
        }

        public static DataType GdalTypeForPrecision(Precision precision)
        {
            switch(precision)
            {
                case Precision.SINGLE:
                    return DataType.GDT_Float32;
                case Precision.DOUBLE:
                    return DataType.GDT_Float64;
                case Precision.BYTE:
                case Precision.INT:
                case Precision.LONG:
                case Precision.SHORT:
                case Precision.UNKNOWN:
                case Precision.USHORT:
                default:
                    return DataType.GDT_Unknown;
            }
        }

        private static double[] GeoTransform(IRaster inRaster)
        {
            return GeoTransform(inRaster.west, inRaster.north,
                    inRaster.cellHeight, inRaster.cellWidth);
        }

        private static double[] GeoTransform(double xllCorner, double yUpperRightCorner, double cellHeight, double cellWidth)
        {
            double[] geoTransform = new double[6];
            geoTransform[1] = cellWidth;
            if (yUpperRightCorner < 0)
                geoTransform[5] = cellHeight * -1;
            else
                geoTransform[5] = cellHeight * -1;
            geoTransform[0] = xllCorner;
            geoTransform[3] = yUpperRightCorner;
            return geoTransform;
        }

        private static double[] GeoTransform(IRaster refWindow,
                                    out Type t,
                                    double cellSize, out int columns, out int rows)
        {
            double[] output = new double[6];
            t = null;
            columns = 0;
            rows = 0;
            try
            {
                columns = refWindow.Columns;
                rows = refWindow.Rows;

                double xUL = refWindow.west;
                double yUL = refWindow.north;

                output = GeoTransform(xUL, yUL, cellSize, cellSize);

            }
            catch
            {
                return null;
            }
            return output;
        }

        private static double[] GeoTransform(string inShapefilePathName, out Type t,
                                    double cellSize, out int columns, out int rows)
        {
            double[] output = new double[6];
            t = null;
            columns = 0;
            rows = 0;

            FileInfo fi = new FileInfo(inShapefilePathName);
            string justFilename = fi.Name.Replace(fi.Extension, "");

            DataSource ds = null;
            OSGeo.OGR.Layer lyr = null;
            try
            {
                OSGeo.OGR.Driver driver = Ogr.GetDriverByName("ESRI Shapefile");
                ds = driver.Open(inShapefilePathName, 0);
                lyr = ds.GetLayerByName(justFilename);

                Envelope envelope = new Envelope();
                lyr.GetExtent(envelope, 0);
                t = envelope.GetType();

                columns = (int)Math.Ceiling((envelope.MaxX - envelope.MinX) / cellSize);
                rows = (int)Math.Ceiling((envelope.MaxY - envelope.MinY) / cellSize);

                output = GeoTransform(envelope.MinX, envelope.MaxY, cellSize, cellSize);
                lyr.Dispose(); ds.Dispose(); driver.Dispose();

            }
            catch
            {
                if (lyr != null) lyr.Dispose();
                if (ds != null) ds.Dispose();
                return null;
            }
            return output;
        }

        public static Precision PrecisionFromGdalType(DataType gdalType)
        {
            switch(gdalType)
            {
                case DataType.GDT_Float32:
                    return Precision.SINGLE;

                case DataType.GDT_Float64:
                    return Precision.DOUBLE;
            }
            return Precision.DOUBLE;
        }

        public static bool RasterAttributesFromGdalDataset(OSGeo.GDAL.Dataset inDataset, int reqBand,
                            out int rows, out int columns,
                            out double cellHeight, out double cellWidth,
                            out double nullValue, out double xllCorner, out double yllCorner,
                            out Precision precision)
        {
            rows = -1; columns = -1;
            cellHeight = double.NaN; cellWidth = double.NaN;
            nullValue = double.NaN;
            xllCorner = double.NaN; yllCorner = double.NaN;
            precision = Precision.UNKNOWN;
            double[] geoTransform = new double[6];

            Band gdalBand;
            try
            {
                if (inDataset == null || reqBand < 0) return false;

                gdalBand = inDataset.GetRasterBand(reqBand);
                if (gdalBand == null)
                    return false;

                inDataset.GetGeoTransform(geoTransform);
                int hasVal;
                gdalBand.GetNoDataValue(out nullValue, out hasVal);
                precision = PrecisionFromGdalType(gdalBand.DataType);
            }
            catch
            {
                return false;
            }

            rows = inDataset.RasterYSize;
            columns = inDataset.RasterXSize;
            xllCorner = geoTransform[0];
            yllCorner = geoTransform[3] + (geoTransform[5] * inDataset.RasterYSize);

           
            cellHeight = Math.Abs(geoTransform[5]);
            cellWidth = Math.Abs(geoTransform[1]);
           
            if (Math.Abs(cellWidth - cellHeight) < (Math.Abs(cellWidth) + Math.Abs(cellHeight))/1000000)
            {
                cellWidth = cellHeight;
            }

            gdalBand.Dispose();

            return true;
        }

        public static bool RasterAttributesFromGdalFile(string filename,
                            out int rows, out int columns,
                            out double cellHeight, out double cellWidth,
                            out double nullValue, out double xllCorner, out double yllCorner,
                            out Precision precision)
        {
            rows = -1; columns = -1;
            cellHeight = double.NaN; cellWidth = double.NaN;
            nullValue = double.NaN;
            xllCorner = double.NaN; yllCorner = double.NaN;
            precision = Precision.UNKNOWN;

            DataSet dataset = null;

            try
            {
                dataset = Gdal.Open(filename, Access.GA_ReadOnly);
            }
            catch{
                return false;
            }
            if (dataset == null)
                return false;

            if (!RasterAttributesFromGdalDataset(dataset, 1,
                            out rows, out columns,
                            out cellHeight, out cellWidth,
                            out nullValue, out xllCorner, out yllCorner,
                            out precision))
            {
                dataset.Dispose();
                return false;
            }

            dataset.Dispose();
            return true;
        }
        public static void Register()
        {
            if (!DriversHaveBeenRegistered)
            {
                Gdal.AllRegister();
                Ogr.RegisterAll();
                DriversHaveBeenRegistered = true;
            }
        }
        private static Precision TypeToPrecision(Type t)
        {
            if (t == typeof(double))
                return Precision.DOUBLE;
            if (t == typeof(float))
                return Precision.SINGLE;
            if (t == typeof(long))
                return Precision.LONG;
            if (t == typeof(int))
                return Precision.INT;
            if (t == typeof(byte))
                return Precision.BYTE;
            if (t == typeof(short))
                return Precision.SHORT;
            if (t == typeof(ushort))
                return Precision.USHORT;
            return Precision.UNKNOWN;
        }
    }
}
#endif
