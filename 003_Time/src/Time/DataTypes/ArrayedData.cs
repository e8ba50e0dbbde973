/*
 * Wraps a plain array of doubles as data that is also its own geometry. Item i is array entry i,
 * each item weighs 1, and each is described by its index. Writes through the indexer mark the
 * cached minimum and maximum as stale.
 */
using System;
using TIME.Core;

namespace TIME.DataTypes
{
    /// <summary>
    /// Data held in a fixed-length array; it is its own geometry, with one item per array entry.
    /// </summary>
    [Serializable]
    public class ArrayedData : Data, IGeometry
    {
        private double[] values;

        public ArrayedData(double[] values)
        {
            // Keeps the caller's array itself rather than a copy.
            this.values = values;
        }

        public override double this[int i]
        {
            get { return values[i]; }
            set
            {
                values[i] = value;
                // A written value may change the extremes, so both caches must be recomputed.
                minCacheValid = false;
                maxCacheValid = false;
            }
        }

        public override IGeometry geometry
        {
            get { return this; }
        }

        public int count()
        {
            return values.Length;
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
            ArrayedData result = new ArrayedData(new double[values.Length]);
            // NullValue is set before uniform so that the new array is filled with this data's
            // missing value, not zeros.
            result.NullValue = NullValue;
            result.uniform(NullValue);
            return result;
        }

        public bool IsCompatibleWith(IGeometry other)
        {
            // Only the item count is compared, so a geometry of any kind with as many items
            // matches. A null other gives false.
            return other != null && other.count() == count();
        }
    }
}
