/*
 * Round-trip tests for vector files. Sites, arcs and regions are written as shapefiles with one
 * VALUE column, which DBFAccess checks, and are read back as geometry by TIMEVectorIO under a
 * .shpt name. TIMEVectorIO's own save is checked to keep a data set with its name. A DBF built
 * through ShapeLib is loaded as the category table of a raster. All files go in a TestShapefiles
 * folder under the temp path.
 */
using System;
using System.Collections;
using System.IO;
using NUnit.Framework;
using TIME.Core;
using TIME.DataTypes;
using TIME.DataTypes.IO;
using TIME.DataTypes.Polygons;
using TIME.Tests.DataTypesTests.PolygonTests;

namespace TIME.Tests.DataTypesTests.IOTests
{
    /// <summary>
    /// Shapefiles written through shapelib (libshp2) and read back by TIMEVectorIO and DBFAccess.
    /// </summary>
    [TestFixture]
    public class TestShapefiles
    {
        private string dir;

        [SetUp]
        public void SetUp()
        {
            dir = Path.Combine(Path.GetTempPath(), "TestShapefiles");
            // CreateDirectory leaves an existing folder in place, so files from earlier runs are
            // overwritten by name.
            Directory.CreateDirectory(dir);
        }

        /// <summary>
        /// Item i gets i + 0.5, so every value is non-zero and fractional; only the loaded geometry
        /// is returned, not the values.
        /// </summary>
        private IGeometry writeWithShapelibAndRead(BasicGeometry g, string name)
        {
            Data values = g.blankData();
            values.name = "VALUE";
            for (int i = 0; i < g.count(); i++)
                values[i] = i + 0.5;
            string shp = Path.Combine(dir, name + ".shp");
            new ShapeFileIO(new[] { values }, g).save(shp);
            CollectionAssert.AreEqual(new[] { "VALUE" }, new DBFAccess(shp).columnNames());

            // TIMEVectorIO loads the same bytes under a .shpt name; overwrite true lets a rerun
            // replace the copy.
            File.Copy(shp, Path.Combine(dir, name + ".shpt"), true);
            TIMEVectorIO io = new TIMEVectorIO();
            io.load(Path.Combine(dir, name + ".shpt"));
            return io.geometry;
        }

        [Test]
        public void testPointsLinesAndPolygons()
        {
            Sites sites = new Sites();
            sites.add(new Coordinate(1, 2));
            sites.add(new Coordinate(3, 5));
            Assert.IsTrue(sites.IsCompatibleWith(writeWithShapelibAndRead(sites, "sites")));

            Arcs arcs = new Arcs();
            arcs.add(new Arc(new ArrayList { new Coordinate(0, 0), new Coordinate(1, 1), new Coordinate(2, 0) }));
            Assert.IsTrue(arcs.IsCompatibleWith(writeWithShapelibAndRead(arcs, "arcs")));

            GEORegions regions = new GEORegions();
            regions.add(TestGEORegions.square(0, 0, 2));
            regions.add(TestGEORegions.square(5, 1, 3));
            GEORegions read = (GEORegions)writeWithShapelibAndRead(regions, "regions");
            Assert.IsTrue(regions.IsCompatibleWith(read));
            // Side 3 gives an area of 9 for the second region.
            Assert.AreEqual(9, read.item(1).item(0).area());

            // TIMEVectorIO's own format keeps the attributes beside the geometry
            GEORegionData values = (GEORegionData)regions.blankData();
            values.name = "VALUE";
            values[1] = -2;
            string shpt = Path.Combine(dir, "copy.shpt");
            new TIMEVectorIO(new Data[] { values }, regions).save(shpt);
            TIMEVectorIO io = new TIMEVectorIO();
            io.load(shpt);
            Assert.AreEqual("VALUE", io.dataSets[0].name);
            Assert.AreEqual(-2, io.dataSets[0][1]);
            Assert.IsTrue(regions.IsCompatibleWith(io.geometry));
        }

        [Test]
        public void testRasterAttributeTable()
        {
            // Creates an integer VALUE field five wide and a 20-character NAME field, with row 0
            // holding 7 and forest; the handle is closed before the file is read.
            IntPtr dbf = ShapeLib.DBFCreate(Path.Combine(dir, "land.dbf"));
            ShapeLib.DBFAddField(dbf, "VALUE", ShapeLib.DBFFieldType.FTInteger, 5, 0);
            ShapeLib.DBFAddField(dbf, "NAME", ShapeLib.DBFFieldType.FTString, 20, 0);
            ShapeLib.DBFWriteDoubleAttribute(dbf, 0, 0, 7);
            ShapeLib.DBFWriteStringAttribute(dbf, 0, 1, "forest");
            ShapeLib.DBFClose(dbf);

            Raster r = new Raster(2, 2);
            // Given land.flt, the loader is expected to find land.dbf beside it and key each row,
            // a Hashtable of column to value, by its VALUE, here 7.0.
            new RasterDBF(Path.Combine(dir, "land.flt")).loadIntoRaster(r);
            Hashtable row = (Hashtable)r.Categories[7.0];
            Assert.AreEqual("forest", row["NAME"]);
            Assert.AreEqual(7, row["VALUE"]);
        }
    }
}
