/*
 * Ties a reflected member to a controlling value: useControllingValue writes controlling value ×
 * factor into the member. The item also carries a display name, taken by default from the member's
 * AkaAttribute. Equality and hashing follow only the underlying accessor, and renaming raises
 * ItemChanged.
 */
using System;
using System.Reflection;
using TIME.Core.Metadata;
using TIME.Tools.Collections;

namespace TIME.Tools.Prototyping
{
    public class TiedReflectedItem : IChangeNotifier
    {
        /// <summary>
        /// Display and property names, apparently for binding the name, factor and value columns.
        /// </summary>
        public const string FACTOR_PROPERTY_DISPLAY_NAME = "Factor";
        public const string FACTOR_PROPERTY_NAME = "factor";
        public const string NAME_PROPERTY_DISPLAY_NAME = "Name";
        public const string NAME_PROPERTY_NAME = "name";
        public const string VALUE_PROPERTY_DISPLAY_NAME = "Value";
        public const string VALUE_PROPERTY_NAME = "Value";
        private double _factor;
        private Reflection.ReflectedAccessor _key;
        private string _name;

        public TiedReflectedItem(Reflection.ReflectedAccessor key)
        {
            init(key);
        }

        public TiedReflectedItem(Reflection.ReflectedAccessor key, double factor) : this(key)
        {
            this.factor = factor;
        }

        public TiedReflectedItem(Reflection.ReflectedAccessor key, string name) : this(key)
        {
            this.name = name;
        }

        public TiedReflectedItem(Reflection.ReflectedAccessor key, string name, double factor) : this(key, name)
        {
            this.factor = factor;
        }

        public TiedReflectedItem(Reflection.AccessorMemberInfo key, object obj, string name, double factor)
        {
            // Builds an accessor binding the member to obj before the usual initialization.
            var key2 = (Reflection.ReflectedAccessor) Reflection.ReflectedItem.NewItem(key.member, obj);
            init(key2);
            this.factor = factor;
            this.name = name;
        }

        public TiedReflectedItem(Reflection.AccessorMemberInfo key, object obj, string name)
            : this(key, obj, name, 1)
        {
        }

        public string name
        {
            get { return _name; }
            set
            {
                _name = value;
                // Every name assignment notifies, including the one made during construction, but
                // no handler can be attached at that point.
                if (itemChanged != null)
                {
                    itemChanged(this);
                }
            }
        }

        public Reflection.ReflectedAccessor key
        {
            get { return _key; }
        }

        public double factor
        {
            get { return _factor; }
            set { _factor = value; }
        }

        public double Value
        {
            // Reads the member live rather than caching it, and requires the member to hold a
            // double.
            get { return (double) _key.itemValue; }
        }

        private void init()
        {
            _factor = 1d;
            _name = "";
        }

        private void init(Reflection.ReflectedAccessor key)
        {
            // Defaults are reset first so the factor is 1 unless a constructor overrides it
            // afterwards. The name then comes from the member's AkaAttribute.
            init();
            _key = key;
            name = AkaAttribute.FindAka(key.provider as MemberInfo);
        }

        public void useControllingValue(double controllingValue)
        {
            // For example, a controlling value of 2.5 with factor 0.4 writes 1.0.
            _key.itemValue = controllingValue*_factor;
        }

        public override bool Equals(object obj)
        {
            var ti = obj as TiedReflectedItem;
            if (ti == null)
            {
                return false;
            }
            // Two items tied to the same accessor are equal even when their names or factors
            // differ, so a hashed collection keeps only one of them.
            return _key.Equals(ti._key);
        }

        public override int GetHashCode()
        {
            return _key.GetHashCode();
        }

        #region Implementation of IChangeNotifier

        private event ItemChangedHandler itemChanged;

        public event ItemChangedHandler ItemChanged
        {
            // The explicit accessors combine handlers into the private delegate field, which the
            // name setter invokes.
            add { itemChanged = (ItemChangedHandler) Delegate.Combine(itemChanged, value); }
            remove { itemChanged = (ItemChangedHandler) Delegate.Remove(itemChanged, value); }
        }

        #endregion
    }
}
