/*
 * Keeps point sites as the keys of a geometry, so blankData gives one value per site, in the order
 * the sites were added. The bounding box is cached: add and Clear mark it stale, and the next read
 * of any extent recomputes all four values. closest picks the site at the shortest straight-line
 * distance.
 */
using System;
using System.Drawing;
using TIME.Core;

namespace TIME.DataTypes.Polygons
{
    /// <summary>
    ///   A geometry of point sites: data on it holds one value per site.
    /// </summary>
    [Serializable]
    public class Sites : BasicGeometry, SpatialObject
    {
        protected double _north;
        protected double _south;
        protected double _east;
        protected double _west;

        public Sites()
        {
            _needRecalculation = true;
        }

        public double north
        {
            get { if (_needRecalculation) calcExtents(); return _north; }
        }

        public double south
        {
            get { if (_needRecalculation) calcExtents(); return _south; }
        }

        public double east
        {
            get { if (_needRecalculation) calcExtents(); return _east; }
        }

        public double west
        {
            get { if (_needRecalculation) calcExtents(); return _west; }
        }

        public void add(Coordinate c)
        {
            // Duplicate sites are kept; each takes its own index and its own data value.
            keys.Add(c);
            _needRecalculation = true;
        }

        public void add(PointF p)
        {
            add(new Coordinate(p));
        }

        public Coordinate item(int i)
        {
            return (Coordinate)keys[i];
        }

        public void Clear()
        {
            keys.Clear();
            _needRecalculation = true;
        }

        /// <summary>
        ///   The site nearest to c; null when there are none.
        /// </summary>
        public Coordinate closest(Coordinate c)
        {
            Coordinate nearest = null;
            // Because of the strict <, the first of equally near sites wins; for example, with
            // sites (0,0) and (2,0) and c at (1,0), both are 1 away and (0,0) is returned. With no
            // sites, the result is null.
            double best = double.MaxValue;
            foreach (Coordinate s in keys)
            {
                double d = s.distanceTo(c);
                if (d < best)
                {
                    best = d;
                    nearest = s;
                }
            }
            return nearest;
        }

        protected void calcExtents()
        {
            // With no sites, north stays Double.MinValue and south stays Double.MaxValue.
            _north = Double.MinValue;
            _south = Double.MaxValue;
            _west = Double.MaxValue;
            _east = Double.MinValue;

            foreach (Coordinate c in keys)
            {
                if (c.E < _west) _west = c.E;
                if (c.E > _east) _east = c.E;
                if (c.N < _south) _south = c.N;
                if (c.N > _north) _north = c.N;
            }

            _needRecalculation = false;
        }

        public override string description(int i)
        {
            return "Site " + i;
        }

        public override double weight(int i)
        {
            return 1;
        }

        public override Data blankData()
        {
            return new SiteData(this);
        }

        public override bool IsCompatibleWith(IGeometry other)
        {
            // The same instance matches at once. Otherwise sites are compared by index with
            // Equals, so the same points in a different order don't match.
            if (other == this)
                return true;
            Sites o = other as Sites;
            if (o == null || o.count() != count())
                return false;
            for (int i = 0; i < count(); i++)
                if (!item(i).Equals(o.item(i)))
                    return false;
            return true;
        }
    }
}
