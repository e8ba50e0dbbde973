/*
 * Reads and writes vector geometry with attribute tables as a trio of files: a .shpt geometry
 * file, a .shxt index and a flat attribute file handled by TIMEVectorFlatDBFAccess. load reads the
 * 100-byte header, builds Sites, Arcs or GEORegions from its shape type, sizes the data array from
 * the attribute column count, reads records until the stream ends, then fills the attribute
 * values. save writes matching headers to the geometry and index files, then one record per
 * feature to both, sharing the recordNumber and offset counters, and passes the data to the
 * attribute writer. Header and record lengths and offsets count 16-bit words and are stored
 * big-endian; shape content goes through BinaryReader/BinaryWriter and so is little-endian.
 */
using System;
using System.Collections.Generic;

using System.IO;

using TIME.DataTypes.Polygons;
using TIME.Tools;
using TIME.Core;
using TIME.Core.Metadata;

namespace TIME.DataTypes.IO
{
    // Note this class is based on the Esri Shape File specification.
    [Binary]
    [WorksWith(typeof(GEORegionData))]
    [WorksWith(typeof(ArcData))]
    [WorksWith(typeof(SiteData))]

    [Summary("This a modeifcation of an ESRI Shape using a flat file instead of a database file, simply for portability."
        + "ESRI Shapefiles are used to store point, line and polygon data for use with ArcView and related tools."
        +" Like the shapefile, the complete TIME vector file is represented by three files. The geometry (.shpt), data (.datt) and an index file (.shxt)")]
    [Aka("TIME Vector Files (SHPT)")]
    [Url("http://www.esri.com/library/whitepapers/pdfs/shapefile.pdf")]
    public class TIMEVectorIO : DataFileIO, IDisposable
    {
        /// <summary>
        /// Dialog-style filter string pairing a label with the .shpt pattern; filter() returns only
        /// the bare extension.
        /// </summary>
        public const string FILTER = "TIME Vector File (*.shpt)|*.shpt";
        
        /// <summary>
        /// Shape type codes as they appear in the header and at the start of each record; load
        /// accepts all but NULL_SHAPE, and save only ever writes POINT, POLYLINE or POLYGON.
        /// </summary>
        public const int NULL_SHAPE = 0;
        public const int POINT = 1;
        public const int POLYLINE = 3;
        public const int POLYGON = 5;
        public const int MULTI_POINT = 8;

        #region Header Class

        /// <summary>
        /// Holds the 100-byte file header: file code, 20 unused bytes, file length, version, shape
        /// type and eight bounding-box doubles.
        /// </summary>
        internal class Header
        {
            /// <summary>
            /// These two are static, so readHeader overwrites the values that later writes of any
            /// header will emit.
            /// </summary>
            public static int fileCode = 9994;
            public static int version = 1000;
            
            /// <summary>
            /// File length in 16-bit words, including the 50 words of the header itself.
            /// </summary>
            public int fileLength;
            public int shapeType;

            public Header()
            {
            }

            public Header(int type)
            {
                this.shapeType = type;
            }

            /// <summary>
            /// Reads a shapefile header from a binary reader (assumes the Reader is in the correct Postion.)
            /// </summary>
            /// <param name="reader">Binary reader to read from.</param>
            public void readHeader(BinaryReader reader)
            {
                // The file code and length are big-endian while version and shape type that follow
                // are read little-endian by ReadInt32.
                byte[] bytes = reader.ReadBytes(4);
                fileCode = bigEToInt32(bytes);

                // Skips the five unused big-endian integers between the file code and the length.
                reader.ReadBytes(20);

                bytes = reader.ReadBytes(4);
                this.fileLength = TIMEVectorIO.bigEToInt32(bytes);

                version = reader.ReadInt32();
                this.shapeType = reader.ReadInt32();

                // The eight bounding-box doubles are skipped; load rebuilds extents from the
                // geometry rather than trusting the header.
                reader.ReadDouble();
                reader.ReadDouble();
                reader.ReadDouble();
                reader.ReadDouble();
                reader.ReadDouble();
                reader.ReadDouble();
                reader.ReadDouble();
                reader.ReadDouble();
            }

