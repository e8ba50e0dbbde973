using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using TIME.Core;

namespace TIME.DataTypes.Polygons
{
    /// <summary>
    /// An object for working with <see cref="GEORegion"/> objects as a geometry.
    /// </summary>
    [Serializable]
    public class GEORegions : BasicGeometry, Observer, SpatialObject
    {
        protected double _east;
        protected IList _geoRegions;
        protected double _north;
        protected double _south;
        protected double _west;

        #region Constructors

        /// <summary>
        ///   Returns an empty object - use the <see cref = "GEORegion.add" /> method
        ///   to populate the object (and define the geometry).
        /// </summary>
        public GEORegions()
        {
            _needRecalculation = true;

            _geoRegions = this.keys;
        }

        #endregion

        #region Operations

        #region Getters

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
        /// Adds the specified GEORegion and updates the spatial extents.
        /// </summary>
        /// <param name="r">The region to add.</param>
        public void add(GEORegion r)
        {
            r.subscribe(this);
            _geoRegions.Add(r);

            _needRecalculation = true;
        }

        public void add(Polygon p)
        {
            var geo = new GEORegion(p);
            add(geo);
        }

        public void Clear()
        {
            foreach (GEORegion r in _geoRegions)
            {
                r.unsubscribe(this);
            }

            _geoRegions.Clear();

            _needRecalculation = true;
        }

        /// <summary>
        /// Removes the specified region.
        /// </summary>
        /// <param name="r">The region to remove.</param>
        public void remove(GEORegion r)
        {
            r.unsubscribe(this);
            _geoRegions.Remove(r);

            _needRecalculation = true;
        }

        /// <summary>
        /// Gets the index of the specified region.
        /// </summary>
        /// <param name="r">The region from which to get the index.</param>
        /// <returns>-1 if not found.</returns>
        public int indexOf(GEORegion r)
        {
            return _geoRegions.IndexOf(r);
        }

        public override String description(int i)
        {
            return "GEORegion " + i;
        }

        public GEORegion item(int i)
        {
            return (GEORegion)_geoRegions[i];
        }

        public bool validSet()
        {
            foreach (GEORegion r in _geoRegions)
            {
                if (!r.valid())
                    return false; // The region is not valid
            }
            return true;
        }

        /// <summary>
        /// <para>Gives the first region which contains the given point, 
        /// if the point is in any element of the collection.  </para>
        /// <para>The regions aren't allowed to overlap,
        /// so there should be at most one such region.  </para>
        /// </summary>
        /// <param name="pt">The point to test.</param>
        /// <returns> The first GEORegion to contain this point, or null if none found.
        /// </returns>
        public GEORegion regionContaining(Point pt)
        {
            return regionContaining(new Coordinate(pt));
        }

        /// <summary>
        /// <para>Gives the first region which contains the given coordinate,
        /// if the coordinate is within any element of the collection.  </para>
        /// <para>The regions aren't allowed to overlap,
        /// so there should be at most one such region.  </para>
        /// </summary>
        /// <param name="c">The point to test.</param>
        /// <returns>The first GEORegion to contain this point, or null if none found.
        /// </returns>
        public GEORegion regionContaining(Coordinate c)
        {
            foreach (GEORegion r in _geoRegions)
            {
                if (r.pointInRegion(c))
                    return r;
            }

            return null;
        }

        /// <summary> Returns all regions which contain the given point.</summary>
        /// <param name="pt">The point from which to search the regions.</param>
        /// <returns></returns>
        public List<GEORegion> regionsContaining(PointF pt)
        {
            return regionsContaining(new Coordinate(pt));
        }

        /// <summary> Returns all regions which contain the given coordinate.</summary>
        /// <param name="c">The point from which to search the regions.</param>
        /// <returns></returns>
        public List<GEORegion> regionsContaining(Coordinate c)
        {
            List<GEORegion> gRegions = new List<GEORegion>();
            foreach (GEORegion r in _geoRegions)
            {
                if (r.pointInRegion(c))
                    gRegions.Add(r);
            }
            return gRegions;
        }

        /// <summary> Returns all regions which intersect the line c1 - c2.
        /// Also returns a region if the boundary exactly overlaps the line.
        /// </summary>
        /// <param name="c1">The first coordinate.</param>
        /// <param name="c2">The second coordinate.</param>
        /// <returns></returns>
        public List<GEORegion> regionsIntersecting(Coordinate c1, Coordinate c2)
        {
            List<GEORegion> gRegions = new List<GEORegion>();
            foreach (GEORegion r in _geoRegions)
            {
                Coordinate[] intersects = r.getLineIntersects(c1, c2);
                if (intersects.Length > 0)
                {
                    gRegions.Add(r);
                }
            }
            return gRegions;
        }

