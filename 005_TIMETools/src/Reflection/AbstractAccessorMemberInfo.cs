/*
 * Abstract description of a member used by the reflection helpers: its declaring and reflected
 * types, member kind, name, and attribute queries, in a shape that mirrors
 * System.Reflection.MemberInfo.
 */
using System;

namespace TIME.Tools.Reflection
{
    public abstract class AbstractAccessorMemberInfo
    {
        public abstract Type DeclaringType { get; }
        public abstract Type ReflectedType { get; }
        public abstract System.Reflection.MemberTypes MemberType { get; }
        public abstract string Name { get; }
        public abstract object[] GetCustomAttributes(bool inherit);
        public abstract object[] GetCustomAttributes(Type attributeType, bool inherit);
        public abstract bool IsDefined(Type attributeType, bool inherit);
    }
}
