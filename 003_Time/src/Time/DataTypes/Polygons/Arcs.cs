/*
 * Holds arcs as the keys of a geometry, so data from blankData has one value per arc, in the order
 * the arcs were added. It also caches the bounding box of all the arcs. Each added arc is
 * subscribed to, so a change to one of its lines passes through the arc to update and marks the
 * box stale. The next read of an extent then recomputes the box. It can also find the arc nearest
 * a point within a distance limit.
 */
using System;
using TIME.Core;

namespace TIME.DataTypes.Polygons
{
    /// <summary>
    ///   A geometry of arcs (line features): data on it holds one value per arc.
    /// </summary>
    [Serializable]
    public class Arcs : BasicGeometry, Observer, SpatialObject
    {
        protected double _north;
        protected double _south;
        protected double _east;
        protected double _west;

        public Arcs()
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

        public void add(Arc a)
        {
            // The arc is subscribed before it is stored, so its later changes mark these extents
            // stale; duplicates are not checked.
            a.subscribe(this);
            keys.Add(a);
            _needRecalculation = true;
        }

        public Arc item(int i)
        {
            return (Arc)keys[i];
        }

        public int indexOf(Arc a)
        {
            return keys.IndexOf(a);
        }

        /// <summary>
        ///   The arc nearest to c, if it lies within maxDistance of c; otherwise null.
        /// </summary>
        public Arc getNearestArcForCoordinate(Coordinate c, int maxDistance)
        {
            Arc nearest = null;
            // Starting at maxDistance means no arc farther away is chosen. Because of <=, an arc
            // exactly at maxDistance qualifies, and on a tie the later arc wins. For example, with
            // maxDistance 10 and arcs at 12 and 10, the second is returned.
            double best = maxDistance;
            foreach (Arc a in keys)
            {
                double d = a.distanceTo(c);
                if (d <= best)
                {
                    best = d;
                    nearest = a;
                }
            }
            return nearest;
        }

        public void update(Subject s)
        {
            _needRecalculation = true;
        }

        protected void calcExtents()
        {
            // With no arcs holding points, north stays Double.MinValue and south stays
            // Double.MaxValue.
            _north = Double.MinValue;
            _south = Double.MaxValue;
            _west = Double.MaxValue;
            _east = Double.MinValue;

            foreach (Arc a in keys)
            {
                // Arcs without points are skipped so they add nothing to the box.
                if (a.pointCount() == 0) continue;
                if (a.west < _west) _west = a.west;
                if (a.east > _east) _east = a.east;
                if (a.south < _south) _south = a.south;
                if (a.north > _north) _north = a.north;
            }

            _needRecalculation = false;
        }

        public override string description(int i)
        {
            return "Arc " + i;
        }

        public override double weight(int i)
        {
            return 1;
        }

        public override Data blankData()
        {
            return new ArcData(this);
        }

        /// <summary>
        /// The same instance matches at once. Otherwise arcs are paired by index: each pair needs
        /// the same number of lines, and each pair of lines must pass through the same points in
        /// the same order, so a reversed line does not match.
        /// </summary>
        public override bool IsCompatibleWith(IGeometry other)
        {
            if (other == this)
                return true;
            Arcs o = other as Arcs;
            if (o == null || o.count() != count())
                return false;
            for (int i = 0; i < count(); i++)
            {
                Arc a = item(i), b = o.item(i);
                if (a.count() != b.count())
                    return false;
                for (int j = 0; j < a.count(); j++)
                    if (!a.item(j).compatible(b.item(j)))
                        return false;
            }
            return true;
        }
    }
}
