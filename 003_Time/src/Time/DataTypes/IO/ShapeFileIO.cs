/*
 * Writes a geometry and its data as a shapefile: save creates the .shp and .shx from the file name
 * without its extension, writes one shape per geometry item, closes them, then writeTable writes
 * the .dbf with one record per item in the same order, so record i describes shape i. shapeType
 * picks the shape kind from the geometry's class, and shape(i) turns item i into shapelib's flat
 * vertex arrays.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TIME.Core;
using TIME.DataTypes.Polygons;

namespace TIME.DataTypes.IO
{
    /// <summary>
    /// Writes data on sites, arcs or regions as an ESRI shapefile (.shp, .shx and .dbf) through
    /// shapelib: one shape per item of the geometry, one dBase column per Data (the category names
    /// for classified data, the numbers otherwise).
    /// </summary>
    public class ShapeFileIO
    {
        private readonly Data[] _data;
        private readonly IGeometry _geometry;

        public ShapeFileIO(Data[] data, IGeometry geometry)
        {
            _data = data;
            _geometry = geometry;
        }

        public void save(string filename)
        {
            string basename = Path.ChangeExtension(filename, null);
            // shapeType throws for any geometry other than Sites, Arcs or GEORegions, before any
            // file is created.
            IntPtr shp = ShapeLib.SHPCreate(basename, shapeType());
            if (shp == IntPtr.Zero)
                throw new IOException("Cannot create shapefile " + filename);
            try
            {
                for (int i = 0; i < _geometry.count(); i++)
                {
                    IntPtr obj = shape(i);
                    // -1 appends a new shape; the native object is destroyed right after writing,
                    // as nothing keeps it.
                    ShapeLib.SHPWriteObject(shp, -1, obj);
                    ShapeLib.SHPDestroyObject(obj);
                }
            }
            finally
            {
                ShapeLib.SHPClose(shp);
            }
            writeTable(basename + ".dbf");
        }

        private ShapeLib.ShapeType shapeType()
        {
            if (_geometry is Sites) return ShapeLib.ShapeType.Point;
            if (_geometry is Arcs) return ShapeLib.ShapeType.PolyLine;
            if (_geometry is GEORegions) return ShapeLib.ShapeType.Polygon;
            throw new ArgumentException("No shapefile type for " + _geometry.GetType().Name);
        }

        private IntPtr shape(int i)
        {
            // Each part is one vertex list: a single point for a site, one part per item of an
            // arc, one ring per polygon of a region.
            List<List<Coordinate>> parts = new List<List<Coordinate>>();
            if (_geometry is Sites)
                parts.Add(new List<Coordinate> { ((Sites)_geometry).item(i) });
            else if (_geometry is Arcs)
            {
                Arc arc = ((Arcs)_geometry).item(i);
                for (int j = 0; j < arc.count(); j++)
                {
                    List<Coordinate> part = new List<Coordinate>();
                    for (int k = 0; k < arc.item(j).count(); k++)
                        part.Add(arc.item(j).item(k));
                    parts.Add(part);
                }
            }
            else
            {
                GEORegion region = ((GEORegions)_geometry).item(i);
                for (int j = 0; j < region.count(); j++)
                {
                    Polygon p = region.item(j);
                    List<Coordinate> ring = new List<Coordinate>();
                    for (int k = 0; k < p.pointCount; k++)
                        ring.Add(p.point(k));
                    // Rings are closed by repeating the first point, e.g. a triangle of 3 points
                    // is written as 4 vertices.
                    ring.Add(p.point(0));
                    parts.Add(ring);
                }
            }

            // Flattens the parts into x and y, with starts holding each part's first vertex index,
            // e.g. parts of 3 and 4 vertices give starts {0, 3} and 7 vertices; E becomes x and N
            // becomes y.
            List<int> starts = new List<int>();
            List<double> x = new List<double>(), y = new List<double>();
            foreach (List<Coordinate> part in parts)
            {
                starts.Add(x.Count);
                foreach (Coordinate c in part)
                {
                    x.Add(c.E);
                    y.Add(c.N);
                }
            }
            // No part types, Z or M values are passed.
            return ShapeLib.SHPCreateObject(shapeType(), -1, starts.Count, starts.ToArray(), null, x.Count,
                                            x.ToArray(), y.ToArray(), null, null);
        }

        private void writeTable(string dbfname)
        {
            IntPtr dbf = ShapeLib.DBFCreate(dbfname);
            if (dbf == IntPtr.Zero)
                throw new IOException("Cannot create " + dbfname);
            try
            {
                // Fields are added in the order of _data, so field f below is _data[f]:
                // 64-character text for classified data, 19-wide doubles with 8 decimals
                // otherwise.
                foreach (Data d in _data)
                {
                    string column = DBFAccess.makeDBFAcceptableColumnName(d.name);
                    if (d.classified)
                        ShapeLib.DBFAddField(dbf, column, ShapeLib.DBFFieldType.FTString, 64, 0);
                    else
                        ShapeLib.DBFAddField(dbf, column, ShapeLib.DBFFieldType.FTDouble, 19, 8);
                }
                for (int i = 0; i < _geometry.count(); i++)
                    for (int f = 0; f < _data.Length; f++)
                    {
                        if (_data[f].classified)
                            ShapeLib.DBFWriteStringAttribute(dbf, i, f, Convert.ToString(_data[f].getObjectByIndex(i)));
                        else
                            ShapeLib.DBFWriteDoubleAttribute(dbf, i, f, _data[f][i]);
                    }
            }
            finally
            {
                ShapeLib.DBFClose(dbf);
            }
        }
    }
}
