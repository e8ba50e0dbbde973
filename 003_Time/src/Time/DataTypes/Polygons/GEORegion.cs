using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using TIME.Core;

namespace TIME.DataTypes.Polygons
{
    [Serializable]
    public class GEORegion : Subject, Observer, SpatialObject
    {
        protected bool _actualNeedRecalculation;
        protected double _east;
        protected double _north;
        protected ArrayList _polygons;
        protected double _south;
        protected double _west;

        public GEORegion()
        {
            init();
        }

        public GEORegion(Polygon poly)
        {
            init();
            add(poly);
        }

        protected bool _needRecalculation
        {
            get { return _actualNeedRecalculation; }
            set
            {
                _actualNeedRecalculation = value;

                if (_actualNeedRecalculation)
                    notify();
            }
        }

        public bool needsUpdating
        {
            get
            {
                return _needRecalculation;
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

        protected void init()
        {
            _polygons = new ArrayList();
            _needRecalculation = true;
        }

        public void add(Polygon p)
        {
            p.subscribe(this);
            _polygons.Add(p);
            _needRecalculation = true;
        }

        public void remove(Polygon p)
        {
            p.unsubscribe(this);
            _polygons.Remove(p);
            _needRecalculation = true;
        }

        public bool valid()
        {
            foreach (Polygon p in _polygons)
                if (!p.valid())
                    return false;

            for (int i = 0; i < _polygons.Count; i++)
            {
                Polygon p1 = (Polygon)_polygons[i];
                int count1 = p1.pointCount;

                for (int j = i + 1; j < _polygons.Count; j++)
                {
                    Polygon p2 = (Polygon)_polygons[j];
                    int count2 = p2.pointCount;

                    for (int m = 0; m < count1 - 1; m++)
                    {
                        PointF firstPoint = (PointF)p1.point(m);
                        PointF secondPoint = (PointF)p1.point(m + 1);

                        for (int n = 0; n < count2 - 1; n++)
                        {
                            PointF thirdPoint = (PointF)p2.point(n);
                            PointF fourthPoint = (PointF)p2.point(n + 1);

                            if (Polygon.linesIntersect(firstPoint, secondPoint, thirdPoint, fourthPoint))
                                return false;
                        }

                        PointF fifthPoint = (PointF)p2.point(count2 - 1);
                        PointF sixthPoint = (PointF)p2.point(0);

                        if (Polygon.linesIntersect(firstPoint, secondPoint, fifthPoint, sixthPoint))
                            return false;
                    }

                    PointF firstPoint2 = (PointF)p1.point(count1 - 1);
                    PointF secondPoint2 = (PointF)p1.point(0);

                    for (int o = 0; o < count2 - 1; o++)
                    {
                        PointF thirdPoint2 = (PointF)p2.point(o);
                        PointF fourthPoint2 = (PointF)p2.point(o + 1);

                        if (Polygon.linesIntersect(firstPoint2, secondPoint2, thirdPoint2, fourthPoint2))
                            return false;
                    }

                    PointF fifthPoint2 = (PointF)p2.point(count2 - 1);
                    PointF sixthPoint2 = (PointF)p2.point(0);

                    if (Polygon.linesIntersect(firstPoint2, secondPoint2, fifthPoint2, sixthPoint2))
                        return false;
                }
            }

            return true;
        }

        public int count()
        {
            return _polygons.Count;
        }

        public Polygon item(int i)
        {
            return (Polygon)_polygons[i];
        }

        public void update(Subject s)
        {
            _needRecalculation = true;
        }

        public void Clear()
        {
            foreach (Polygon p in _polygons)
            {
                p.unsubscribe(this);
            }
            _polygons.Clear();
            _needRecalculation = true;
        }

        /// <summary>
        ///   Checks to see if this polygon includes the argument
        ///   polygon.
        /// </summary>
        /// <param name = "p"></param>
        /// <returns></returns>
        public bool polygonInRegion(Polygon p)
        {
            return _polygons.Contains(p);
        }

        /// <summary>
        ///   Checks to see if point is in the Region using the Jordan Curve Theorem
        /// </summary>
        /// <param name = "pt"> </param>
        /// <returns></returns>
        /// <remarks>Checks to see if a point is in a certain polygon</remarks>
        public bool pointInRegion(PointF pt)
        {
            return pointInRegion(new Coordinate(pt));
        }

        /// <summary>
        ///   Checks to see if point is in the Region using the Jordan Curve Theorem
        /// </summary>
        /// <param name = "c"></param>
        /// <returns></returns>
        public bool pointInRegion(Coordinate c)
        {
            int countGood = 0;
            foreach (Polygon p in _polygons)
            {
                if (p.pointInPoly(c))
                    countGood++;
            }

            return (countGood % 2 == 1);
        }

        /// <summary>
        ///   Checks to see if region includes both points in a line
        /// </summary>
        /// <param name = "from"> </param>
        /// <param name = "to"> </param>
        /// <returns></returns>
        public bool includesLine(Coordinate from, Coordinate to)
        {
            foreach (Polygon m in _polygons)
            {
                if (m.includesLine(from, to))
                    return true;
            }

            return false;
        }

        public bool pointOnBoundary(Coordinate c)
        {
            foreach (Polygon p in _polygons)
                if (p.pointOnTheLine(c))
                    return true;
            return false;
        }

        public bool compatible(GEORegion other)
        {
            // Note: this function is currently only used to check basic topology and will conclude
            // that each of the regions overlapping are identical

            if (other == this)
                return true;

            if (other.count() == count())
            {
                for (int i = 0; i < count(); i++)
                {
                    if (!item(i).compatible((other).item(i)))
                        return false;
                }
                return true;
            }
            else
                return false;
        }

        protected void calcExtents()
        {
            _north = Double.MinValue;
            _south = Double.MaxValue;
            _west = Double.MaxValue;
            _east = Double.MinValue;

            foreach (Polygon p in _polygons)
            {
                if (p.west < _west) _west = p.west;
                if (p.east > _east) _east = p.east;
                if (p.south < _south) _south = p.south;
                if (p.north > _north) _north = p.north;
            }

            _needRecalculation = false;
        }

        public Coordinate[] getLineIntersects(Coordinate c1, Coordinate c2)
        {
            // return the points of intersection between the line c1-c2 and the edge
            // of this region.
            // Note that any portion of (c1,c2) that exactly follows a portion of the
            // boundary of this region is also considered an intersection, and the end-points
            // of the polygons are returned in the case of coincidence.

            ArrayList al = new ArrayList(1);

            foreach (Polygon p in _polygons)
            {
                al.AddRange(p.getLineIntersects(c1, c2));
            }

            return (Coordinate[])(al.ToArray(typeof(Coordinate)));
        }
    }
}
