/*
 * Provides an abstract NUnit fixture that tests a raster reader/writer, supplied by a subclass
 * through createIO, by saving a randomised raster to a file and loading it back with a fresh IO
 * instance. Each round trip checks geometry first and then values. testSaveAndLoad runs the
 * workload under two thread cultures, then once more with numbers written in a foreign culture but
 * read back in en-AU. The thread culture and the static DataFileIO.doubleFormatter are swapped
 * only inside try/finally blocks, so later tests see the originals.
 */
using NUnit.Framework;
using TIME.DataTypes;
using TIME.DataTypes.IO;
using TIME.Tests.TestHelpers;
using System.Globalization;
using TIME.DataTypes.Utils;

namespace TIME.Tests.DataTypesTests.IOTests
{
    /// <summary>
    /// NUnit's Ignore keeps the abstract base from running as a fixture of its own, while concrete
    /// subclasses inherit its tests.
    /// </summary>
    [Ignore("Abstract class")]
    public abstract class TestRasterIOClass : TIMETestCase
    {
        /// <summary>
        /// Replaced by createIO in every SetUp and again inside saveAndLoad, so it refers to the
        /// most recently created instance.
        /// </summary>
        protected BasicRasterIO rasterIO;

        protected string saveTestFn;

        protected abstract BasicRasterIO createIO();

        [SetUp]
        override protected void SetUp()
        {
            base.SetUp();
            rasterIO = createIO();
            saveTestFn = AllTests.BasicDataFolder + "test";
        }

        [TearDown]
        override protected void TearDown()
        {
            rasterIO = null;
        }

        protected void saveAndLoad(string culture, Raster r, string fn)
        {
            // Deleting first makes the existence assertion after save prove that this save wrote
            // the file, not an earlier run.
            deleteFile(fn);
            TestCaseHelper.AssertFileDoesntExist("before saving", fn);
            rasterIO.Raster = r;
            Assert.IsTrue(rasterIO.canSave(saveTestFn),
                          "Can save");
            rasterIO.save(fn);
            TestCaseHelper.AssertFileExists("File " + fn + " should exist after save",
                                            fn);
            // A new IO instance for loading ensures the reloaded raster comes from the file, not
            // from the Raster property set before saving.
            rasterIO = createIO();
            rasterIO.load(fn);
            Raster r2 = rasterIO.Raster;
            try
            {
                checkSameRaster(culture, r, r2,
                                    " Check NUnit standard error for details");
            }
            catch (System.Exception e)
            {
                // Diagnostics go to standard error and the exception is rethrown, so the test
                // still fails.
                System.Console.Error.WriteLine("=== More info on " + rasterIO + " ===");
                System.Console.Error.WriteLine("Is r == null : " + (r == null));
                System.Console.Error.WriteLine("Is r2 == null : " + (r2 == null));
                System.Console.Error.WriteLine("r.count = " + r.count());
                System.Console.Error.WriteLine("r2.count= " + r2.count());
                throw e;
            }
            r = null;
            r2 = null;
        }

        /// <summary>
        /// Geometry is checked before values, and a subclass can override either check on its own.
        /// </summary>
        protected virtual void checkSameRaster(string culture, Raster beforeSave, Raster afterReload, string postfixErrorMsg)
        {
            checkGeometryRaster(culture, beforeSave, afterReload, postfixErrorMsg);
            checkRasterEquality(culture, beforeSave, afterReload, postfixErrorMsg);
        }

        protected virtual void checkGeometryRaster(string culture, Raster beforeSave, Raster afterReload, string postfixErrorMsg)
        {
            Assert.IsTrue(beforeSave.IsCompatibleWith(afterReload),
                          "raster read not compatible with saved one. " +
                          contextInfo(culture, beforeSave.Rows, beforeSave.Columns) + postfixErrorMsg);
        }

        protected string contextInfo(string culture, int rows, int cols)
        {
            return "(Culture:" + culture
                + "/Rows:" + rows + "/Cols:" + cols;
        }

        protected virtual void checkRasterEquality(string culture, Raster beforeSave, Raster afterReload, string postfixErrorMsg)
        {
            TestCaseHelper.AssertDataNumericallyEqual(
                "Data not numerically equal. "
                + contextInfo(culture, beforeSave.Rows, afterReload.Columns)
                + postfixErrorMsg,
                beforeSave, afterReload,
                TEN_POWER_MINUS_TWELVE);
        }

        /// <summary>
        /// The default workload is a single 100 by 100 randomised raster; subclasses override this
        /// to change it.
        /// </summary>
        protected virtual void defaultSaveLoadTests(string culture)
        {
            saveAndLoad(culture, 100, 100);
        }

        protected virtual void defaultSaveLoadTestsForeignCulture(string culture)
        {
            defaultSaveLoadTests(culture);
        }

        private void internalTestBackwardCompatibility(string culture, string writeCulture)
        {
            // doubleFormatter is static state on DataFileIO, so the previous formatter is put back
            // in finally even when the checks throw.
            DoubleNumericValueFormatter v = DataFileIO.doubleFormatter;
            try
            {
                DataFileIO.doubleFormatter = new DoubleTestFormatter(new CultureInfo(writeCulture));
                defaultTestBackwardCompatibility(culture);
            }
            finally
            {
                DataFileIO.doubleFormatter = v;
            }
        }

        /// <summary>
        /// Formats doubles with a fixed culture whatever the thread culture is; with es-ES, 1.5 is
        /// written as "1,5".
        /// </summary>
        private class DoubleTestFormatter : DoubleNumericValueFormatter
        {
            private CultureInfo _writeCulture;

            public DoubleTestFormatter(CultureInfo writeCulture)
            {
                _writeCulture = writeCulture;
            }

            public override string toString(double value)
            {
                return value.ToString(_writeCulture);
            }
        }


        /// <summary>
        /// Reuses the normal workload, now run while numbers are written in the foreign culture.
        /// </summary>
        protected virtual void defaultTestBackwardCompatibility(string culture)
        {
            defaultSaveLoadTests(culture);
        }

        protected void saveAndLoad(string culture, int rows, int cols)
        {
            string fn = fileName(rows, cols);
            Raster r = DataGenerationHelper.getRandomisedRaster(rows, cols);
            saveAndLoad(culture, r, fn);
        }

        /// <summary>
        /// For 100 rows and 100 columns this gives BasicDataFolder + "test_100_100_" followed by
        /// the IO's filter() string.
        /// </summary>
        protected string fileName(int rows, int cols)
        {
            return saveTestFn + "_" + rows + "_" + cols + "_" + rasterIO.filter();
        }

        [Test]
        [Category("Slow")]
        public virtual void testSaveAndLoad()
        {
            // Three passes: write and read under en-AU, then under es-ES, then es-ES number text
            // read under en-AU, so files must stay readable across cultures.
            CultureInfo originalCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            try
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-AU");
                defaultSaveLoadTests("en-AU");
                System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("es-ES");
                defaultSaveLoadTestsForeignCulture("es-ES");
                System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-AU");
                internalTestBackwardCompatibility("en-AU", "es-ES");
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
            }
        }
    }
}
