/*
 * Static reflection helpers that select fields, properties or members of a type by custom
 * attributes, and look up members by name. The attribute filters call IsDefined with inherit set
 * to false, so only attributes declared directly on a member count. The sorted variants order
 * results by name with string.CompareTo, which gives callers a repeatable order. They also return
 * an empty array on null input, whereas fieldsWithAttributes and membersWithAllAttributes return
 * null for a null type. uniqueMember builds on findMembers, which throws when no member matches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using TIME.Core;
using TIME.DataTypes;
namespace TIME.Tools
{
    /// <summary>
    /// Static methods that are helpful when examining types that inherit from <see cref="TIME.Core.Model"/>
    /// </summary>
    public class ModelTools
    {
        /// <summary>
        /// Private so the class cannot be instantiated; every member is static.
        /// </summary>
        private ModelTools()
        {//should only use static methods
        }
        //Test to see where fields are defined for model attributes
        public static FieldInfo[] sortedFields(Type type, Type attributeType)
        {
            if (type == null || attributeType == null)
            {
                return new FieldInfo[0];
            }
            List<FieldInfo> results = new List<FieldInfo>();
            // GetFields with no binding flags yields public instance and static fields, so static
            // fields carrying the attribute are included here.
            foreach (FieldInfo field in type.GetFields())
            {
                if (field.IsDefined(attributeType, false))
                {
                    results.Add(field);
                }
            }
            // Name order makes the result independent of the order in which reflection returns
            // fields.
            results.Sort(delegate(FieldInfo a, FieldInfo b) { return a.Name.CompareTo(b.Name); });
            return results.ToArray();
        }
        // static property info compare that allows us to sort the parameters by name.
        static Comparison<PropertyInfo> pci = delegate(PropertyInfo a, PropertyInfo b) { return a.Name.CompareTo(b.Name); };
        /// <summary>
        /// Get an array of all properties defined for a specific type that are decorated with a specified attribute
        /// </summary>
        /// <param name="type"></param>
        /// <param name="attributeType"></param>
        /// <returns></returns>
        public static PropertyInfo[] sortedProperties(Type type, Type attributeType)
        {
            if (type == null || attributeType == null)
            {
                return new PropertyInfo[0];
            }
            List<PropertyInfo> results = new List<PropertyInfo>();
            foreach (PropertyInfo prop in type.GetProperties())
            {
                if (prop.IsDefined(attributeType, false))
                {
                    results.Add(prop);
                }
            }
            results.Sort(pci);
            return results.ToArray();
        }
        /// <summary>
        /// Returns public instance fields that carry at least one of the listed attributes, in
        /// reflection order and unsorted. The break adds a field only once even if it has several
        /// of them: a field marked with both A and B, given {A, B}, appears a single time.
        /// </summary>
        public static FieldInfo[] fieldsWithAttributes(Type type, Type[] attributeTypes)
        {
            if (type == null)
                return null;
            List<FieldInfo> results = new List<FieldInfo>();
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                for (int i = 0; i < attributeTypes.Length; i++)
                {
                    if (f.IsDefined(attributeTypes[i], false))
                    {
                        results.Add(f);
                        break;
                    }
                }
            }
            return results.ToArray();
        }
        /// <summary>
        /// A member is kept only if it carries every listed attribute; with an empty attributeTypes
        /// array the inner loop never runs, so all public instance members are returned.
        /// </summary>
        public static MemberInfo[] membersWithAllAttributes(Type type, Type[] attributeTypes)
        {
            if (type == null)
                return null;

            List<MemberInfo> results = new List<MemberInfo>();
            bool possible;
            foreach (MemberInfo m in type.GetMembers(BindingFlags.Instance | BindingFlags.Public))
            {
                possible = true;
                for (int i = 0; i < attributeTypes.Length; i++)
                {
                    if (!m.IsDefined(attributeTypes[i], false))
                    {
                        possible = false;
                        break;
                    }
                }
                if (possible)
                {
                    results.Add(m);
                }
            }
            return results.ToArray();
        }
        static Comparison<FieldInfo> fi = delegate(FieldInfo a, FieldInfo b) { return a.Name.CompareTo(b.Name); };
        /// <summary>
        /// Collects the table keys that are FieldInfo objects, ignoring keys of other types and all
        /// values, and sorts them by name.
        /// </summary>
        public static FieldInfo[] sortedFields(Hashtable h)
        {
            if (h == null) return new FieldInfo[0];
            List<FieldInfo> results = new List<FieldInfo>();
            foreach (object k in h.Keys)
            {
                if (k is FieldInfo)
                    results.Add((FieldInfo)k);
            }
            results.Sort(fi);
            return results.ToArray();
        }
        /// <summary>
        /// Counts public instance fields only, so it can be smaller than the length from
        /// sortedFields(Type, Type), which also takes public static fields.
        /// </summary>
        public static int numFields(Type modelType, Type attribTypes)
        {

            FieldInfo[] data = fieldsWithAttributes(modelType, new Type[] { attribTypes });
            return data.Length;
        }
        public static MemberInfo[] findMembers(string nameFieldPropertyOrMethod, object obj)
        {
            return findMembers(nameFieldPropertyOrMethod, obj.GetType());
        }
        public static MemberInfo[] findMembers(string nameFieldPropertyOrMethod, Type objectType)
        {
            // GetMember with default binding matches public members by exact name and can return
            // several entries, for example one per overload of a method.
            MemberInfo[] m = objectType.GetMember(nameFieldPropertyOrMethod);
            if (m.Length == 0)
                throw new Exception("Specified member " + nameFieldPropertyOrMethod + " not found in object of type " + objectType.Name);
            return m;
        }
        public static MemberInfo uniqueMember(string memberName, object obj)
        {
            return uniqueMember(memberName, obj.GetType());
        }
        /// <summary>
        /// Returns the single member with this name; overloaded methods make it throw.
        /// </summary>
        public static MemberInfo uniqueMember(string memberName, Type type)
        {
            MemberInfo[] m = findMembers(memberName, type);
            if (m.Length == 1)
                return m[0];
            else if (m.Length > 1)
                throw new Exception("Multiple members matched name");
            else
                return null;
        }
    }
}