            /// <summary>
            /// Writes a shapefile header to a binary writer (assumes the writer is in the correct Postion.)
            /// </summary>
            /// <param name="writer">Binary writer to write to.</param>
            public static void writeSHPHeader(BinaryWriter writer, IGeometry g)
            {
                // Byte layout must match readHeader: big-endian code, five zero ints (20 bytes),
                // big-endian length, then little-endian version and type.
                writer.Write(TIMEVectorIO.int32ToBigE(fileCode));
                writer.Write(0);
                writer.Write(0);
                writer.Write(0);
                writer.Write(0);
                writer.Write(0);

                //compute the rest of the header

                int shapeType = 0;
                // 50 words = 100 header bytes; every record length below is also in words so the
                // total can be written straight into the header.
                int fileLength = 50; //for the header
                double north = 0;
                double south = 0;
                double east = 0;
                double west = 0;

                if (g.GetType() == typeof(Arcs))
                {
                    shapeType = POLYLINE;
                    for (int i = 0; i < ((Arcs)g).count(); i++)
                    {
                        Arc line = ((Arcs)g).item(i);
                        // Per record: 4 words of record header plus 22 words of fixed content
                        // (type 4 bytes, box 32, two counts 8 = 44 bytes), 2 words per part index
                        // and 8 words per point. Example: 2 parts, 5 points gives 22+4+40+4 = 70
                        // words. Must agree with contLength in writeArcs, which omits the
                        // record-header 4.
                        int recordLength = 22 + 2 * line.count() + 8 * line.pointCount() + 4;
                        fileLength += recordLength;
                    }

                    east = ((Arcs)g).east;
                    south = ((Arcs)g).south;
                    west = ((Arcs)g).west;
                    north = ((Arcs)g).north;
                }
                else if (g.GetType() == typeof(GEORegions))
                {
                    shapeType = POLYGON;
                    for (int i = 0; i < ((GEORegions)g).count(); i++)
                    {
                        GEORegion polygon = ((GEORegions)g).item(i);
                        int points = 0;
                        for (int j = 0; j < polygon.count(); j++)
                        {
                            // Each ring is written with its first point repeated to close it,
                            // hence the +1; this must match writeRegions.
                            points += polygon.item(j).pointCount + 1;
                        }
                        int recordLength = 22 + 2 * polygon.count() + 8 * points + 4;
                        fileLength += recordLength;
                    }

                    east = ((GEORegions)g).east;
                    south = ((GEORegions)g).south;
                    west = ((GEORegions)g).west;
                    north = ((GEORegions)g).north;
                }
                else if (g.GetType() == typeof(Sites))
                {
                    shapeType = POINT;
                    for (int i = 0; i < ((Sites)g).count(); i++)
                    {
                        // 14 words per point: 4 for the record header and 10 for content (type 4
                        // bytes plus two doubles 16 bytes = 20 bytes).
                        fileLength += 14;
                    }

                    east = ((Sites)g).east;
                    south = ((Sites)g).south;
                    west = ((Sites)g).west;
                    north = ((Sites)g).north;
                }

                // If the geometry is none of the three handled types, this writes a header-only
                // length of 50, shape type 0 and a zero box.
                writer.Write(TIMEVectorIO.int32ToBigE(fileLength));
                writer.Write(version);
                writer.Write(shapeType);
                // Box order is west, south, east, north (min X, min Y, max X, max Y); the four
                // zero doubles after it fill the remaining header slots.
                writer.Write(west);
                writer.Write(south);
                writer.Write(east);
                writer.Write(north);
                writer.Write(0.0);
                writer.Write(0.0);
                writer.Write(0.0);
                writer.Write(0.0);
            }

