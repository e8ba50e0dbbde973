using System;
using System.Collections;
using System.Reflection;

namespace TIME.Tools.Reflection
{
    /// <summary>
    /// Edits from a <see cref="ReflectedItem"/> holding an <see cref="IDictionary"/> the entry under some key.
    /// </summary>
    public class IDictionaryReflectedItem : ReflectedItem
    {
        protected ReflectedItem _underlyingItem;
        protected object _key;

        /// <param name="ri">The underlying ReflectedItem, whose value is an IDictionary</param>
        /// <param name="key">The key of the entry this item affects</param>
        public IDictionaryReflectedItem(ReflectedItem ri, object key)
        {
            _underlyingItem = ri;
            _key = key;
        }

        public override string itemName
        {
            get { return _underlyingItem.itemName + "[" + _key + "]"; }
        }

        /// <summary>
        /// The value type of a generic dictionary, object otherwise
        /// </summary>
        public override Type itemType
        {
            get
            {
                Type t = _underlyingItem.itemType;
                return t.IsGenericType && t.GetGenericArguments().Length == 2 ? t.GetGenericArguments()[1] : typeof (object);
            }
        }

        public override object itemValue
        {
            get { return ((IDictionary) _underlyingItem.itemValue)[_key]; }
            set { ((IDictionary) _underlyingItem.itemValue)[_key] = value; }
        }

        public override ICustomAttributeProvider provider
        {
            get { return _underlyingItem.provider; }
        }
    }
}
