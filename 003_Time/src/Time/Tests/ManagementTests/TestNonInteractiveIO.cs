/*
 * Saves a raster through NonInteractiveIO and reloads it from the same file name. It checks that
 * the loaded item is a Raster with the same cells, and that loading the file as a single time
 * series throws.
 */
using System;
using NUnit.Framework;
using TIME.Core;
using TIME.DataTypes;
using TIME.Management;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.ManagementTests
{
    [TestFixture]
    public class TestNonInteractiveIO
    {
        [Test]
        public void testSaveAndLoadByExtension()
        {
            Raster r = new Raster(3, 4);
            r.uniform(2.5);
            r[1, 2] = 7;
            string fn = AllTests.BasicDataFolder + "nonInteractive.asc";
            NonInteractiveIO.Save(fn, r);
            Data[] loaded = NonInteractiveIO.Load(fn);
            Assert.IsInstanceOf(typeof(Raster), loaded[0]);
            // A tolerance of 0 demands exact equality, so cell values must survive the save and
            // load unchanged.
            TestCaseHelper.AssertDataNumericallyEqual("same cells", r, loaded[0], 0);
        }

        [Test]
        [ExpectedException(typeof(ArgumentException))]
        public void testRasterIsNotATimeSeries()
        {
            string fn = AllTests.BasicDataFolder + "nonInteractiveRaster.asc";
            NonInteractiveIO.Save(fn, new Raster(2, 2));
            NonInteractiveIO.LoadSingleTimeSeries(fn);
        }
    }
}