            /// <summary>
            /// Index header shares the main header's layout and box; only the length differs.
            /// </summary>
            public static void writeSHXHeader(BinaryWriter writer, IGeometry g)
            {
                writer.Write(TIMEVectorIO.int32ToBigE(fileCode));
                writer.Write(0);
                writer.Write(0);
                writer.Write(0);
                writer.Write(0);
                writer.Write(0);

                //compute the rest of the header

                int shapeType = 0;
                int fileLength = 50; //for the header
                double north = 0;
                double south = 0;
                double east = 0;
                double west = 0;

                if (g.GetType() == typeof(Arcs))
                {
                    shapeType = POLYLINE;
                    for (int i = 0; i < ((Arcs)g).count(); i++)
                    {
                        // Each index entry is 8 bytes, offset plus content length, so 4 words per
                        // feature regardless of its size.
                        fileLength += 4;
                    }

                    east = ((Arcs)g).east;
                    south = ((Arcs)g).south;
                    west = ((Arcs)g).west;
                    north = ((Arcs)g).north;
                }
                else if (g.GetType() == typeof(GEORegions))
                {
                    shapeType = POLYGON;
                    for (int i = 0; i < ((GEORegions)g).count(); i++)
                    {
                        fileLength += 4;
                    }

                    east = ((GEORegions)g).east;
                    south = ((GEORegions)g).south;
                    west = ((GEORegions)g).west;
                    north = ((GEORegions)g).north;
                }
                else if (g.GetType() == typeof(Sites))
                {
                    shapeType = POINT;
                    for (int i = 0; i < ((Sites)g).count(); i++)
                    {
                        fileLength += 4;
                    }

                    east = ((Sites)g).east;
                    south = ((Sites)g).south;
                    west = ((Sites)g).west;
                    north = ((Sites)g).north;
                }

                writer.Write(TIMEVectorIO.int32ToBigE(fileLength));
                writer.Write(version);
                writer.Write(shapeType);
                writer.Write(west);
                writer.Write(south);
                writer.Write(east);
                writer.Write(north);
                writer.Write(0.0);
                writer.Write(0.0);
                writer.Write(0.0);
                writer.Write(0.0);
            }
        }

        #endregion

        #region RecordHeader Class

        /// <summary>
        /// Eight-byte prefix of every record, both integers big-endian; in the index file the same
        /// layout carries the record's offset instead of its number.
        /// </summary>
        internal class RecordHeader
        {
            public int recordNumber;
            public int contentLength;

            public RecordHeader()
            {
            }

            public RecordHeader(int num)
            {
                this.recordNumber = num;
            }

            public void readHeader(BinaryReader reader)
            {
                // contentLength is read but the extract loops take sizes from the part and point
                // counts inside the record instead.
                recordNumber = TIMEVectorIO.bigEToInt32(reader.ReadBytes(4));
                contentLength = TIMEVectorIO.bigEToInt32(reader.ReadBytes(4));
            }

            /// <summary>
            /// Length is in 16-bit words and excludes these 8 bytes.
            /// </summary>
            public static void writeHeader(BinaryWriter writer, int num, int length)
            {
                writer.Write(TIMEVectorIO.int32ToBigE(num));
                writer.Write(TIMEVectorIO.int32ToBigE(length));
            }
        }

        #endregion

        #region DllImport

