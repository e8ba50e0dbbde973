/*
 * Builds two 10 by 10 squares, the first holding 1 and the second the null value. The test checks
 * that a regions layer with drawNulls off paints only the first, and that a rectangle drawn with
 * the select tool picks the second square and adds a highlight to the canvas.
 */
using System.Drawing;
using NUnit.Framework;
using TIME.DataTypes;
using TIME.DataTypes.Polygons;
using TIME.Visualisation.Layers;
using TIME.Winforms.ViewControlTools;

namespace TIME.Winforms.Tests
{
	[TestFixture]
	public class TestRegionSelection
	{
		static GEORegionData twoSquares()
		{
			GEORegions rs = new GEORegions();
			foreach (float x in new float[] { 0, 20 })
			{
				PolyLine line = new PolyLine();
				line.add(new PointF(x, 0)); line.add(new PointF(x + 10, 0));
				line.add(new PointF(x + 10, 10)); line.add(new PointF(x, 10)); line.add(new PointF(x, 0));
				rs.add(new GEORegion(new Polygon(line)));
			}
			GEORegionData d = (GEORegionData)rs.blankData();
			// Region 1 gets the null value so that the paint check can see it skipped.
			d[0] = 1; d[1] = d.NullValue;
			return d;
		}

		[Test]
		public void testRegionsLayerSkipsNullsAndSelectToolHighlights()
		{
			GEORegionsLayer layer = new GEORegionsLayer(twoSquares());
			layer.drawNulls = false;
			using (Bitmap bmp = new Bitmap(40, 20))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.Blue);
				layer.Paint(g);
				// Pixel (5, 5) lies inside the first square and (25, 5) inside the second, which
				// must keep the blue background.
				Assert.AreEqual(layer.colorScheme.colorFor(1, 1, 1).ToArgb(), bmp.GetPixel(5, 5).ToArgb());
				Assert.AreEqual(Color.Blue.ToArgb(), bmp.GetPixel(25, 5).ToArgb());
			}

			ViewControl vc = new ViewControl();
			vc.AddLayer(layer);
			ViewControlSelectTool tool = new ViewControlSelectTool();
			vc.addTool(tool);
			// The rectangle, x 18 to 31 and y -1 to 12, wholly encloses the second square (x 20 to
			// 30) and misses the first (x 0 to 10).
			tool.selectRectangle(new Coordinate(18, -1), new Coordinate(31, 12));
			Assert.AreEqual(1, tool.selection.Length);
			Assert.AreSame(layer.regions.regions.item(1), tool.selection[0]);
			// One canvas item is the layer, so the selection is expected to add exactly one more.
			Assert.AreEqual(2, vc.Canvas.count);
		}
	}
}
