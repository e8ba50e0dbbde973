/*
 * Loads a .MIF interchange file as point, line or region geometry, and takes its attribute values
 * from the companion .MID file. load runs three steps in a fixed order on one reader. readHeader
 * records column names and types and stops after the Data line. readGeometry builds the geometry
 * from the rest of the file. readData then needs both the columns and the geometry, because it
 * creates one Data per column from the geometry and fills the values by column type. Saving is not
 * supported: canSave returns false and save throws.
 */
using System;
using System.IO;
using TIME.Core.Metadata;
using TIME.DataTypes.Polygons;

namespace TIME.DataTypes.IO
{
    [WorksWith(typeof(SiteData))]
    [WorksWith(typeof(ArcData))]
    public class MapinfoInterchangeIO : DataFileIO
    {
        /// <summary>
        /// Set by readGeometry from the first recognised object keyword and left unchanged after
        /// that.
        /// </summary>
        private BasicGeometry _geometry;
        private Core.Data[] _dataSets;
        /// <summary>
        /// Parallel arrays filled by readHeader; index i describes the i-th comma-separated value
        /// of each .MID line.
        /// </summary>
        private string[] columnsNames;
        private Type[] columnTypes;

        /// <summary>
        /// Initializes a new instance of the <see cref="MapinfoInterchangeIO"/> class.
        /// </summary>
        public MapinfoInterchangeIO()
            : base()
        {
        }
        /// <summary>
        /// Sets the current set of data that will be used for saving, performs any overhead calculations that need only be done once regardless of number of times saved
        /// </summary>
        /// <param name="d"></param>
        protected override void useData(Core.Data d)
        {
        }
        /// <summary>
        /// Does writing require a particular input filename? if not the output filename designated is always used
        /// </summary>
        /// <param name="filename">the desired input filename</param>
        /// <returns>bool signifying whether writing will occur to this filename</returns>
        public override bool canSave(string filename)
        {
            // Always false, because save throws.
            return false;
        }

        public override Core.IGeometry geometry
        {
            get { return _geometry; }
        }

        public override Core.Data[] dataSets
        {
            get { return _dataSets; }
        }

        public override string filter()
        {
            return ".MIF";
        }
        public override string description()
        {
            return "Mapinfo Interchange Files";
        }

