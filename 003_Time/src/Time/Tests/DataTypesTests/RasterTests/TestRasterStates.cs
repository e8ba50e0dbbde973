/*
 * Checks that each raster storage state keeps the same position, cell size and values. ramp builds
 * a 5 × 7 raster valued 0.5 per index with item 5 null, and assertRamp checks all of it. The tests
 * change static defaults: the large-raster threshold and state type, tile size, precision and the
 * ESRI load-on-demand flag. SetUp saves the precision and null value and shrinks the tiles, and
 * TearDown restores those and sets the rest back to fixed values.
 */
using System;
using System.IO;
using NUnit.Framework;
using OSGeo.GDAL;
using TIME.Core;
using TIME.DataTypes;
using TIME.DataTypes.IO;
using TIME.DataTypes.RasterImplementation;

namespace TIME.Tests.DataTypesTests.RasterTests
{
  [TestFixture]
  public class TestRasterStates
  {
    private Precision precision;
    private double nullValue;

    [SetUp]
    public void SetUp()
    {
      precision = Data.DefaultPrecision;
      nullValue = Data.DEFAULT_NULL_VALUE;
      // Tiles of 3 × 2 make the 5 × 7 test raster span several tiles.
      Raster.DEFAULT_TILE_WIDTH = 3;
      Raster.DEFAULT_TILE_HEIGHT = 2;
    }

    [TearDown]
    public void TearDown()
    {
      Data.SetDefaultPrecision(precision, nullValue);
      Raster.RASTER_THRESHOLD = 3932160;
      Raster.LARGE_RASTER_SUPPORT_TYPE = Raster.largeRasterSupportType.AmnesiaRaster;
      Raster.DEFAULT_TILE_WIDTH = 256;
      Raster.DEFAULT_TILE_HEIGHT = 256;
      ESRIBinaryRasterIO.LOAD_ON_DEMAND = false;
    }

    private static Raster ramp()
    {
      // 5 rows of 7 columns, matching the 7 × 5 window the GDAL write below uses, with item i
      // holding 0.5 i.
      Raster r = new Raster(5, 7);
      r.xllCorner = 100;
      r.yllCorner = -40;
      r.cellSize = 2;
      for (int i = 0; i < r.count(); i++)
        r[i] = i * 0.5;
      // Item 5 is made null, so each state has to keep a null cell as well.
      r[5] = r.NullValue;
      return r;
    }

    private static void assertRamp(Raster r)
    {
      Assert.AreEqual(100, r.xllCorner, 1e-9);
      Assert.AreEqual(-40, r.yllCorner, 1e-9);
      Assert.AreEqual(2, r.cellSize, 1e-9);
      // Items are checked from last to first, not in the order they were written.
      for (int i = r.count() - 1; i >= 0; i--)
        Assert.AreEqual(i == 5 ? r.NullValue : i * 0.5, r[i], 1e-6, "item " + i);
    }

    [Test]
    public void largeStatesKeepValues([Values(Raster.largeRasterSupportType.CompressedMemory, Raster.largeRasterSupportType.DiskTriLine,
      Raster.largeRasterSupportType.MemoryBandDiskRasterState, Raster.largeRasterSupportType.AmnesiaRaster,
      Raster.largeRasterSupportType.GdalRaster, Raster.largeRasterSupportType.HugeMemoryRaster)] Raster.largeRasterSupportType type,
      [Values(Precision.DOUBLE, Precision.SINGLE)] Precision p)
    {
      Data.SetDefaultPrecision(p, -9999);
      // Threshold 0 makes even this raster large, so it gets the state type set next rather than a
      // plain memory state.
      Raster.RASTER_THRESHOLD = 0;
      Raster.LARGE_RASTER_SUPPORT_TYPE = type;
      Raster r = ramp();
      Assert.AreEqual(p, r.Precision);
      Assert.IsFalse(r.State is MemoryRasterState || r.State is SinglePrecisionRasterState);
      assertRamp(r);
    }

    [Test]
    public void kacherStateKeepsValues()
    {
      Raster.RASTER_THRESHOLD = 0;
      Raster.LARGE_RASTER_SUPPORT_TYPE = Raster.largeRasterSupportType.KacherRaster;
      Raster r = ramp();
      Assert.IsInstanceOf(typeof(KacherRasterState), r.State);
      assertRamp(r);
      // After the null value becomes −1, a blank copy is filled with −1, and the last item of the
      // source still reads 0.5 × 34 = 17.
      r.NullValue = -1;
      Raster blank = (Raster)r.blankData();
      Assert.AreEqual(-1, blank[3, 2]);
      Assert.AreEqual(r.count() * 0.5 - 0.5, r[r.count() - 1], "a raster of its own");
    }

    [Test]
    public void copyEverythingFromKeepsTheSource()
    {
      Raster.RASTER_THRESHOLD = 0;
      Raster source = ramp();
      Raster copy = ramp();
      // The copy is zeroed so its values can only come from the source, which is checked again to
      // show it is unchanged.
      copy.uniform(0);
      copy.copyEverythingFrom(source);
      assertRamp(source);
      assertRamp(copy);
    }

    [Test]
    public void esriBinaryRoundTrip([Values(false, true)] bool onDemand)
    {
      string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".flt");
      ESRIBinaryRasterIO io = new ESRIBinaryRasterIO();
      io.Raster = ramp();
      io.save(file);
      // Set after the save so it affects only the load; when it is on, the raster is expected in a
      // paused state.
      ESRIBinaryRasterIO.LOAD_ON_DEMAND = onDemand;
      io = new ESRIBinaryRasterIO();
      io.load(file);
      Raster r = (Raster)io.dataSets[0];
      Assert.AreEqual(onDemand, r.State is PausedRasterState);
      assertRamp(r);
      File.Delete(file);
      File.Delete(Path.ChangeExtension(file, ".hdr"));
    }

    [Test]
    public void gdalFileOpens([Values(false, true)] bool inPlace)
    {
      string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".tif");
      Raster original = ramp();
      Dataset ds = GdalInterface.CreateBlankGdalRasterFromTimeRaster(file, original, GdalFormat.GeoTiff);
      ds.GetRasterBand(1).WriteRaster(0, 0, 7, 5, original.ToArray(), 7, 5, 0, 0);
      // Disposing closes the dataset before it is opened again.
      ds.Dispose();
      if (inPlace)
      {
        Raster.RASTER_THRESHOLD = 0;
        Raster.LARGE_RASTER_SUPPORT_TYPE = Raster.largeRasterSupportType.GdalRaster;
      }
      Raster r = abstractGdalRasterIO.OpenGdalTimeRaster(file, Access.GA_ReadOnly);
      Assert.AreEqual(inPlace, r.State is GdalRasterState);
      assertRamp(r);
      // Row 0, column 6 of a 7-column grid is item 6, so the value is 6 × 0.5 = 3.
      Assert.AreEqual(3.0, new ReadOnlyGrid(file)[0, 6], 1e-9);
      // The GDAL dataset is disposed before the file is deleted.
      r.GdalDataSet.Dispose();
      File.Delete(file);
    }
  }
}
