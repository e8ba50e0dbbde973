using System;
using TIME.Core.Metadata;
using TIME.DataTypes;
using TIME.Tools.Reflection;
using TIME.Tools.ModelExecution;
using TIME.Management;
using TIME.Core;

namespace TIME.Tools.Tests.ModelExecution
{
    /// <summary>
    /// Summary for TestDataManagementItems.
    /// </summary>
    [NUnit.Framework.TestFixture]
    public class TestDataManagementItems : TIME.Tests.TestHelpers.TIMETestCase
    {
        #region Mocking
        ModelRunner runner;
        DummySpatialModel_CopyData model;
        Raster inputData;
        RasterDataManagementItem rasterManager;
        #endregion

        #region Setup/Teardown

        /// <summary>
        /// This method gets called by the runtime prior to executing each test.
        /// Keeping in mind that NUnit and MbUnit are intended to facilitate Test-Driven
        /// development, it is often a good idea to code the creation of components 
        /// that are common to each test in this method.
        /// </summary>
        [NUnit.Framework.SetUp]
        protected override void SetUp()
        {
            // Create the model
            model = new DummySpatialModel_CopyData();

            // Create dummy components
            inputData = new Raster(10, 10);
            inputData.uniform(1f);

            // Connect components to the model
            model.input = inputData;

            // Create the runner
            runner = new ModelRunner(model);

            // Create the manager
            rasterManager = new RasterDataManagementItem(ReflectedItem.NewItem("output", model));
        }

        private void setupTimeWindow(DateTime start, DateTime end, TimeStep ts)
        {
            TimeSeries timeSignal = new TimeSeries(start, end, ts);
            timeSignal.uniform(1.0);
            timeSignal.count();
            runner.play("timeSignal", timeSignal);
        }
        #endregion

        #region Tests

        [NUnit.Framework.Test]
        public void aggregateMonthlyMaps()
        {
            // Set-up OM
            setupTimeWindow(new DateTime(1901, 1, 1), new DateTime(1902, 1, 31), TimeStep.Daily);

            // Create DM
            TimeStepAggregatedDataManagementItem aggregateMonthly = new TimeStepAggregatedDataManagementItem(rasterManager, TimeStep.Monthly);

            // Record and run
            runner.record(aggregateMonthly);
            runner.execute();

            // Check January (31 days)
            Raster janRaster = ((RasterDataManagementItem)aggregateMonthly.item(0)).raster;
            this.checkUniformity(janRaster, 31.0);

            // Check February (28 days)
            Raster febRaster = ((RasterDataManagementItem)aggregateMonthly.item(1)).raster;
            this.checkUniformity(febRaster, 28.0);

            // Check June (30 days)
            Raster junRaster = ((RasterDataManagementItem)aggregateMonthly.item(5)).raster;
            this.checkUniformity(junRaster, 30.0);

            // Check January next year (31 days)
            Raster janNY_Raster = ((RasterDataManagementItem)aggregateMonthly.item(12)).raster;
            this.checkUniformity(janNY_Raster, 31.0);
        }

        [NUnit.Framework.Test]
        public void aggregateWholeRun()
        {
             // Set-up OM
            setupTimeWindow(new DateTime(1901, 1, 1), new DateTime(1902, 1, 31), TimeStep.Daily);

            // Record and run
            runner.record(rasterManager);
            runner.execute();

            // Check the whole run was aggregated
            this.checkUniformity(rasterManager.raster, 396.0);
        }

        [NUnit.Framework.Test]
        public void timeConstrainedAggregate()
        {
            // Set-up OM
            setupTimeWindow(new DateTime(1901, 1, 1), new DateTime(1902, 1, 31), TimeStep.Daily);

            TimeConstrainedDataManagementItem feb = new TimeConstrainedDataManagementItem(rasterManager, new DateTime(1901, 2, 1), new DateTime(1901, 2, 28));
            runner.record(feb);
            runner.execute();

            Raster febRaster = ((RasterDataManagementItem)feb.item).raster;
            this.checkUniformity(febRaster, 28.0);
        }
        #endregion
    }

    #region Dummy spatial model for testing OutputMonitors

    /// <summary>
    /// One input, well defined runTimeStep.
    /// </summary>
    public class DummySpatialModel_CopyData : Model
    {
        [Input]
        public Raster input;

        [OutputAttribute]
        public Raster output;

        [InputAttribute]
        public double timeSignal;

        public override void runTimeStep()
        {
            output = (Raster) input.copy();
        }
    }
    #endregion
}
