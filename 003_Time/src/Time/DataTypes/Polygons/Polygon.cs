using System;
using System.Collections;
using System.Drawing;
using TIME.Core;
using Point = System.Drawing.Point;

namespace TIME.DataTypes.Polygons
{
    /// <summary>
    ///   The main polygon of the region.
    ///   Consists of connecting PolyLines.
    ///   This object can encompass more meaning than just the polygon it contains (units option, enclaves, etc)
    /// </summary>
    [Serializable]
    public class Polygon : Subject, Observer, SpatialObject
    {
        protected bool _actualNeedRecalculation;
        protected double _east;
        protected double _north;
        protected ArrayList _pointCache;
        protected bool _pointCacheValid;
        protected ArrayList _polylineDescs;
        protected double _south;
        protected double _west;
        protected int countCache;
        protected bool countCacheValid;

        #region Constructors
        public Polygon()
        {
            _needRecalculation = true;
            _polylineDescs = new ArrayList();
        }

        public Polygon(PolyLine pLine)
        {
            _needRecalculation = true;
            _polylineDescs = new ArrayList();

            this.addLine(pLine);
        }

        #endregion

        protected bool _needRecalculation
        {
            get { return _actualNeedRecalculation; }
            set
            {
                _actualNeedRecalculation = value;
                if (value)
                {
                    _pointCacheValid = false;
                    countCacheValid = false;
                }

                if (_actualNeedRecalculation)
                    notify();
            }
        }

        public bool needsUpdating
        {
            get
            {
                return _actualNeedRecalculation;
            }
        }

        #region Getters

