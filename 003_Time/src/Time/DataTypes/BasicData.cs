using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TIME.Core;

namespace TIME.DataTypes
{
    /// <summary>
    /// Data holding one value per key of a <see cref="BasicGeometry"/>. Values stay with their key
    /// object when the geometry gains, loses or reorders keys; keys without a value read as NullValue.
    /// </summary>
    [Serializable]
    public abstract class BasicData : Data
    {
        private readonly BasicGeometry _geometry;
        private readonly Dictionary<object, double> values = new Dictionary<object, double>(new SameObject());

        protected BasicData(BasicGeometry geometry)
        {
            _geometry = geometry;
            geometry.subscribe(this);
        }

        public override IGeometry geometry
        {
            get { return _geometry; }
        }

        public override double this[int i]
        {
            get
            {
                double v;
                return values.TryGetValue(_geometry.key(i), out v) ? v : NullValue;
            }
            set
            {
                values[_geometry.key(i)] = value;
                minCacheValid = false;
                maxCacheValid = false;
            }
        }

        protected double itemForKey(object k)
        {
            return this[_geometry.keys.IndexOf(k)];
        }

        protected void setItemForKey(object k, double val)
        {
            this[_geometry.keys.IndexOf(k)] = val;
        }

        /// <summary>
        /// The first key (in geometry order) holding the given value; null when none does.
        /// </summary>
        protected object findKeyWithValue(double d)
        {
            for (int i = 0; i < _geometry.count(); i++)
                if (this[i] == d)
                    return _geometry.key(i);
            return null;
        }

        protected void copyPeripheralDataTo(BasicData other)
        {
            copyMetadata(other);
        }

        /// <summary>
        /// Copies the values item by item into other, whose geometry has the same items.
        /// </summary>
        protected void CopyTo(BasicData other)
        {
            for (int i = 0; i < itemCount(); i++)
                other[i] = this[i];
        }

        [Serializable]
        private class SameObject : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(object o)
            {
                return RuntimeHelpers.GetHashCode(o);
            }
        }
    }
}
