/*
 * Tests of data cube storage. A small daily cube is saved by each of three writers and loaded back
 * by a new reader of the same type. A file-backed integer cube keeps values set cell by cell, and
 * an INT binary cube loads back. A folder of daily ASCII grids with a missing day is read as one
 * cube. Files go under AllTests.BasicDataFolder, and folders the tests make are deleted first and
 * at the end.
 */
using System;
using System.IO;
using NUnit.Framework;
using TIME.DataTypes;
using TIME.DataTypes.IO;
using TIME.Core;
using TIME.DataTypes.DataCubeImplementation;

namespace TIME.Tests.DataTypesTests.DataCubeTests
{
    [TestFixture]
    public class TestDataCubeIO
    {
        [Test]
        public void testSaveAndLoadBackEqual()
        {
            string folder = Path.Combine(AllTests.BasicDataFolder, "cubes");
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            // Four daily layers, 30 January to 2 February, of 6 cells each make 24 items, each
            // holding 0.5 × its index.
            DataCube cube = new DataCube(2, 3, new DateTime(2000, 1, 30), new DateTime(2000, 2, 2), TimeStep.Daily);
            cube.xllCorner = 100;
            cube.cellWidth = cube.cellHeight = 25;
            for (int i = 0; i < cube.itemCount(); i++) cube[i] = i * 0.5;
            // One cell of the 1 February layer is made null, so each format has to carry a null
            // through.
            cube.getRaster(new DateTime(2000, 2, 1))[1, 2] = cube.NullValue;

            AbstractDataCubeIO[] ios = { new ArcAsciiDataCubeIO(), new BinaryDataCubeIO(), new CompressedDataCubeIO() };
            foreach (AbstractDataCubeIO io in ios)
            {
                string file = Path.Combine(folder, "cube" + io.filter());
                io.use(cube);
                io.save(file);
                // A fresh reader of the writer's own type is made by reflection, so the load
                // shares no state with the save.
                AbstractDataCubeIO reader = (AbstractDataCubeIO)Activator.CreateInstance(io.GetType());
                // For ArcAscii the file named for the first date, 20000130, is loaded instead of
                // the saved name.
                reader.load(io is ArcAsciiDataCubeIO ? Path.Combine(folder, "cube20000130.dcasc") : file);
                DataCube back = (DataCube)reader.dataSets[0];
                Assert.AreEqual(new DateTime(2000, 2, 2), back.end, io.description());
                Assert.AreEqual(100, back.xllCorner, io.description());
                Assert.IsTrue(back.equalData(cube), io.description());
                Assert.AreEqual(cube.NullValue, back.getTimeSeries(1, 2).getTime(new DateTime(2000, 2, 1)), io.description());
                // 5.0 is item 10 (10 × 0.5) if items run layer by layer with three cells per row:
                // layer 1 starts at 6, and cell (1,1) adds 1 × 3 + 1 = 4.
                Assert.AreEqual(5.0, back.getRasterCopy(1)[1, 1], io.description());
                back[0] = 7;
                Assert.AreEqual(7, back.getTimeSeriesCopy(0, 0)[0], io.description());
            }
            Directory.Delete(folder, true);
        }

        [Test]
        public void testLazyIntCubeKeepsEditedValues()
        {
            // 2 x 2 cells over 10 days is stored cell-major; INT values take 4 bytes each.
            string file = Path.Combine(AllTests.BasicDataFolder, "lazyint.bs");
            LazyDataCubeState cube = new LazyDataCubeState(file, TimeStep.Daily, new DateTime(2000, 1, 1), new DateTime(2000, 1, 10),
                2, 2, 0, 0, 1, 1, "lazy", -9999, Unit.PredefinedUnit(CommonUnits.none), Precision.INT);
            // Layer 0 gets 10r + c + 1: values 1, 2, 11 and 12.
            for (int r = 0; r < 2; r++)
                for (int c = 0; c < 2; c++)
                    cube.setItem(r, c, 0, 10 * r + c + 1);
            // Cell (1,0) is then set in all ten layers to 100 through 109, replacing its 11 in
            // layer 0 with 100.
            for (int l = 0; l < 10; l++)
                cube.setItem(1, 0, l, 100 + l);
            // Items never written read back as the -9999 null value given to the constructor.
            Assert.AreEqual(-9999, cube.item(0, 1, 5));
            Assert.AreEqual(new double[] { 1, 2, 100, 12 }, new double[] { cube.item(0, 0, 0), cube.item(0, 1, 0), cube.item(1, 0, 0), cube.item(1, 1, 0) });
            Assert.AreEqual(109, cube.item(1, 0, 9));
            Assert.AreEqual(-9999, cube.item(1, 1, 9));
        }

        [Test]
        public void testCellMajorIntCubeLoadsBack()
        {
            string file = Path.Combine(AllTests.BasicDataFolder, "cellmajor.bdc");
            DataCube cube = new DataCube(2, 3, new DateTime(2000, 1, 30), new DateTime(2000, 2, 2), TimeStep.Daily);
            for (int i = 0; i < cube.itemCount(); i++) cube[i] = i;
            BinaryDataCubeIO io = new BinaryDataCubeIO();
            // Integer values lose nothing at INT precision; the fresh reader is told neither the
            // precision nor the disk format mode and is expected to take them from the file.
            io.precision = Precision.INT;
            io.disk_format_mode = false;
            io.use(cube);
            io.save(file);
            io = new BinaryDataCubeIO();
            io.load(file);
            Assert.IsTrue(((DataCube)io.dataSets[0]).equalData(cube));
        }

        [Test]
        public void testMissingDayIsNullAndOtherDaysKept()
        {
            string folder = Path.Combine(AllTests.BasicDataFolder, "cubegap");
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            // Files are written for days 1, 2 and 4 only; each grid is one row of two cells,
            // holding day × 100 + 10 and then the NODATA value -1.
            foreach (int day in new[] { 1, 2, 4 })
                File.WriteAllText(Path.Combine(folder, "rain2000010" + day + ".dcasc"),
                    "ncols 2\nnrows 1\nxllcorner 0\nyllcorner 0\ncellsize 1\nNODATA_value -1\n" + (day * 100 + 10) + " -1\n");

            ArcAsciiDataCubeIO io = new ArcAsciiDataCubeIO();
            io.load(Path.Combine(folder, "rain20000101.dcasc"));
            DataCube cube = (DataCube)io.dataSets[0];
            Assert.AreEqual(-1, cube.NullValue);
            TimeSeries cell = cube.getTimeSeriesCopy(0, 0);
            // Day 3 has no file, so its slot holds the null value -1 taken from the header.
            Assert.AreEqual(new double[] { 110, 210, -1, 410 }, cell.toArray());
            Assert.AreEqual(new double[] { -1, -1, -1, -1 }, cube.getTimeSeriesCopy(0, 1).toArray());
            Directory.Delete(folder, true);
        }
    }
}
