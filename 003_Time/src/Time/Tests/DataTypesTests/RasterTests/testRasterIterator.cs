/*
 * Checks that Enumerate with byColumnAndRow reaches every cell, by counting and setting each cell
 * of a zeroed 10x10 raster and by copying a 3x3 raster into a blank copy.
 */
using NUnit.Framework;
using TIME.DataTypes;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.DataTypesTests.RasterTests
{
	public class TestRasterIterator:TIMETestCase
	{
		[Test] public void testIteration ()
		{
			Raster r1 = new Raster( 10, 10 );
			Raster r2 = new Raster( new double[,]{{1.0f, 2.00f, 3.00f}, {4.00f, 5.00f, 6.00f}, {6.00f, 7.00f, 8.00f}} );
			Raster r3 = ( Raster )r2.blankData();
			r1.uniform( 0 );
			int count = 0;
			foreach( RasterCell c in r1.Enumerate( AbstractGrid.GridEnumerator.byColumnAndRow ) )
			{
				count++;
				r1[c] = 1;
			}
			foreach( RasterCell c in r2.Enumerate( AbstractGrid.GridEnumerator.byColumnAndRow ) )
			{
				r3[c] = r2[c];
			}
			for( int i = 0; i < r3.Rows; i++ )
			{
				for( int j = 0; j < r3.Columns; j++ )
				{
					Assert.AreEqual( r3[i, j], r2[i, j], "Cell by Cell equality" );
				}
			}
			// A count of 100 with every cell now 1 shows each of the 100 cells was visited exactly
			// once.
			Assert.AreEqual( 1, r1.average(), TEN_POWER_MINUS_FOURTEEN );
			Assert.AreEqual( 100, count );
		}
	}
}
