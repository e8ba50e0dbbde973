using System;
using System.Collections.Generic;
using TIME.Core.Metadata;
using TIME.Core.Uncertainty;

namespace TIME.Core
{
    /// <summary>
    /// Metadata that a Data object carries along and copies with itself.
    /// </summary>
    public interface IDataMetadata
    {
        IDataMetadata clone();
    }

    /// <summary>
    /// A set of double values laid out over a geometry (a time line, a grid, a set of polygons...).
    /// The geometry counts the items and makes blank data of the same layout; values equal to
    /// NullValue are missing. Classified data maps its values to categories (e.g. land use names).
    /// Data is a Subject: changes are announced to its observers, and it observes what it depends on.
    /// </summary>
    [Serializable]
    public abstract class Data : Subject, Observer
    {
        /// <summary>
        /// The null value and precision new data starts with; SetDefaultPrecision changes both.
        /// </summary>
        public static double DEFAULT_NULL_VALUE = -9999.0;
        private static Precision defaultPrecision = Precision.DOUBLE;

        private double nullValue = DEFAULT_NULL_VALUE;
        private string _name = "";
        private Unit _units = Unit.PredefinedUnit(CommonUnits.none);
        private BiDictionary<double, object> categories = new BiDictionary<double, object>();
        protected Precision defaultDataPrecision = defaultPrecision;

        [Ignore]
        public IDataMetadata metadata;

        [NonSerialized]
        [Ignore]
        private DataUncertainty _uncertainty;

        protected bool minCacheValid;
        protected bool maxCacheValid;
        private double minCache;
        private double maxCache;

        public static Precision DefaultPrecision
        {
            get { return defaultPrecision; }
        }

        public static void SetDefaultPrecision(Precision precision, double nullValue)
        {
            defaultPrecision = precision;
            DEFAULT_NULL_VALUE = nullValue;
        }

        public abstract double this[int i] { get; set; }

        public abstract IGeometry geometry { get; }

        public virtual int itemCount()
        {
            return geometry.count();
        }

        public virtual double NullValue
        {
            get { return nullValue; }
            set
            {
                nullValue = value;
                minCacheValid = false;
                maxCacheValid = false;
            }
        }

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public virtual Unit units
        {
            get { return _units; }
            set { _units = value; }
        }

        public DataUncertainty uncertainty
        {
            get { return _uncertainty; }
            set { _uncertainty = value; if (value != null) value._data = this; }
        }

        /// <summary>
        /// The names (or other objects) of the categories of classified data, by value.
        /// </summary>
        public BiDictionary<double, object> Categories
        {
            get { return categories; }
            set { categories = value; }
        }

        public int CategoryCount
        {
            get { return categories.Count; }
        }

        public bool classified
        {
            get { return categories.Count > 0; }
        }

        public bool isMissingValue(int i)
        {
            return this[i] == NullValue;
        }

        public int NotNullCount
        {
            get
            {
                int n = 0;
                for (int i = 0, c = itemCount(); i < c; i++)
                    if (!isMissingValue(i)) n++;
                return n;
            }
        }

        public bool hasNullValues
        {
            get { return NotNullCount < itemCount(); }
        }

        public bool HasData
        {
            get { return NotNullCount > 0; }
        }

        /// <summary>
        /// Smallest value that is not missing; NullValue when there is none.
        /// </summary>
        public virtual double Min
        {
            get
            {
                if (!minCacheValid)
                {
                    minCache = extreme(-1);
                    minCacheValid = true;
                }
                return minCache;
            }
        }

        /// <summary>
        /// Largest value that is not missing; NullValue when there is none.
        /// </summary>
        public virtual double Max
        {
            get
            {
                if (!maxCacheValid)
                {
                    maxCache = extreme(1);
                    maxCacheValid = true;
                }
                return maxCache;
            }
        }

        private double extreme(int sign)
        {
            return extreme(items(), sign);
        }

        private IEnumerable<double> items()
        {
            for (int i = 0, c = itemCount(); i < c; i++)
                yield return this[i];
        }

        /// <summary>
        /// The smallest (sign &lt; 0) or largest (sign &gt; 0) of values that is not missing;
        /// NullValue when there is none.
        /// </summary>
        protected double extreme(IEnumerable<double> values, int sign)
        {
            double result = NullValue;
            bool found = false;
            foreach (double v in values)
            {
                if (v == NullValue || double.IsNaN(v)) continue;
                if (!found || (sign > 0 ? v > result : v < result))
                {
                    result = v;
                    found = true;
                }
            }
            return result;
        }

