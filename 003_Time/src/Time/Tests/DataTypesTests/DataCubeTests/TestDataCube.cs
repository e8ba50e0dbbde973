/*
 * NUnit fixture that runs the shared GenericDataTests checks against two data cubes, and adds cube
 * checks that per-step raster copies and per-cell time-series copies hold the same values as
 * direct item reads. It also checks that swapping two time steps' rasters through setRaster moves
 * their data. SetUp builds fresh cubes before each test, so values written by one test do not
 * carry into the next.
 */
using System;
using NUnit.Framework;
using TIME.DataTypes;

namespace TIME.Tests.DataTypesTests.DataCubeTests
{
    [TestFixture]
    public class TestDataCube : DataTypesTests.GenericDataTests
    {
        protected DataCube dc1;
        protected DataCube dc2;

        [SetUp]
        protected override void SetUp()
        {
            base.SetUp();
            // Both cubes get the same dimensions, dates and time step, so the base arithmetic and
            // comparison tests can combine them item by item.
            dc1 = new DataCube(10, 10,
                new DateTime(1990, 1, 1), new DateTime(1990, 12, 31),
                TimeStep.Daily);
            dc2 = new DataCube(10, 10,
                new DateTime(1990, 1, 1), new DateTime(1990, 12, 31),
                TimeStep.Daily);
        }

        [TearDown]
        protected override void TearDown()
        {
            base.TearDown();
        }


        protected override TIME.Core.Data lhs()
        {
            return dc1;
        }

        protected override TIME.Core.Data rhs()
        {
            return dc2;
        }

        [Test]
        public void testGetRasterCopy()
        {
            for (int r = 0; r < dc1.length; r++)
            {
                double s = 0;
                for (int i = 0; i < dc1.Rows; i++)
                {
                    for (int j = 0; j < dc1.Columns; j++)
                    {
                        double val = dc1.item(i, j, r);
                        // Null cells are left out of the reference sum, so s is the total of the
                        // real values only.
                        if (val != dc1.NullValue) s += val;
                    }
                }
                double sum = dc1.getRasterCopy(r).total();
                // When a raster total comes back as the null value it is taken as zero, matching
                // s, which starts at 0 and skips nulls.
                if (sum == dc1.NullValue) sum = 0;
                Assert.IsTrue(sum == s);
            }
        }

        [Test]
        public void testGetTimeSeriesCopy()
        {
            double sumTS = 0;

            for (int r = 0; r < dc1.length; r++)
            {
                double val = dc1.item(0, 0, r);
                if (val != dc1.NullValue) sumTS += val;
            }

            double sum1 = dc1.getTimeSeriesCopy(0, 0).total();
            if (sum1 == dc1.NullValue) sum1 = 0;
            Assert.IsTrue(sum1 == sumTS);
        }

        [Test]
        public void testRasterShuffle()
        {
            // The first and last time steps are swapped.
            int a = 0; int b = dc1.length - 1;
            Raster ras1 = dc1.getRasterCopy(a);
            Raster ras2 = dc1.getRasterCopy(b);
            dc1.setRaster(a, ras2);
            dc1.setRaster(b, ras1);

            Raster ras1a = dc1.getRasterCopy(a);
            Raster ras2a = dc1.getRasterCopy(b);

            // ras1 was copied from step a before the swap, so it must now equal the data read back
            // from step b, and ras2 the data read back from step a.
            Assert.IsTrue(ras1.equalData(ras2a));
            Assert.IsTrue(ras2.equalData(ras1a));
        }

    }
}
