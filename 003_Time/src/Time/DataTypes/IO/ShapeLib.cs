/*
 * Declares the shapelib entry points used to read and write shapefiles and their dBase tables. The
 * calls that take a file name go through private externs wrapped by public methods that first run
 * the name through nativePath; the string reads come back as pointers and are copied into managed
 * strings by public wrappers. The handles returned are native pointers that callers close with
 * DBFClose or SHPClose.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace TIME.DataTypes.IO
{
    /// <summary>
    /// Calls into shapelib (shapefile and dBase reading and writing). The library is "shapelib.dll"
    /// on Windows; TIME.dll.config maps it to Debian's libshp.so.2 under Mono. File names are handed
    /// over with the platform's directory separator.
    /// </summary>
    public static class ShapeLib
    {
        private const string Lib = "shapelib.dll";

        /// <summary>
        /// The order of these members gives their numeric values 0 to 5, which are what cross into
        /// the native calls, so they must stay in this order.
        /// </summary>
        public enum DBFFieldType
        {
            FTString,
            FTInteger,
            FTDouble,
            FTLogical,
            FTDate,
            FTInvalid
        }

        /// <summary>
        /// Shapefile type codes as written into the file: 1 point, 3 polyline, 5 polygon.
        /// </summary>
        public enum ShapeType
        {
            Point = 1,
            PolyLine = 3,
            Polygon = 5
        }

        /// <summary>
        /// Turns backslashes into the platform's separator, e.g. data\rivers becomes data/rivers
        /// under Mono on Linux and stays unchanged on Windows; forward slashes are left as they
        /// are.
        /// </summary>
        private static string nativePath(string path)
        {
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }

        #region DBF

        [DllImport(Lib, EntryPoint = "DBFOpen", CharSet = CharSet.Ansi)]
        private static extern IntPtr DBFOpenNative(string pszDBFFile, string pszAccess);

        public static IntPtr DBFOpen(string pszDBFFile, string pszAccess)
        {
            return DBFOpenNative(nativePath(pszDBFFile), pszAccess);
        }

        [DllImport(Lib, EntryPoint = "DBFCreate", CharSet = CharSet.Ansi)]
        private static extern IntPtr DBFCreateNative(string pszDBFFile);

        public static IntPtr DBFCreate(string pszDBFFile)
        {
            return DBFCreateNative(nativePath(pszDBFFile));
        }

        [DllImport(Lib)]
        public static extern void DBFClose(IntPtr hDBF);

        [DllImport(Lib)]
        public static extern int DBFGetFieldCount(IntPtr hDBF);

        [DllImport(Lib)]
        public static extern int DBFGetRecordCount(IntPtr hDBF);

        /// <summary>
        /// The caller passes a StringBuilder for the field name to be written into, and gets the
        /// width and decimals back through the ref arguments.
        /// </summary>
        [DllImport(Lib, CharSet = CharSet.Ansi)]
        public static extern DBFFieldType DBFGetFieldInfo(IntPtr hDBF, int iField, StringBuilder szFieldName,
                                                          ref int pnWidth, ref int pnDecimals);

        [DllImport(Lib, CharSet = CharSet.Ansi)]
        public static extern int DBFGetFieldIndex(IntPtr hDBF, string pszFieldName);

        [DllImport(Lib, CharSet = CharSet.Ansi)]
        public static extern int DBFAddField(IntPtr hDBF, string pszFieldName, DBFFieldType eType, int nWidth,
                                             int nDecimals);

        [DllImport(Lib)]
        public static extern int DBFReadIntegerAttribute(IntPtr hDBF, int iShape, int iField);

        [DllImport(Lib)]
        public static extern double DBFReadDoubleAttribute(IntPtr hDBF, int iShape, int iField);

        /// <summary>
        /// Returned as IntPtr so the marshaller does not take ownership of the pointer and try to
        /// free it, as it would for a string return type.
        /// </summary>
        [DllImport(Lib, EntryPoint = "DBFReadStringAttribute")]
        private static extern IntPtr DBFReadStringAttributeNative(IntPtr hDBF, int iShape, int iField);

        [DllImport(Lib, EntryPoint = "DBFReadLogicalAttribute")]
        private static extern IntPtr DBFReadLogicalAttributeNative(IntPtr hDBF, int iShape, int iField);

        /// <summary>
        /// The string value, copied out of shapelib's own buffer (which it reuses and frees itself).
        /// </summary>
        public static string DBFReadStringAttributeSafe(IntPtr hDBF, int iShape, int iField)
        {
            return Marshal.PtrToStringAnsi(DBFReadStringAttributeNative(hDBF, iShape, iField));
        }

        /// <summary>
        /// The logical value comes back as the field's text, not as a bool; Marshal.PtrToStringAnsi
        /// gives null for a null pointer.
        /// </summary>
        public static string DBFReadLogicalAttribute(IntPtr hDBF, int iShape, int iField)
        {
            return Marshal.PtrToStringAnsi(DBFReadLogicalAttributeNative(hDBF, iShape, iField));
        }

        [DllImport(Lib)]
        public static extern int DBFWriteDoubleAttribute(IntPtr hDBF, int iShape, int iField, double dFieldValue);

        [DllImport(Lib, CharSet = CharSet.Ansi)]
        public static extern int DBFWriteStringAttribute(IntPtr hDBF, int iShape, int iField, string pszFieldValue);

        #endregion

        #region SHP

        [DllImport(Lib, EntryPoint = "SHPCreate", CharSet = CharSet.Ansi)]
        private static extern IntPtr SHPCreateNative(string pszShapeFile, ShapeType nShapeType);

        public static IntPtr SHPCreate(string pszShapeFile, ShapeType nShapeType)
        {
            return SHPCreateNative(nativePath(pszShapeFile), nShapeType);
        }

        [DllImport(Lib)]
        public static extern void SHPClose(IntPtr hSHP);

        /// <summary>
        /// Builds a native shape object from parallel vertex arrays; part types, Z and M may be
        /// null, as ShapeFileIO passes them, and the object is freed with SHPDestroyObject.
        /// </summary>
        [DllImport(Lib)]
        public static extern IntPtr SHPCreateObject(ShapeType nSHPType, int nShapeId, int nParts, int[] panPartStart,
                                                    int[] panPartType, int nVertices, double[] padfX,
                                                    double[] padfY, double[] padfZ, double[] padfM);

        /// <summary>
        /// ShapeFileIO passes -1 as iShape to append a new shape.
        /// </summary>
        [DllImport(Lib)]
        public static extern int SHPWriteObject(IntPtr hSHP, int iShape, IntPtr psObject);

        [DllImport(Lib)]
        public static extern void SHPDestroyObject(IntPtr psObject);

        #endregion
    }
}
