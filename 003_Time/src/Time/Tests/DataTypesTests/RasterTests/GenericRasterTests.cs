/*
 * Abstract base for raster tests: subclasses set testRaster and testRaster2, which become lhs and
 * rhs for the inherited GenericDataTests. It adds checks on compatibility between rasters, on
 * mapping between linear item indexes and RasterCell positions, and on reading and writing cells.
 * The addressing tests assume a 50-cell raster stored row by row with 5 cells per row, where cell
 * (r, c) is item r * 5 + c. Under that layout, cell (9, 4) is item 49, the last one.
 */
using NUnit.Framework;
using TIME.DataTypes;

namespace TIME.Tests.DataTypesTests.RasterTests
{
    public abstract class GenericRasterTests : GenericDataTests
    {
        protected Raster testRaster;
        protected Raster testRaster2;
		
        /// <summary>
        /// DEFAULT_COLUMNS and DEFAULT_ROWS match the 5 by 10 layout that the addressing tests
        /// below expect.
        /// </summary>
        public const double CELL_SIZE = 250.0;
        public const int DEFAULT_COLUMNS = 5;
        public const int DEFAULT_ROWS = 10;
        public const double XLL = 10000.0;
        public const double YLL = 30000.0;

        protected override TIME.Core.Data lhs()
        {
            return testRaster;
        }

        protected override TIME.Core.Data rhs()
        {
            return testRaster2;
        }

        [Test]
        public void testEqualityReflexion()
        {
            // A blank made from testRaster must be compatible in both directions, so the check is
            // symmetric.
            Raster blank = (Raster)testRaster.blankData();
            Assert.IsTrue(blank.IsCompatibleWith(testRaster), "blank compatible with test raster");
            Assert.IsTrue(testRaster.IsCompatibleWith(blank), "test raster compatible with blank");
            // After the blank's size changes it must be incompatible in both directions, while
            // each raster stays compatible with itself.
            blank.resize(11, GenericRasterTests.DEFAULT_ROWS);
            Assert.IsFalse(blank.IsCompatibleWith(testRaster), "blank not compatible after resize");
            Assert.IsFalse(testRaster.IsCompatibleWith(blank), "test not compatible after resize blank");
            Assert.IsTrue(blank.IsCompatibleWith(blank));
            Assert.IsTrue(testRaster.IsCompatibleWith(testRaster));
        }

        [Test]
        public void testAddressOrigin()
        {
            RasterCell cell = new RasterCell(0, 0);
            // Cell (0, 0) and item 0 must map to each other both ways.
            Assert.AreEqual(0, testRaster.itemForCell(cell), "find item at origin");
            Assert.AreEqual(cell, testRaster.cellForItem(0), "find cell at 0");
        }


        [Test]
        public void testAddressExtent()
        {
            RasterCell cell = new RasterCell(9, 4);
            // Cell (9, 4) is 9 * 5 + 4 = 49, which is count - 1 for 50 cells.
            Assert.AreEqual(testRaster.count() - 1, testRaster.itemForCell(cell), "find item at extent");
            Assert.AreEqual(cell, testRaster.cellForItem(testRaster.count() - 1), "find cell at count-1");
        }

        [Test]
        public void testAddressFirstRow()
        {
            RasterCell cell = new RasterCell(0, 4);
            // Cell (0, 4) is 0 * 5 + 4 = 4, the last item of the first row.
            Assert.IsTrue(testRaster.itemForCell(cell) == 4);
            Assert.AreEqual(cell, testRaster.cellForItem(4), "find cell at end of first row");
        }

        [Test]
        public void testAddressLastRow()
        {
            RasterCell cell = new RasterCell(9, 0);
            // Cell (9, 0) is 9 * 5 = 45, the first item of the last row.
            Assert.AreEqual(45, testRaster.itemForCell(cell), "find item at start of last row");
            Assert.AreEqual(cell, testRaster.cellForItem(45), "find cell at start of last row");
        }

        [Test]
        public virtual void testSetAndGetItem()
        {
            RasterCell cell_a = new RasterCell(0, 0);
            RasterCell cell_b = new RasterCell(6, 2);
            Assert.AreEqual(TIME.Core.Data.DEFAULT_NULL_VALUE,
                testRaster[testRaster.itemForCell(cell_a)], "get [0,0] before set (is this really supposed to be -9999 ??)");
            Assert.AreEqual(TIME.Core.Data.DEFAULT_NULL_VALUE,
                testRaster[testRaster.itemForCell(cell_b)], "get [6,2] before set (is this really supposed to be -9999 ??)");
            testRaster[testRaster.itemForCell(cell_a)] = 5;
            testRaster[testRaster.itemForCell(cell_b)] = 10;
            Assert.AreEqual(5.0d, testRaster[testRaster.itemForCell(cell_a)], "get [0,0] after set");
            Assert.AreEqual(10.0d, testRaster[testRaster.itemForCell(cell_b)], "get [6,2] after set");
        }

        [Test]
        public void testSetAndGetCell()
        {
            // Values written through the indexer must be seen by getCell, and values written by
            // setCell must be read back, so both routes reach the same storage.
            RasterCell cell_a = new RasterCell(0, 0);
            RasterCell cell_b = new RasterCell(6, 2);
            Assert.AreEqual(testRaster.NullValue,
                testRaster.getCell(cell_a), "get [0,0] before set (is this really supposed to be -9999 ??)");
            Assert.AreEqual(testRaster.NullValue,
                testRaster.getCell(cell_b), "get [6,2] before set (is this really supposed to be -9999 ??)");
            testRaster[testRaster.itemForCell(cell_a)] = 5;
            testRaster[testRaster.itemForCell(cell_b)] = 10;
            Assert.AreEqual(5.0d, testRaster.getCell(cell_a), "get [0,0] after set");
            Assert.AreEqual(10.0d, testRaster.getCell(cell_b), "get [6,2] after set");
            testRaster.setCell(cell_a, 50);
            testRaster.setCell(cell_b, 100);
            Assert.AreEqual(50.0d, testRaster.getCell(cell_a), "get [0,0] after set");
            Assert.AreEqual(100.0d, testRaster.getCell(cell_b), "get [6,2] after set");
        }
    }
}
