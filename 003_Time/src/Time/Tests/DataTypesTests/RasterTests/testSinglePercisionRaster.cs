/*
 * Reruns the inherited raster tests at single precision with a -9999 null value, set after base
 * setup.
 */
using NUnit.Framework;
using NUnit;
using TIME.Core;

namespace TIME.Tests.DataTypesTests.RasterTests
{
	public class TestSinglePercisionRaster:TestRaster
	{
		[SetUp] override protected void SetUp ()
		{
			base.SetUp();
			Data.SetDefaultPrecision( Precision.SINGLE, -9999.00 );
		}
	}
}
