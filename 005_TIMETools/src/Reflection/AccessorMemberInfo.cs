/*
 * Wraps a field or property as a shared, comparable accessor object and reads or writes its value
 * on a given target. A locked static cache holds one wrapper per reflected member, so both lookups
 * by name and the filtered member listings give back the same instances. The listings keep only
 * public instance fields and properties that have a getter and a setter and no index parameters,
 * optionally restricted by exact value type or by an attribute. Values are read and written
 * through the plain FieldInfo and PropertyInfo calls.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace TIME.Tools.Reflection
{
    /// <summary>
    /// A field or property whose value can be read and written on any object of its declaring type.
    /// </summary>
    /// <remarks>
    /// Instances are shared: <see cref="instance(MemberInfo)"/> returns the same object for the same member.
    /// They sort by name, and are equal when they wrap the same member.
    /// </remarks>
    [Serializable]
    public class AccessorMemberInfo : AbstractAccessorMemberInfo, IComparable
    {
        /// <summary>
        /// Lookup by name also finds non-public instance members, which the listings in
        /// GetFieldsAndProperties never return.
        /// </summary>
        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>
        /// The cache is process-wide and has no removal, so a wrapper lives as long as the program
        /// once its member has been requested.
        /// </summary>
        private static readonly Dictionary<MemberInfo, AccessorMemberInfo> instances = new Dictionary<MemberInfo, AccessorMemberInfo>();

        private readonly MemberInfo _member;

        protected AccessorMemberInfo(MemberInfo member)
        {
            // Any other member kind is rejected here, so every later cast to FieldInfo or
            // PropertyInfo in this class holds for a constructed wrapper.
            if (!(member is FieldInfo || member is PropertyInfo))
                throw new ArgumentException("Only fields and properties are accessors: " + member, "member");
            _member = member;
        }

        public static AccessorMemberInfo instance(MemberInfo member)
        {
            // The lock covers both the lookup and the insert, so two threads asking for the same
            // member cannot create two wrappers.
            lock (instances)
            {
                AccessorMemberInfo result;
                if (!instances.TryGetValue(member, out result))
                {
                    result = new AccessorMemberInfo(member);
                    instances[member] = result;
                }
                return result;
            }
        }

        public static AccessorMemberInfo instance(Type type, string memberName)
        {
            return getMemberInfo(type, memberName);
        }

        /// <summary>
        /// Finds the field or property named memberName in type
        /// </summary>
        public static AccessorMemberInfo getMemberInfo(Type type, string memberName)
        {
            // A field wins over a property of the same name; the property is searched only when no
            // field is found.
            MemberInfo member = (MemberInfo) type.GetField(memberName, AnyInstance) ?? type.GetProperty(memberName, AnyInstance);
            if (member == null)
                throw new ArgumentException("No field or property " + memberName + " in type " + type.FullName, "memberName");
            return instance(member);
        }

        public MemberInfo member
        {
            get { return _member; }
        }

        public override Type DeclaringType
        {
            get { return _member.DeclaringType; }
        }

        public override Type ReflectedType
        {
            get { return _member.ReflectedType; }
        }

        public override MemberTypes MemberType
        {
            get { return _member.MemberType; }
        }

        public override string Name
        {
            get { return _member.Name; }
        }

        public override object[] GetCustomAttributes(bool inherit)
        {
            return _member.GetCustomAttributes(inherit);
        }

        public override object[] GetCustomAttributes(Type attributeType, bool inherit)
        {
            return _member.GetCustomAttributes(attributeType, inherit);
        }

        public override bool IsDefined(Type attributeType, bool inherit)
        {
            return _member.IsDefined(attributeType, inherit);
        }

        public object GetValue(object target)
        {
            return GetValue(target, _member);
        }

        public void SetValue(object target, object value)
        {
            SetValue(target, _member, value);
        }

        public static object GetValue(object target, MemberInfo member)
        {
            // Any member that is not a FieldInfo is treated as a property; the null index list
            // fits only non-indexed properties.
            if (member is FieldInfo)
                return ((FieldInfo) member).GetValue(target);
            return ((PropertyInfo) member).GetValue(target, null);
        }

        public static void SetValue(object target, MemberInfo member, object value)
        {
            if (member is FieldInfo)
                ((FieldInfo) member).SetValue(target, value);
            else
                ((PropertyInfo) member).SetValue(target, value, null);
        }

        /// <summary>
        /// Whether a value of the source member can be stored in this member
        /// </summary>
        public bool IsAssignableFrom(AccessorMemberInfo source)
        {
            // The check runs from source to this member: a member of type object accepts a double
            // source, but a double member does not accept an object source.
            return valueType(_member).IsAssignableFrom(valueType(source._member));
        }

        /// <summary>
        /// The public fields and read-write properties of type
        /// </summary>
        public static AccessorMemberInfo[] GetFieldsAndProperties(Type type)
        {
            return GetFieldsAndProperties(type, null, null);
        }

        /// <summary>
        /// The public fields and read-write properties of type marked with attributeType
        /// </summary>
        public static AccessorMemberInfo[] GetFieldsAndProperties(Type type, Type attributeType)
        {
            return GetFieldsAndProperties(type, null, attributeType);
        }

        /// <summary>
        /// The public fields and read-write properties of type holding values of valueType, marked with attributeType
        /// (null for any)
        /// </summary>
        public static AccessorMemberInfo[] GetFieldsAndProperties(Type type, Type valueType, Type attributeType)
        {
            List<AccessorMemberInfo> result = new List<AccessorMemberInfo>();
            // Only public instance members are scanned here, unlike the by-name lookup.
            foreach (MemberInfo m in type.GetMembers(BindingFlags.Instance | BindingFlags.Public))
            {
                PropertyInfo p = m as PropertyInfo;
                // Fields pass whatever their type; properties need both accessors and no index
                // parameters, and CanWrite is true even when the setter is private.
                if (!(m is FieldInfo) && (p == null || !p.CanRead || !p.CanWrite || p.GetIndexParameters().Length > 0))
                    continue;
                // The type must match exactly, so an int field is skipped when valueType is
                // object.
                if (valueType != null && valueType != AccessorMemberInfo.valueType(m))
                    continue;
                if (attributeType != null && !m.IsDefined(attributeType, true))
                    continue;
                result.Add(instance(m));
            }
            return result.ToArray();
        }

        /// <summary>
        /// The members of accessors holding double values
        /// </summary>
        public static AccessorMemberInfo[] onlyDoubles(AccessorMemberInfo[] accessors)
        {
            // Only members typed exactly double are kept; a nullable double does not match.
            return Array.FindAll(accessors, delegate(AccessorMemberInfo a) { return valueType(a._member) == typeof (double); });
        }

        private static Type valueType(MemberInfo m)
        {
            return m is FieldInfo ? ((FieldInfo) m).FieldType : ((PropertyInfo) m).PropertyType;
        }

        public int CompareTo(object obj)
        {
            AccessorMemberInfo other = (AccessorMemberInfo) obj;
            // Ordinal comparison puts "Max" before "min", because upper-case letters come first;
            // the declaring type's full name breaks ties between members that share a name.
            int result = string.CompareOrdinal(Name, other.Name);
            return result != 0 ? result : string.CompareOrdinal(DeclaringType.FullName, other.DeclaringType.FullName);
        }

        public override bool Equals(object obj)
        {
            AccessorMemberInfo other = obj as AccessorMemberInfo;
            // Wrappers of the same member compare equal; because instance() caches them, such
            // wrappers are normally the same object.
            return other != null && _member.Equals(other._member);
        }

        public override int GetHashCode()
        {
            return _member.GetHashCode();
        }
    }
}
