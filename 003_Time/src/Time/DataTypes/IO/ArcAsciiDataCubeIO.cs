/*
 * Stores a daily DataCube as Arc ASCII raster files in one directory, one file per day. The file
 * names share a prefix and end in an eight-digit yyyyMMdd date just before the extension. Loading
 * starts from any one of these files, finds its siblings by prefix and extension, and places each
 * raster into the cube by its date. Saving writes each cube layer under the given name plus a date
 * string for that layer.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using TIME.Core;
using TIME.DataTypes;
using System.Data.Sql;
using System.Data.SqlTypes;
using TIME.Core.Metadata;
using TIME.DataTypes.RasterImplementation;

namespace TIME.DataTypes.IO
{
    [WorksWith(typeof(DataCube))]
    public class ArcAsciiDataCubeIO : AbstractDataCubeIO
    {
#region DataCubeIO implementation

        public ArcAsciiDataCubeIO()
        {
        }
        /// <summary>
        /// Applies to file extension of .dcasc
        /// </summary>
        public override string filter()
        {
            return ".dcasc";
        }
        /// <summary>
        /// Returns "Data Cubes Stored as Individual Arc Ascii Rasters"
        /// </summary>
        public override string description()
        {
            return "Data Cubes Stored as Individual Arc Ascii Rasters";
        }

        // begin AbstractDataCubeIO interface
        protected DateTime dateFromEncodedFilename(FileInfo fi)
        {
            string f = DataFileIO.filenameOnly(fi);
            // slice off the last eight digits
            string dateDigits = f.Substring(f.Length - 8, 8);
            int year = int.Parse(dateDigits.Substring(0, 4));
            int month = int.Parse(dateDigits.Substring(4, 2));
            int day = int.Parse(dateDigits.Substring(6, 2));
            return new DateTime(year, month, day);
        }
        public override void load(FileReader reader)
        {
            string filename = reader.FileName;
            FileInfo fi = new FileInfo(filename);
            string f = DataFileIO.filenameOnly(fi);
            string ext = fi.Extension;
            // contains the actual AAIG files
            DirectoryInfo coll = fi.Directory;
            string d = coll.FullName;
            // chop off the end of the filename that shows the date
            string fpref = f.Substring(0, f.Length - 8);
            // Every file in the directory with the same prefix and extension is taken as a layer,
            // so any such file without a date ending makes the load throw.
            FileInfo[] fs = coll.GetFiles(fpref + "*" + ext);
            List<DateTime> entries = new List<DateTime>();
            foreach (FileInfo fi2 in fs)
                entries.Add(dateFromEncodedFilename(fi2));
            // sort the names, put them in the cube in order of the time
            entries.Sort();
            foreach (DateTime dt in entries)
            {
                ArcAsciiRasterIO ra = new ArcAsciiRasterIO();
                string ymd = dt.ToString("yyyyMMdd");
                string theone = d + "\\" + fpref + ymd + ext;
                ra.load(theone);
                Raster r = ra.Raster;
                // The cube's grid and null value come from the first raster read. If a cube is
                // already held from earlier, it is reused as it is.
                if (_cube == null)
                {
                    _cube = new DataCube(r, entries[0], entries[entries.Count -1], 
                                         TimeStep.Daily);
                    _cube.xllCorner = r.xllCorner;
                    _cube.yllCorner = r.yllCorner;
                    _cube.cellHeight = r.cellHeight;
                    _cube.cellWidth = r.cellWidth;
                    _cube.NullValue = r.NullValue;
                }
                // Each raster is copied into the layer for its date. Days with no file keep
                // whatever the newly built cube holds for them.
                _cube.getRaster(dt).copyFrom(r);
            }
        }
        // end


        // begin DataFileIO interface
        public override void save(FileWriter writer)
        {
            string filename = writer.FileName;
            FileInfo fi = new FileInfo(filename);
            string f = DataFileIO.filenameOnly(fi);
            string ext = fi.Extension;
            DirectoryInfo coll = fi.Directory;
            string d = coll.FullName;

            for (int i = 0; i < _cube.length; i++)
            {
                Raster r = _cube.getRaster(i);
                string dateString = this.dateString(_cube, i);
                // The full given name serves as the prefix, and the base class's date string for
                // layer i goes before the extension.
                string theone = d + "\\" + f + dateString + ext;
                ArcAsciiRasterIO aa = new ArcAsciiRasterIO();
                aa.use(r);
                aa.save(theone);
            }
        }
        // end

        #endregion
    }
}
