/*
 * Tracks several objects together with the double-typed, attributed members that can be tuned on
 * each. One ParameterCharacteristics per accessor enforces bounds, and every value or bound change
 * raises Modified. add must register an object before its accessors can be read or changed through
 * this set.
 */
using System;
using System.Collections;
using TIME.Tools.Reflection;

namespace TIME.Tools.Prototyping
{
    [Obsolete("No longer maintained")]
    public class ReflectedItemSet : IMultipleObjectsModifier
    {
        /// <summary>
        /// Maps each accessor to its ParameterCharacteristics; shared by every getter and setter.
        /// </summary>
        private Hashtable _idToParam;
        private ArrayList _objects;
        /// <summary>
        /// Maps each added object to the collection of its accessors, which Keys uses to list them
        /// sorted.
        /// </summary>
        private Hashtable _objToIDCollection;
        private ParameterBuilder _raBuilder;

        public ReflectedItemSet()
        {
            _objects = new ArrayList();
            _idToParam = new Hashtable();
            _objToIDCollection = new Hashtable();
            // Only double members are picked up, which matches the double cast in
            // ParameterCharacteristics.
            _raBuilder = new ParameterBuilder(new[] {typeof (double)});
        }

        public ICollection Keys
        {
            get
            {
                // Builds a new list on each call: objects in the order they were added, each
                // object's accessors in sorted order.
                var keys = new ArrayList();
                foreach (object obj in _objects)
                {
                    keys.AddRange(sortedKeys(obj));
                }
                return keys;
            }
        }

        public object[] objects
        {
            get { return (object[]) _objects.ToArray(typeof (object)); }
        }

        #region IMultipleObjectsModifier Members

        public event EventHandler Modified;

        public void setValue(ReflectedAccessor key, double value)
        {
            IItemCharacteristics pc = parameter(key);
            pc.Value = value;
            // The bounded value is written back through the key as well as inside the
            // characteristics. A key not registered through add yields a null lookup, so the call
            // throws NullReferenceException.
            key.itemValue = pc.Value;
            onModified();
        }

        public void setMin(ReflectedAccessor key, double value)
        {
            IItemCharacteristics pc = parameter(key);
            pc.Min = value;
            key.itemValue = pc.Value;
            onModified();
        }

        public void setMax(ReflectedAccessor key, double value)
        {
            IItemCharacteristics pc = parameter(key);
            pc.Max = value;
            key.itemValue = pc.Value;
            onModified();
        }

        public double getValue(ReflectedAccessor key)
        {
            return parameter(key).Value;
        }

        public double getMin(ReflectedAccessor key)
        {
            return parameter(key).Min;
        }

        public double getMax(ReflectedAccessor key)
        {
            return parameter(key).Max;
        }

        /// <summary>
        /// Returns the new object's index in the set, or -1 when obj is null or already present, in
        /// which case nothing is rebuilt.
        /// </summary>
        public int add(object obj)
        {
            if (obj == null)
            {
                return -1;
            }
            if (!_objects.Contains(obj))
            {
                ReflectedAccessor[] keys = _raBuilder.reflectedAccessors(obj);

                var rac = new ReflectedAccessorCollection(keys);
                _objToIDCollection[obj] = rac;
                foreach (ReflectedAccessor key in keys)
                {
                    _idToParam[key] = new ParameterCharacteristics(key);
                }
                return _objects.Add(obj);
            }
            return -1;
        }

        public bool contains(object obj)
        {
            return _objects.Contains(obj);
        }

        public bool containsKey(ReflectedAccessor key)
        {
            return _idToParam.ContainsKey(key);
        }

        #endregion

        private ReflectedAccessor[] sortedKeys(object obj)
        {
            var rac = (ReflectedAccessorCollection) _objToIDCollection[obj];
            return rac.getSorted();
        }

        private IItemCharacteristics parameter(ReflectedAccessor key)
        {
            // The Hashtable returns null for an unknown key.
            return (IItemCharacteristics) _idToParam[key];
        }

        private void onModified()
        {
            if (Modified != null)
            {
                Modified(this, EventArgs.Empty);
            }
        }
    }
}
