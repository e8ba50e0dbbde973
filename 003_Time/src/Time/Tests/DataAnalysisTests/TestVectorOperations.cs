/*
 * Tests of the vector operations on region and site data. The regions helper wraps one polygon as
 * one-region data, which feeds the PolygonTools union, intersection and subtraction and the
 * BufferPolygons operation. Site data are clipped both to a polygon and to a raster. Each
 * operation object is set up through its fields, run once with runTimeStep, and read through
 * result or dest.
 */
using NUnit.Framework;
using TIME.DataTypes;
using TIME.DataAnalysis.VectorOperations;
using TIME.DataAnalysis.VectorOperations.RGraph;
using TIME.DataTypes.Polygons;
using TIME.Tests.DataTypesTests.PolygonTests;

namespace TIME.Tests.DataAnalysisTests
{
    [TestFixture]
    public class TestVectorOperations
    {
        /// <summary>
        /// blankData gives data for every region of the new collection, here just one, and that
        /// region is set to 1.
        /// </summary>
        private static GEORegionData regions(Polygon p)
        {
            GEORegions g = new GEORegions();
            g.add(p);
            GEORegionData d = (GEORegionData)g.blankData();
            d[0] = 1;
            return d;
        }

        [Test]
        public void testOverlayAndBuffer()
        {
            // two 2x2 squares overlapping in a 1x1 square; their edges lie on the spatial index's bucket lines
            GEORegionData a = regions(TestGEORegions.square(0, 0, 2));
            GEORegionData b = regions(TestGEORegions.square(1, 1, 2));
            // Two 2x2 squares of area 4 share a 1x1 square, so the union area is 4 + 4 − 1 = 7;
            // its value is expected to equal the 5 passed last.
            GEORegionData union = PolygonTools.Union(new[] { a, b }, 0.001, 5);
            Assert.AreEqual(7, union.regions.item(0).item(0).area(), 1e-9);
            Assert.AreEqual(5, union[0]);

            GEORegionData[] both = PolygonTools.Intersect(new[] { a, b }, 0.001);
            Assert.AreEqual(1, both[0].regions.count());
            Assert.AreEqual(1, PolygonTools.Area(both[0].regions.item(0)), 1e-9);

            GEORegionData[] rest = PolygonTools.Subtract(new[] { a }, new[] { b }, 0.001);
            // Removing the shared 1x1 square from the first square leaves 4 − 1 = 3.
            Assert.AreEqual(3, PolygonTools.Area(rest[0].regions.item(0)), 1e-9);

            BufferPolygons buffer = new BufferPolygons();
            buffer.sourceData = a;
            buffer.buffer = 0.5;
            // Expected area: square 4, strips 4 × 2 × 0.5 = 4, and four quarter circles of radius
            // 0.5 making π × 0.25 = π/4; the 1e-3 tolerance allows for the chords.
            buffer.runTimeStep();
            // the square, four 2 x 0.5 strips and four quarter circles (drawn as short chords)
            Assert.AreEqual(8 + System.Math.PI / 4, buffer.result.regions.item(0).item(0).area(), 1e-3);
        }

        [Test]
        public void testMergeByListKeepsRegionsSharingAValue()
        {
            GEORegions g = new GEORegions();
            g.add(TestGEORegions.square(0, 0, 1));
            g.add(TestGEORegions.square(2, 0, 1));
            g.add(TestGEORegions.square(4, 0, 1));
            GEORegionData soil = (GEORegionData)g.blankData();
            soil.setObjectByIndex(0, "clay");
            soil.setObjectByIndex(1, "sand");
            soil.setObjectByIndex(2, "clay");

            GEORegionData merged = PolygonTools.MergeByList(soil, new[] { g.item(1) });
            Assert.AreEqual(3, merged.regions.count());
            Assert.AreEqual(2, merged.Categories.Count);
        }

        [Test]
        public void testClipSites()
        {
            Sites sites = new Sites();
            sites.add(new Coordinate(0.5, 1.2));
            sites.add(new Coordinate(5, 5));
            sites.add(new Coordinate(1.5, 0.5));
            SiteData heights = (SiteData)sites.blankData();
            // Heights are 10, 20 and 30, in the order the sites were added.
            for (int i = 0; i < 3; i++)
                heights[i] = 10 * (i + 1);

            ClipSitesToPolygon toPolygon = new ClipSitesToPolygon();
            toPolygon.clipBounds = regions(TestGEORegions.square(0, 0, 2));
            toPolygon.src.Add(heights);
            toPolygon.runTimeStep();
            SiteData inside = (SiteData)toPolygon.dest[0];
            // (0.5, 1.2) and (1.5, 0.5) lie in the square from (0,0) to (2,2) and (5, 5) does not,
            // so two sites remain.
            Assert.AreEqual(2, inside.itemCount());
            Assert.AreEqual(30, inside.itemForSite(new Coordinate(1.5, 0.5)));

            Raster r = new Raster(0, 2, 0, 2, 1, 1, true);
            r[0, 1] = 1; // the north-east cell, holding (1.5, 1.5) but none of the sites
            r[1, 1] = 1; // the south-east cell, holding (1.5, 0.5)
            ClipSitesToRaster toRaster = new ClipSitesToRaster();
            toRaster.clipBounds = r;
            toRaster.src.Add(heights);
            toRaster.runTimeStep();
            SiteData onData = (SiteData)toRaster.dest[0];
            // The site at (0.5, 1.2) falls in the north-west cell, which was left unset, so only
            // the third site, height 30, is kept.
            Assert.AreEqual(1, onData.itemCount());
            Assert.AreEqual(30, onData[0]);
        }
    }
}
