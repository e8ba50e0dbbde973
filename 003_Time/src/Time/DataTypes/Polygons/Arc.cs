/*
 * Groups polylines into one line feature and caches its bounding box. The arc subscribes to each
 * line it is given, so a change to a line reaches update, which marks the box stale. Setting the
 * stale flag to true also notifies the arc's own observers, passing the change upward. Reading any
 * extent then recomputes all four extents from the non-empty lines and clears the flag.
 */
using System;
using System.Collections;
using TIME.Core;

namespace TIME.DataTypes.Polygons
{
    /// <summary>
    ///   A line feature made of one or more PolyLines (the parts of a shapefile arc).
    /// </summary>
    [Serializable]
    public class Arc : Subject, Observer, SpatialObject
    {
        protected ArrayList _lines = new ArrayList();
        protected bool _actualNeedRecalculation;
        protected double _north;
        protected double _south;
        protected double _east;
        protected double _west;

        public Arc()
        {
            _needRecalculation = true;
        }

        public Arc(PolyLine line) : this()
        {
            add(line);
        }

        /// <param name="points">Coordinates of the arc's single line.</param>
        public Arc(ArrayList points) : this(new PolyLine(points))
        {
        }

        /// <summary>
        /// Only setting true notifies subscribers; setting false is silent, so calcExtents can
        /// clear the flag without sending a notice.
        /// </summary>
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

        /// <summary>
        /// Reads the backing field, so asking whether an update is due never triggers the
        /// recalculation.
        /// </summary>
        public bool needsUpdating
        {
            get { return _actualNeedRecalculation; }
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

        public void add(PolyLine line)
        {
            // The arc subscribes before it stores the line, so later edits to that line mark this
            // arc stale.
            line.subscribe(this);
            _lines.Add(line);
            _needRecalculation = true;
        }

        public int count()
        {
            return _lines.Count;
        }

        public PolyLine item(int i)
        {
            return (PolyLine)_lines[i];
        }

        /// <summary>
        ///   The number of points over all the arc's lines.
        /// </summary>
        public int pointCount()
        {
            // Sums over all the lines; for example, lines of 3 and 4 points give 7.
            int n = 0;
            foreach (PolyLine p in _lines)
                n += p.count();
            return n;
        }

        /// <summary>
        ///   Distance from c to the nearest point of the arc.
        /// </summary>
        public double distanceTo(Coordinate c)
        {
            // Starts at double.MaxValue and returns that when the arc has no lines or only empty
            // ones. Empty lines are skipped because closestPoint needs at least one point.
            double best = double.MaxValue;
            foreach (PolyLine p in _lines)
                if (p.count() > 0)
                    best = Math.Min(best, c.distanceTo(p.closestPoint(c)));
            return best;
        }

        public void update(Subject s)
        {
            // Any notice from a subscribed line marks the extents stale and, through the property,
            // notifies this arc's observers.
            _needRecalculation = true;
        }

        protected void calcExtents()
        {
            // Starting from the opposite extremes lets the first non-empty line set all four
            // values. With no points, north stays Double.MinValue and south stays Double.MaxValue.
            _north = Double.MinValue;
            _south = Double.MaxValue;
            _west = Double.MaxValue;
            _east = Double.MinValue;

            foreach (PolyLine p in _lines)
            {
                if (p.count() == 0) continue;
                if (p.west < _west) _west = p.west;
                if (p.east > _east) _east = p.east;
                if (p.south < _south) _south = p.south;
                if (p.north > _north) _north = p.north;
            }

            _needRecalculation = false;
        }
    }
}