        public double[] ToArray()
        {
            double[] result = new double[itemCount()];
            for (int i = 0; i < result.Length; i++)
                result[i] = this[i];
            return result;
        }

        public double[] noNullValues()
        {
            List<double> result = new List<double>();
            for (int i = 0, c = itemCount(); i < c; i++)
                if (!isMissingValue(i)) result.Add(this[i]);
            return result.ToArray();
        }

        /// <summary>
        /// The values that are not missing, in ascending order.
        /// </summary>
        public double[] sorted
        {
            get
            {
                double[] result = noNullValues();
                Array.Sort(result);
                return result;
            }
        }

        /// <summary>
        /// The sum of the values that are not missing.
        /// </summary>
        public double total()
        {
            return TIME.Science.Statistics.DataStatistics.total(this);
        }

        public virtual void uniform(double value)
        {
            bool wasSilent = silence;
            silence = true;
            for (int i = 0, c = itemCount(); i < c; i++)
                this[i] = value;
            minCacheValid = false;
            maxCacheValid = false;
            silence = wasSilent;
            if (!wasSilent) notify();
        }

        /// <summary>
        /// The category of a value of classified data, or the value itself.
        /// </summary>
        public object cellObject(double value)
        {
            object o;
            if (classified && categories.TryGetValue(value, out o))
                return o;
            return value;
        }

        public void setCellObject(double value, object category)
        {
            categories[value] = category;
        }

        public object getObjectByIndex(int i)
        {
            return cellObject(this[i]);
        }

        /// <summary>
        /// Numbers are stored as they are; anything else is stored as the key of its category,
        /// adding a new category (numbered after the largest key) when it isn't there yet.
        /// </summary>
        public void setObjectByIndex(int i, object o)
        {
            if (o == null || o is DBNull)
            {
                this[i] = NullValue;
                return;
            }
            if (o is double || o is float || o is int || o is long || o is short || o is byte || o is decimal)
            {
                this[i] = Convert.ToDouble(o);
                return;
            }
            if (categories.ContainsValue(o))
            {
                this[i] = categories.GetKey(o);
                return;
            }
            double key = 0;
            foreach (double k in categories.Keys)
                if (k >= key) key = k + 1;
            categories.Add(key, o);
            this[i] = key;
        }

        /// <summary>
        /// True when the other data lies on a compatible geometry.
        /// </summary>
        public virtual bool comparable(Data other)
        {
            return other != null && geometry.IsCompatibleWith(other.geometry);
        }

        public virtual bool equalData(Data other)
        {
            if (other == null || !comparable(other) || other.itemCount() != itemCount())
                return false;
            for (int i = 0, c = itemCount(); i < c; i++)
                if (this[i] != other[i]) return false;
            return true;
        }

        public virtual void copyMetadata(Data target)
        {
            target.name = name;
            target.units = units == null ? null : units.clone();
            target.NullValue = NullValue;
            if (metadata != null)
                target.metadata = metadata.clone();
            foreach (KeyValuePair<double, object> kv in categories)
                target.categories[kv.Key] = kv.Value;
        }

        /// <summary>
        /// Copies the values, item by item, into target (which holds at least as many items).
        /// </summary>
        public void CopyTo(Data target)
        {
            for (int i = 0, c = itemCount(); i < c; i++)
                target[i] = this[i];
        }

        /// <summary>
        /// A new Data on the same geometry holding the same values and metadata.
        /// </summary>
        public virtual Data copy()
        {
            Data result = geometry.blankData();
            copyMetadata(result);
            for (int i = 0, c = itemCount(); i < c; i++)
                result[i] = this[i];
            return result;
        }

        public virtual void update(Subject s)
        {
            minCacheValid = false;
            maxCacheValid = false;
        }

        public override void notify()
        {
            minCacheValid = false;
            maxCacheValid = false;
            base.notify();
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(name) ? GetType().Name : name;
        }

        #region Itemwise operations

        private delegate double ItemOperation(double a, double b);

