/*
 * Exercises GEORegion through NUnit. Each test starts from the fresh, empty region that SetUp
 * builds. Most tests then fill it through createRegion with an outer polygon, a triangle inside it
 * and a triangle to the west. They check bounds, counts, retrieval, point containment, lazy bound
 * recalculation and validity. The polygons array keeps the added objects so tests can compare them
 * with what the region returns, or change them later.
 */
using System.Drawing;
using TIME.DataTypes.Polygons;
using NUnit.Framework;

namespace TIME.Tests.DataTypesTests.PolygonTests
{
	[TestFixture]
	public class TestGEORegion {
		private GEORegion region;
		/// <summary>
		/// Filled by createRegion in add order, so index x here matches region.item(x).
		/// </summary>
		private Polygon[] polygons;
		/// <summary>
		/// Reassigned on each outsidePolygon call; only the latest polygon's lines stay reachable.
		/// </summary>
		private PolyLine[] lineList;

		[SetUp]
		protected void SetUp()
		{
			region = new GEORegion();
			// Three slots, one for each polygon createRegion adds.
			polygons = new Polygon[3];
		}

		[TearDown]
		protected void TearDown() {
		}
		
		
		/// <summary>
		/// Public entry to the same per-test setup: resets the region and the polygons array.
		/// </summary>
		public void Setup()
		{
			SetUp();	
		}

		/// <summary>
		/// Three polylines, each starting where the previous one ends, close the ring back at
		/// (0,0). (7,7) sets the north and east bounds and (0,0) the south bound.
		/// </summary>
		public Polygon outsidePolygon()
		{
			Polygon poly = new Polygon();
			lineList = new PolyLine[3];
			
			lineList[0] = new PolyLine();
			lineList[0].add(new PointF(0,0));			lineList[0].add(new PointF(0,2));
			lineList[0].add(new PointF(0,4));			lineList[0].add(new PointF(3,4));
			lineList[0].add(new PointF(4,5));
			poly.addLine(lineList[0]);
			
			lineList[1] = new PolyLine();
			lineList[1].add(new PointF(4,5));			lineList[1].add(new PointF(0,6));
			lineList[1].add(new PointF(7,7));			lineList[1].add(new PointF(6,2));
			poly.addLine(lineList[1]);
			
			lineList[2] = new PolyLine();
			lineList[2].add(new PointF(6,2));			lineList[2].add(new PointF(0,0));
			poly.addLine(lineList[2]);
			
			return poly;
		}	
		/// <summary>
		/// Closed by repeating (1,1). The triangle lies inside the outer ring, and
		/// testPointInRegion treats its interior as a hole.
		/// </summary>
		public Polygon insidePolygon()
		{
			Polygon poly = new Polygon();
			PolyLine insideLine = new PolyLine();
			
			insideLine.add(new PointF(1,1));			insideLine.add(new PointF(1,3));
			insideLine.add(new PointF(2,3));			insideLine.add(new PointF(1,1));

			poly.addLine(insideLine);
			return poly;
		}	
		/// <summary>
		/// Reflects the inside triangle's x values across x=0, so it lies outside the outer ring;
		/// its (-2,3) vertex gives the region's west bound of -2.
		/// </summary>
		public Polygon sidePolygon()
		{
			Polygon poly = new Polygon();
			PolyLine insideLine = new PolyLine();
			
			insideLine.add(new PointF(-1,1));			insideLine.add(new PointF(-1,3));
			insideLine.add(new PointF(-2,3));			insideLine.add(new PointF(-1,1));

			poly.addLine(insideLine);
			return poly;
		}	
		/// <summary>
		/// The edge from (0.5,1) to (3,3) crosses the inside triangle's edge at x=1, at y=1.4.
		/// </summary>
		public Polygon crossingPolygon()
		{
			Polygon poly = new Polygon();
			PolyLine insideLine = new PolyLine();
			
			insideLine.add(new PointF(0.5f,1));			insideLine.add(new PointF(3,3));
			insideLine.add(new PointF(0.5f,2));			insideLine.add(new PointF(0.5f,1));

			poly.addLine(insideLine);
			return poly;
		}	
		/// <summary>
		/// Shares the vertex (-1,1) with sidePolygon, which is what makes the region invalid in
		/// testValid.
		/// </summary>
		public Polygon touchingPolygon()
		{
			Polygon poly = new Polygon();
			PolyLine insideLine = new PolyLine();
			
			insideLine.add(new PointF(-1,1));			insideLine.add(new PointF(-7,0));
			insideLine.add(new PointF(-2,0));			insideLine.add(new PointF(-1,1));

			poly.addLine(insideLine);
			return poly;
		}			
		public void createRegion(GEORegion gr)
		{
			// Adds outer, inside and side polygons in that order; tests rely on indexes 0 to 2.
			polygons[0] = outsidePolygon();
			gr.add(polygons[0]);
			polygons[1] = insidePolygon();
			gr.add(polygons[1]);
			polygons[2] = sidePolygon();
			gr.add(polygons[2]);
		}
		[Test]
		public void testBounds()
		{
			createRegion(region);
			// North 7 and east 7 come from (7,7), south 0 from (0,0), west -2 from the side
			// triangle's (-2,3).
			Assert.AreEqual(7d,region.north,"North is 7");
			Assert.AreEqual(0d,region.south,"South is 0");
			Assert.AreEqual(-2d,region.west,"West is -2");
			Assert.AreEqual(7d,region.east,"East is 7");
		}
		[Test]
		public void testClear()
		{
			createRegion(region);
			Assert.AreEqual(3,region.count(),"Element count is 3");
			region.Clear();
			Assert.AreEqual(0,region.count(),"Region count is 0");
		}
		
