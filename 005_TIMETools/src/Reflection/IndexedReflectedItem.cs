using System;
using System.Reflection;
namespace TIME.Tools.Reflection
{
    /// <summary>
    /// The Index property edits from a <see cref="ReflectedItem"/> the item at some index inside the undelying one. 
    /// </summary>
    public class IndexedReflectedItem : ReflectedItem 
    {
        /// <summary>
        /// Construct an <see cref="IndexedReflectedItem"/> basing it on the a reflected items and index
        /// </summary>
        /// <param name="ri">The underlying ReflectedItem</param>
        /// <param name="index">The index in the underlying ReflectedItem that this IndexedReflectedItem affects</param>
        public IndexedReflectedItem(ReflectedItem ri, int index)
        {
            _underlyingItem = ri;
            if (reflectsMultiDimensionalArray(ri))
            {
                //multi-dimensional arrays will cause problems with the idea of benefiting of the DataGridViewCell.Index. 
                MemberInfo mi = provider as MemberInfo;
                throw new ArgumentException(
                    "IndexedReflectedItem cannot reflect on multi-dimensional array"+(mi!=null?": " + mi.ReflectedType.FullName + "." + mi.Name:""), "ri");
            }
            _index = index;
        }
        /// <summary>
        /// Gets the Name of the <see cref="ReflectedItem"/>
        /// </summary>
        public override string itemName
        {
            get
            {
                return _underlyingItem.itemName + "[" + _index + "]";
            }
        }
        /// <summary>
        /// Gets the Type of the <see cref="ReflectedItem"/>
        /// </summary>
        public override Type itemType
        {
            get
            {
                // the element type is the correct type of this indexed item, not the underlying item
                return _underlyingItem.itemType.GetElementType();
            }
        }
        /// <summary>
        /// Gets or sets the value of the <see cref="ReflectedItem"/>
        /// </summary>
        public override object itemValue
        {
            get
            {
                System.Collections.IList v = (System.Collections.IList)_underlyingItem.itemValue;
                return v[_index];
            }
            set
            {
                // Sets the value directly, without copying the array.
                System.Collections.IList v = (System.Collections.IList)_underlyingItem.itemValue;
                v[_index] = value;
            }
        }
        /// <summary>
        /// Gets the <see cref="ICustomAttributeProvider"/> of the underlying <see cref="ReflectedItem"/>
        /// </summary>
        public override ICustomAttributeProvider provider
        {
            get
            {
                return _underlyingItem.provider;
            }
        }
        /// <summary>
        /// Determines whether the specified ReflectedItem is a multidimensional array
        /// </summary>
        /// <param name="ri"></param>
        /// <returns></returns>
        public static bool reflectsMultiDimensionalArray(ReflectedItem ri)
        {
            Type type = ri.itemType;
            return (type.IsArray && type.GetArrayRank() > 1);
        }
        protected int _index;
        protected ReflectedItem _underlyingItem;
    }
}
