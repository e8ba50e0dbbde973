using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace TIME.Tools.Reflection
{
    /// <summary>
    /// An item whose value can be read and written through reflection: a member of an object,
    /// an element of a collection, a method parameter...
    /// </summary>
    /// <remarks>
    /// Two items are equal when they reflect on the same member of the same (permanent) target object.
    /// Items built without a permanent target object are only equal to themselves.
    /// Items sort by name.
    /// </remarks>
    [Serializable]
    public abstract class ReflectedItem : IComparable
    {
        protected MemberInfo _member;
        private object _target;

        protected ReflectedItem()
        {
        }

        protected ReflectedItem(MemberInfo member)
        {
            _member = member;
        }

        protected ReflectedItem(MemberInfo member, object target)
        {
            _member = member;
            _target = target;
        }

        /// <summary>
        /// Creates the <see cref="ReflectedField"/> or <see cref="ReflectedProperty"/> reflecting on member of target
        /// </summary>
        public static ReflectedItem NewItem(MemberInfo member, object target)
        {
            if (member is FieldInfo)
                return new ReflectedField((FieldInfo) member, target);
            if (member is PropertyInfo)
                return new ReflectedProperty((PropertyInfo) member, target);
            throw new ArgumentException("Only fields and properties can be reflected on: " + member, "member");
        }

        /// <summary>
        /// Creates the item reflecting on the field or property named memberName of target
        /// </summary>
        public static ReflectedItem NewItem(string memberName, object target)
        {
            return NewItem(AccessorMemberInfo.instance(target.GetType(), memberName).member, target);
        }

        public abstract object itemValue { get; set; }
        public abstract Type itemType { get; }
        public abstract string itemName { get; }
        public abstract ICustomAttributeProvider provider { get; }

        /// <summary>
        /// Gets the type of the object this item reflects on
        /// </summary>
        public Type targetType()
        {
            ReflectedAccessor accessor = this as ReflectedAccessor;
            object target = (accessor != null && accessor.reflectedTarget != null) ? accessor.TargetObject : _target;
            if (target != null)
                return target.GetType();
            return _member != null ? _member.ReflectedType : typeof (object);
        }

        [field: NonSerialized]
        public event EventHandler ValueChanged;
        [field: NonSerialized]
        public event EventHandler NameChanged;
        [field: NonSerialized]
        public event EventHandler TypeChanged;
        [field: NonSerialized]
        public event EventHandler ProviderChanged;

        protected virtual void OnValueChanged()
        {
            if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
        }

        protected virtual void OnNameChanged()
        {
            if (NameChanged != null) NameChanged(this, EventArgs.Empty);
        }

        protected virtual void OnTypeChanged()
        {
            if (TypeChanged != null) TypeChanged(this, EventArgs.Empty);
        }

        protected virtual void OnProviderChanged()
        {
            if (ProviderChanged != null) ProviderChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The value a variable of type t has before it is assigned: zero for value types, null otherwise
        /// </summary>
        protected static object defaultValue(Type t)
        {
            return t.IsValueType ? Activator.CreateInstance(t) : null;
        }

        public override bool Equals(object obj)
        {
            ReflectedItem other = obj as ReflectedItem;
            if (other == null || _target == null || other._target == null)
                return ReferenceEquals(this, obj);
            return Equals(_member, other._member) && ReferenceEquals(_target, other._target);
        }

        public int CompareTo(object obj)
        {
            return string.CompareOrdinal(itemName, ((ReflectedItem) obj).itemName);
        }

        public override int GetHashCode()
        {
            if (_target == null)
                return RuntimeHelpers.GetHashCode(this);
            return (_member == null ? 0 : _member.GetHashCode()) ^ RuntimeHelpers.GetHashCode(_target);
        }
    }
}
