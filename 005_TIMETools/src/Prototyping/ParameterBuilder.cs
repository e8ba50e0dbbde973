/*
 * Collects reflected accessors for an object's fields and properties that carry
 * ParameterAttribute, limited to a chosen set of value types.
 */
using System;
using System.Collections.Generic;
using TIME.Core.Metadata;
using TIME.Tools.Reflection;

namespace TIME.Tools.Prototyping
{
    public class ParameterBuilder
    {
        private Type[] _allowedReflectedTypes;

        protected ParameterBuilder()
        {
            // The protected default allows only double and int members.
            _allowedReflectedTypes = new[] {typeof (double), typeof (int)};
        }

        public ParameterBuilder(Type[] allowedReflectedTypes)
        {
            // The array is cloned, so later changes to the caller's array do not alter which types
            // are scanned.
            _allowedReflectedTypes = (Type[]) allowedReflectedTypes.Clone();
        }

        public virtual ReflectedAccessor[] reflectedAccessors(object obj)
        {
            var free = new List<ReflectedAccessor>();
            var aminfos = new List<AccessorMemberInfo>();
            foreach (Type type in _allowedReflectedTypes)
            {
                aminfos.AddRange(AccessorMemberInfo.GetFieldsAndProperties(obj.GetType(), type,
                                                                           typeof (ParameterAttribute)));
            }
            // Sorting merges the matches from every allowed type into one order, instead of
            // grouping them by type. Each accessor is then bound to obj.
            aminfos.Sort();
            foreach (AccessorMemberInfo aminfo in aminfos)
            {
                free.Add((ReflectedAccessor) ReflectedItem.NewItem(aminfo.member, obj));
            }
            return free.ToArray();
        }
    }
}