        public int pointCount
        {
            get
            {
                if (!countCacheValid)
                {
                    countCache = 0;
                    foreach (PolyLineDescriptor p in _polylineDescs)
                    {
                        countCache += p.polyLine.count() - 1;
                    }

                    countCacheValid = true;
                }

                return countCache;
            }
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

        #endregion

        /// <summary>
        ///   Additive method for adding polylines to this polygon.
        ///   The functionality for defining the PolyLineUsage is still dubious.
        /// </summary>
        /// <param name = "pLine"></param>
        /// <param name="usage"></param>
        public void addLine(PolyLine pLine, PolyLineUsage usage)
        {
            pLine.subscribe(this);
            _polylineDescs.Add(new PolyLineDescriptor(pLine, usage));
            _needRecalculation = true;
        }

        /// <summary>
        ///   Convenience function for <see cref = "addLine" />.
        /// </summary>
        /// <param name = "pLine"></param>
        /// <param name = "reverse"></param>
        public void addLine(PolyLine pLine, bool reverse)
        {
            if (reverse)
                addLine(pLine, PolyLineUsage.Reverse);
            else
                addLine(pLine);
        }

        /// <summary>
        ///   Adds a line under the "normal" usage option.
        /// </summary>
        /// <param name="pLine"></param>
        public void addLine(PolyLine pLine)
        {
            addLine(pLine, PolyLineUsage.Normal);
        }

        public bool valid()
        {
            return (closed() && !planar() && connectingLines() && !intersecting() && !repeating());
        }

        public bool repeating()
        {
            int count = pointCount;
            for (int i = 0; i < count; i++)
            {
                Coordinate first = point(i);

                for (int j = i + 1; j < count; j++)
                {
                    if (first.Equals(point(j)))
                        return true;
                }
            }
            return false;
        }

        public bool intersecting()
        {
            int count = pointCount;
            for (int i = 0; i < count; i++)
            {
                PointF firstPoint = (PointF)point(i);
                PointF secondPoint = (PointF)point((i + 1) % count);
                for (int j = i + 1; j < count; j++)
                {
                    PointF thirdPoint = (PointF)point(j);
                    PointF fourthPoint = (PointF)point((j + 1) % count);
                    if (linesIntersectProper(firstPoint, secondPoint, thirdPoint, fourthPoint))
                        return true;
                }
            }
            return false;
        }

        public static bool linesIntersect(PointF a, PointF b, PointF c, PointF d)
        {
            if (linesIntersectProper(a, b, c, d))
                return true;
            if (isBetween(a, b, c) ||
              isBetween(a, b, d) ||
              isBetween(c, d, a) ||
              isBetween(c, d, b))
                return true;
            return false;
        }

        public static bool linesIntersectProper(PointF a, PointF b, PointF c, PointF d)
        {
            // eliminate easy cases
            if (isColinear(a, b, c) ||
              isColinear(a, b, d) ||
              isColinear(c, d, a) ||
              isColinear(c, d, b))
                return false;
            return (isLeft(a, b, c) ^ isLeft(a, b, d)) &&
                   (isLeft(c, d, a) ^ isLeft(c, d, b));
        }

        public static bool isColinear(PointF a, PointF b, PointF c)
        {
            // Based on the triangle-area-formula. Triangle uses determinant.
            // Determinant being 0 means points are linear (co-linear)
            double result = (b.X * c.Y - b.Y * c.X +
                             a.X * b.Y - a.Y * b.X +
                             a.Y * c.X - a.X * c.Y);

            return (Math.Abs(result) < 1E-9);
        }

        public static bool isLeft(PointF a, PointF b, PointF c)
        {
            float result = b.X * c.Y - b.Y * c.X +
                           a.X * b.Y - a.Y * b.X +
                           a.Y * c.X - a.X * c.Y; //triangle determinant formula

            return result > 0;
        }

        public static bool isBetweenProper(PointF a, PointF b, PointF c)
        {
            // a->b is line we are checking the pt c on.

            if (!isColinear(a, b, c))
                return false;

            if (a.X != b.X)
                return ((a.X < c.X && c.X < b.X) || (a.X > c.X && c.X > b.X));
            else
                return ((a.Y < c.Y && c.Y < b.Y) || (a.Y > c.Y && c.Y > b.Y));
        }

        public static bool isBetween(PointF a, PointF b, PointF c)
        {
            // a->b is line we are checking the pt c on.

            if (!isColinear(a, b, c))
                return false;

            if (a.X != b.X)
                return ((a.X <= c.X && c.X <= b.X) || (a.X >= c.X && c.X >= b.X));
            else
                return ((a.Y <= c.Y && c.Y <= b.Y) || (a.Y >= c.Y && c.Y >= b.Y));
        }

        public bool connectingLines()
        {
            for (int i = 0; i < _polylineDescs.Count - 1; i++)
            {
                if (!(((PolyLineDescriptor)_polylineDescs[i]).last).Equals(((PolyLineDescriptor)_polylineDescs[i + 1]).first))
                    return false;
            }
            return true;
        }

        /// <summary>
        ///   Calculates and returns all the intersections of this polygon with
        ///   the line between the two coordinates given.
        ///   Does not return Coordinates of duplicates, as PolyLines generally
        ///   have coincident Coordinates at the ends.
        /// </summary>
        /// <returns></returns>
        public Coordinate[] getLineIntersects(Coordinate c1, Coordinate c2)
        {
            // return the points of intersection between the line c1-c2 and the edge
            // of this region.
            // Note that any portion of (c1,c2) that exactly follows a portion of the
            // boundary of this region is also considered an intersection, and the end-points
            // of the polygons are returned in the case of coincidence.

            ArrayList al = new ArrayList(1);

            foreach (PolyLineDescriptor p in _polylineDescs)
            {
                PolyLine pl = p.polyLine;
                al.AddRange(pl.getLineIntersects(c1, c2));
            }

            return (Coordinate[])(al.ToArray(typeof(Coordinate)));
        }

        public bool planar()
        {
            int count = pointCount;
            if (count > 2)
            {
                for (int i = 0; i < count - 2; i++)
                {
                    PointF firstPoint = (PointF)point(i);
                    PointF secondPoint = (PointF)point(i + 1);
                    PointF thirdPoint = (PointF)point(i + 2);
                    var line1Delta = new PointF(secondPoint.X - firstPoint.X, secondPoint.Y - firstPoint.Y);
                    var line2Delta = new PointF(thirdPoint.X - secondPoint.X, thirdPoint.Y - secondPoint.Y);
                    if (!(line1Delta.X == 0 && line2Delta.X == 0))
                    {
                        if ((line1Delta.X == 0 && line2Delta.X != 0) || (line1Delta.X != 0 && line2Delta.X == 0))
                            return false;
                        if ((line1Delta.Y / line1Delta.X) != (line2Delta.Y / line2Delta.X))
                            return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        ///   Returns whether the polygon is closed.
        /// </summary>
        /// <returns></returns>
        /// <remarks>Files are badly written; wrote a function to check to make sure that polygons are closed</remarks>
        public bool closed()
        {
            if (lineCount() > 0)
            {
                if (((PolyLineDescriptor)_polylineDescs[0]).first.Equals
                  (((PolyLineDescriptor)_polylineDescs[_polylineDescs.Count - 1]).last))
                    return true;
            }
            return false;
        }

        public bool compatible(Polygon other)
        {
            if (other == null)
                return false;
            if (other == this)
                return true;

            if (other.lineCount() == lineCount() && other.pointCount == pointCount)
            {
                for (int i = 0; i < lineCount(); i++)
                {
                    if (!item(i).compatible(other.item(i)))
                        return false;
                }
                return true;
            }
            return false;
        }
        #region Getters


        public int lineCount()
        {
            return _polylineDescs.Count;
        }

        public PolyLineDescriptor item(int i)
        {
            return (PolyLineDescriptor)_polylineDescs[i];
        }

        #endregion

        /// <summary>
        /// Copies and returns all the points in this polygon into an array.
        /// </summary>
        /// <returns>An array of all the points in this polygon.</returns>
        public PointF[] copyPoints()
        {
            PointF[] points = new PointF[this.pointCount + 1];
            if (points.Length == 0)
                return points;

            for (int i = 0; i < points.Length - 1; i++)
            {
                points[i] = (PointF)point(i);
            }

            points[points.Length - 1] = points[0];

            return points;
        }

        /// <summary>
        ///   Checks to see if the point is in the polygon using the Jordan Curve Theorem
        /// </summary>
        /// <param name = "pt"></param>
        /// <returns></returns>
        /// <remarks>Checks to see if a point is in a certain polygon</remarks>
        public bool pointInPoly(PointF pt)
        {
            return pointInPoly(new Coordinate(pt));
        }

        /// <summary>
        /// Points the in line.
        /// </summary>
        /// <param name="pt">The pt.</param>
        /// <returns></returns>
        public bool pointOnTheLine(Coordinate pt)
        {
            int count = pointCount;

            var ptF = (PointF)pt;

            Coordinate current = point(0), next;

            var onePt = new PointF((float)current.E, (float)current.N);

            for (int i = 1; i < count; i++)
            {
                next = point(i);
                var anotherPt = new PointF((float)next.E, (float)next.N);
                if (isBetween(anotherPt, onePt, ptF))
                {
                    return true;
                }
                onePt = anotherPt;
            }
            next = point(0);
            var firstPt = new PointF((float)next.E, (float)next.N);
            if (isBetween(firstPt, onePt, ptF))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks to see if the point is in the polygon using the Jordan Curve Theorem
        /// </summary>
        /// <param name="pt">The point to check</param>
        /// <returns>Whether or not the point is in the polygon.</returns>
        /// <remarks>Checks to see if a point is in a certain polygon</remarks>
        public bool pointInPoly(Coordinate pt)
        {
            return pointInPoly(pt, true);
        }

        public bool pointInPoly(Coordinate pt, bool doWind)
        {
            // using the crossing-number algorithm based on the Jordan Curve Theorem.

            double Xcur = point(0).E, Ycur = point(0).N;
            double Xnext = 0, Ynext = 0;
            int count = pointCount;
            Coordinate next;
            bool inPoly = false;

            for (int i = 1; i < count; i++)
            {
                next = point(i);
                Xnext = next.E;
                Ynext = next.N;
                if (isBetweenProper(new PointF((float)Xcur, (float)Ycur),
                                    new PointF((float)Xnext, (float)Ynext),
                                    (PointF)pt))
                    return false; // a point on the line will return false
                if (((Ycur <= pt.N) && (pt.N < Ynext)) || ((Ynext <= pt.N) && (pt.N < Ycur)))
                {
                    if (pt.E < Xnext + (Xcur - Xnext) * (pt.N - Ynext) / (Ycur - Ynext))
                        inPoly = !inPoly;
                }
                Xcur = Xnext;
                Ycur = Ynext;
            }
            Xcur = Xnext;
            Ycur = Ynext;
            next = point(0);
            Xnext = next.E;
            Ynext = next.N;
            if (isBetweenProper(new PointF((float)Xcur, (float)Ycur),
                                new PointF((float)Xnext, (float)Ynext),
                                (PointF)pt))
                return false;
            if (((Ycur <= pt.N) && (pt.N < Ynext)) || ((Ynext <= pt.N) && (pt.N < Ycur)))
            {
                if (pt.E < Xnext + (Xcur - Xnext) * (pt.N - Ynext) / (Ycur - Ynext))
                    inPoly = !inPoly;
            }

            return inPoly;
        }

        public double perimeter()
        {
            double dist = 0.0;
            foreach (PolyLineDescriptor p in _polylineDescs)
            {
                dist += p.polyLine.lineLength();
            }
            return dist;
        }

        /// <summary>
        ///   Calculates the area of a polygon as defined by the shoelace formula.
        /// </summary>
        /// <returns></returns>
        public double area()
        {
            int i1, i2;
            double area = 0;
            Coordinate c1 = null, c2 = null;

            for (i1 = 0; i1 < pointCount; i1++)
            {
                i2 = (i1 + 1) % pointCount; //shoelace formula
                c1 = point(i1);
                c2 = point(i2);
                area += c1.E * c2.N;    //shoelace formula cont'd
                area -= c1.N * c2.E;    //shoelace formula cont'd

            }
            area = area / 2;
            return Math.Abs(area);
        }

        /// <summary>
        ///   Returns the number of the quadrant pt lies in
        ///   with an origin at orig.
        /// </summary>
        /// <param name = "pt"> </param>
        /// <param name = "orig"> </param>
        /// <returns></returns>
        private int whichquad(Coordinate pt, Coordinate orig)    //gives quadrant coordinate is in from origin
        {
            int result;
            if (pt.E < orig.E)
            {
                if (pt.N < orig.N)
                    result = 2;
                else
                    result = 1;
            }
            else
            {
                if (pt.N < orig.N)
                    result = 3;
                else
                    result = 0;
            }
            return result;
        }

        /// <summary>
        ///   Checks to see whether or not the polygon includes both the second and first coordinates, in that order.
        /// </summary>
        /// <param name = "from"></param>
        /// <param name = "to"></param>
        /// <returns></returns>
        public bool includesLine(Coordinate from, Coordinate to)
        {
            // returns true if "to" is the next node after "from"
            // in any line making up this polygon

            for (int i = 0; i < pointCount; i++)
            {
                Coordinate c1 = point(i);
                Coordinate c2 = point((i + 1) % pointCount);

                if (from.Equals(c1) && to.Equals(c2))
                    return true;
                if (from.Equals(c2) && to.Equals(c1))
                    return true;
            }

            return false;
        }

        /// <summary>
        ///   Gets the point in the polygon at index i.
        /// </summary>
        /// <param name = "i"></param>
        /// <returns></returns>
        public Coordinate point(int i)
        {
            if (!_pointCacheValid)
            {
                _pointCache = new ArrayList(this.pointCount);

                foreach (PolyLineDescriptor p in _polylineDescs)
                {
                    for (int j = 0; j < p.count() - 1; j++)
                        _pointCache.Add(p.item(j));
                }
                _pointCacheValid = true;
            }

            if ((i) < _pointCache.Count)
                return (Coordinate)_pointCache[i];

            throw new ArgumentException("Polygon::point - Index Out Of Bounds", "i");
        }

        public void update(Subject s)
        {
            _needRecalculation = true;
        }

        public void Clear()
        {
            foreach (PolyLineDescriptor p in _polylineDescs)
            {
                p.polyLine.unsubscribe(this);
            }
            _polylineDescs.Clear();

            _needRecalculation = true;
        }

        protected void calcExtents()
        {
            _north = Double.MinValue;
            _south = Double.MaxValue;
            _west = Double.MaxValue;
            _east = Double.MinValue;

            foreach (PolyLineDescriptor p in _polylineDescs)
            {
                if (p.polyLine.west < _west) _west = p.polyLine.west;
                if (p.polyLine.east > _east) _east = p.polyLine.east;
                if (p.polyLine.south < _south) _south = p.polyLine.south;
                if (p.polyLine.north > _north) _north = p.polyLine.north;
            }

            _needRecalculation = false;
        }
    }
}
