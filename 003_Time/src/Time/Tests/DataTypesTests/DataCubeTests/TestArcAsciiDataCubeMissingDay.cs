using System;
using System.IO;
using NUnit.Framework;
using TIME.DataTypes;
using TIME.DataTypes.IO;

namespace TIME.Tests.DataTypesTests.DataCubeTests
{
    [TestFixture]
    public class TestArcAsciiDataCubeMissingDay
    {
        [Test]
        public void testMissingDayIsNullAndOtherDaysKept()
        {
            string folder = Path.Combine(AllTests.BasicDataFolder, "cubegap");
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            foreach (int day in new[] { 1, 2, 4 })
                File.WriteAllText(Path.Combine(folder, "rain2000010" + day + ".dcasc"),
                    "ncols 2\nnrows 1\nxllcorner 0\nyllcorner 0\ncellsize 1\nNODATA_value -1\n" + (day * 100 + 10) + " -1\n");

            ArcAsciiDataCubeIO io = new ArcAsciiDataCubeIO();
            io.load(Path.Combine(folder, "rain20000101.dcasc"));
            DataCube cube = (DataCube)io.dataSets[0];
            Assert.AreEqual(-1, cube.NullValue);
            TimeSeries cell = cube.getTimeSeriesCopy(0, 0);
            Assert.AreEqual(new double[] { 110, 210, -1, 410 }, cell.toArray());
            Assert.AreEqual(new double[] { -1, -1, -1, -1 }, cube.getTimeSeriesCopy(0, 1).toArray());
            Directory.Delete(folder, true);
        }
    }
}