        /// <summary>
        /// Applies op item by item; where either side is missing the result is missing.
        /// </summary>
        private static Data itemwise(Data lhs, Data rhs, ItemOperation op)
        {
            if (!lhs.comparable(rhs))
                throw new ArgumentException("Data " + lhs + " and " + rhs + " are not comparable");
            Data result = lhs.geometry.blankData();
            result.NullValue = lhs.NullValue;
            for (int i = 0, c = lhs.itemCount(); i < c; i++)
            {
                double a = lhs[i], b = rhs[i];
                result[i] = (a == lhs.NullValue || b == rhs.NullValue) ? result.NullValue : op(a, b);
            }
            return result;
        }

        private static Data itemwise(Data lhs, double value, ItemOperation op)
        {
            Data result = lhs.geometry.blankData();
            result.NullValue = lhs.NullValue;
            for (int i = 0, c = lhs.itemCount(); i < c; i++)
            {
                double a = lhs[i];
                result[i] = a == lhs.NullValue ? result.NullValue : op(a, value);
            }
            return result;
        }

        private static double truth(bool b)
        {
            return b ? 1 : 0;
        }

        public static Data operator +(Data lhs, Data rhs)
        {
            return itemwise(lhs, rhs, delegate(double a, double b) { return a + b; });
        }

        public static Data operator -(Data lhs, Data rhs)
        {
            return itemwise(lhs, rhs, delegate(double a, double b) { return a - b; });
        }

        public static Data add(Data lhs, Data rhs)
        {
            return lhs + rhs;
        }

        public static Data subtract(Data lhs, Data rhs)
        {
            return lhs - rhs;
        }

        public static Data operator *(Data lhs, double factor)
        {
            return itemwise(lhs, factor, delegate(double a, double b) { return a * b; });
        }

        public static Data ItemwiseEquals(Data lhs, Data rhs)
        {
            return itemwise(lhs, rhs, delegate(double a, double b) { return truth(a == b); });
        }

        public static Data ItemwiseEquals(Data lhs, double value)
        {
            return itemwise(lhs, value, delegate(double a, double b) { return truth(a == b); });
        }

        public static Data ItemwiseNotEquals(Data lhs, Data rhs)
        {
            return itemwise(lhs, rhs, delegate(double a, double b) { return truth(a != b); });
        }

        public static Data ItemwiseNotEquals(Data lhs, double value)
        {
            return itemwise(lhs, value, delegate(double a, double b) { return truth(a != b); });
        }

        public static Data ItemwiseGreaterThan(Data lhs, Data rhs)
        {
            return itemwise(lhs, rhs, delegate(double a, double b) { return truth(a > b); });
        }

        public static Data ItemwiseGreaterThan(Data lhs, double value)
        {
            return itemwise(lhs, value, delegate(double a, double b) { return truth(a > b); });
        }

        public static Data ItemwiseGreaterThan(double value, Data rhs)
        {
            return ItemwiseLessThan(rhs, value);
        }

        public static Data ItemwiseLessThan(Data lhs, Data rhs)
        {
            return itemwise(lhs, rhs, delegate(double a, double b) { return truth(a < b); });
        }

        public static Data ItemwiseLessThan(Data lhs, double value)
        {
            return itemwise(lhs, value, delegate(double a, double b) { return truth(a < b); });
        }

        public static Data ItemwiseLessThan(double value, Data rhs)
        {
            return ItemwiseGreaterThan(rhs, value);
        }

        public static Data ItemwiseGreaterThanOrEqual(Data lhs, Data rhs)
        {
            return itemwise(lhs, rhs, delegate(double a, double b) { return truth(a >= b); });
        }

        public static Data ItemwiseGreaterThanOrEqual(Data lhs, double value)
        {
            return itemwise(lhs, value, delegate(double a, double b) { return truth(a >= b); });
        }

        public static Data ItemwiseGreaterThanOrEqual(double value, Data rhs)
        {
            return ItemwiseLessThanOrEqual(rhs, value);
        }

        public static Data ItemwiseLessThanOrEqual(Data lhs, Data rhs)
        {
            return itemwise(lhs, rhs, delegate(double a, double b) { return truth(a <= b); });
        }

        public static Data ItemwiseLessThanOrEqual(Data lhs, double value)
        {
            return itemwise(lhs, value, delegate(double a, double b) { return truth(a <= b); });
        }

        public static Data ItemwiseLessThanOrEqual(double value, Data rhs)
        {
            return ItemwiseGreaterThanOrEqual(rhs, value);
        }

        #endregion
    }
}
