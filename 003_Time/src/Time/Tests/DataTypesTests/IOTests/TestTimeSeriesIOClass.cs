/*
 * Defines an abstract NUnit fixture that tests a time series reader/writer, supplied by a subclass
 * through createIO, by saving randomised series to files and loading them back. The default
 * workload covers daily, monthly and annual series, and each round trip compares compatibility
 * first and then values. Subclasses may override either comparison, as a format that stores no
 * dates does. testSaveAndLoad repeats the workload under en-AU and es-ES thread cultures, then
 * once more with the static DataFileIO.doubleFormatter writing es-ES text while the thread culture
 * is en-AU. Both the culture and the formatter are restored in finally blocks.
 */
using System;
using NUnit.Framework;
using TIME.DataTypes;
using TIME.DataTypes.IO;
using TIME.Tests.TestHelpers;
using System.Globalization;
using System.Threading;
using TIME.DataTypes.Utils;

namespace TIME.Tests.DataTypesTests.IOTests
{
    /// <summary>
    /// Ignore stops NUnit from running this abstract base directly; subclasses inherit and run its
    /// tests.
    /// </summary>
    [Ignore("Abstract class")]
    public abstract class TestTimeSeriesIOClass : TIMETestCase
    {
        /// <summary>
        /// Recreated in each SetUp and again before loading in saveAndLoad, so after a round trip
        /// it holds the loading instance.
        /// </summary>
        protected BasicTimeSeriesIO timeSeriesIO;

        protected string saveTestFn;

        protected abstract BasicTimeSeriesIO createIO();

        [SetUp]
        override protected void SetUp()
        {
            base.SetUp();
            timeSeriesIO = createIO();
            saveTestFn = AllTests.BasicDataFolder + "test";
        }

        [TearDown]
        override protected void TearDown()
        {
            timeSeriesIO = null;
        }

        protected void saveAndLoad(string culture, TimeSeries ts, string fn)
        {
            // Removing any leftover file first makes the later existence assertion meaningful for
            // this save.
            deleteFile(fn);
            TestCaseHelper.AssertFileDoesntExist("before saving", fn);
            timeSeriesIO.timeSeries = ts;
            Assert.IsTrue(timeSeriesIO.canSave(saveTestFn),
                          "Can save");
            timeSeriesIO.save(fn);
            TestCaseHelper.AssertFileExists("File " + fn + " should exist after save",
                                            fn);
            // Loading through a new instance ensures the reloaded series comes from the file
            // rather than from the timeSeries property set above.
            timeSeriesIO = createIO();
            timeSeriesIO.load(fn);
            TimeSeries ts2 = timeSeriesIO.timeSeries;
            try
            {
                checkSameTimeSeries(culture, ts, ts2,
                                    " Check NUnit standard error for details");
            }
            catch (Exception e)
            {
                // Step names and counts are logged to tell a format that changes the time step
                // from one that drops entries; the exception is then rethrown.
                Console.Error.WriteLine("=== More info on " + timeSeriesIO + " ===");
                Console.Error.WriteLine("Is ts == null : " + (ts == null));
                Console.Error.WriteLine("Is ts2 == null : " + (ts2 == null));
                Console.Error.WriteLine("ts.timeStep = " + ts.timeStep.Name);
                Console.Error.WriteLine("ts2.timeStep= " + ts2.timeStep.Name);
                Console.Error.WriteLine("ts.count = " + ts.count());
                Console.Error.WriteLine("ts2.count= " + ts2.count());
                throw e;
            }
            // Both series are disposed only after the comparison has passed.
            ts.Dispose();
            ts2.Dispose();
        }

        /// <summary>
        /// Split into two overridable checks so a format can relax one, such as skipping
        /// compatibility when dates are not stored, and keep the other.
        /// </summary>
        protected virtual void checkSameTimeSeries(string culture, TimeSeries beforeSave, TimeSeries afterReload, string postfixErrorMsg)
        {
            checkGeometryTimeSeries(culture, beforeSave, afterReload, postfixErrorMsg);
            checkTimeSeriesEquality(culture, beforeSave, afterReload, postfixErrorMsg);
        }

        protected virtual void checkGeometryTimeSeries(string culture, TimeSeries beforeSave, TimeSeries afterReload, string postfixErrorMsg)
        {
            Assert.IsTrue(beforeSave.IsCompatibleWith(afterReload),
                          "time series read not compatible with saved one. " +
                          contextInfo(culture, beforeSave.timeStep) + postfixErrorMsg);
        }

        protected string contextInfo(string culture, TimeStep timeStep)
        {
            return "(Culture:" + culture + "/TimeStep:" + timeStep.Name;
        }

        /// <summary>
        /// Values must match within the TEN_POWER_MINUS_TWELVE tolerance; subclasses with lossier
        /// formats override this with their own comparison.
        /// </summary>
        protected virtual void checkTimeSeriesEquality(string culture, TimeSeries beforeSave, TimeSeries afterReload, string postfixErrorMsg)
        {
            TestCaseHelper.AssertDataNumericallyEqual(
                "Data not numerically equal. "
                + contextInfo(culture, beforeSave.timeStep)
                + postfixErrorMsg,
                beforeSave, afterReload,
                TEN_POWER_MINUS_TWELVE);
        }

        /// <summary>
        /// 1096 daily, 36 monthly and 100 annual entries; each step saves to its own file named
        /// after the step, so the three do not overwrite one another.
        /// </summary>
        protected virtual void defaultSaveLoadTests(string culture)
        {
            saveAndLoad(culture, "daily", TimeStep.Daily, 1096);
            saveAndLoad(culture, "monthly", TimeStep.Monthly, 36);
            saveAndLoad(culture, "annual", TimeStep.Annual, 100);
        }

        protected virtual void defaultSaveLoadTestsForeignCulture(string culture)
        {
            defaultSaveLoadTests(culture);
        }

        private void internalTestBackwardCompatibility(string culture, string writeCulture)
        {
            // The static formatter is shared by all DataFileIO users, so it is restored in finally
            // even when a check throws.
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
        /// Writes doubles in a fixed culture regardless of the thread culture; under es-ES, 2.25
        /// becomes "2,25".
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


        protected virtual void defaultTestBackwardCompatibility(string culture)
        {
            defaultSaveLoadTests(culture);
        }

        /// <summary>
        /// Builds a randomised series of numEntries values at the given step and round-trips it
        /// through the file named for timeStepName.
        /// </summary>
        protected void saveAndLoad(string culture, String timeStepName, TimeStep timeStep, int numEntries)
        {
            string fn = fileName(timeStepName);
            TimeSeries ts = DataGenerationHelper.getRandomisedTimeSeries(timeStep, numEntries);
            saveAndLoad(culture, ts, fn);
        }

        /// <summary>
        /// For "monthly" this gives BasicDataFolder + "test_monthly_" followed by the IO's filter()
        /// string, so each pass reuses the same file and deletes it first.
        /// </summary>
        protected string fileName(string timeStepName)
        {
            return saveTestFn + "_" + timeStepName + "_" + timeSeriesIO.filter();
        }

        [Test]
        [Category("Slow")]
        public virtual void testSaveAndLoad()
        {
            // The final pass writes es-ES number text and then reads it under en-AU, which checks
            // that files stay readable across cultures.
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