        /// <summary> Returns all regions which are within or intersect the 
        /// rectangle bounded by the four given coordinate values.
        /// </summary>
        /// <param name="north">The northern bounds</param>
        /// <param name="south">The southern bounds</param>
        /// <param name="east">The eastern bounds</param>
        /// <param name="west">The weestern bounds</param>
        /// <returns></returns>
        public List<GEORegion> regionsCoveredByRectangle(double north, double south, double east, double west)
        {
            List<GEORegion> gRegions = new List<GEORegion>();

            // two-part strategy:
            // first check to see if any regions cross the rectangle:
            List<GEORegion> partial = new List<GEORegion>();
            partial.AddRange(regionsIntersecting(new Coordinate(east, north), new Coordinate(west, north)));
            partial.AddRange(regionsIntersecting(new Coordinate(west, north), new Coordinate(west, south)));
            partial.AddRange(regionsIntersecting(new Coordinate(west, south), new Coordinate(east, south)));
            partial.AddRange(regionsIntersecting(new Coordinate(east, south), new Coordinate(east, north)));

            foreach (GEORegion p in partial)
            {
                if (!gRegions.Contains(p))
                    gRegions.Add(p);
            }

            // then, by process of elimination, check the remaining regions
            // for being either entirely bounded by the rectangle, or entirely
            // containing the rectangle

            foreach (GEORegion p in _geoRegions)
            {
                if (!gRegions.Contains(p))
                {
                    //bounded
                    if (p.south >= south && p.north <= north &&
                      p.east <= east && p.west >= west)
                        gRegions.Add(p);
                    //surrounding
                    else if (south >= p.south && north <= p.north &&
                             east <= p.east && west >= p.west)
                        gRegions.Add(p);
                }
            }

            return gRegions;
        }

        protected void calcExtents()
        {
            _north = Double.MinValue;
            _south = Double.MaxValue;
            _west = Double.MaxValue;
            _east = Double.MinValue;

            foreach (GEORegion r in _geoRegions)
            {
                if (r.west < _west) _west = r.west;
                if (r.east > _east) _east = r.east;
                if (r.south < _south) _south = r.south;
                if (r.north > _north) _north = r.north;
            }

            _needRecalculation = false;
        }

        public void update(Subject s)
        {
            _needRecalculation = true;
        }

        /// <summary> Returns all intersections of the given line with this region.</summary>
        /// <param name="c1">first coordinate</param>
        /// <param name="c2">second coordinate</param>
        /// <returns></returns>
        public Coordinate[] getLineIntersects(Coordinate c1, Coordinate c2)
        {
            // return the points of intersection between the line c1-c2 and the edge
            // of this each region.  Could include null-intersections.
            // Note that any portion of (c1,c2) that exactly follows a portion of the
            // boundary of this region is also considered an intersection, and the end-points
            // of the polygons are returned in the case of coincidence.

            List<Coordinate> al = new List<Coordinate>(1);

            foreach (GEORegion r in _geoRegions)
            {
                al.AddRange(r.getLineIntersects(c1, c2));
            }

            return al.ToArray();
        }

        #endregion

        #region Implementation of BasicGeometry

        public IEnumerator GetEnumerator()
        {
            return _geoRegions.GetEnumerator();
        }

        /// <summary>
        /// Determines whether this instance is compatible with the other specified object, includingin size, boundaries etc.
        /// </summary>
        /// <param name="other">The other object to compare to.</param>
        /// <returns>True if they are compatible, false if otherwise</returns>
        public override bool IsCompatibleWith(IGeometry other)
        {
            // Note: this function is currently only used to check basic topology and will conclude
            // that each of the regions overlapping are identical

            if (other == this)
                return true;

            if (other is GEORegions)
            {
                GEORegions otherGeoRegions = (GEORegions)other;
                if (otherGeoRegions.count() == count())
                {
                    for (int i = 0; i < count(); i++)
                    {
                        if (!otherGeoRegions.item(i).compatible(item(i)))
                            return false;
                    }
                    return true;
                }
            }
            return false;
        }

        public override Data blankData()
        {
            return new GEORegionData(this);
        }

        public override double weight(int i)
        {
            return 0;
        }

        #endregion
    }
}
