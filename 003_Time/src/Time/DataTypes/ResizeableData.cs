/*
 * Holds a growing list of doubles as Data that is also its own geometry: each value is one item
 * with weight 1 and its index as its description. Every write (the indexer, each add overload and
 * Clear) ends in changed, which marks the cached minimum and maximum invalid and calls notify, so
 * the batch add overloads call it once per batch rather than once per value.
 */
using System;
using System.Collections.Generic;
using TIME.Core;

namespace TIME.DataTypes
{
    /// <summary>
    /// Data that grows as values are added; it is its own geometry, with one item per value.
    /// </summary>
    [Serializable]
    public class ResizeableData : Data, IGeometry
    {
        private List<double> values;

        public ResizeableData()
        {
            values = new List<double>();
        }

        public ResizeableData(int capacity)
        {
            values = new List<double>(capacity);
        }

        public override double this[int i]
        {
            get { return values[i]; }
            set
            {
                values[i] = value;
                changed();
            }
        }

        public override IGeometry geometry
        {
            get { return this; }
        }

        private void changed()
        {
            minCacheValid = false;
            maxCacheValid = false;
            notify();
        }

        public void add(double value)
        {
            values.Add(value);
            changed();
        }

        /// <summary>
        /// Appends the value count times.
        /// </summary>
        public void add(double value, int count)
        {
            // A count of zero or less appends nothing but still calls changed.
            for (int i = 0; i < count; i++)
                values.Add(value);
            changed();
        }

        /// <summary>
        /// Appends count items of d, starting at item start.
        /// </summary>
        public void add(Data d, int start, int count)
        {
            // Copies d[start] through d[start + count - 1]: start 2 and count 3 copy items 2, 3
            // and 4.
            for (int i = start; i < start + count; i++)
                values.Add(d[i]);
            changed();
        }

        public void Clear()
        {
            values.Clear();
            changed();
        }

        public int count()
        {
            return values.Count;
        }

        public string description(int i)
        {
            return i.ToString();
        }

        public double weight(int i)
        {
            return 1.0;
        }

        public Data blankData()
        {
            // The result has the same length as this data, with every item set to NullValue: five
            // values give five null values.
            ResizeableData result = new ResizeableData(values.Count);
            result.NullValue = NullValue;
            result.add(NullValue, values.Count);
            return result;
        }

        public bool IsCompatibleWith(IGeometry other)
        {
            // Only the counts are compared; a null geometry is never compatible.
            return other != null && other.count() == count();
        }
    }
}
