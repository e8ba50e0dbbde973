/*
 * Holds a curve as two parallel lists, x and y, which add and Clear keep the same length. As Data
 * its indexed items are the y values, and it is its own geometry, with one item per x value. Each
 * change marks the cached minimum and maximum stale and then notifies observers.
 */
using System;
using System.Collections.Generic;
using TIME.Core;

namespace TIME.DataTypes
{
    /// <summary>
    /// A list of (x, y) points, e.g. a curve. As Data its items are the y values; it is its own
    /// geometry.
    /// </summary>
    [Serializable]
    public class PointListData : Data, IGeometry
    {
        private List<double> xs = new List<double>();
        private List<double> ys = new List<double>();

        /// <summary>
        /// Only y values can be set by index; the x values stay fixed, which keeps compatibility
        /// with other lists on the same x values.
        /// </summary>
        public override double this[int i]
        {
            get { return ys[i]; }
            set
            {
                ys[i] = value;
                changed();
            }
        }

        public override IGeometry geometry
        {
            get { return this; }
        }

        /// <summary>
        /// The cache flags are cleared before notify, so observers reacting to the notice do not
        /// get the old minimum or maximum.
        /// </summary>
        private void changed()
        {
            minCacheValid = false;
            maxCacheValid = false;
            notify();
        }

        public void add(double x, double y)
        {
            xs.Add(x);
            ys.Add(y);
            changed();
        }

        public void Clear()
        {
            xs.Clear();
            ys.Clear();
            changed();
        }

        public double xValue(int i)
        {
            return xs[i];
        }

        public double yValue(int i)
        {
            return ys[i];
        }

        public double xMin
        {
            get { return extreme(xs, -1); }
        }

        public double xMax
        {
            get { return extreme(xs, 1); }
        }

        public double yMin
        {
            get { return extreme(ys, -1); }
        }

        public double yMax
        {
            get { return extreme(ys, 1); }
        }

        public int count()
        {
            return xs.Count;
        }

        public string description(int i)
        {
            return xs[i].ToString();
        }

        public double weight(int i)
        {
            return 1.0;
        }

        /// <summary>
        /// The same x values, with every y missing.
        /// </summary>
        public Data blankData()
        {
            // NullValue is copied first so the added y values match the new object's own missing
            // marker; for example, x values 0, 5 and 10 give three points, each holding NullValue.
            PointListData result = new PointListData();
            result.NullValue = NullValue;
            foreach (double x in xs)
                result.add(x, NullValue);
            return result;
        }

        /// <summary>
        /// Only the x values are compared, exactly and in order, and y values may differ, so a copy
        /// from blankData matches its source.
        /// </summary>
        public bool IsCompatibleWith(IGeometry other)
        {
            PointListData p = other as PointListData;
            if (p == null || p.count() != count()) return false;
            for (int i = 0; i < xs.Count; i++)
                if (p.xs[i] != xs[i]) return false;
            return true;
        }
    }
}
