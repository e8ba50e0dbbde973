/*
 * Runs the raster round-trip tests of TestRasterIOClass for four text raster formats, with each
 * fixture only supplying its IO object. It also checks GeoRasterImages by saving with one variant
 * and loading with the other.
 */
using NUnit.Framework;
using TIME.DataTypes;
using TIME.DataTypes.IO;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.DataTypesTests.IOTests
{
    [TestFixture]
    public class TestArcAsciiRasterIO : TestRasterIOClass
    {
        /// <summary>
        /// The base class's tests use whatever object this returns.
        /// </summary>
        protected override BasicRasterIO createIO() { return new ArcAsciiRasterIO(); }
    }

    [TestFixture]
    public class TestMapWindowAsciiRaster : TestRasterIOClass
    {
        protected override BasicRasterIO createIO() { return new MapWindowAsciiRaster(); }
    }

    [TestFixture]
    public class TestSurferRasterIO : TestRasterIOClass
    {
        protected override BasicRasterIO createIO() { return new SurferRasterIO(); }
    }

    [TestFixture]
    public class TestTIMEBasicRasterIO : TestRasterIOClass
    {
        protected override BasicRasterIO createIO() { return new TIMEBasicRasterIO(); }
    }

    [TestFixture]
    public class TestGeoRasterImages : TIMETestCase
    {
        [Test]
        public void testSaveAndLoad()
        {
            Raster r = new Raster(7, 5);
            // The 35 cells are valued 3i − 4, giving −4, −1, 2 and so on, so both negatives and
            // positives occur.
            for (int i = 0; i < r.itemCount(); i++)
                r[i] = 3 * i - 4;
            r.xllCorner = 100;
            r.cellSize = 25;
            string fn = AllTests.BasicDataFolder + "testGeoRaster.gri";
            GeoRasterImages io = new GeoRasterImages();
            io.use(r);
            io.save(fn);
            io = new GeoRasterImagesII();
            // The raster is saved as .gri and loaded from the .grd path by the other variant; both
            // names are expected to reach the same raster.
            io.load(System.IO.Path.ChangeExtension(fn, ".grd"));
            Raster r2 = (Raster)io.dataSets[0];
            Assert.IsTrue(r.IsCompatibleWith(r2), "same extent");
            TestCaseHelper.AssertDataNumericallyEqual("same cells", r, r2, 0);
        }

        [Test]
        public void testNoDataCellsLoadAsMissing()
        {
            Raster r = new Raster(2, 3);
            r.NullValue = -32768;
            // Even items hold the null value −32768 and odd items hold 1, 3 and 5, so three cells
            // stay non-null.
            for (int i = 0; i < r.itemCount(); i++)
                r[i] = i % 2 == 0 ? -32768 : i;
            string fn = AllTests.BasicDataFolder + "testGeoRasterNoData.grd";
            GeoRasterImages io = new GeoRasterImagesII();
            io.use(r);
            io.save(fn);
            io = new GeoRasterImages();
            io.load(System.IO.Path.ChangeExtension(fn, ".gri"));
            Raster r2 = (Raster)io.dataSets[0];
            Assert.AreEqual(-32768, r2.NullValue);
            Assert.AreEqual(3, r2.NotNullCount);
        }
    }
}
