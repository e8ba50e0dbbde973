/*
 * Builds buffer shapes around one region picked by index from the input geometry. At each vertex
 * of each of its polygons it makes a circle of radius buffer, and along each edge it makes a
 * rectangle of half-width buffer. These shapes are added to a region collection that starts with
 * the source region. runTimeStep drives the work and calls circularPolygon and rectangularPolygon,
 * which read only their arguments and the shared numberOfPoints. The outputs are made with
 * blankData, and result comes from PolygonTools.Union over markedUpGEORegion.
 */
using System;
using TIME.Core;
using TIME.Core.Metadata;
using TIME.DataTypes;
using TIME.DataTypes.Polygons;

namespace TIME.DataAnalysis.VectorOperations
{
	public class BufferGEORegions : Model
	{
		/// <summary>
		/// Static, so a change affects every circle built by every instance. The default 360 gives
		/// one point per degree.
		/// </summary>
		public static int numberOfPoints = 360;
		
		[Input]
		public GEORegionData sourceData;

		[Parameter]
		public int georegionIndex;
		
		[Parameter]
		public double buffer;
		
		[Output]
		public GEORegionData selectedGEORegion;
		
		[State]
		public GEORegionData markedUpGEORegion;
		
		[Output]
		public GEORegionData result;
		
		public BufferGEORegions()
		{
		}
		
		public override void runTimeStep ()
		{
			GEORegions geoRegions = (GEORegions) sourceData.geometry;
			// georegionIndex must be a position that geoRegions.item accepts.
			GEORegion sourceregion = geoRegions.item(this.georegionIndex);
			GEORegions georegions = new GEORegions();
			georegions.add(sourceregion);
			selectedGEORegion = (GEORegionData) georegions.blankData();
			
			GEORegions regions2 = new GEORegions();
			regions2.add(sourceregion);
			
			markedUpGEORegion = (GEORegionData) regions2.blankData();
			
			for (int iPoly = 0; iPoly < sourceregion.count(); iPoly++) {
				Polygon poly = sourceregion.item(iPoly);
				// Starting from the last vertex makes the first pass build the closing edge. For
				// four points the edges are (3,0), (0,1), (1,2) and (2,3).
				Coordinate prevPoint = poly.point(poly.pointCount - 1);
				for (int iPoint = 0; iPoint < poly.pointCount; iPoint++) {
					Coordinate currPoint = poly.point(iPoint);
					// A circle at every vertex rounds the joints between consecutive edge
					// rectangles.
					regions2.add(circularPolygon(currPoint, buffer));
					regions2.add(rectangularPolygon(prevPoint, currPoint, buffer));
					prevPoint = currPoint;
				}
			}
			
			result = PolygonTools.Union( new GEORegionData[]{ markedUpGEORegion }, 0, 1);
		}
			
		public GEORegion circularPolygon(Coordinate centre, double radius)
		{
			// With 360 points, dTheta is one degree in radians.
			double dTheta = 2 * Math.PI / numberOfPoints;	
			PolyLine temp3PolyLine = new PolyLine();
			for (int iPoint = 0; iPoint < numberOfPoints; iPoint++)
			{
				Coordinate coordinate = new Coordinate();
				// N uses cos and E uses sin, so point 0 lies due north and points run clockwise.
				// With 360 points, iPoint 90 gives N 0 and E radius, which is due east.
				coordinate.N = radius * Math.Cos(dTheta * iPoint);
				coordinate.E = radius * Math.Sin(dTheta * iPoint);
				temp3PolyLine.add(centre + coordinate);
			}

			Polygon temp3Polygon = new Polygon(temp3PolyLine);
			return new GEORegion(temp3Polygon);
		}

		public GEORegion rectangularPolygon(Coordinate centreEnd1, Coordinate centreEnd2, double halfWidth)
		{
			PolyLine combinerPolyLine = new PolyLine();
			// An edge of equal E is vertical. A zero-length edge, such as a repeated closing
			// point, also lands here and yields a rectangle of zero height.
			if (centreEnd1.E == centreEnd2.E)
			{
				combinerPolyLine.add(new Coordinate(centreEnd1.E + halfWidth, centreEnd1.N));
				combinerPolyLine.add(new Coordinate(centreEnd1.E + halfWidth, centreEnd2.N));
				combinerPolyLine.add(new Coordinate(centreEnd1.E - halfWidth, centreEnd2.N));
				combinerPolyLine.add(new Coordinate(centreEnd1.E - halfWidth, centreEnd1.N));
				// The fifth point repeats the first to close the ring. The other branches do the
				// same.
				combinerPolyLine.add(new Coordinate(centreEnd1.E + halfWidth, centreEnd1.N));
			}
			else if (centreEnd1.N == centreEnd2.N)
			{
				combinerPolyLine.add(new Coordinate(centreEnd1.E, centreEnd1.N + halfWidth));
				combinerPolyLine.add(new Coordinate(centreEnd1.E, centreEnd1.N - halfWidth));
				combinerPolyLine.add(new Coordinate(centreEnd2.E, centreEnd2.N - halfWidth));
				combinerPolyLine.add(new Coordinate(centreEnd2.E, centreEnd2.N + halfWidth));
				combinerPolyLine.add(new Coordinate(centreEnd1.E, centreEnd1.N + halfWidth));
			}
			else
			{
				double length = centreEnd1.distanceTo(centreEnd2);
				double deltaN = centreEnd2.N - centreEnd1.N;
				double deltaE = centreEnd2.E - centreEnd1.E;

				// (e, n) is the edge direction scaled to halfWidth, and (-n, +e) is its
				// perpendicular in (E, N). For example, from (0,0) to (3,4) with halfWidth 1,
				// length is 5, n is 0.8 and e is 0.6. The corners are then (-0.8,0.6), (0.8,-0.6),
				// (3.8,3.4) and (2.2,4.6). Length cannot be zero here, because both E and N
				// differ.
				double n = deltaN * halfWidth / length;
				double e = deltaE * halfWidth / length;

				combinerPolyLine.add(new Coordinate(centreEnd1.E - n, centreEnd1.N + e));
				combinerPolyLine.add(new Coordinate(centreEnd1.E + n, centreEnd1.N - e));
				combinerPolyLine.add(new Coordinate(centreEnd2.E + n, centreEnd2.N - e));
				combinerPolyLine.add(new Coordinate(centreEnd2.E - n, centreEnd2.N + e));
				combinerPolyLine.add(new Coordinate(centreEnd1.E - n, centreEnd1.N + e));
			}
			return new GEORegion(new Polygon(combinerPolyLine));
		}
	}
}
