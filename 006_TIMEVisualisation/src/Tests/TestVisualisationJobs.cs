/*
 * NUnit tests that build canvases, layers and decorators, render them to bitmaps and check pixels
 * or computed values. Draw calculates the extent, configures the unit square and draws, in that
 * order; Has scans a rectangle for one exact colour. Other tests check extents, tickers,
 * transforms, colour schemes and designer conversion without drawing.
 */
using System;
using System.Drawing;
using NUnit.Framework;
using TIME.DataTypes;
using TIME.Science.Statistics;
using TIME.Visualisation.Colors;
using TIME.Visualisation.Decorators;
using TIME.Visualisation.Decorators.AxisTickers;
using TIME.Visualisation.Decorators.AxisTransforms;
using TIME.Visualisation.Layers;

namespace TIME.Visualisation.Tests
{
	[TestFixture]
	public class TestVisualisationJobs
	{
		/// <summary>
		/// Renders v onto a white w by h bitmap, calculating the extent before the unit square is
		/// configured and the view drawn.
		/// </summary>
		private static Bitmap Draw(View v, int w, int h)
		{
			Bitmap b = new Bitmap(w, h);
			Graphics g = Graphics.FromImage(b);
			g.Clear(Color.White);
			v.CalculateExtent();
			v.ConfigureUnitSquare(g, w, h);
			v.Draw(g);
			return b;
		}

		/// <summary>
		/// Compares ARGB values rather than Color objects, since Color equality also compares names
		/// and a pixel read back never equals a named colour such as Color.Blue; the right and
		/// bottom edges are excluded, and an empty r gives false.
		/// </summary>
		private static bool Has(Bitmap b, Rectangle r, Color c)
		{
			for (int x = r.Left; x < r.Right; x++)
				for (int y = r.Top; y < r.Bottom; y++)
					if (b.GetPixel(x, y).ToArgb() == c.ToArgb())
						return true;
			return false;
		}

		[Test]
		public void testViewChainFindsCanvasAndAxisAndExtents()
		{
			Canvas c = new Canvas();
			c.AddLayer(new GraphLayer(new double[] { 0, 10 }, new double[] { 2, 5 }));
			// The handler runs during ResetExtent and pushes east to 20, past the layer's own east
			// of 10.
			c.DefaultExtents += delegate(Canvas cv, DefineExtentsArgs e) { e.East = 20; };
			c.ResetExtent();
			Assert.AreEqual(20, c.East, 1e-9);
			c.ZoomToFit(1, 4, 3, 2);
			Assert.AreEqual(1, c.West, 1e-9);
			Assert.IsTrue(c.UseFixedExtent);

			// The container finds the canvas and the axis by walking inward through the title, the
			// legend and the axis.
			ViewContainer vc = new ViewContainer();
			Axis axis = new Axis(c);
			vc.View = new ViewTitle(new Legend(axis));
			Assert.AreSame(c, vc.Canvas);
			Assert.AreSame(axis, vc.Axis);

			// the designer rebuilds each decorator around the view it decorates
			System.ComponentModel.Design.Serialization.InstanceDescriptor d =
				(System.ComponentModel.Design.Serialization.InstanceDescriptor)new ViewConverter().ConvertTo(
					null, null, vc.View, typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor));
			// Invoking the descriptor builds a new ViewTitle, whose only constructor argument is
			// the view it decorates, the legend.
			Assert.IsInstanceOf(typeof(ViewTitle), d.Invoke());
			CollectionAssert.AreEqual(new object[] { ((ViewDecorator)vc.View).View }, d.Arguments);
		}

