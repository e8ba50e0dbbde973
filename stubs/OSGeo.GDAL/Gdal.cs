// Stands in for GDAL's C# bindings (gdal_csharp.dll, namespace OSGeo.GDAL), which no package
// registry serves. Only the members that this code base calls are here; each does its work by
// calling GDAL's C API in the native library (Debian's libgdal32), mapped from the DllImport
// name "gdal" by a <dllmap> in TIME.dll.config.
using System;
using System.Runtime.InteropServices;

namespace OSGeo.GDAL
{
    public enum Access
    {
        GA_ReadOnly = 0,
        GA_Update = 1
    }

    /// <summary>
    /// Only three of GDAL's data types are named here. A band of any other type, such as bytes,
    /// reports its DataType as an unnamed number.
    /// </summary>
    public enum DataType
    {
        GDT_Unknown = 0,
        GDT_Float32 = 6,
        GDT_Float64 = 7
    }

    internal static class GdalNative
    {
        private const string LIB = "gdal";

        [DllImport(LIB)] internal static extern void GDALAllRegister();
        [DllImport(LIB)] internal static extern IntPtr GDALOpen(string filename, Access access);
        [DllImport(LIB)] internal static extern void GDALClose(IntPtr dataset);
        [DllImport(LIB)] internal static extern int GDALGetRasterXSize(IntPtr dataset);
        [DllImport(LIB)] internal static extern int GDALGetRasterYSize(IntPtr dataset);
        [DllImport(LIB)] internal static extern int GDALGetRasterCount(IntPtr dataset);
        [DllImport(LIB)] internal static extern int GDALGetGeoTransform(IntPtr dataset, [Out] double[] transform);
        [DllImport(LIB)] internal static extern int GDALSetGeoTransform(IntPtr dataset, double[] transform);
        [DllImport(LIB)] internal static extern IntPtr GDALGetRasterBand(IntPtr dataset, int band);
        [DllImport(LIB)] internal static extern void GDALFlushCache(IntPtr dataset);
        [DllImport(LIB)] internal static extern IntPtr GDALGetDriverByName(string name);
        [DllImport(LIB)] internal static extern IntPtr GDALCreate(IntPtr driver, string filename, int xSize, int ySize, int bands, DataType type, IntPtr[] options);
        [DllImport(LIB)] internal static extern int GDALGetRasterBandXSize(IntPtr band);
        [DllImport(LIB)] internal static extern int GDALGetRasterBandYSize(IntPtr band);
        [DllImport(LIB)] internal static extern DataType GDALGetRasterDataType(IntPtr band);
        [DllImport(LIB)] internal static extern double GDALGetRasterNoDataValue(IntPtr band, out int hasValue);
        [DllImport(LIB)] internal static extern int GDALSetRasterNoDataValue(IntPtr band, double value);
        [DllImport(LIB)] internal static extern int GDALFillRaster(IntPtr band, double real, double imaginary);
        [DllImport(LIB)] internal static extern int GDALFlushRasterCache(IntPtr band);
        [DllImport(LIB)] internal static extern int GDALRasterIO(IntPtr band, int write, int xOff, int yOff, int xSize, int ySize,
            IntPtr buffer, int bufXSize, int bufYSize, DataType bufType, int pixelSpace, int lineSpace);

        /// <summary>
        /// Only CE_Failure and CE_Fatal throw, and the message is fixed. The real bindings throw
        /// with GDAL's own last error text.
        /// </summary>
        internal static void Check(int error, string what)
        {
            // CPLErr: CE_None 0, CE_Debug 1, CE_Warning 2, CE_Failure 3, CE_Fatal 4
            if (error >= 3)
                throw new ApplicationException("GDAL: " + what + " failed");
        }
    }

    public static class Gdal
    {
        public static void AllRegister()
        {
            GdalNative.GDALAllRegister();
        }

        /// <summary>
        /// The dataset in the file, or null when GDAL cannot open it.
        /// </summary>
        public static Dataset Open(string utf8_path, Access eAccess)
        {
            IntPtr handle = GdalNative.GDALOpen(utf8_path, eAccess);
            return handle == IntPtr.Zero ? null : new Dataset(handle);
        }

        public static Driver GetDriverByName(string name)
        {
            IntPtr handle = GdalNative.GDALGetDriverByName(name);
            return handle == IntPtr.Zero ? null : new Driver(handle);
        }
    }

    public class Driver
    {
        private readonly IntPtr handle;

        internal Driver(IntPtr handle)
        {
            this.handle = handle;
        }

        public Dataset Create(string utf8_path, int xsize, int ysize, int bands, DataType eType, string[] options)
        {
            IntPtr[] list = new IntPtr[(options == null ? 0 : options.Length) + 1];
            try
            {
                for (int i = 0; options != null && i < options.Length; i++)
                    list[i] = options[i] == null ? IntPtr.Zero : Marshal.StringToHGlobalAnsi(options[i]);
                IntPtr dataset = GdalNative.GDALCreate(handle, utf8_path, xsize, ysize, bands, eType, list);
                if (dataset == IntPtr.Zero)
                    throw new ApplicationException("GDAL: could not create " + utf8_path);
                return new Dataset(dataset);
            }
            finally
            {
                foreach (IntPtr p in list)
                    if (p != IntPtr.Zero) Marshal.FreeHGlobal(p);
            }
        }
    }

