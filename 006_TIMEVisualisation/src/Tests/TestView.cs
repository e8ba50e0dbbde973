/*
 * Tests how a canvas merges layer extents and maps pixel positions to world coordinates, using one
 * DummyLayer whose east, west, south and north fields are set directly. The MergeExtent tests seed
 * running bounds and compare them with the canvas corners. The coordinate tests build a 500 by 500
 * bitmap canvas over west -15, east 10, south -35, north 65 and probe its pixel corners, first
 * stretched and then with aspect constrained. A last test checks that the data list survives
 * wrapping the canvas in an Axis decorator.
 */
using System;
using NUnit.Framework;
using TIME.Core;
using TIME.DataTypes;
using TIME.Tools;
using TIME.Visualisation.Decorators;
using TIME.Visualisation.Layers;
using System.Drawing;

namespace TIME.Visualisation.Tests
{
	/// <summary>
	/// See http://nunit.org for NUnit Documentation
	/// </summary>

	
	public class TestView 

	{
		
		public Canvas v;
		public DummyLayer dl = new DummyLayer();
	
		public View view;

		private Bitmap testBitmap;
		private Graphics testGraphics;

		/// <summary>
		/// Each test gets a new canvas holding one visible dummy layer; view refers to that same
		/// canvas, so a test can later wrap it in decorators.
		/// </summary>
		[SetUp]
		protected void SetUp()
		{
			v = new Canvas();
			dl = new DummyLayer();
			dl.visible = true;
			v.AddLayer(dl);
			view = v;
		}

		[TearDown]
		protected void TearDown()
		{
			v = null;
			dl = null;
			view = null;
			if (testGraphics != null) { testGraphics.Dispose(); testGraphics = null; }
			if (testBitmap != null) { testBitmap.Dispose(); testBitmap = null; }
		}

    [Test]
    public void testMergeExtentAcrossOrigin()
    {
      Assert.IsTrue( !dl.constrained, "Layer isn't 'constrained'" );

      dl._east = 10; dl._west = -15; dl._south = -35; dl._north = 65;

      // Bounds are seeded with opposite extremes so the first merged layer replaces each of them;
      // Double.MinValue is the most negative double. MergeExtent takes them in the order west,
      // north, east, south.
      double minEast = Double.MaxValue;
      double maxEast = Double.MinValue;
      double maxNorth = Double.MinValue;
      double minSouth = Double.MaxValue;
      
      // This extent spans the origin, and the canvas SouthWest and NorthEast corners must equal
      // (-15,-35) and (10,65).
      v.ResetExtent();
      
      Canvas.MergeExtent( dl, ref minEast, ref maxNorth, ref maxEast, ref minSouth );
      
      Assert.AreEqual( new Coordinate(-15, -35), v.SouthWest, "South West set" );
      Assert.AreEqual( new Coordinate(10, 65), v.NorthEast, "North East set" );
      
      tstExtent( "East", 10, maxEast );
      tstExtent( "West", -15, minEast );
      tstExtent( "South", -35, minSouth );
      tstExtent( "North", 65, maxNorth );
    }

    private static void tstExtent(string name, double expected, double actual)
    {
      // The tolerance of 1e-12 expects merged bounds to equal the layer's bounds almost exactly.
      Assert.AreEqual(expected, actual, 0.000000000001, "Incorrect merge extent for " + name);
    }