		[Test]
		public void testLegendShowsVisibleLayersOnItsSide()
		{
			// Each position starts afresh with one visible blue line and one hidden lime line, so
			// one legend group and no lime pixel are expected.
			foreach (Position p in new Position[] { Position.Top, Position.Left, Position.Bottom, Position.Right })
			{
				Canvas c = new Canvas();
				c.AddLayer(new GraphLayer(new double[] { 0, 10 }, new double[] { 0, 10 }, Color.Blue));
				GraphLayer hidden = new GraphLayer(new double[] { 0, 10 }, new double[] { 10, 0 }, Color.Lime);
				hidden.visible = false;
				c.AddLayer(hidden);
				Legend legend = new Legend(c);
				legend.Position = p;
				Assert.AreEqual(1, legend.getLegendGroups().Length, p.ToString());

				Bitmap b = Draw(legend, 400, 400);
				// the middle of the side the legend is on, which the diagonal line does not cross
				Rectangle side = p == Position.Top ? new Rectangle(100, 0, 200, 25)
					: p == Position.Bottom ? new Rectangle(100, 375, 200, 25)
					: p == Position.Left ? new Rectangle(0, 150, 100, 100) : new Rectangle(300, 150, 100, 100);
				Assert.IsTrue(Has(b, side, Color.Blue), "legend icon at " + p);
				Assert.IsFalse(Has(b, new Rectangle(0, 0, 400, 400), Color.Lime), "hidden layer at " + p);
			}
		}

		[Test]
		public void testTickersAndTransformsGiveValuesAndLabels()
		{
			foreach (NamedAxisStyle s in AxisStyle.GetNamedStyles())
			{
				// Integer tickers get 1 to 3 because 0.01 to 0.99 holds no whole number.
				double[] v = s.Ticker is IntTicks ? s.GenerateTickValues(1, 3) : s.GenerateTickValues(0.01, 0.99);
				Assert.Greater(v.Length, 0, s.Name);
				Assert.AreEqual(v.Length, s.GenerateLabels(v).Length, s.Name);
			}
			CollectionAssert.IsSubsetOf(new double[] { 1, 10, 100, 1000 }, AxisStyle.Log10.GenerateTickValues(1, 1000));
			// Both inverse transforms count from 1: 3 gives the third month and 2 the second name.
			Assert.AreEqual("March", new MonthNameTransform().InverseTransform(3, 0));
			Assert.AreEqual("b", new ItemNameTransform(new string[] { "a", "b" }).InverseTransform(2, 0));

			AxisStyle months = new AxisStyle();
			months.Ticker = new TimeStepTicks(TimeStep.Monthly);
			// The tick at index 1 must convert back to the first day of the month between the two
			// ends.
			double jan = TimeSeries.doubleDateTime(new DateTime(2000, 1, 1));
			double[] ticks = months.GenerateTickValues(jan, TimeSeries.doubleDateTime(new DateTime(2000, 3, 1)));
			Assert.AreEqual(new DateTime(2000, 2, 1), TimeSeries.dateTimeForDouble(ticks[1]));
		}

		[Test]
		public void testLayerForPicksLayerAndRasterDrawsItsValues()
		{
			// LayerFor picks the layer type from the data type: arrayed data gives a DataLayer, a
			// time series a TimeSeriesLayer and a raster a RasterLayer.
			Assert.IsInstanceOf(typeof(DataLayer), Canvas.LayerFor(new ArrayedData(new double[] { 1, 2 })));
			Assert.IsInstanceOf(typeof(TimeSeriesLayer), Canvas.LayerFor(new TimeSeries(new DateTime(2000, 1, 1), TimeStep.Daily, new double[] { 1, 2 })));

			Raster r = new Raster(1, 2);
			r[0, 0] = 0;
			r[0, 1] = 1;
			Layer l = Canvas.LayerFor(r);
			Assert.IsInstanceOf(typeof(RasterLayer), l);
			((RasterLayer)l).colorScheme = new ContinuousColorScheme(Color.Blue, Color.Red);
			Canvas c = new Canvas();
			c.AddLayer(l);
			Bitmap b = Draw(c, 200, 100);
			Assert.AreEqual(Color.Blue.ToArgb(), b.GetPixel(50, 50).ToArgb());
			Assert.AreEqual(Color.Red.ToArgb(), b.GetPixel(150, 50).ToArgb());
		}

