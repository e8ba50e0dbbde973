/*
 * Tests of a GEORegions collection of two squares: its bounds, finding the region around a point,
 * areas from CalculateArea, and region data read and written by coordinate. The square helper is
 * also used by other fixtures.
 */
using System.Collections;
using NUnit.Framework;
using TIME.DataTypes;
using TIME.DataTypes.Polygons;

namespace TIME.Tests.DataTypesTests.PolygonTests
{
    [TestFixture]
    public class TestGEORegions
    {
        /// <summary>
        /// Builds a closed ring from the south-west corner through north-west, north-east and
        /// south-east, then back to the first point.
        /// </summary>
        public static Polygon square(double e, double n, double side)
        {
            return new Polygon(new PolyLine(new ArrayList
                {
                    new Coordinate(e, n), new Coordinate(e, n + side), new Coordinate(e + side, n + side),
                    new Coordinate(e + side, n), new Coordinate(e, n)
                }));
        }

        [Test]
        public void testRegionsAreasAndValues()
        {
            GEORegions regions = new GEORegions();
            regions.add(square(0, 0, 2));
            regions.add(square(5, 1, 3));
            Assert.AreEqual(2, regions.count());
            // The second square spans 5 to 8 east and 1 to 4 north, which sets north to 4 and east
            // to 8.
            Assert.AreEqual(4, regions.north);
            Assert.AreEqual(0, regions.south);
            Assert.AreEqual(0, regions.west);
            Assert.AreEqual(8, regions.east);
            Assert.AreSame(regions.item(1), regions.regionContaining(new Coordinate(6, 2)));
            // (3, 1) lies in the gap between the squares.
            Assert.IsNull(regions.regionContaining(new Coordinate(3, 1)));

            GEORegionData areas = ((GEORegionData)regions.blankData()).CalculateArea();
            Assert.AreEqual(4, areas[0]);
            Assert.AreEqual(9, areas[1]);

            GEORegionData d = (GEORegionData)regions.blankData();
            // Indexing by coordinate sets the region that contains it, here region 0, leaving
            // region 1 null.
            d[new Coordinate(1, 1)] = 7;
            Assert.AreEqual(7, d.itemForGEORegion(regions.item(0)));
            Assert.AreEqual(d.NullValue, d[1]);
            Assert.AreSame(regions.item(0), d.findRegionWithValue(7));
        }
    }
}
