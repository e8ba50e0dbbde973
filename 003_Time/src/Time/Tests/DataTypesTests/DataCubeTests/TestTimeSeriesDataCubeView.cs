/*
 * Runs the generic time-series checks on series that getTimeSeries returns for two different cell
 * positions of a daily 1990 DataCube, which gives the 365 steps those tests expect.
 */
using System;
using NUnit.Framework;
using TIME.DataTypes;

namespace TIME.Tests.DataTypesTests.DataCubeTests
{
    [TestFixture]
    public class TestTimeSeriesDataCubeView :
        DataTypesTests.TimeSeriesTests.GenericTimeSeriesTests
    {
        DataCube cube;

        [SetUp]
        protected override void SetUp()
        {
            cube = new DataCube(20, 5,
                new DateTime(1990, 1, 1),
                new DateTime(1990, 12, 31),
                TimeStep.Daily);
            ts1 = cube.getTimeSeries(5, 1);
            ts2 = cube.getTimeSeries(10, 3);
        }
    }
}
