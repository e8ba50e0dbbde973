/*
 * Constructs a Kacher.Kacher with three arguments, then sets the static Raster.RASTER_THRESHOLD to
 * 1, which later tests will see.
 */
using NUnit.Framework;
using TIME.DataTypes;
using TIME.DataTypes.IO;
using TIME.Core;
using TIME.Management;

namespace TIME.Tests.DataTypesTests.RasterTests
{
    [TestFixtureAttribute]
    public class TestKacherRaster
    {
        [Test]
        public void kacherTest1()
        {
            Kacher.Kacher k = new Kacher.Kacher(100, 300, 100);
            Raster.RASTER_THRESHOLD = 1;
        }
    }
}
