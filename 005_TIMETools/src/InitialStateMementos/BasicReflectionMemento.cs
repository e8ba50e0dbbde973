using System;

using TIME.Tools.Reflection;
using TIME.Core.Metadata;

namespace TIME.Tools.InitialStateMementos
{
    public class BasicReflectionMemento : NamedObject, ITypedMemento
	{
		#region Contructors

		/// <summary>
		/// Initialises an empty container for objects
		/// </summary>
		public BasicReflectionMemento()
		{
			_dictionary = new AccessorToValue();
		}

		public BasicReflectionMemento (Object anyObject) : this()
			{
			StoreObjectStateInThisMemento (anyObject);
			}

		#endregion

		#region Core Functionality

		/// <summary>
		/// Identification
		/// </summary>
		public int id {get; set;}

		/// <summary>
		/// returns the reflected accessor to value dictionary
		/// </summary>
		protected internal AccessorToValue dictionary
			{
			get {return _dictionary;}
			}
		
		/// <summary>
		/// Return the type of object that this memento refers to
		/// </summary>
		public Type reflectedType
			{
			get {return _reflectedType;}
			}

		/// <summary>
		/// Sets the type of the object that is reflected upon - this needs to be done
		/// manually when the memento is recreated from its serialised form
		/// </summary>
		protected internal void setReflectedType (Type t)
			{
			_reflectedType = t;
			}

		/// <summary>
		/// Clone the current state of the mechine
		/// </summary>
		/// <returns>a copy of this memento</returns>
		public IMemento clone()
			{
			BasicReflectionMemento newMemento = (BasicReflectionMemento)MemberwiseClone();
			newMemento._dictionary = _dictionary.clone();
			newMemento._reflectedType = _reflectedType;
			return newMemento;
			}

        /// <summary>
        /// extract the state from the given object
        /// </summary>
        /// <param name="sourceObject">the object from which the state is taken</param>
        public virtual void StoreObjectStateInThisMemento(object sourceObject)
        {
            reset();
            if (sourceObject == null)
            {
                return;
            }
            Type sourceObjectType = sourceObject.GetType();
            _reflectedType = sourceObjectType;
            AccessorMemberInfo[] accessors = getAccessors(sourceObjectType);
            accessors = AccessorMemberInfo.onlyDoubles(accessors);
            foreach (AccessorMemberInfo info in accessors)
            {
                // Store the source object's value in this accessor in the dictionary
                _dictionary[info] = (double)info.GetValue(sourceObject);
            }
        }

        protected virtual AccessorMemberInfo[] getAccessors(Type type)
		{
			return AccessorMemberInfo.GetFieldsAndProperties(type);
		}

        /// <summary>
        /// apply the state held by this memento to the given object
        /// </summary>
        /// <param name="targetObject">the object state to which the memento is applied</param>
        public virtual void ApplyMementoStateToObject(object targetObject)
        {
            foreach (AccessorMemberInfo info in _dictionary.Keys)
                info.SetValue(targetObject, _dictionary[info]);
        }

        public virtual void reset()
            {
            _dictionary.Clear();
            _reflectedType = null;
            }

        #endregion

        #region Protected Fields

        protected AccessorToValue _dictionary;
        protected Type _reflectedType;

        #endregion
    }
    
    /// <summary>
	/// This memento looks only at fields and properties marked with the MemoryState attribute
	/// </summary>
	public class BasicMemoryStateMemento : BasicReflectionMemento
		{
		public BasicMemoryStateMemento() : base()
			{}
			

		public BasicMemoryStateMemento (Object anyObject) : base (anyObject)
			{}

        protected override AccessorMemberInfo[] getAccessors(Type type)
			{
			return AccessorMemberInfo.GetFieldsAndProperties (type, typeof (MemoryStateAttribute));
			}
		}
}
