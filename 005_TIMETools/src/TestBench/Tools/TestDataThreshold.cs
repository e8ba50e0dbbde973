/*
 * Checks DataThreshold.threshold on a raster and on a time series. Values below the threshold
 * become the low value, and values equal to or above it become the high value. Raster cells
 * holding the null value stay null. Each test fills its data with known values, thresholds once,
 * then walks the result region by region.
 */
using NUnit.Framework;
using TIME.DataTypes;
using TIME.Science.Probability.RandomNumbers;
using TIME.Tests.TestHelpers;
using TIME.Tools.DataAnalysis;
using TIME.Science.Statistics;

namespace TestBench.Tools {
	[TestFixture]
	public class TestDataThreshold : TIMETestCase
	{
		[Test]
		public void testNullBehaviour()
		{
			// Row 0 gets the null value and rows 1 to 4 get their own row index, so rows 1 and 2
			// (values 1 and 2) fall below the threshold of 3, and rows 3 and 4 (values 3 and 4) do
			// not.
			Raster raster = new Raster(5,5);
			raster.NullValue = -9999.0;
			RasterCell cell = new RasterCell();
			cell.Row = 0;
			cell.Column = 0;
			while (cell.Column < raster.Columns)
			{
				raster.setCell(cell, raster.NullValue);
				cell.Column++;
			}
			cell.Row = 1;
			while(cell.Row < raster.Rows)
			{
				cell.Column = 0;
				while(cell.Column < raster.Columns )
				{
					raster.setCell(cell, cell.Row);
					cell.Column++;
				}
				cell.Row++;
			}
			// Row 3 holds exactly 3 and must come back as 10, so a value equal to the threshold
			// maps to the high value.
			Raster thresed = (Raster) DataThreshold.threshold(raster, 3, -1, 10);
			cell.Row = 0;
			cell.Column = 0;
			while (cell.Column < thresed.Columns)
			{
				Assert.AreEqual(-9999.0, thresed.getCell(cell), 0.0000000001, "First row is NULL");
				cell.Column++;
			}
			cell.Row = 1;
			while(cell.Row < 3)
			{
				cell.Column = 0;
				while(cell.Column < raster.Columns )
				{
					Assert.AreEqual(-1, thresed.getCell(cell), 0.0000000001, "Rows 1 and 2 below threshold");
					cell.Column++;
				}
				cell.Row++;
			}
			cell.Row = 3;
			while(cell.Row < thresed.Rows)
			{
				cell.Column = 0;
				while(cell.Column < raster.Columns )
				{
					Assert.AreEqual(10, thresed.getCell(cell), 0.0000000001, "Rows 3 and 4 above threshold");
					cell.Column++;
				}
				cell.Row++;
			}
		}
		
		[Test]
		public void testThreshold()
		{
			int length = 1000;
			TimeSeries test = new TimeSeries(length);
			for (int i=0; i<test.count(); i++)
			{
				test[i] = i;
			}
			// Index 500 holds exactly 500 and must map to 1001, the same rule as the raster case:
			// equality goes to the high value.
			TimeSeries thresed = (TimeSeries) DataThreshold.threshold(test, 500, -1, 1001);
			Assert.AreEqual(length, thresed.count(), "Counts equal");
			for (int x=0; x<500; x++)
			{
				Assert.AreEqual(-1, thresed[x], 0.0000000001,"First half is below threshold"); 
			}
			for (int y = 500; y<thresed.count(); y++)
			{
				Assert.AreEqual(1001, thresed[y], 0.0000000001,"Second half is above threshold"); 
			}
		}
	}
}
