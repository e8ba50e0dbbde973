/*
 * Checks that a decorator converts between pixels and data coordinates through the region its
 * ConstrainRegion leaves, and ignores that region once it is hidden.
 */
using System.Drawing;
using NUnit.Framework;
using TIME.DataTypes;
using TIME.Visualisation.Layers;

namespace TIME.Visualisation.Tests
{
	[TestFixture]
	public class TestViewDecorator
	{
		/// <summary>
		/// Leaves the right half of its region to the decorated view.
		/// </summary>
		private class RightHalf : ViewDecorator
		{
			public RightHalf(View v) : base(v) { }
			public override void DrawDecoration(Graphics g) { }
			/// <summary>
			/// Maps unit x to 0.5 + 0.5x, so unit x 0 lands at the middle and 1 at the right edge.
			/// </summary>
			public override void ConstrainRegion(Graphics g)
			{
				g.TranslateTransform(0.5f, 0);
				g.ScaleTransform(0.5f, 1);
			}
		}

		[Test]
		public void testCoordinatesGoThroughTheConstrainedRegionUnlessInvisible()
		{
			Canvas c = new Canvas();
			c.AddLayer(new GraphLayer(new double[] { 0, 10 }, new double[] { 0, 10 }));
			RightHalf d = new RightHalf(c);
			Graphics g = Graphics.FromImage(new Bitmap(100, 100));
			d.ConfigureUnitSquare(g, 100, 100);

			// With 100 pixels, pixel 50 is the left edge of the right half and maps to west 0,
			// pixel 100 to east 10, and data x 5 to the half's middle, pixel 75.
			Assert.AreEqual(0, d.CoordinateOf(g, 50, 50).E, 0.01);
			Assert.AreEqual(10, d.CoordinateOf(g, 100, 50).E, 0.01);
			Assert.AreEqual(new Point(75, 50), d.PixelFor(g, 5, 5));

			d.Visible = false;
			// Hidden, the decorator spans the whole width, so pixel 50 is the middle, east 5.
			Assert.AreEqual(5, d.CoordinateOf(g, 50, 50).E, 0.01);
		}
	}
}
