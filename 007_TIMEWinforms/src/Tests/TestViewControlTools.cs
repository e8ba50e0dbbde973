/*
 * Drives the view-control tools on a 20 by 20 raster map shown in a real form, raising mouse, key
 * and wheel events through Control's protected handlers. The draw tool is checked for turning
 * clicks into world coordinates that map back to the same pixels, closing a polygon, keeping its
 * list after the callback and restoring the screen after backspace and escape. The transparency
 * tool is checked for fading the top layer, and the zoom tool for keeping the view's centre.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using TIME.DataTypes;
using TIME.Visualisation;
using TIME.Visualisation.Colors;
using TIME.Visualisation.Layers;

namespace TIME.Winforms.Tests
{
	[TestFixture]
	public class TestViewControlTools
	{
		/// <summary>
		/// Opens up the zoom tool's box-out path: it sets the drag start and the active and
		/// zooming-out state, then finishes through the mouse-up handler.
		/// </summary>
		private class ZoomTool : ViewControlZoomTool
		{
			public void BoxOut(Point from, Point to)
			{
				start = from;
				active = ZoomingOut = true;
				mouseUp(this, new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
			}
		}

		/// <summary>
		/// Each test calls shownRaster once, which sets this field, and TearDown closes that form.
		/// </summary>
		private Form form;

		/// <summary>
		/// A 20 by 20 raster map in a shown view control of the given size.
		/// </summary>
		private ViewControl shownRaster(int width, int height)
		{
			ViewControl vc = new ViewControl();
			vc.Size = new Size(width, height);
			vc.AddLayer(new RasterLayer(new Raster(new double[20, 20])));
			form = new Form();
			form.Controls.Add(vc);
			form.Show();
			// Forces a paint of the map before the test begins.
			vc.Refresh();
			return vc;
		}

		private static void raise(ViewControl vc, string handler, MouseButtons button, int x, int y, int delta)
		{
			typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(vc, new object[] { new MouseEventArgs(button, 1, x, y, delta) });
		}

		private static Bitmap onScreen(ViewControl vc)
		{
			// Pending paints are pumped first so the capture shows the latest drawing; the copy
			// comes from the screen, so the form must be shown and uncovered.
			Application.DoEvents();
			Bitmap b = new Bitmap(vc.Width, vc.Height);
			using (Graphics g = Graphics.FromImage(b))
				g.CopyFromScreen(vc.PointToScreen(Point.Empty), Point.Empty, vc.Size);
			return b;
		}

		private static int differing(Bitmap a, Bitmap b)
		{
			int n = 0;
			for (int x = 0; x < a.Width; x++)
				for (int y = 0; y < a.Height; y++)
					if (a.GetPixel(x, y) != b.GetPixel(x, y)) n++;
			return n;
		}

		[TearDown]
		public void TearDown()
		{
			form.Close();
		}

		[Test]
		public void DrawToolTurnsClicksIntoAClosedPolygonInWorldCoordinates()
		{
			ViewControl vc = shownRaster(300, 300);
			ViewControlDrawTool tool = new ViewControlDrawTool();
			vc.addTool(tool);
			List<Coordinate> drawn = null;
			tool.Drawn += delegate(object s, ViewControlDrawEventArgs e) { drawn = new List<Coordinate>(e.Coords); };
			Point[] clicks = { new Point(50, 50), new Point(250, 50), new Point(150, 250) };
			foreach (Point p in clicks)
				raise(vc, "OnMouseDown", MouseButtons.Left, p.X, p.Y, 0);
			// A double-click ends the polygon.
			typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vc, new object[] { System.EventArgs.Empty });
			// Three clicks yield four points, and the last is the very same object as the first,
			// closing the ring.
			Assert.AreEqual(4, drawn.Count);
			for (int i = 0; i < 3; i++)
				Assert.AreEqual(clicks[i], vc.screenPixel(drawn[i]));
			Assert.AreSame(drawn[0], drawn[3]);
		}

		[Test]
		public void DrawnListenerKeepsTheLineAfterTheCallback()
		{
			ViewControl vc = shownRaster(300, 300);
			ViewControlDrawTool tool = new ViewControlDrawTool();
			tool.DrawingType = DrawType.Line;
			vc.addTool(tool);
			List<Coordinate> kept = null;
			tool.Drawn += delegate(object s, ViewControlDrawEventArgs e) { kept = e.Coords; };
			raise(vc, "OnMouseDown", MouseButtons.Left, 50, 50, 0);
			raise(vc, "OnMouseDown", MouseButtons.Left, 250, 150, 0);
			Assert.AreEqual(2, kept.Count);
			// The list held after the event still has both points, the second mapping back to
			// pixel (250, 150).
			Assert.AreEqual(new Point(250, 150), vc.screenPixel(kept[1]));
		}

		[Test]
		public void BackspaceAndEscapeLeaveNoLinesOnScreen()
		{
			ViewControl vc = shownRaster(300, 300);
			ViewControlDrawTool tool = new ViewControlDrawTool();
			vc.addTool(tool);
			MethodInfo keyPress = typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
			Bitmap before = onScreen(vc);
			raise(vc, "OnMouseDown", MouseButtons.Left, 50, 50, 0);
			raise(vc, "OnMouseMove", MouseButtons.None, 150, 50, 0);
			raise(vc, "OnMouseDown", MouseButtons.Left, 150, 50, 0);
			// Character 8 is backspace; after it removes the last point, the capture must match
			// the picture taken before drawing.
			keyPress.Invoke(vc, new object[] { new KeyPressEventArgs((char)8) });
			Assert.AreEqual(0, differing(before, onScreen(vc)));
			raise(vc, "OnMouseMove", MouseButtons.None, 250, 50, 0);
			// Character 27 is escape, which must also clear the line that follows the mouse.
			keyPress.Invoke(vc, new object[] { new KeyPressEventArgs((char)27) });
			Assert.AreEqual(0, differing(before, onScreen(vc)));
		}

		[Test]
		public void TransparencyToolFadesTheTopLayerOnTheWheel()
		{
			ViewControl vc = shownRaster(300, 300);
			ViewControlTransparencyTool tool = new ViewControlTransparencyTool();
			vc.addTool(tool);
			Assert.IsTrue(tool.enabled);
			// One wheel notch down, delta -120, is expected to leave the alpha of the top layer's
			// maximum colour at 253.
			raise(vc, "OnMouseWheel", MouseButtons.None, 150, 150, -120);
			ContinuousColorScheme scheme = (ContinuousColorScheme)((RasterLayer)vc.Canvas.Layers[0]).colorScheme;
			Assert.AreEqual(253, scheme.MaxColor.A);
		}

		[Test]
		public void ZoomingOutAroundACentredBoxKeepsTheCentre()
		{
			ViewControl vc = shownRaster(200, 400);
			ZoomTool tool = new ZoomTool();
			vc.addTool(tool);
			Canvas c = vc.Canvas;
			// The pixel of the middle of the current view.
			Point centre = vc.screenPixel(new Coordinate((c.ViewWest + c.ViewEast) / 2, (c.ViewNorth + c.ViewSouth) / 2));
			// A 40 by 40 pixel box centred there; after zooming out, the view must stay centred on
			// the map's middle, (10, 10) for a 20 by 20 raster, within 0.2.
			tool.BoxOut(new Point(centre.X - 20, centre.Y - 20), new Point(centre.X + 20, centre.Y + 20));
			Assert.AreEqual(10, (c.ViewWest + c.ViewEast) / 2, 0.2);
			Assert.AreEqual(10, (c.ViewNorth + c.ViewSouth) / 2, 0.2);
		}
	}
}