		[Test]
		public void testGraphLinesOnALogAxisAreTransformedOnce()
		{
			Canvas c = new Canvas();
			// On a base-10 log axis the values 1 to 10000 become 0 to 4, a straight diagonal; with
			// points off only the line is red, and x 2, where 100 lies, is the middle column.
			c.AtY = new LogTransform(10);
			GraphLayer l = new GraphLayer(new double[] { 0, 1, 2, 3, 4 }, new double[] { 1, 10, 100, 1000, 10000 }, Color.Red);
			l.showPoints = false;
			c.AddLayer(l);
			Bitmap b = Draw(c, 200, 200);
			// the straight diagonal crosses the middle column at the middle height, where 100 lies
			Assert.IsTrue(Has(b, new Rectangle(99, 95, 3, 11), Color.Red));
			Assert.IsFalse(Has(b, new Rectangle(99, 150, 3, 50), Color.Red));
		}

		/// <summary>
		/// Only the constructor call matters to the test, which discards the object straight away.
		/// </summary>
		private class BurrOnData : TIME.Science.Probability.Uncertainty.BasicRelativeUncertainty
		{
			public BurrOnData(TIME.Core.Data d) : base(d)
			{
				_simpleUncertainty = new TIME.Science.Probability.Uncertainty.BurrFunction { c = 2, k = 2, beta = 1 };
			}
			public override TIME.Science.Probability.Uncertainty.BasicDataUncertainty clone() { return this; }
		}

		[Test]
		public void testTimeSeriesLayerDrawsEachUncertaintyMethod()
		{
			foreach (UncertaintyDisplayMethod m in Enum.GetValues(typeof(UncertaintyDisplayMethod)))
			{
				// a flat stretch gives fuzzy boxes under two pixels high
				TimeSeries ts = new TimeSeries(new DateTime(2000, 1, 1), TimeStep.Daily, new double[] { 1, 1, 1, 20 });
				new BurrOnData(ts);
				TimeSeriesLayer l = new TimeSeriesLayer(ts, Color.Blue);
				// Lime is the interval colour, so lime anywhere shows the uncertainty was drawn;
				// FuzzyBox is the one method expected to leave none.
				l.Uncertainty.ShowUncertainty = true;
				l.Uncertainty.DisplayMethod = m;
				l.Uncertainty.IntervalConfidenceColor = Color.Lime;
				Canvas c = new Canvas();
				c.AddLayer(l);
				Bitmap b = Draw(c, 200, 200);
				Assert.AreEqual(m != UncertaintyDisplayMethod.FuzzyBox, Has(b, new Rectangle(0, 0, 200, 200), Color.Lime), m.ToString());
			}
		}

		[Test]
		public void testDiscreteSchemeFromIntervalsSavesAndLoads()
		{
			DiscreteColorScheme d = new DiscreteColorScheme();
			// Four equal intervals over 0 to 8 are 2 wide, so 1 falls in the first class and 7 in
			// the last.
			d.createFrom(new ArrayedData(new double[] { 0, 2, 4, 6, 8 }), new VisiblyDifferentColors(), new EqualIntervalGenerator(), 4);
			Assert.AreNotEqual(d.colorFor(1, 0, 8), d.colorFor(7, 0, 8));
			Assert.AreEqual(d.colorFor(7, 0, 8), d.colorFor(8, 0, 8)); // the data's maximum is in the top class

			string file = System.IO.Path.GetTempFileName();
			ColorScheme.save(file, d);
			ColorScheme loaded = ColorScheme.load(file);
			// The file is deleted before the asserts, so a failing comparison leaves no file
			// behind.
			System.IO.File.Delete(file);
			Assert.AreEqual(d.colorFor(1, 0, 8), loaded.colorFor(1, 0, 8));
			Assert.AreEqual(d.colorFor(7, 0, 8), loaded.colorFor(7, 0, 8));
		}

		[Test]
		public void testColorEditRaisesColorChangedOnlyOnChange()
		{
			ColorEdit e = new ColorEdit();
			int changes = 0;
			e.ColorChanged += delegate { changes++; };
			// The second assignment repeats the colour, so only the first raises ColorChanged.
			e.Color = Color.Red;
			e.Color = Color.Red;
			Assert.AreEqual(1, changes);
		}

