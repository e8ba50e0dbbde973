/*
 * Exposes one element of an IList as a ReflectedItem. itemValue reads and writes the list given to
 * the constructor at the stored index, itemName is that index as text (for example "3"), and
 * attributes come from the underlying item's provider.
 */
using TIME.DataTypes;
using TIME.Core;
using System.Reflection;
using System;


namespace TIME.Tools.Reflection
{


    public class ReflectedCollectionEntry : ReflectedItem
    {
        protected int _itemIndex;
        protected ReflectedItem _underlyingItem;
        protected System.Type _itemType;
        public ReflectedCollectionEntry(ReflectedItem underlyingItem, System.Collections.IList list, int index, System.Type collectionType)
        {
            _underlyingItem = underlyingItem;
            _itemIndex = index;
            if (collectionType != null)
            {
                _itemType = collectionType;
            }
            else
            {
                // With no collectionType, the type is taken from the element present at
                // construction, read through underlyingItem.itemValue rather than list, and is not
                // refreshed if the slot later holds a different type.
                _itemType = ((System.Collections.IList)underlyingItem.itemValue)[index].GetType();
            }
            _collection = list;
        }
        private System.Collections.IList _collection;
        public override string itemName
        {
            get
            {
                return _itemIndex.ToString();
            }
        }
        public override System.Type itemType
        {
            get
            {
                return _itemType;
            }
        }
        public override object itemValue
        {
            get
            {
                return _collection[_itemIndex];
            }
            set
            {
                _collection[_itemIndex] = value;
            }
        }
        public override System.Reflection.ICustomAttributeProvider provider
        {
            get { return _underlyingItem.provider; }
        }
    }

}