        [System.Runtime.InteropServices.DllImport("kernel32.dll",
            CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        static extern int GetShortPathName(string LongPath, System.Text.StringBuilder ShortPath, int BufferSize);

        #endregion

        /// <summary>
        /// Attribute data sets, one per attribute column when a table exists; replaced wholesale by
        /// load and grown by useData.
        /// </summary>
        private Data[] _data;
        private IGeometry _geometry;

        /// <summary>
        /// Only set during load; OnUpdateProgress and every read helper depend on it being open.
        /// </summary>
        private BinaryReader reader;
        /// <summary>
        /// Counters shared by the write helpers across one save; save resets them to 1 and 50
        /// before any records are written.
        /// </summary>
        private int recordNumber;
        /// <summary>
        /// Word offset of the next record in the .shpt file, written into the index; starts past
        /// the 50-word header.
        /// </summary>
        private int offset;
        #region Constructors

        public TIMEVectorIO()
        {
            this._data = new Data[0];
        }

        public TIMEVectorIO(Data[] d, IGeometry g)
        {
            this._data = d;
            this._geometry = g;
        }

        #endregion 

        #region Methods



        public void OnUpdateProgress()
        {
            // Percentage of the geometry stream consumed, e.g. position 250 of 1000 bytes reports
            // 25.
            OnUpdateProgress(100 * ((double)reader.BaseStream.Position) / (reader.BaseStream.Length));
        }

        #endregion

        #region DataFileIO Overrides

        public override Data[] dataSets
        {
            get
            {
                return _data;
            }
        }

        public override IGeometry geometry
        {
            get
            {
                return this._geometry;
            }
        }

        protected override void useData(Data d)
        {
            // Accepts a new data set when none exist yet or it is comparable with the first one,
            // then grows the array by one; the geometry is taken from the newly added set.
            if (this._data.Length == 0 || this._data[0].comparable(d))
            {
                Data[] tempData = new Data[this._data.Length + 1];
                this._data.CopyTo(tempData, 0);
                tempData[this._data.Length] = d;
                this._data = tempData;
                this._geometry = d.geometry;
            }
            else
            {
                throw new ArgumentException("All data objects must be comparable", "d");
            }
        }

        public override string description()
        {
            return "TIME Vector Files (SHPT)";
        }

        public override string filter()
        {
            return ".shpt";
        }

        private void setupDataTables(IGeometry g, TIMEVectorFlatDBFAccess dbase, int columnCount)
        {
            // With an attribute table present, allocates one blank data set per column; with zero
            // columns this leaves an empty array. Without a table, one blank set is used.
            if (dbase.databaseExist)
            {
                _data = createArray(columnCount, g.GetType());
                for (int j = 0; j < columnCount; j++)
                {
                    _data[j] = g.blankData();
                }
            }
            else
            {
                _data = createArray(1, g.GetType());
                _data[0] = g.blankData();
            }
        }

        /// <summary>
        /// Returns a typed array matching the geometry kind, so stored elements are SiteData,
        /// GEORegionData or ArcData; any other type yields null.
        /// </summary>
        private static Data[] createArray(int count, Type geometryType)
        {
            Data[] array = null;
            if (geometryType == typeof(Sites))
            {
                array = new SiteData[count];
            }
            else if (geometryType == typeof(GEORegion) || geometryType == typeof(GEORegions))
            {
                array = new GEORegionData[count];
            }
            else if (geometryType == typeof(Arcs) || geometryType == typeof(Arc))
            {
                array = new ArcData[count];
            }
            return array;
        }

        private void extractPoints()
        {
            RecordHeader record = new RecordHeader();
            // Loops record by record until no more bytes can be peeked; each iteration consumes
            // one record header and one point.
            while (reader.PeekChar() != -1)
            {
                record.readHeader(reader);
                Coordinate point = readPoint();
                ((Sites)this._geometry).add(point);
                this.OnUpdateProgress();
            }
        }

        private Coordinate readPoint()
        {
            Coordinate point = new Coordinate();
            // Any record type other than POINT, including null shapes, aborts the whole load.
            if (reader.ReadInt32() == POINT)
            {
                point.E = reader.ReadDouble();
                point.N = reader.ReadDouble();
            }
            else
            {
                throw new Exception("Invalid .shp file.");
            }
            return point;
        }

        private void writePoints(BinaryWriter writer, BinaryWriter shxWriter)
        {
            // Content of a point record is fixed at 10 words (4-byte type plus two 8-byte
            // doubles).
            int len = 0;
            len = 10;
            for (int i = 0; i < ((Sites)this._geometry).count() ; i++)
            {
                RecordHeader.writeHeader(writer, this.recordNumber, len);
                // The index entry stores this record's word offset in place of a record number;
                // offset then advances by content plus the 4-word record header.
                RecordHeader.writeHeader(shxWriter, this.offset, len);
                Coordinate c = ((Sites)this._geometry).item(i);
                // E is written before N, matching readPoint's read order.
                writer.Write(POINT);
                writer.Write(c.E);
                writer.Write(c.N);
                this.recordNumber++;
                offset += len + 4;
            }
        }

        /// <summary>
        /// Multipoint records are flattened: every coordinate of every record becomes a separate
        /// site, so record grouping is lost.
        /// </summary>
        private void extractMultiPointsToPoints()
        {
            RecordHeader record = new RecordHeader();
            while (reader.PeekChar() != -1)
            {
                record.readHeader(reader);
                Coordinate[] point = readMultiPoints();
                foreach (Coordinate c in point)
                {
                    ((Sites)this._geometry).add(c);
                }
                this.OnUpdateProgress();
            }
        }

        private Coordinate[] readMultiPoints()
        {
            Coordinate[] coords;
            if (reader.ReadInt32() == MULTI_POINT)
            {
                // Skips the record's four-double bounding box before the point count.
                reader.ReadDouble();
                reader.ReadDouble();
                reader.ReadDouble();
                reader.ReadDouble();
                int l = reader.ReadInt32();
                // Rejects a negative count or one needing more than the remaining bytes at 16
                // bytes per point, before allocating the array.
                checkCount(l, 16);
                coords = new Coordinate[l];
                for (int i = 0; i < l; i++)
                {
                    coords[i] = new Coordinate(reader.ReadDouble(), reader.ReadDouble());
                }
            }
            else
            {
                throw new Exception("Invalid .shp file.");
            }
            return coords;
        }

        private void extractArcs()
        {
            RecordHeader record = new RecordHeader();
            while (reader.PeekChar() != -1)
            {
                record.readHeader(reader);
                Arc line = readArc();
                ((Arcs)this._geometry).add(line);
                this.OnUpdateProgress();
            }
        }

        private void checkCount(int count, int bytesPerItem)
        {
            // The long cast keeps count * bytesPerItem from overflowing int. Example: count
            // 1,000,000 with 16 bytes needs 16,000,000 bytes; with fewer bytes left in the stream
            // the file is rejected.
            if (count < 0 || (long)count * bytesPerItem > reader.BaseStream.Length - reader.BaseStream.Position)
            {
                throw new Exception("Invalid .shp file.");
            }
        }

        /// <summary>
        /// Reads part start indices and checks they are non-decreasing and no larger than
        /// numPoints, so the differences taken by readArc and readRegion are never negative.
        /// Example: parts [0,3,5] with 8 points gives lengths 3, 2 and 3.
        /// </summary>
        private int[] readPartIndices(int numParts, int numPoints)
        {
            checkCount(numParts, 4);
            int[] parts = new int[numParts];

            for (int i = 0; i < numParts; i++)
            {
                parts[i] = reader.ReadInt32();
            }

            // Checked only after the part indices are read, so it measures the bytes left for the
            // point array itself.
            checkCount(numPoints, 16);
            int previous = 0;
            for (int i = 0; i < numParts; i++)
            {
                if (parts[i] < previous || parts[i] > numPoints)
                {
                    throw new Exception("Invalid .shp file.");
                }
                previous = parts[i];
            }
            return parts;
        }

        private Arc readArc()
        {
            Arc line = new Arc();

            // Record type and bounding box are read past without being checked.
            int shapeType = reader.ReadInt32();
            reader.ReadDouble();
            reader.ReadDouble();
            reader.ReadDouble();
            reader.ReadDouble();
            int numParts = reader.ReadInt32();
            int numPoints = reader.ReadInt32();
            int[] parts = readPartIndices(numParts, numPoints);

            for (int i = 0; i < numParts; i++)
            {
                // Every part except the last runs up to the next start index; the last runs to
                // numPoints.
                if (i != numParts - 1)
                {
                    line.add(readPolyLine(parts[i+1]-parts[i]));
                }
                else
                {
                    line.add(readPolyLine(numPoints - parts[i]));
                }
            }
            return line;

        }

        private void writeArcs(BinaryWriter writer, BinaryWriter shxWriter)
        {
            for (int i = 0; i < ((Arcs)this._geometry).count(); i++)
            {
                Arc line = ((Arcs)this._geometry).item(i);
                // Content length in words: 22 fixed, 2 per part index, 8 per point. Example: 2
                // parts with 5 points gives 22+4+40 = 66 words (132 bytes).
                int contLength = 22 + 2 * line.count() + 8 * line.pointCount();
                RecordHeader.writeHeader(writer, this.recordNumber, contLength);
                this.recordNumber++;
                RecordHeader.writeHeader(shxWriter, this.offset, contLength);
                writer.Write(POLYLINE);
                writer.Write(line.west);
                writer.Write(line.south);
                writer.Write(line.east);
                writer.Write(line.north);
                writer.Write(line.count());
                writer.Write(line.pointCount());
                // Running start index of each part within the record's flat point array, e.g.
                // parts of 3 and 2 points write 0 then 3.
                int d = 0;

                for (int j = 0; j < line.count(); j++)
                {
                    writer.Write(d);
                    d += line.item(j).count();
                }

                // Points follow the index array in part order, so readArc can split them again
                // using those start indices.
                for (int j = 0; j < line.count(); j++)
                {
                    for (int k = 0; k < line.item(j).count(); k++)
                    {
                        writer.Write(line.item(j).item(k).E);
                        writer.Write(line.item(j).item(k).N);
                    }
                }

                // The extra 4 covers the record header, keeping the next index offset aligned with
                // the next record.
                offset += contLength + 4;
            }
        }

        private void extractRegions()
        {
            RecordHeader record = new RecordHeader();
            while (reader.PeekChar() != -1)
            {
                record.readHeader(reader);
                GEORegion region = readRegion();
                ((GEORegions)this._geometry).add(region);
                this.OnUpdateProgress();
            }
        }

        /// <summary>
        /// Reads one polygon record, turning each part into its own Polygon; the part-index checks
        /// match readArc.
        /// </summary>
        private GEORegion readRegion()
        {
            GEORegion region = new GEORegion();

            int shapeType = reader.ReadInt32();
            reader.ReadDouble();
            reader.ReadDouble();
            reader.ReadDouble();
            reader.ReadDouble();
            int numParts = reader.ReadInt32();
            int numPoints = reader.ReadInt32();
            int[] parts = readPartIndices(numParts, numPoints);

            for (int i = 0; i < numParts; i++)
            {
                if (i != numParts - 1)
                {
                    region.add(readPolygon(parts[i + 1] - parts[i]));
                }
                else
                {
                    region.add(readPolygon(numPoints - parts[i]));
                }
            }
            return region;

        }

        /// <summary>
        /// The points are kept as read, so a closing point repeated in the file stays in the ring.
        /// </summary>
        private Polygon readPolygon(int length)
        {
            Polygon newPoly = new Polygon();
            newPoly.addLine(readPolyLine(length));
            return newPoly;
        }

        private void writeRegions(BinaryWriter writer, BinaryWriter shxWriter)
        {
            for (int i = 0; i < ((GEORegions)this._geometry).count(); i++)
            {
                GEORegion region = ((GEORegions)this._geometry).item(i);
                // Points written per record include one closing point per ring, e.g. a triangle of
                // 3 points writes 4.
                int points = 0;
                for (int j = 0; j < region.count(); j++)
                {
                    points += region.item(j).pointCount+1;
                }
                int contLength = 22 + 2 * region.count() + 8 * points;
                RecordHeader.writeHeader(writer, this.recordNumber, contLength);
                RecordHeader.writeHeader(shxWriter, this.offset, contLength);

                writer.Write(POLYGON);
                writer.Write(region.west);
                writer.Write(region.south);
                writer.Write(region.east);
                writer.Write(region.north);
                writer.Write(region.count());
                writer.Write(points);

                // Part start indices step by pointCount+1 so each ring's closing point is counted
                // in its span.
                int d = 0;

                for (int j = 0; j < region.count(); j++)
                {
                    writer.Write(d);
                    d += region.item(j).pointCount + 1; 
                }

                for (int j = 0; j < region.count(); j++)
                {
                    for (int k = 0; k < region.item(j).pointCount; k++)
                    {
                        writer.Write(region.item(j).point(k).E);
                        writer.Write(region.item(j).point(k).N);
                    }
                    // Repeats the ring's first point to close it; an empty ring would fail here on
                    // point(0).
                    writer.Write(region.item(j).point(0).E);
                    writer.Write(region.item(j).point(0).N);
                }
                // Unlike writeArcs, the record number is advanced after the content; the written
                // value is the same.
                this.recordNumber++;
                offset += contLength + 4;
            }
        }

        /// <summary>
        /// Reads length pairs of doubles, E then N, with no type prefix; callers supply the count
        /// from the part indices.
        /// </summary>
        private PolyLine readPolyLine(int length)
        {
            PolyLine pol = new PolyLine();
            for (int i = 0; i < length; i++)
            {
                Coordinate p = new Coordinate();
                p.E = reader.ReadDouble();
                p.N = reader.ReadDouble();
                pol.add(p);
            }
            return pol;
        }

        #endregion

        /// <summary>
        /// Assembles four bytes most-significant first: bytes[0] lands in the top byte and bytes[3]
        /// in the bottom, e.g. {0,0,1,2} gives 258. Fewer than four bytes throws an index error.
        /// </summary>
        public static int bigEToInt32(byte[] bytes)
        {
            uint num = 0;
            for (int i = 3; i > -1; i--)
            {
                num |= ((uint)bytes[i]) << ((3 - i) * 8);
            }

            return (int)num;
        }

        /// <summary>
        /// Inverse of bigEToInt32: fills from the last byte backwards with the low byte each time,
        /// e.g. 258 becomes {0,0,1,2}; the uint shift keeps negatives from sign-extending.
        /// </summary>
        public static byte[] int32ToBigE(int num)
        {
            byte[] bytes = new byte[4];
            uint number = (uint)num;
            for (int i = 3; i >= 0; i--)
            {
                bytes[i] = (byte)(255 & number);
                number = number >> 8;
            }
            return bytes;
        }


        public override void save(FileWriter fWriter)
        {
            // The index path replaces the last four characters of the name, e.g. roads.shpt
            // becomes roads.shxt; a name shorter than four characters throws.
            string fn = fWriter.FileName;
            BinaryWriter writer = new BinaryWriter(fWriter.fileStream());
            BinaryWriter sWriter = null;
            try
            {
            string shxn = fn.Substring(0, fn.Length - 4) + "shxt";
            
            sWriter = new BinaryWriter(fWriter.newFileStream(shxn));


           // Counters must be reset before every save because the write helpers only ever increase
           // them.
           recordNumber = 1;
           offset = 50; 

            // Headers go first so the files start at the 50-word offset the counters assume; their
            // lengths are computed up front from the geometry, not from what is written.
            Header.writeSHPHeader(writer, this._geometry);
            Header.writeSHXHeader(sWriter, this._geometry);

            if (this._geometry.GetType() == typeof(Arcs))
            {
                this.writeArcs(writer, sWriter);
            }
            else if (this._geometry.GetType() == typeof(GEORegions))
            {
                this.writeRegions(writer, sWriter);
            }
            else if (this._geometry.GetType() == typeof(Sites))
            {
                this.writePoints(writer, sWriter);
            }
           

            // The attribute file is written from the same base name after the geometry, inside the
            // try so the writers still close if it throws.
            TIMEVectorFlatDBFAccess dbase = new TIMEVectorFlatDBFAccess(fn);

            dbase.createTable(this._data, this._geometry);

            }
            finally
            {
                // Closing the writers in finally releases both streams even when a write fails
                // part way.
                writer.Close();
                if (sWriter != null) sWriter.Close();
            }
            
        }

        public override bool canSave(string filename)
        {
            return true;
        }

        public override void load(FileReader fReader)
        {

            // Opens only when the named file exists; otherwise throws FileNotFoundException.
            string fn = fReader.FileName;
            if (File.Exists(fn))
            {
                try
                {
                    this.reader = new BinaryReader(fReader.fileStream());
                    Header h = new Header();
                    h.readHeader(this.reader);

                    // Cleared before rebuilding so a failed read never leaves the previous
                    // geometry paired with new data.
                    _geometry = null;

                    //determine number of attributes
                    TIMEVectorFlatDBFAccess dbase = new TIMEVectorFlatDBFAccess(fn);
                    // Column count is taken before the geometry is read because setupDataTables
                    // needs it to size the data array.
                    int columnCount = dbase.databaseExist ? dbase.columnCount() : 0;

                    switch (h.shapeType)
                    {
                        case POINT:
                            this._geometry = new Sites();
                            this.setupDataTables(this._geometry, dbase, columnCount);
                            extractPoints();
                            break;
                        case MULTI_POINT:
                            this._geometry = new Sites();
                            this.setupDataTables(this._geometry, dbase, columnCount);
                            extractMultiPointsToPoints();
                            break;
                        case POLYLINE:
                            this._geometry = new Arcs();
                            this.setupDataTables(this._geometry, dbase, columnCount);
                            extractArcs();
                            break;
                        case POLYGON:
                            this._geometry = new GEORegions();
                            this.setupDataTables(this._geometry, dbase, columnCount);
                            extractRegions();
                            break;
                        default:
                            // NULL_SHAPE and unknown types end the load here; the finally block
                            // still closes the reader.
                            throw new Exception("Cant read shp files of type (" + h.shapeType + ")");
                    }


                    
                    // Attribute values are loaded only after all features exist, so rows can be
                    // matched to the geometry.
                    if (dbase.databaseExist)
                        dbase.extractTableIntoDatas(this._data, this._geometry);
                }
                finally
                {
                    if (this.reader != null)
                    {
                        this.reader.Close();
                    }
                }
            }
            else
            {
                throw new FileNotFoundException("Cannot find shapefile: " + fn, fn);
            }

        }

        /// <summary>
        /// Builds a path in the same folder whose base name passes makeDBFAcceptableTableName, is
        /// cut to maxLength (0 means 8) and does not clash with an existing file. On a clash the
        /// tail is overwritten by a counter: roads becomes road1, road2, and at 10 roa10.
        /// </summary>
        public static string makeValidShapeFileName(string n, int maxLength)
        {
            if (maxLength == 0) maxLength = 8;
            FileInfo fi = new FileInfo(n);
            string file = fi.Name;
            file = file.Remove(file.Length - fi.Extension.Length, fi.Extension.Length);
            file = DBFAccess.makeDBFAcceptableTableName(file);
            
            if (file.Length > maxLength)
            {
                file = file.Remove(maxLength, file.Length - maxLength);
            }

            int i = 1;
            while (File.Exists(fi.Directory + "\\" + file + fi.Extension))
            {
                int digits = getNumberOfDigits(i);
                // Stops when the counter has more digits than the name has characters; the check
                // after the loop then throws if the name is still taken.
                if (digits > file.Length)
                {
                    break;
                }
                file = file.Remove(file.Length - digits, digits);
                file = file.Insert(file.Length, i.ToString());
                i++;
            }
            if (File.Exists(fi.Directory + "\\" + file + fi.Extension))
            {
                throw new Exception("Could not generate unique name for shape file");
            }
            return fi.Directory + "\\" + file + fi.Extension;
        }

        static int getNumberOfDigits(int d)
        {
            // Counts decimal digits by range for values below 100000; larger magnitudes return -1.
            double number = Math.Abs(d);
            if (number >= 0 && number < 10)
            {
                return 1;
            }
            if (number >= 10 && number < 100)
            {
                return 2;
            }
            if (number >= 100 && number < 1000)
            {
                return 3;
            }
            if (number >= 1000 && number < 10000)
            {
                return 4;
            }
            if (number >= 10000 && number < 100000)
            {
                return 5;
            }
            // its too big!
            return -1;
        }


        #region IDisposable Members

        public virtual void Dispose()
        {
            
        }

        #endregion
    }
}
