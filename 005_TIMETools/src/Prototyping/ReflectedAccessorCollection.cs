/*
 * A BindingList of reflected accessors that can be filled from an array and returned as a sorted
 * array.
 */
using System;
using System.Collections;
using TIME.Tools.Collections;
using TIME.Tools.Reflection;

namespace TIME.Tools.Prototyping
{
    [Obsolete("No longer maintained")]
    public class ReflectedAccessorCollection : BindingList
    {
        public ReflectedAccessorCollection()
        {
        }

        public ReflectedAccessorCollection(ReflectedAccessor[] keys)
        {
            AddRange(keys);
        }

        public int Add(ReflectedAccessor key)
        {
            return List.Add(key);
        }

        public void AddRange(ReflectedAccessor[] keys)
        {
            foreach (ReflectedAccessor item in keys)
            {
                Add(item);
            }
        }

        public ReflectedAccessor[] getSorted()
        {
            var clone = new ArrayList(List);
            // The sort runs on a copy, so the stored order stays as items were added.
            clone.Sort();
            return (ReflectedAccessor[]) clone.ToArray(typeof (ReflectedAccessor));
        }
    }
}
