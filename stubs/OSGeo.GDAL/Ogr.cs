// Stands in for GDAL's OGR C# bindings (ogr_csharp.dll, namespace OSGeo.OGR), which no package
// registry serves. Only the members that this code base calls are here; each does its work by
// calling OGR's C API in the native GDAL library (Debian's libgdal32), mapped from the DllImport
// name "gdal" by a <dllmap> in TIME.dll.config.
using System;
using System.Runtime.InteropServices;

namespace OSGeo.OGR
{
    internal static class OgrNative
    {
        private const string LIB = "gdal";

        [DllImport(LIB)] internal static extern void OGRRegisterAll();
        [DllImport(LIB)] internal static extern IntPtr OGRGetDriverByName(string name);
        [DllImport(LIB)] internal static extern IntPtr OGR_Dr_Open(IntPtr driver, string name, int update);
        [DllImport(LIB)] internal static extern void OGR_DS_Destroy(IntPtr dataSource);
        [DllImport(LIB)] internal static extern IntPtr OGR_DS_GetLayerByName(IntPtr dataSource, string name);
        [DllImport(LIB)] internal static extern int OGR_L_GetExtent(IntPtr layer, out Envelope.Native extent, int force);
    }

    public static class Ogr
    {
        public static void RegisterAll()
        {
            OgrNative.OGRRegisterAll();
        }

        public static Driver GetDriverByName(string name)
        {
            IntPtr handle = OgrNative.OGRGetDriverByName(name);
            return handle == IntPtr.Zero ? null : new Driver(handle);
        }
    }

    public class Driver : IDisposable
    {
        private readonly IntPtr handle;

        internal Driver(IntPtr handle)
        {
            this.handle = handle;
        }

        public DataSource Open(string utf8_path, int update)
        {
            IntPtr ds = OgrNative.OGR_Dr_Open(handle, utf8_path, update);
            return ds == IntPtr.Zero ? null : new DataSource(ds);
        }

        /// <summary>
        /// Drivers belong to GDAL's registry; there is nothing to free.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class DataSource : IDisposable
    {
        private IntPtr handle;

        internal DataSource(IntPtr handle)
        {
            this.handle = handle;
        }

        public Layer GetLayerByName(string layer_name)
        {
            IntPtr layer = OgrNative.OGR_DS_GetLayerByName(handle, layer_name);
            return layer == IntPtr.Zero ? null : new Layer(layer);
        }

        public void Dispose()
        {
            if (handle != IntPtr.Zero)
                OgrNative.OGR_DS_Destroy(handle);
            handle = IntPtr.Zero;
        }
    }

    /// <summary>
    /// A layer of a data source, which owns it; disposing a layer frees nothing.
    /// </summary>
    public class Layer : IDisposable
    {
        private readonly IntPtr handle;

        internal Layer(IntPtr handle)
        {
            this.handle = handle;
        }

        public int GetExtent(Envelope extent, int force)
        {
            Envelope.Native e;
            int error = OgrNative.OGR_L_GetExtent(handle, out e, force);
            extent.MinX = e.MinX;
            extent.MaxX = e.MaxX;
            extent.MinY = e.MinY;
            extent.MaxY = e.MaxY;
            return error;
        }

        public void Dispose()
        {
        }
    }

    public class Envelope
    {
        [StructLayout(LayoutKind.Sequential)]
        internal struct Native
        {
            public double MinX, MaxX, MinY, MaxY;
        }

        public double MinX;
        public double MaxX;
        public double MinY;
        public double MaxY;
    }
}