		[Test]
		public void testCounts()
		{
			Assert.AreEqual(0,region.count(),"Count is 0");
			createRegion(region);
			Assert.AreEqual(3,region.count(),"Count is 3");
		}
		
		[Test]
		public void testItemRetrieval()
		{
			createRegion(region);
			for(int x=0;x<3;x++)
				Assert.AreEqual(polygons[x],region.item(x),"Item Retrieval of element "+x);
		}
		
		[Test]
		public void testPointInRegion()
		{
			region = new GEORegion();
			Assert.IsTrue(!region.pointInRegion(new PointF(1,2)),"No point fall within an empty region");
			createRegion(region);
			// Points on the hole's edge, such as (1,3), count as inside, while (0,3) on the outer
			// edge counts as outside.
			Assert.IsTrue(region.pointInRegion(new PointF(1,3)),"Point 1,3 should be inside region because on the InnerLine");
			Assert.IsTrue(region.pointInRegion(new PointF(1.5f,3)),"Point 1.5,3 should be inside region");
			Assert.IsTrue(region.pointInRegion(new PointF(1,2)),"Point 1,2 should be inside region because on the InnerLine");
			Assert.IsTrue(!region.pointInRegion(new PointF(10,10)),"Point 10,10 should be outside region");
			Assert.IsTrue(!region.pointInRegion(new PointF(10,0)),"Point 10,0 should be outside region");
			Assert.IsTrue(!region.pointInRegion(new PointF(0,10)),"Point 0,10 should be outside region");
			Assert.IsTrue(!region.pointInRegion(new PointF(-10,0)),"Point -10,0 should be outside region");
			Assert.IsTrue(!region.pointInRegion(new PointF(0,-10)),"Point 0,-10 should be outside region");
			Assert.IsTrue(!region.pointInRegion(new PointF(0,3)),"Point 0,3 (on the outer line)should be outside");
			// At y=2.5 the inside triangle spans x from 1 to 1.75, so 1.5 falls in the hole.
			Assert.IsTrue(!region.pointInRegion(new PointF(1.5f,2.5f)),"Point 1.2,2.5 (in the donought hole)should be outside the region");
			// The assertion expects a point in the west triangle to be inside.
			Assert.IsTrue(region.pointInRegion(new PointF(-1.5f,2.5f)),"Point -1.5,2.5 (in the solo poly)should be outside the region");
		}

		[Test]
		public void testUpdating()
		{
			Arcs arcs = new Arcs();
			createRegion(region);

			// Each Arc wraps the same polyline object that the outer polygon holds, so changes
			// reach both collections.
			for(int x=0;x<3;x++)
				arcs.add(new Arc(polygons[0].item(x).polyLine));
			
			Assert.AreEqual(true,region.needsUpdating,"Need to update");
			Assert.AreEqual(true,arcs.needsUpdating,"Need to update");

			// Reading one bound recalculates and clears needsUpdating for that object only; the
			// arcs stay flagged.
			_ = region.north;			
			Assert.AreEqual(false,region.needsUpdating,"No need to update");	
			Assert.AreEqual(true,arcs.needsUpdating,"Need to update arcs");
			
			_ = arcs.north;			
			Assert.AreEqual(false,region.needsUpdating,"No need to update");	
			Assert.AreEqual(false,arcs.needsUpdating,"No need to update arcs");
		
			_ = region.south;	
			_ = arcs.north;
			
			Assert.AreEqual(false,region.needsUpdating,"No need to update");	
			Assert.AreEqual(false,arcs.needsUpdating,"No need to update");	

			// Changing a shared polyline flags both the region and the arcs.
			polygons[0].item(0).polyLine.add(new PointF(0,0));
			Assert.AreEqual(true,region.needsUpdating,"Need to update because line changed");	
			Assert.AreEqual(true,arcs.needsUpdating,"Need to update Arcs because line changed");
			_ = arcs.east;
			Assert.AreEqual(true,region.needsUpdating,"Still need to update");	
			Assert.AreEqual(false,arcs.needsUpdating,"No need to update arcs");
						
			_ = region.south;
			// Adding to an arc changes only the arcs, so the region stays current.
			arcs.item(0).add(new PolyLine());
			Assert.AreEqual(false,region.needsUpdating,"No need to update because arc changed (not region)");	
			Assert.AreEqual(true,arcs.needsUpdating,"Need to update Arcs because arc changed");
			_ = arcs.east;
			Assert.AreEqual(false,region.needsUpdating,"Still need to update");	
			Assert.AreEqual(false,arcs.needsUpdating,"No need to update arcs");
			
		}
		[Test]
		public void testValid()
		{
			createRegion(region);
			Assert.IsTrue(region.valid(),"Valid Region");
			region.add(touchingPolygon());
			Assert.IsTrue(!region.valid(),"Invalid Region Touching");
			// A new region is needed because the previous one already holds the touching polygon.
			region = new GEORegion();
			createRegion(region);
			region.add(crossingPolygon());
			Assert.IsTrue(!region.valid(),"Invalid Region Croosing");
		}
	}
}
