using System;
using System.Reflection;
namespace TIME.Tools.Reflection
{
    /// <summary>
    /// The ReflectedProperty is a ReflectedItem whose itemValue associates itself to its underlying,
    /// reflected .Net <see cref="PropertyInfo"/>
    /// </summary>
    [Serializable]
    public class ReflectedProperty : ReflectedAccessor 
    {

        private PropertyInfo _property;
        /// <summary>
        /// Constructs a ReflectedProperty
        /// </summary>
        protected ReflectedProperty() { }

		public ReflectedProperty(PropertyInfo pi, object target) : base(pi, target)
        { initProperty(pi); init(target);

		}		
        public ReflectedProperty(string propertyName, object target) : base(null,target)
        {
            PropertyInfo pi = target.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            initProperty(pi);
            init(target);
        }
        public ReflectedProperty(PropertyInfo pi, ReflectedTarget reflectedTarget) : base(pi, null)
        {
			initProperty(pi);
            init(reflectedTarget);
		}
        /// <summary>
        /// Gets the <see cref="PropertyInfo"/> of this <see cref="ReflectedProperty"/>
        /// </summary>
        public PropertyInfo property
        {
            get
            {
                return _property;
            }
        }
        public bool CanRead
        {
            get { return _property.CanRead; }
        }
        public bool CanWrite
        {
            get { return _property.CanWrite; }
        }
        /// <summary>
        /// Gets and sets the itemValue of this field using the accessors on the underlying <see cref="PropertyInfo"/> 
        /// </summary>
        public override object itemValue
        {
            get
            {
                return getValue();
            }
            set
            {
                setValue(value);
            }
        }
        /// <summary>
        /// Gets the ICustomAttributeProvider, the PropertyInfo.
        /// </summary>
        public override System.Reflection.ICustomAttributeProvider provider
        {
            get { return _property; }
        }
        /// <summary>
        /// Gets the type of the underlying PropertyInfo.
        /// </summary>
        public override System.Type itemType
        {
            get { return _property.PropertyType; }
        }
        /// <summary>
        /// Gets the item name of the underlying PropertyInfo
        /// </summary>
        public override string itemName
        {
            get { return _property.Name; }
        }

        private void initProperty(PropertyInfo pi)
		{    this._property = pi;
			if (GenerateDynamicMethodAccessors)
			{
                if (this.CanWrite)
                {
				    FastSetter = DynamicMethodCompiler.CreateSetHandler(pi.ReflectedType, pi);
                    FastSetIsActive = true;
                }
                if (this.CanRead)
                {
                    FastGetter = DynamicMethodCompiler.CreateGetHandler(pi.ReflectedType, pi);
					FastGetIsActive = true;
                }
			}
			this._member = pi;
			subjectType = _property.PropertyType.IsSubclassOf( typeof(TIME.Core.Subject));
        }
        private void setValue(Object val)
		{
			if ( FastSetIsActive)
			{	FastSetter( this.TargetObject, val);
			}
			else
			{	
			// Make sure the property can be written. An exception is otherwise thrown.
                if (this._property.CanWrite)
                {
				  this._property.SetValue(this.TargetObject, val, null);
                }
			}
		}
        private object getValue()
		{
			if ( FastGetIsActive)
				return FastGetter( this.TargetObject );
			else
                if (this._property.CanRead)
			       return this._property.GetValue(this.TargetObject, null);
                else
                return null;
		}




    }
}