        public override void load(FileReader reader)
        {
            string filename = reader.FileName;
            StreamReader sr = new StreamReader(reader.fileStream());
            try
            {
                readHeader(sr);
                readGeometry(sr);

                readData(sr, filename);
            }
            finally
            {
                // The .MIF reader is closed even when a step fails; readData opens and closes its
                // own reader for the .MID file.
                sr.Close();
            }

        }
        private void readHeader(StreamReader sr)
        {
            // Reads lines until one starts with "Data", and parses the Columns block on the way.
            bool done = false;
            string line = "";
            while (!done)
            {
                line = sr.ReadLine();
                string[] words = DataFileIO.splitOnWhitespace(line);
                if (words.Length == 0)
                    continue;
                if (words[0] == "Data")
                {
                    done = true;
                    // The line after "Data" is read and dropped, so readGeometry starts on the
                    // line that follows it.
                    line = sr.ReadLine();
                }
                else if (words[0] == "Columns")
                {
                    int colCount = int.Parse(words[1]);
                    columnsNames = new string[colCount];
                    columnTypes = new Type[colCount];
                    for (int i = 0; i < colCount; ++i)
                    {
                        line = sr.ReadLine().Trim();
                        string[] segs = line.Split(' ');
                        columnsNames[i] = segs[0];
                        string t = segs[1].ToLower();
                        // Char, date and logical columns are read as strings; every other type is
                        // parsed as a number.
                        if (t.IndexOf("char") > -1 || t == "date" || t == "logical")
                        {
                            columnTypes[i] = typeof(string);
                        }
                        else
                        {
                            columnTypes[i] = typeof(double);
                        }
                    }
                }
            }
        }
        private void readGeometry(StreamReader sr)
        {
            string line = "";
            line = sr.ReadLine();
            while (line != null)
            {
                string[] words = DataFileIO.splitOnWhitespace(line);
                if (words.Length == 0)
                    words = new string[] { "" };
                // The first Pline, Point or Region keyword fixes the geometry type for the whole
                // file. Lines starting with any other word, such as styling lines, are ignored.
                if (_geometry == null)
                {
                    if (words[0] == "Pline")
                    {
                        _geometry = new Arcs();
                    }
                    else if (words[0] == "Point")
                    {
                        _geometry = new Sites();
                    }
                    else if (words[0] == "Region")
                    {
                        _geometry = new GEORegions();
                    }
                }
                if (words[0] == "Pline")
                {
                    readArc(words, sr);
                }
                else if (words[0] == "Point")
                {
                    (_geometry as Sites).add(new Coordinate(double.Parse(words[1]), double.Parse(words[2])));
                    line = sr.ReadLine();
                    // After a point the next line is read ahead. If it is not a Symbol line,
                    // continue handles it as the next record without reading another line; a
                    // Symbol line falls through and is skipped by the read below.
                    if (line != null && !line.Trim().StartsWith("Symbol", StringComparison.OrdinalIgnoreCase))
                        continue;
                }
                else if (words[0] == "Region")
                {
                    readRegion(words, sr);
                }
                line = sr.ReadLine();
            }
        }
        /// <summary>
        /// "Pline n" is one section of n points. "Pline Multiple k" is k sections, each with its
        /// own point-count line. A bare "Pline" reads its point count from the next line.
        /// </summary>
        private void readArc(string[] headerLineComponents, StreamReader sr)
        {
            int segCount = 1;
            int pointCount = -1;
            if (headerLineComponents.Length == 3)
            {
                segCount = int.Parse(headerLineComponents[2]);
            }
            else if (headerLineComponents.Length == 2)
            {
                pointCount = int.Parse(headerLineComponents[1]);
            }
            Arc arc = new Arc();
            for (int i = 0; i < segCount; ++i)
            {
                if (pointCount == -1)
                {
                    string pcline = sr.ReadLine();
                    string[] pc = DataFileIO.splitOnWhitespace(pcline);
                    pointCount = int.Parse(pc[0]);
                }
                arc.add(readPolyLine(sr, pointCount));
                // Reset so every later section reads its own count line.
                pointCount = -1;
            }
            (_geometry as Arcs).add(arc);
        }
        /// <summary>
        /// "Region k" holds k polygons, each made of a point-count line followed by that many
        /// coordinate lines; a bare "Region" is read as one polygon.
        /// </summary>
        private void readRegion(string[] headerLineComponents, StreamReader sr)
        {
            int polyCount = 1;
            int pointCount = -1;
            if (headerLineComponents.Length == 2)
            {
                polyCount = int.Parse(headerLineComponents[1]);
            }
            GEORegion region = new GEORegion();
            for (int i = 0; i < polyCount; ++i)
            {
                string pcline = sr.ReadLine();
                string[] pc = DataFileIO.splitOnWhitespace(pcline);
                pointCount = int.Parse(pc[0]);

                region.add(new Polygon(readPolyLine(sr, pointCount)));
            }
            (_geometry as GEORegions).add(region);
        }
        private void readData(StreamReader sr, string filename)
        {
            Core.Data d = geometry.blankData();
            // The array is created with the runtime type of the geometry's blank Data, so it is an
            // array of that concrete Data type.
            _dataSets = (Core.Data[])Array.CreateInstance(d.GetType(), columnsNames.Length);
            for (int i = 0; i < _dataSets.Length; ++i)
            {
                _dataSets[i] = geometry.blankData();
                _dataSets[i].name = columnsNames[i];
                _dataSets[i].uniform(0);
            }
            // Derives the companion file name, for example "roads.mif" becomes "roads.mid".
            string datFilename = filename.TrimEnd('f', 'F');
            datFilename += 'd';
            StreamReader dsr = new StreamReader(datFilename);
            try
            {
                int geomIndex = 0;
                string line = dsr.ReadLine();
                // Each .MID line holds the values for one geometry, in the same order the objects
                // appeared in the .MIF file.
                while (line != null)
                {
                    string[] colSplit = DataFileIO.splitCSVLine(line);
                    for (int i = 0; i < colSplit.Length; ++i)
                    {
                        if (columnTypes[i] == typeof(string))
                        {
                            _dataSets[i].setObjectByIndex(geomIndex, colSplit[i]);
                        }
                        else
                        {
                            _dataSets[i][geomIndex] = double.Parse(colSplit[i]);
                        }
                    }
                    ++geomIndex;
                    line = dsr.ReadLine();
                }
            }
            finally
            {
                dsr.Close();
            }
        }
        /// <summary>
        /// Reads pointCount lines, each holding x then y separated by whitespace.
        /// </summary>
        private PolyLine readPolyLine(StreamReader sr, int pointCount)
        {
            PolyLine pl = new PolyLine();
            for (int j = 0; j < pointCount; ++j)
            {
                string pline = sr.ReadLine();
                string[] ps = DataFileIO.splitOnWhitespace(pline);
                pl.add(new Coordinate(double.Parse(ps[0]), double.Parse(ps[1])));
            }
            return pl;
        }
        public override void save(FileWriter writer)
        {
            throw new IOException("Cannot save Mapinfo Interchange Format YET");
        }
    }
}
