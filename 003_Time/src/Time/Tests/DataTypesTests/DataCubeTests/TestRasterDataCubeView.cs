/*
 * Runs the generic raster checks on the two rasters that getRaster returns for the two daily time
 * steps of a small DataCube.
 */
using System;
using NUnit.Framework;
using TIME.DataTypes;

namespace TIME.Tests.DataTypesTests.DataCubeTests
{
    [TestFixture]
    public class TestRasterDataCubeView :
        RasterTests.GenericRasterTests
    {
        DataCube cube;
        [SetUp]
        protected override void SetUp()
        {
            base.SetUp();
            int cols = 10;
            int rows = 5;
            cube = new DataCube(cols, rows,
                new DateTime(2000,1,1),
                new DateTime(2000,1,2),
                TimeStep.Daily);
            // Each date picks one time step of the cube, and the two steps become lhs and rhs.
            testRaster = cube.getRaster(new 
                DateTime(2000, 1, 1));
            testRaster2 = cube.getRaster(new
                DateTime(2000, 1, 2));
        }
    }
}
