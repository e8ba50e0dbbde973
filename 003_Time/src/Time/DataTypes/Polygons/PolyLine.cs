using System;
using System.Collections;
using System.Drawing;
using TIME.Core;

namespace TIME.DataTypes.Polygons
{
    /// <summary>
    ///   An open line through a list of points. Polygons are made of connecting PolyLines; changes
    ///   are announced to observers (the polygons and arcs using the line).
    /// </summary>
    [Serializable]
    public class PolyLine : Subject, SpatialObject
    {
        protected ArrayList _points;
        protected bool _actualNeedRecalculation;
        protected double _north;
        protected double _south;
        protected double _east;
        protected double _west;

        public PolyLine()
        {
            _points = new ArrayList();
            _needRecalculation = true;
        }

        /// <param name = "points">Coordinates of the line, in order.</param>
        public PolyLine(ArrayList points)
        {
            _points = new ArrayList(points);
            _needRecalculation = true;
        }

        protected bool _needRecalculation
        {
            get { return _actualNeedRecalculation; }
            set
            {
                _actualNeedRecalculation = value;
                if (value)
                    notify();
            }
        }

        public bool needsUpdating
        {
            get { return _actualNeedRecalculation; }
        }

        public double north
        {
            get
            {
                if (_needRecalculation)
                    calcExtents();
                return _north;
            }
        }

        public double south
        {
            get
            {
                if (_needRecalculation)
                    calcExtents();
                return _south;
            }
        }

        public double west
        {
            get
            {
                if (_needRecalculation)
                    calcExtents();
                return _west;
            }
        }

        public double east
        {
            get
            {
                if (_needRecalculation)
                    calcExtents();
                return _east;
            }
        }

        public Coordinate first
        {
            get { return item(0); }
        }

        public Coordinate last
        {
            get { return item(_points.Count - 1); }
        }

        public void add(Coordinate c)
        {
            _points.Add(c);
            _needRecalculation = true;
        }

        public void add(PointF p)
        {
            add(new Coordinate(p));
        }

        public int count()
        {
            return _points.Count;
        }

        public Coordinate item(int i)
        {
            return (Coordinate)_points[i];
        }

        public void Clear()
        {
            _points.Clear();
            _needRecalculation = true;
        }

        /// <summary>
        ///   True when the other line goes through the same points in the same order.
        /// </summary>
        public bool compatible(PolyLine other)
        {
            if (other == null || other.count() != count())
                return false;
            for (int i = 0; i < count(); i++)
                if (!item(i).Equals(other.item(i)))
                    return false;
            return true;
        }

        public PointF[] copyPoints()
        {
            PointF[] result = new PointF[count()];
            for (int i = 0; i < result.Length; i++)
                result[i] = (PointF)item(i);
            return result;
        }

        public double lineLength()
        {
            double length = 0;
            for (int i = 1; i < count(); i++)
                length += item(i - 1).distanceTo(item(i));
            return length;
        }

        /// <summary>
        ///   The point of the line nearest to c.
        /// </summary>
        public Coordinate closestPoint(Coordinate c)
        {
            if (count() == 1)
                return item(0);
            Coordinate best = null;
            double bestDistance = double.MaxValue;
            for (int i = 1; i < count(); i++)
            {
                Coordinate p = closestPointOnSegment(c, item(i - 1), item(i));
                double d = c.distanceTo(p);
                if (d < bestDistance)
                {
                    bestDistance = d;
                    best = p;
                }
            }
            return best;
        }

        /// <summary>
        ///   True when (x, y) lies on one of the line's segments.
        /// </summary>
        public bool pointOnLine(double x, double y)
        {
            Coordinate c = new Coordinate(x, y);
            for (int i = 1; i < count(); i++)
                if (shortestDistanceToLine(c, item(i - 1), item(i)) < 1E-9)
                    return true;
            return false;
        }

        /// <summary>
        ///   The points where the line c1-c2 meets this line, in the order of this line's segments,
        ///   each once. Where a segment runs along c1-c2, its end points on c1-c2 are given.
        /// </summary>
        public Coordinate[] getLineIntersects(Coordinate c1, Coordinate c2)
        {
            ArrayList result = new ArrayList();
            for (int i = 1; i < count(); i++)
            {
                Coordinate a = item(i - 1), b = item(i);
                Coordinate x = lineIntersectCoords(a.E, a.N, b.E, b.N, c1.E, c1.N, c2.E, c2.N);
                if (x != null)
                    addOnce(result, x);
                else if (cross(b - a, c1 - a) == 0 && cross(b - a, c2 - a) == 0)
                {
                    if (shortestDistanceToLine(a, c1, c2) == 0)
                        addOnce(result, a);
                    if (shortestDistanceToLine(b, c1, c2) == 0)
                        addOnce(result, b);
                }
            }
            return (Coordinate[])result.ToArray(typeof(Coordinate));
        }