		[Test]
		public void testColorCollectionGivesAColourForASingleClass()
		{
			// With a single class, the two-argument form must give the same colour as index 0.
			Assert.AreEqual(new BlueColorCollection().getColor(0), new BlueColorCollection().getColor(0, 1));
		}

		[Test]
		public void testFixedIncrementTicksStartAtTheAxisWithTheGivenIncrement()
		{
			// Ticks start on the axis minimum itself: 950, then 950 + 25 = 975.
			double[] ticks = new FixedIncrement(25).GetTickValues(950, 1000);
			Assert.AreEqual(950, ticks[0], 1e-9);
			Assert.AreEqual(975, ticks[1], 1e-9);
		}

		[Test]
		public void testBarLayerFillsANegativeBar()
		{
			Canvas c = new Canvas();
			// With y from -2 at the bottom to 2 at the top, -1 lies three quarters down, near
			// pixel 150, and the first of two bars is centred near x 50; the bar is expected in
			// blue.
			c.AddLayer(new BarLayer(new double[] { -2, 2 }, new string[] { "a", "b" }));
			Bitmap b = Draw(c, 200, 200);
			// the middle of the first bar, which runs from -2 to 0
			Assert.IsTrue(Has(b, new Rectangle(45, 145, 10, 10), Color.Blue));
		}

		[Test]
		public void testCumulativeCurveFollowsItsData()
		{
			ArrayedData d = new ArrayedData(new double[] { 1, 2, 3 });
			CumulativeCurveLayer l = new CumulativeCurveLayer(d);
			// The layer is built first, so after notify its extent must come from the changed
			// data, not the values it was built with.
			d[0] = 0;
			d[2] = 10;
			d.notify();
			Assert.AreEqual(0, l.West, 1e-9);
			Assert.AreEqual(10, l.East, 1e-9);
		}

		[Test]
		public void testEqualXValuesLieInsideTheExtent()
		{
			// Equal x values span no width; for either sign of x the extent must still contain x
			// with east strictly above west.
			foreach (double x in new double[] { 5, -5 })
			{
				PointListData p = new PointListData();
				p.add(x, 0);
				p.add(x, 10);
				foreach (Layer l in new Layer[] { new GraphLayer(new double[] { x, x }, new double[] { 0, 10 }), new PointListDataLayer(p) })
				{
					Assert.LessOrEqual(l.West, x, l.GetType().Name + " " + x);
					Assert.Greater(l.East, x, l.GetType().Name + " " + x);
				}
			}
		}

		[Test]
		public void testDataLayerLineReachesTheLastItem()
		{
			Canvas c = new Canvas();
			c.AddLayer(new DataLayer(new ArrayedData(new double[] { 0, 0, 0, 10 }), Color.Red));
			Bitmap b = Draw(c, 200, 200);
			// the last step climbs from x = 2 to x = 3, the right quarter
			Assert.IsTrue(Has(b, new Rectangle(175, 0, 20, 200), Color.Red));
		}

		[Test]
		public void testDurationCurveOfOneValueDrawsItsLevel()
		{
			DurationCurveLayer l = new DurationCurveLayer(new ArrayedData(new double[] { 5 }), Color.Red);
			l.SmoothCurve = false;
			Canvas c = new Canvas();
			c.AddLayer(l);
			// South is moved to 4, so the single level 5 does not sit on the bottom edge.
			c.DefaultExtents += delegate(Canvas cv, DefineExtentsArgs e) { e.South = 4; };
			c.ResetExtent();
			Bitmap b = Draw(c, 200, 200);
			// the level 5 runs across the middle, from 0% to 100%
			Assert.IsTrue(Has(b, new Rectangle(20, 90, 40, 20), Color.Red));
		}

		[Test]
		public void testViewContainerLetsGoOfItsView()
		{
			ViewContainer vc = new ViewContainer();
			vc.View = new Canvas();
			// Setting View to null after a canvas must be accepted and leave no view.
			vc.View = null;
			Assert.IsNull(vc.View);
		}
	}
}
