/*
 * Checks that a raster layer built around a 5 by 5 raster reports that same raster as its data.
 */
using NUnit.Framework;
using TIME.Core;
using TIME.DataTypes;
using TIME.Visualisation.Layers;
using TIME.Tests.TestHelpers;
namespace TIME.Visualisation.Tests
{
	public class TestRasterLayer : TIMETestCase
	{
		[Test]
		public void testFindData()
		{
			Raster r = new Raster(5,5);
			RasterLayer l1 = new RasterLayer(r);
			
			Assert.AreEqual( r, l1.data, "Data is r" );
		}
  }

}