		[Test]
		public void testMergeExtentQuadrant1()
		{
			Assert.IsFalse( dl.constrained, "Layer isn't 'constrained'" );
			
			dl._east = 10; dl._west = 5; dl._south = 6; dl._north = 65;
			
			// ResetExtent is expected to take up the layer's bounds, so West, East, North and
			// South equal them afterwards.
			v.ResetExtent();

			Assert.AreEqual( 5, v.West, 0.0001, "West" );
			Assert.AreEqual( 10, v.East, 0.0001, "East" );
			Assert.AreEqual( 65, v.North, 0.0001, "North" );
			Assert.AreEqual( 6, v.South, 0.0001, "South" );
			
			double minEast = Double.MaxValue;
			double maxEast = Double.MinValue;
			double maxNorth = Double.MinValue;
			double minSouth = Double.MaxValue;
			
			Canvas.MergeExtent( dl, ref minEast, ref maxNorth, ref maxEast, ref minSouth );
			
			tstExtent( "East", 10, maxEast );
			tstExtent( "West", 5, minEast );
			tstExtent( "South", 6, minSouth );
			tstExtent( "North", 65, maxNorth );
			
			Assert.AreEqual( new Coordinate(10, 65), v.NorthEast, "North East set" );
			Assert.AreEqual( new Coordinate(5, 6), v.SouthWest, "South West set" );
		}
		
		[Test]
		public void testMergeExtentQuadrant3()
		{
			Assert.IsFalse( dl.constrained, "Layer isn't 'constrained'" );
			
			dl._east = -10; dl._west = -15; dl._south = -70; dl._north = -65;
			
			double minEast = Double.MaxValue;
			double maxEast = Double.MinValue;
			double maxNorth = Double.MinValue;
			double minSouth = Double.MaxValue;
			
			v.ResetExtent();
			
			Canvas.MergeExtent( dl, ref minEast, ref maxNorth, ref maxEast, ref minSouth );

			tstExtent( "East", -10, maxEast );
			tstExtent( "West", -15, minEast );
			tstExtent( "South", -70, minSouth );
			tstExtent( "North", -65, maxNorth );
			
			Assert.AreEqual( new Coordinate(-10, -65), v.NorthEast, "NorthEast Set" );
			Assert.AreEqual( new Coordinate(-15, -70), v.SouthWest, "South West set" );
		}

    /// <summary>
    /// Draws onto a 500 by 500 bitmap; both objects are kept in fields so TearDown disposes them
    /// even when an assertion fails.
    /// </summary>
    public Graphics bitmapGraphics()
    {
      Bitmap b = new Bitmap( 500, 500 );
      Graphics g = Graphics.FromImage( b );
      testBitmap = b;
      testGraphics = g;
      return g;
    }

    /// <summary>
    /// Reuses the fixture's layer, so its bounds are set before CalculateExtent: 25 units wide and
    /// 100 high. Unconstrained, each axis is stretched over 500 pixels, so one pixel is 0.05 units
    /// east-west and 0.2 units north-south.
    /// </summary>
    public Canvas dummyCanvas(Graphics g)
    {
      Canvas c = new Canvas();
      dl._east = 10; dl._west = -15; dl._south = -35; dl._north = 65;

      c.AddLayer(dl);
      c.Constrained = false;

      c.CalculateExtent();
      c.ConfigureUnitSquare(g, 500, 500);

      return c;

    }

    /// <summary>
    /// Consecutive test to make sure everything is well-behaved
    /// </summary>
    [Test]
    public void testGetCoordinateUnconstrainedConsecutive()
    {
      // total setup
      Graphics g = bitmapGraphics();
      // Running all four corner checks on one canvas shows that repeated CoordinateOf calls give
      // the same mapping.
      Canvas c = dummyCanvas(g);

      checkBottomLeft(g, c);
      checkTopLeft(g, c);
      checkTopRight(g, c);
      checkBottomRight(g, c);
    }

    [Test]
    public void testGetCoordinateUnconstrainedBottomLeft()
    {
      Graphics g = bitmapGraphics();
      Canvas c = dummyCanvas(g);

      checkBottomLeft(g, c);
    }

    public void checkBottomLeft(Graphics g, View c)
    {
      // Pixel (0,0) is expected to map to west and north, so pixel y grows toward the south.
      Coordinate p = c.CoordinateOf(g, 0, 0);

      Assert.AreEqual( dl._west, p.E, 0.001, "Bottom Left, E is West" );
      Assert.AreEqual( dl._north, p.N, 0.001, "Bottom Left, N is North" );
    }

    [Test]
    public void testGetCoordinateUnconstrainedBottomRight()
    {
      Graphics g = bitmapGraphics();
      Canvas c = dummyCanvas(g);

      checkBottomRight(g, c);
    }

