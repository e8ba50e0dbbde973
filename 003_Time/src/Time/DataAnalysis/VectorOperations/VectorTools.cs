using System;
using System.Drawing;
using TIME.DataTypes;
using TIME.DataTypes.Polygons;

namespace TIME.DataAnalysis.VectorOperations
{
    /// <summary>
    /// Plane geometry on points and segments for the vector operations.
    /// </summary>
    public static class VectorTools
    {
        public static double DistanceBetweenCoordinates(Coordinate a, Coordinate b)
        {
            return a.distanceTo(b);
        }

        public static float DistanceBetweenPoints(PointF a, PointF b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y;
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// The z component of the cross product of a and b (positive when b turns left of a).
        /// </summary>
        public static float CrossProductZ(PointF a, PointF b)
        {
            return a.X * b.Y - a.Y * b.X;
        }

        /// <summary>
        /// Distance from p to the segment linestart-lineend.
        /// </summary>
        public static float DistanceToLine(PointF linestart, PointF lineend, PointF p)
        {
            return (float)PolyLine.shortestDistanceToLine(new Coordinate(p), new Coordinate(linestart), new Coordinate(lineend));
        }

        /// <summary>
        /// The point where segments a-b and c-d cross; (-9999, -9999) when they don't.
        /// </summary>
        public static PointF LineIntersect(PointF a, PointF b, PointF c, PointF d)
        {
            Coordinate x = PolyLine.lineIntersectCoords(a.X, a.Y, b.X, b.Y, c.X, c.Y, d.X, d.Y);
            return x == null ? new PointF(-9999, -9999) : (PointF)x;
        }
    }
}
