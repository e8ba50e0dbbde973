/*
 * NUnit tests for PolyLine. Each test builds a line, either from the shared square path through
 * fillLine or from its own coordinate list, then checks bounds, counts, item access, length,
 * intersections, distances, splitting and the lazy bounds refresh. SetUp puts a fresh empty
 * PolyLine in the line field before every test, so fillLine calls never pile up across tests.
 * Several tests declare a local line or l that hides the field, so only the tests that call
 * fillLine use the shared instance. The tolerance constants such as TEN_POWER_MINUS_EIGHT are
 * inherited rather than declared here.
 */
using System;
using System.Collections;
using System.Drawing;

using NUnit.Framework;

using TIME.DataTypes.Polygons;
using TIME.DataTypes;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.DataTypesTests.PolygonTests {
	/// <summary>
	/// Summary description for TestPolyLine.
	/// </summary>
	public class TestPolyLine : TIMETestCase {
		private PolyLine line;
		/// <summary>
		/// The four corners of a 20-by-20 square centred on the origin, in the order top-left,
		/// top-right, bottom-right, bottom-left. Every corner coordinate is 10 or -10, which is why
		/// each bound in testBounds is plus or minus 10.
		/// </summary>
		private PointF[] points = new PointF[] {new PointF(-10, 10), new PointF(10, 10), new PointF(10, -10), new PointF(-10, -10)};

		/// <summary>
		/// Runs before every test, so fillLine always leaves exactly four points and count, first
		/// and last match the points array.
		/// </summary>
		[SetUp]
		protected override void SetUp() {
			line = new PolyLine();
		}

		/// <summary>
		/// Adds the corners in array order, so item(i) is expected to equal points[i], and first
		/// and last are expected to equal points[0] and points[3].
		/// </summary>
		public void fillLine(PolyLine line) {
			line.add(points[0]);
			line.add(points[1]);
			line.add(points[2]);
			line.add(points[3]);
		}

		[Test] public void testBounds() {
			fillLine(line);

			Assert.AreEqual(10.0, line.north, "North is 10");
			Assert.AreEqual(-10.0, line.south, "South is -10");
			Assert.AreEqual(-10.0, line.west, "West is -10");
			Assert.AreEqual(10.0, line.east, "East is 10");
		}

		[Test] public void testClear() {
			fillLine(line);

			line.Clear();
			// Clear empties the point list, so the count drops from 4 to 0.
			Assert.AreEqual(0, line.count(), "Element count is 0");

		}

		[Test] public void testClosestPoint1() {
			// A diagonal segment from (0,0) to (1,1), followed by a horizontal run at N=1 out to
			// (5,1). The capacity of 5 is only an initial size; the initializer adds six items.
			PolyLine line = new PolyLine(new ArrayList(5) {
				new Coordinate(0,0),
				new Coordinate(1,1),
				new Coordinate(2,1),
				new Coordinate(3,1),
				new Coordinate(4,1),
				new Coordinate(5,1)
				});

			// (2.5, 2) sits one unit above segment (2,1)-(3,1), so the perpendicular foot (2.5, 1)
			// is expected.
			Coordinate p1 = new Coordinate(2.5, 2.0);
			Coordinate cp = line.closestPoint(p1);
			Assert.AreEqual(new Coordinate(2.5, 1.0), cp, "Coordinates don't match");

			// From (0,1) the nearest point on the horizontal run is (1,1), at distance 1, while
			// the foot on the diagonal is (0.5,0.5), at about 0.707, so the diagonal wins. A
			// tolerance is used because the projection involves division.
			p1 = new Coordinate(0.0, 1.0);
			cp = line.closestPoint(p1);
			Assert.AreEqual(0.5, cp.E, TEN_POWER_MINUS_EIGHT, "Coordinate doesn't match");
			Assert.AreEqual(0.5, cp.N, TEN_POWER_MINUS_EIGHT, "Coordinate doesn't match");
		}

		[Test] public void testClosestPoint2() {
			// One segment with large real-world values. Projecting p1 gives t ≈ (229.94·499.97 +
			// 359.5·500) / (499.97² + 500²) ≈ 0.5895, so E ≈ 415270.06 + 294.71 and N ≈ 5899840.5
			// + 294.73.
			ArrayList points = new ArrayList(2);
			points.Add(new Coordinate(415270.0625, 5899840.5));
			points.Add(new Coordinate(415770.03125, 5900340.5));
			PolyLine line = new PolyLine(points);

			Coordinate p1 = new Coordinate(415500.0, 5900200.0);
			Coordinate cp = line.closestPoint(p1);
			Assert.AreEqual(415564.774, cp.E, TEN_POWER_MINUS_THREE, "Easting doesn't match");
			Assert.AreEqual(5900135.229, cp.N, TEN_POWER_MINUS_THREE, "Northing doesn't match");
		}

		[Test] public void testCompatible() {
			fillLine(line);
			// The expected results show that compatible compares contents, not identity: the line
			// itself and a separate line with the same four points pass, but an empty line does
			// not.
			Assert.AreEqual(true, line.compatible(line), "The same object should be compatable.");

			PolyLine copy = new PolyLine();
			Assert.AreEqual(false, line.compatible(copy), "The empty copy object should NOT be compatable.");

			fillLine(copy);
			Assert.AreEqual(true, line.compatible(copy), "The filled copy object should be compatable.");
		}

		[Test] public void testCopyPoints() {
			fillLine(line);
			// copyPoints is expected to return an array whose entries match item(i) position by
			// position.
			PointF[] pts = line.copyPoints();

			for(int i = 0; i < pts.Length; i++) {
				Assert.AreEqual((PointF)line.item(i), pts[i], "Points should be the same.");
			}
		}

		[Test] public void testCount() {
			Assert.AreEqual(0, line.count(), "Element count is 0");

			fillLine(line);
			Assert.AreEqual(points.Length, line.count(), "Element count should be " + points.Length);
		}

		[Test] public void testGetLineIntersects() {
			// A Z-shaped path: (1,4) to (4,4), a diagonal back to (1,1), then on to (4,1). The
			// vertical segment E=3 from N=0 to N=5 crosses each of the three segments once, at
			// N=4, 3 and 1. The results are expected in the order of the segments they fall on,
			// which here is also top to bottom.
			PolyLine l = new PolyLine();
			l.add( new Coordinate( 1, 4 ));
			l.add( new Coordinate( 4, 4 ));
			l.add( new Coordinate( 1, 1 ));
			l.add( new Coordinate( 4, 1 ));

			Coordinate[] ints = l.getLineIntersects(new Coordinate(3, 0), new Coordinate(3,5));

			Assert.AreEqual(3, ints.Length, "Number of intersections");
			Assert.AreEqual(new Coordinate(3,4), ints[0], "Intersection point 1");
			Assert.AreEqual(new Coordinate(3,3), ints[1], "Intersection point 2");
			Assert.AreEqual(new Coordinate(3,1), ints[2], "Intersection point 3");
		}

		[Test] public void testItemRetrieval() {
			fillLine(line);
			for(int i = 0; i < points.Length; i++) {
				Assert.AreEqual(points[i], (PointF)line.item(i), "Retrieve point " + i);
			}

			Assert.AreEqual(points[0], (PointF)line.first, "Get the first point");
			Assert.AreEqual(points[3], (PointF)line.last, "Get the last point");
		}

		[Test] public void testLength() {
			fillLine(line);

			// The length is the sum of the segment lengths, 20+20+20 = 60. No closing side from
			// the last point back to the first is counted.
			Assert.AreEqual(60.0, line.lineLength(), "Length is correct");
		}

		[Test] public void testLineIntersectCoord() {
			// The arguments are two segments given as x1,y1,x2,y2 then x3,y3,x4,y4. Here the
			// vertical segment E=2 crosses the horizontal segment N=3 at (2,3).
			Coordinate coord = PolyLine.lineIntersectCoords(2,0,2,4, 1,3,4,3);
			Assert.AreEqual(2, coord.E, "x");
			Assert.AreEqual(3, coord.N, "y");

			coord = PolyLine.lineIntersectCoords(0,0,1,1, 0,1,1,0);
			Assert.AreEqual(0.5, coord.E, "x");
			Assert.AreEqual(0.5, coord.N, "y");

			// The supporting lines meet at E≈1.71, which is outside the first segment's E range of
			// 2 to 4, so null is expected. Only the segments themselves are tested, not the
			// infinite lines.
			coord = PolyLine.lineIntersectCoords(2,1,4,4, 1,2,0,4);
			Assert.AreEqual(null, coord, "Object shouldn't exist");

			// The first segment spans E 0.9 to 1 and the second spans E 1.1 to 5, so no point can
			// be shared.
			coord = PolyLine.lineIntersectCoords(1,1, 0.9,5, 1.1,3, 5,4);
			Assert.AreEqual(null, coord, "Object shouldn't exist");

			// The second segment ends at (1,3), exactly on the vertical segment. The next case
			// reverses it and must give the same touching point.
			coord = PolyLine.lineIntersectCoords(1,1, 1,5, 1,3, 5,3);
			Assert.AreEqual(1, coord.E, "x");
			Assert.AreEqual(3, coord.N, "y");

			coord = PolyLine.lineIntersectCoords(1,1, 1,5, 5,3, 1,3);
			Assert.AreEqual(1, coord.E, "x");
			Assert.AreEqual(3, coord.N, "y");

			// Parallel horizontal segments at N=1 and N=2 give null.
			coord = PolyLine.lineIntersectCoords(1,1, 10,1, 2,2, 10,2);
			Assert.AreEqual(null, coord, "Object shouldn't exist");

			// Identical collinear segments have no single crossing point, so null is expected, as
			// it is for the disjoint collinear pair that follows.
			coord = PolyLine.lineIntersectCoords(1,1, 10,1, 1,1, 10,1);
			Assert.AreEqual(null, coord, "Object shouldn't exist");

			coord = PolyLine.lineIntersectCoords(1,1, 5,1, 6,1, 11,1);
			Assert.AreEqual(null, coord, "Object shouldn't exist");

			// These collinear segments share only the endpoint (4,4), so that point is returned.
			// The next case puts the shared point at the end of one segment and the start of the
			// other.
			coord = PolyLine.lineIntersectCoords(4,4, 1,1, 4,4, 9,9);
			Assert.AreEqual(4, coord.E, "x");
			Assert.AreEqual(4, coord.N, "y");

			coord = PolyLine.lineIntersectCoords(0,0, 4,4, 4,4, 9,9);
			Assert.AreEqual(4, coord.E, "x");
			Assert.AreEqual(4, coord.N, "y");

			// Parallel diagonals one unit apart give null.
			coord = PolyLine.lineIntersectCoords(0,0, 10,10, 0,1, 10,11);
			Assert.AreEqual(null, coord, "Object Shouldn't exist");

			coord = PolyLine.lineIntersectCoords(1,0, 1,2, 0,0, 2,2);
			Assert.AreEqual(1, coord.E, "x");
			Assert.AreEqual(1, coord.N, "y");

			// Both segments start at (1,1), and the match there must be exact, since the tolerance
			// is 0.
			coord = PolyLine.lineIntersectCoords(1,1, 1,2, 1,1, 2,2);
			Assert.AreEqual(1.0, coord.E, 0, "x");
			Assert.AreEqual(1.0, coord.N, 0, "y");

			// The vertical segment ends at (1,1), which lies on the diagonal.
			coord = PolyLine.lineIntersectCoords(1,0, 1,1, 0,0, 2,2);
			Assert.AreEqual(1, coord.E, "x");
			Assert.AreEqual(1, coord.N, "y");

			// The second segment starts at (0.5,0.5), which lies on the anti-diagonal (1,0)-(0,1).
			coord = PolyLine.lineIntersectCoords(1,0, 0,1, 0.5, 0.5, 3, 10);
			Assert.AreEqual(0.5, coord.E, "x");
			Assert.AreEqual(0.5, coord.N, "y");

			// These next two are from the old code!
			coord = PolyLine.lineIntersectCoords(
				267742.59720599, 6174581.05594517,
				268254.181209131, 6175510.1257088,
				268241.799475187, 6175466.09552677,
				268241.799475187, 6175491.32049076);
			// The second segment is vertical, so the expected E is its own E value, and the
			// expected N lies inside both segments' N ranges.
			Assert.AreEqual(268241.799475187, coord.E, TEN_POWER_MINUS_EIGHT, "x");
			Assert.AreEqual(6175487.63967609, coord.N, TEN_POWER_MINUS_EIGHT, "y");

			// The second segment has zero length, at (0.5,0.5), a point that lies on the first
			// segment, and that point is expected back exactly.
			coord = PolyLine.lineIntersectCoords(0,0, 1,1, 0.5, 0.5, 0.5, 0.5);
			Assert.AreEqual(0.5, coord.E, 0, "x");
			Assert.AreEqual(0.5, coord.N, 0, "y");

			// 01/29/2013 the old intersect code reported 270794.765206217,6.17472602677937E+06.
			// problem was straightened out in the new code by simply using == 0 in place of == 0.0
			coord = PolyLine.lineIntersectCoords(1, 1, 1, 10, 0.9, 5, 1.1, 5);
			// A short horizontal segment at N=5 crosses the vertical E=1 segment, and the crossing
			// point (1,5) must be exact.
			Assert.AreEqual(1, coord.E, 0, "x");
			Assert.AreEqual(5, coord.N, 0, "y");

			coord = PolyLine.lineIntersectCoords(778572.78, 7193248.38,
				778822.78, 7193248.38,
				778594.85, 7193309.57,
				778590.01, 7192977.26);
			// The horizontal N=7193248.38 lies 61.19 of the second segment's 332.31 fall below its
			// start, a fraction of ≈0.1841. That moves E by -4.84·0.1841 ≈ -0.89, giving
			// ≈778593.96.
			Assert.AreEqual(778593.96, coord.E, TEN_POWER_MINUS_TWO, "x");
			Assert.AreEqual(7193248.38, coord.N, TEN_POWER_MINUS_TWO, "y");

			// In the next three tests, the lines intersect outside the segment defined by p1 and p2.
			// But the distance between p1 and that intersection point is very small (the second operation
			// in this chain fails
			coord = PolyLine.lineIntersectCoords(865572.777769, 7300498.380679,
				865822.777769, 7300498.380679,
				865608.9770751318, 7300589.750299333,
				865582.3846834302, 7300160.377598473);
			// Only a non-null result is required here. The next two cases reverse the first
			// segment and then the second, so the outcome is expected not to depend on segment
			// direction.
			Assert.IsTrue(coord != null);

			coord = PolyLine.lineIntersectCoords(865822.777769, 7300498.380679,
				865572.777769, 7300498.380679,
				865608.9770751318, 7300589.750299333,
				865582.3846834302, 7300160.377598473);
			Assert.IsTrue(coord != null);

			coord = PolyLine.lineIntersectCoords(865572.777769, 7300498.380679,
				865822.777769, 7300498.380679,
				865582.3846834302, 7300160.377598473,
				865608.9770751318, 7300589.750299333);
			Assert.IsTrue(coord != null);
		}

		[Test] public void testPointOnLine() {
			PolyLine l = new PolyLine();
			l.add(new Coordinate(0,0));
			l.add(new Coordinate(1,1));
			l.add(new Coordinate(2,1));
			l.add(new Coordinate(2,2));
			l.add(new Coordinate(3,2));

			// (0.5,0.5) lies on the diagonal (0,0)-(1,1), (2,1.5) lies on the vertical segment
			// (2,1)-(2,2), and (1.5,1) lies on the horizontal segment (1,1)-(2,1).
			bool b = l.pointOnLine(0.5, 0.5);
			Assert.AreEqual(true, b, "one");

			b = l.pointOnLine(2, 1.5);
			Assert.AreEqual(true, b, "two");

			b = l.pointOnLine(1.5, 1);
			Assert.AreEqual(true, b, "two2");

			// (2,0.5) lines up with the vertical segment but lies below its start at (2,1), so it
			// is off the line.
			b = l.pointOnLine(2, 0.5);
			Assert.AreEqual(false, b, "three");
		}

		[Test] public void testShortestDistanceToLine() {
			Coordinate start = new Coordinate(1, 1);
			Coordinate end = new Coordinate(6, 1);
			Coordinate point = new Coordinate(4, 2);

			// (4,2) lies over the span of segment (1,1)-(6,1), so the distance is the
			// perpendicular gap of 1.
			double dist = PolyLine.shortestDistanceToLine(point, start, end);
			Assert.AreEqual(1, dist, TEN_POWER_MINUS_TWELVE, "one");

			start.E = 1;
			start.N = 1;
			end.E = 3;
			end.N = 1;
			point.E = 6;
			point.N = 6;
			// (6,6) lies beyond the end (3,1), so the distance is to that endpoint: sqrt(3²+5²) =
			// sqrt(34) ≈ 5.831, not the gap of 5 to the infinite line.
			dist = PolyLine.shortestDistanceToLine(point, start, end);
			Assert.AreEqual(5.83, dist, TEN_POWER_MINUS_THREE, "two");

			start.E = 1;
			start.N = 1;
			end.E = 3;
			end.N = 1;
			point.E = 2;
			point.N = 1;
			dist = PolyLine.shortestDistanceToLine(point, start, end);
			// The point lies on the segment, so the distance must be exactly 0.
			Assert.AreEqual(0, dist, 0, "three");

			start.E = 1;
			start.N = 1;
			end.E = 2;
			end.N = 2;
			point.E = 1.5;
			point.N = 1.5;
			// (1.5,1.5) lies on the diagonal from (1,1) to (2,2), and exactly 0 is expected here
			// too.
			dist = PolyLine.shortestDistanceToLine(point, start, end);
			Assert.AreEqual(0, dist, 0, "four");
		}

		[Test] public void testSplit() {
			PolyLine line = new PolyLine();
			line.add(new Coordinate(0,0));
			line.add(new Coordinate(1,1));
			line.add(new Coordinate(3,1));
			line.add(new Coordinate(4,2));
			line.add(new Coordinate(5,2));
			line.add(new Coordinate(6,3));
			line.add(new Coordinate(6,4));
			line.add(new Coordinate(5,4));
			line.add(new Coordinate(4,5));
			line.add(new Coordinate(3,5));
			line.add(new Coordinate(2,4));
			line.add(new Coordinate(2,3));

			// (5.5,2.5) is the midpoint of segment (5,2)-(6,3). Afterwards the original line keeps
			// the tail from the split point to (2,3), and the returned line holds the head from
			// (0,0) to the split point, so the split point ends up in both.
			PolyLine l2 = line.split(new Coordinate(5.5, 2.5));
			Assert.AreEqual(new Coordinate(5.5, 2.5), line.first, "First Point, old poly");
			Assert.AreEqual(new Coordinate(2, 3), line.last, "Last Point, old poly");

			Assert.AreEqual(new Coordinate(0, 0), l2.first, "First Point, new poly");
			Assert.AreEqual(new Coordinate(5.5, 2.5), l2.last, "Last Point, new poly");
		}

		[Test] public void testUpdating() {
			fillLine(line);
			// Adding points sets needsUpdating. The first bound read recomputes the bounds and
			// clears the flag, later reads leave it clear, and another add sets it again.
			Assert.AreEqual(true, line.needsUpdating, "Need to update");
			double north = line.north;
			Assert.AreEqual(false, line.needsUpdating, "No need to update");
			double south = line.south;
			Assert.AreEqual(false, line.needsUpdating, "No need to update");
			line.add(new PointF(0, 0));
			Assert.AreEqual(true, line.needsUpdating, "Need to update");
			north = line.north;
			Assert.AreEqual(false, line.needsUpdating, "No need to update");
		}
	}
}