    /// <summary>
    /// Unlike the real bindings, this class has no finalizer to close the handle. A dataset that is
    /// never disposed is never closed, so writes GDAL still holds may not reach the file.
    /// </summary>
    public class Dataset : IDisposable
    {
        private IntPtr handle;

        internal Dataset(IntPtr handle)
        {
            this.handle = handle;
        }

        public int RasterXSize
        {
            get { return GdalNative.GDALGetRasterXSize(handle); }
        }

        public int RasterYSize
        {
            get { return GdalNative.GDALGetRasterYSize(handle); }
        }

        public int RasterCount
        {
            get { return GdalNative.GDALGetRasterCount(handle); }
        }

        public Band GetRasterBand(int nBand)
        {
            IntPtr band = GdalNative.GDALGetRasterBand(handle, nBand);
            return band == IntPtr.Zero ? null : new Band(band);
        }

        public void GetGeoTransform(double[] argout)
        {
            GdalNative.GDALGetGeoTransform(handle, argout);
        }

        public void SetGeoTransform(double[] argin)
        {
            GdalNative.Check(GdalNative.GDALSetGeoTransform(handle, argin), "SetGeoTransform");
        }

        public void FlushCache()
        {
            GdalNative.GDALFlushCache(handle);
        }

        /// <summary>
        /// Writes what is pending and closes the dataset.
        /// </summary>
        public void Dispose()
        {
            if (handle != IntPtr.Zero)
                GdalNative.GDALClose(handle);
            handle = IntPtr.Zero;
        }
    }

    /// <summary>
    /// A band of a dataset; the dataset owns it, so disposing a band frees nothing.
    /// </summary>
    public class Band : IDisposable
    {
        private readonly IntPtr handle;

        internal Band(IntPtr handle)
        {
            this.handle = handle;
        }

        public int XSize
        {
            get { return GdalNative.GDALGetRasterBandXSize(handle); }
        }

        public int YSize
        {
            get { return GdalNative.GDALGetRasterBandYSize(handle); }
        }

        public DataType DataType
        {
            get { return GdalNative.GDALGetRasterDataType(handle); }
        }

        public void GetNoDataValue(out double val, out int hasval)
        {
            val = GdalNative.GDALGetRasterNoDataValue(handle, out hasval);
        }

        public void SetNoDataValue(double d)
        {
            GdalNative.Check(GdalNative.GDALSetRasterNoDataValue(handle, d), "SetNoDataValue");
        }

        public void Fill(double real_fill, double imag_fill)
        {
            GdalNative.Check(GdalNative.GDALFillRaster(handle, real_fill, imag_fill), "Fill");
        }

        public void FlushCache()
        {
            GdalNative.GDALFlushRasterCache(handle);
        }

        public void ReadRaster(int xOff, int yOff, int xSize, int ySize, double[] buffer, int buf_xSize, int buf_ySize, int pixelSpace, int lineSpace)
        {
            io(0, xOff, yOff, xSize, ySize, buffer, buf_xSize, buf_ySize, DataType.GDT_Float64, pixelSpace, lineSpace);
        }

        public void ReadRaster(int xOff, int yOff, int xSize, int ySize, float[] buffer, int buf_xSize, int buf_ySize, int pixelSpace, int lineSpace)
        {
            io(0, xOff, yOff, xSize, ySize, buffer, buf_xSize, buf_ySize, DataType.GDT_Float32, pixelSpace, lineSpace);
        }

        public void WriteRaster(int xOff, int yOff, int xSize, int ySize, double[] buffer, int buf_xSize, int buf_ySize, int pixelSpace, int lineSpace)
        {
            io(1, xOff, yOff, xSize, ySize, buffer, buf_xSize, buf_ySize, DataType.GDT_Float64, pixelSpace, lineSpace);
        }

        public void WriteRaster(int xOff, int yOff, int xSize, int ySize, float[] buffer, int buf_xSize, int buf_ySize, int pixelSpace, int lineSpace)
        {
            io(1, xOff, yOff, xSize, ySize, buffer, buf_xSize, buf_ySize, DataType.GDT_Float32, pixelSpace, lineSpace);
        }

        private void io(int write, int xOff, int yOff, int xSize, int ySize, Array buffer, int bufXSize, int bufYSize, DataType type, int pixelSpace, int lineSpace)
        {
            GCHandle pinned = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                GdalNative.Check(GdalNative.GDALRasterIO(handle, write, xOff, yOff, xSize, ySize, pinned.AddrOfPinnedObject(),
                    bufXSize, bufYSize, type, pixelSpace, lineSpace), write == 0 ? "ReadRaster" : "WriteRaster");
            }
            finally
            {
                pinned.Free();
            }
        }

        public void Dispose()
        {
        }
    }
}
