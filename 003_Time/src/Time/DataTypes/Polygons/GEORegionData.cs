/*
 * Stores one double per GEORegion of a GEORegions geometry, reading and writing values through the
 * base class's itemForKey and setItemForKey with the region object as key. Values can be addressed
 * by region or by a coordinate that must fall in exactly one region. Each write marks the content
 * dirty. PersistentCategories turns the Categories map into a string-only dictionary for
 * serialization and rebuilds Categories when assigned. CalculateArea and copyTo derive new data
 * objects over region sets.
 */
using System;
using System.Collections.Generic;
using TIME.Core;

namespace TIME.DataTypes.Polygons
{
    [Serializable]
    public class GEORegionData : BasicData
    {
        public int id;
        /// <summary>
        /// True after either constructor and after every setItemForGEORegion; only copyTo or the
        /// ContentDirty setter clears it.
        /// </summary>
        private bool contentDirty;
        private IDictionary<double, string> persistentCategories;

        public virtual bool ContentDirty
        {
            get { return contentDirty; }
            set { contentDirty = value; }
        }

        #region Constructors

        public GEORegionData() : base(new GEORegions())
        {
            contentDirty = true;
        }

        public GEORegionData(GEORegions regions) : base(regions)
        {
            contentDirty = true;
        }

        #endregion

        #region Getters

        public GEORegions regions
        {
            get { return (GEORegions)geometry; }
        }

        /// <summary>
        /// For use with serialization. Tries to keep all categories, even if they need to be replaced with
        /// duplicate values
        /// </summary>
        /// <value>The persistent categories.</value>
        public IDictionary<double, string> PersistentCategories
        {
            // Each read clears and refills the same cached dictionary, so a dictionary returned by
            // an earlier read, or one assigned through the setter, changes as well.
            get
            {
                if (persistentCategories == null)
                    persistentCategories = new Dictionary<double, string>();
                else
                    persistentCategories.Clear();

                foreach(var kvp in Categories)
                {
                    var valueAsString = kvp.Value as string;

                    // Category values that are not strings are left out of the result.
                    if (valueAsString == null)
                        continue;

                    // If the key is already present, the key that Categories maps this string back
                    // to is used instead; the entry is overwritten only when that key is present
                    // too, otherwise the pair is dropped.
                    if (persistentCategories.ContainsKey(kvp.Key))
                    {
                        double altKey = Categories.GetKey(valueAsString);

                        if (persistentCategories.ContainsKey(altKey))
                            persistentCategories[altKey] = valueAsString; // Overrides when there's no clearer solution

                    }
                    else
                        persistentCategories.Add(kvp.Key, valueAsString);
                }
                return persistentCategories;
            }

            set
            {
                // Assignment discards all existing categories before loading the new ones.
                Categories = new BiDictionary<double, object>();

                foreach(var kvp in value)
                {
                    // A pair is added only when both its key and its value are new, which keeps
                    // the two-way map one-to-one. For example, {1:"a", 2:"a"} adds 1:"a", then
                    // finds "a" under key 1 and reassigns it, leaving {1:"a"}.
                    if (!Categories.ContainsKey(kvp.Key) && !Categories.ContainsValue(kvp.Value))
                        Categories.Add(kvp.Key, kvp.Value);
                    else
                    {
                        double key = Categories.GetKey(kvp.Value);
                        Categories[key] = kvp.Value; // Gets overridden
                    }
                }

                // Keeps the caller's dictionary itself, so the next read of the getter clears it
                // and refills it.
                this.persistentCategories = value;
            }
        }

        #endregion

        public double this[Coordinate c]
        {
            // Throws ArgumentException when the coordinate lies in no region or in more than one.
            get { return this.itemForGEORegion(this.singleRegionContaining(c)); }
            set { this.setItemForGEORegion(this.singleRegionContaining(c), value); }
        }

        public double itemForGEORegion(GEORegion r)
        {
            return itemForKey(r);
        }

        public void setItemForGEORegion(GEORegion r, double val)
        {
            setItemForKey(r, val);
            contentDirty = true;
        }

        public int indexForGEORegion(GEORegion inGEORegion)
        {
            // Compares regions by reference and returns -9999 rather than -1 when there is no
            // match.
            for (int i = 0; i < geometry.count(); i++)
            {
                GEORegion r = (GEORegion)regions.key(i);
                if (r == inGEORegion)
                    return i;
            }

            return -9999;
        }

        /// <summary>
        ///   <para>
        ///     Create a GEORegionData with the same regions as this one.
        ///     Each data item contains the area of the corresponding region.
        ///   </para>
        /// </summary>
        /// <returns></returns>
        public GEORegionData CalculateArea()
        {
            // blankData builds a new GEORegionData over this same GEORegions object, so the result
            // shares the geometry.
            GEORegionData d = (GEORegionData)geometry.blankData();
            d.name = "Area";

            for (int i = 0; i < geometry.count(); i++)
            {
                GEORegion r = regions.item(i);
                double area = 0.0;
                for (int j = 0; j < r.count(); j++)
                {
                    Polygon p = r.item(j);
                    // Polygon.area returns an absolute shoelace area, so the areas of a region's
                    // polygons always add up: polygons of 4 and 1 give 5.
                    area += p.area();
                }

                d[i] = area;
            }

            return d;
        }

        /// <summary>
        ///   Returns the region which contains the given point, if found to be
        ///   within only one.
        /// </summary>
        /// <param name = "c"> </param>
        /// <returns></returns>
        private GEORegion singleRegionContaining(Coordinate c)
        {
            // Each region counts as containing the point when an odd number of its polygons
            // contain it.
            List<GEORegion> gRegions = this.regions.regionsContaining(c);
            if (gRegions.Count == 1)
                return gRegions[0];
            else if (gRegions.Count > 1)
                throw new ArgumentException("Ambiguity: Coordinate within multiple regions", "c");
            else
                throw new ArgumentException("Coordinate outside regions", "c");
        }

        /// <summary>
        /// Copies this object to another <see cref="GEORegionData"/> using a field-copy.
        /// </summary>
        /// <param name="otherGeoRegionData">The other geo region data.</param>
        public void copyTo(GEORegionData otherGeoRegionData)
        {
            // Cleared here first, so the target also receives false at the end of the copy.
            ContentDirty = false;
            copyPeripheralDataTo(otherGeoRegionData);

            foreach(GEORegion region in this.regions)
            {
                // Adds the same region objects to the target's geometry, which subscribes it to
                // them; regions already in the target stay.
                otherGeoRegionData.regions.add(region);
            }

            CopyTo(otherGeoRegionData);

            otherGeoRegionData.Categories = Categories; // Copies the Dictionary reference
            otherGeoRegionData.ContentDirty = ContentDirty;
        }

        public GEORegion findRegionWithValue(double d)
        {
            return (GEORegion)this.findKeyWithValue(d);
        }
    }
}