        private static void addOnce(ArrayList list, Coordinate c)
        {
            if (!list.Contains(c))
                list.Add(c);
        }

        /// <summary>
        ///   Splits the line at c (a point on it): this line keeps the part from c to its end and
        ///   the part from its start to c is returned as a new line.
        /// </summary>
        public PolyLine split(Coordinate c)
        {
            int segment = 1;
            double bestDistance = double.MaxValue;
            for (int i = 1; i < count(); i++)
            {
                double d = shortestDistanceToLine(c, item(i - 1), item(i));
                if (d < bestDistance)
                {
                    bestDistance = d;
                    segment = i;
                }
            }

            PolyLine head = new PolyLine();
            for (int i = 0; i < segment; i++)
                head.add(item(i));
            if (!head.last.Equals(c))
                head.add(c);

            ArrayList tail = new ArrayList();
            tail.Add(c);
            for (int i = segment; i < count(); i++)
                if (i > segment || !item(i).Equals(c))
                    tail.Add(item(i));
            _points = tail;
            _needRecalculation = true;
            return head;
        }

        /// <summary>
        ///   Distance from point to the segment start-end.
        /// </summary>
        public static double shortestDistanceToLine(Coordinate point, Coordinate start, Coordinate end)
        {
            return point.distanceTo(closestPointOnSegment(point, start, end));
        }

        private static Coordinate closestPointOnSegment(Coordinate c, Coordinate start, Coordinate end)
        {
            Coordinate edge = end - start;
            double length2 = edge.dot(edge);
            if (length2 == 0)
                return start;
            double t = Math.Max(0, Math.Min(1, (c - start).dot(edge) / length2));
            if (t == 0) return start;
            if (t == 1) return end;
            return start + edge * t;
        }

        private static double cross(Coordinate a, Coordinate b)
        {
            return a.E * b.N - a.N * b.E;
        }

        /// <summary>
        ///   The point where the segments (x1,y1)-(x2,y2) and (x3,y3)-(x4,y4) meet, or null when they
        ///   don't meet or overlap along more than a point.
        /// </summary>
        public static Coordinate lineIntersectCoords(double x1, double y1, double x2, double y2,
                                                     double x3, double y3, double x4, double y4)
        {
            double dx1 = x2 - x1, dy1 = y2 - y1, dx2 = x4 - x3, dy2 = y4 - y3;
            double d = dx1 * dy2 - dy1 * dx2;
            if (d == 0)
                return collinearTouch(new Coordinate(x1, y1), new Coordinate(x2, y2),
                                      new Coordinate(x3, y3), new Coordinate(x4, y4));

            double ua = (dx2 * (y1 - y3) - dy2 * (x1 - x3)) / d;
            double ub = (dx1 * (y1 - y3) - dy1 * (x1 - x3)) / d;
            const double tolerance = 1E-10;
            if (ua < -tolerance || ua > 1 + tolerance || ub < -tolerance || ub > 1 + tolerance)
                return null;

            // take exact values from a vertical or horizontal segment
            double x = dx1 == 0 ? x1 : dx2 == 0 ? x3 : x1 + ua * dx1;
            double y = dy1 == 0 ? y1 : dy2 == 0 ? y3 : y1 + ua * dy1;
            return new Coordinate(x, y);
        }

        /// <summary>
        ///   Parallel segments a-b and c-d meet only if they lie on one line and share one point.
        /// </summary>
        private static Coordinate collinearTouch(Coordinate a, Coordinate b, Coordinate c, Coordinate d)
        {
            if (a.Equals(b))
            {
                Coordinate t = a; a = c; b = d; c = t; d = t;
            }
            Coordinate dir = b - a;
            double len2 = dir.dot(dir);
            if (len2 == 0)
                return a.Equals(c) ? new Coordinate(a.E, a.N) : null;
            if (cross(dir, c - a) != 0 || cross(dir, d - a) != 0)
                return null;

            double tc = (c - a).dot(dir) / len2, td = (d - a).dot(dir) / len2;
            double lo = Math.Max(0, Math.Min(tc, td)), hi = Math.Min(1, Math.Max(tc, td));
            if (lo != hi)
                return null;
            if (lo == 0) return new Coordinate(a.E, a.N);
            if (lo == 1) return new Coordinate(b.E, b.N);
            return tc == lo ? new Coordinate(c.E, c.N) : new Coordinate(d.E, d.N);
        }

        protected void calcExtents()
        {
            _north = Double.MinValue;
            _south = Double.MaxValue;
            _west = Double.MaxValue;
            _east = Double.MinValue;

            foreach (Coordinate c in _points)
            {
                if (c.E < _west) _west = c.E;
                if (c.E > _east) _east = c.E;
                if (c.N < _south) _south = c.N;
                if (c.N > _north) _north = c.N;
            }

            _needRecalculation = false;
        }
    }
}