    public void checkBottomRight(Graphics g, View c)
    {
      // x of 500 reaches the east edge while y of 0 stays at north.
      Coordinate p = c.CoordinateOf(g, 500, 0);

      Assert.AreEqual( dl._east, p.E, 0.001, "Bottom Right, E is East" );
      Assert.AreEqual( dl._north, p.N, 0.001, "Bottom Right, N is North" );
    }

    [Test]
    public void testGetCoordinateUnconstrainedTopRight()
    {
      Graphics g = bitmapGraphics();
      Canvas c = dummyCanvas(g);

      checkTopRight(g, c);
    }

    public void checkTopRight(Graphics g, View c)
    {
      // The far pixel corner maps to east and south.
      Coordinate p = c.CoordinateOf(g, 500, 500);

      Assert.AreEqual( dl._east, p.E, 0.001, "Top Right, E is East" );
      Assert.AreEqual( dl._south, p.N, 0.001, "Top Right, N is South" );

    }

    [Test]
    public void testGetCoordinateUnconstrainedTopLeft()
    {
      Graphics g = bitmapGraphics();
      Canvas c = dummyCanvas(g);

      checkTopLeft(g, c);
    }

    public void checkTopLeft(Graphics g, View c)
    {
      Coordinate p = c.CoordinateOf(g, 0, 500);

      Assert.AreEqual( dl._west, p.E, 0.001, "Top Left, E is West" );
      Assert.AreEqual( dl._south, p.N, 0.001, "Top Left, N is South" );
    }

		[Test]
		public void testGetCoordinateConstrained()
		{
			Graphics g = bitmapGraphics();
			Canvas c = dummyCanvas(g);
			// Constrained, both axes share one scale: the 100-unit height fills 500 pixels at 5
			// pixels per unit, so the 25-unit width takes 125 pixels centred in 500, from 187.5 to
			// 312.5.
			c.Constrained = true;

      // Probing whole pixels 187 and 312 lands half a pixel, 0.1 units, from the true edges, which
      // this tolerance of 0.11 covers.
      double precisionFactor = 0.11;
      
      // Bottom left
			Coordinate p = c.CoordinateOf(g, 187, 500);
			Assert.AreEqual( dl._west, p.E, precisionFactor, "Top Left, E is West" );
			Assert.AreEqual( dl._south, p.N, precisionFactor, "Top Left, N is South" );

			p = c.CoordinateOf(g, 312, 500);

			Assert.AreEqual( dl._east, p.E, precisionFactor, "Top Right, E is East" );
			Assert.AreEqual( dl._south, p.N, precisionFactor, "Top Right, N is South" );

      p = c.CoordinateOf(g, 312, 0);
			Assert.AreEqual( dl._east, p.E, precisionFactor, "Bottom Right, E is East" );
			Assert.AreEqual( dl._north, p.N, precisionFactor, "Bottom Right, N is North" );

      p = c.CoordinateOf(g, 187, 0);
			Assert.AreEqual( dl._west, p.E, precisionFactor, "Bottom Left, E is West" );
			Assert.AreEqual( dl._north, p.N, precisionFactor, "Bottom Left, N is North" );

		}

    [Test]
    public void testGetData()
    {
      Raster r1 = new Raster(5,5);
      view.AddLayer(new RasterLayer(r1));

      // With the dummy layer and one raster layer present, only r1 is expected, so the dummy layer
      // adds no data.
      Data[] ds = view.Data;

      Assert.AreEqual(1, ds.Length, "allData has one element");
      Assert.AreEqual(r1, ds[0], "item[0] is r1");

      // Wrapping the canvas in an Axis decorator must still expose the same data through the
      // decorator.
      view = new Axis(view);

      ds = view.Data;
      Assert.AreEqual(1, ds.Length, "With Axis: allData has one element");
      Assert.AreEqual(r1, ds[0], "With Axis: item[0] is r1");
      
    }

  }
}
