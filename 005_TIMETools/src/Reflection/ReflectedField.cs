using System;
using System.Reflection;
using TIME.Core;
using TIME.Core.Metadata;
using TIME.DataTypes;
namespace TIME.Tools.Reflection
{
    /// <summary>
    /// The ReflectedField is a ReflectedItem whose itemValue associates itself to its underlying,
    /// reflected .Net <see cref="FieldInfo"/>
    /// </summary>
    /// <remarks>
    /// This abstract class provides a mechanism for accessing non-public members via any IMemberKey. 
    /// If this is not desired, consider <see cref="ReflectedModelField"/>. Alternatively, please derive
    /// from ReflectedModelField appropriately.
    /// </remarks>
    [Serializable]
    public class ReflectedField : ReflectedAccessor 
    {

        private System.Reflection.FieldInfo _field;
        /// <summary>
        /// Constructs a ReflectedField
        /// </summary>
        protected ReflectedField() { }

		public ReflectedField(FieldInfo fi, object target) : base(fi, target)
        { initField(fi); init(target);
		}		
        public ReflectedField(string fieldName, object target) : base(null,target)
        {
            FieldInfo fi = target.GetType().GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            initField(fi);
            init(target);

        }
        public ReflectedField(System.Reflection.FieldInfo fi, ReflectedTarget reflectedTarget) : base(fi)
        {
            initField(fi);
            init(reflectedTarget);
        }


        /// <summary>
        /// Gets the <see cref="FieldInfo"/> of this <see cref="ReflectedField"/>
        /// </summary>
        public FieldInfo field
        {
            get
            {
                return _field;
            }
        }
        /// <summary>
        /// Gets and sets the itemValue of this field using the accessors on the underlying <see cref="FieldInfo"/> 
        /// </summary>
        public override object itemValue
        {
            get
            {
                try {
                if (FastGetIsActive)
                {
                    return FastGetter(TargetObject);
                }
                else
                {
                    return _field.GetValue(TargetObject);
                }
                }
                catch (Exception E)
                {
                    throw new Exception(E.GetType().Name + ": " + E.Message
                        + ", accessing " + this._field.ReflectedType + "." + this._field.Name
                        + " using a " + (TargetObject == null ? "null" : TargetObject.GetType().Name) + ": current object is a " + this.GetType().Name   , E);
                }
            }
            set
            {
                try
                {
                    if (FastSetIsActive)
                    {
                        FastSetter(TargetObject, value);
                    }
                    else
                    {
                        _field.SetValue(TargetObject, value);
                    }
                }
                catch (Exception E)
                {
                    throw new Exception(E.GetType().Name + ": " + E.Message, E);
                }
            }
        }
        /// <summary>
        /// Gets the ICustomAttributeProvider, the FieldInfo.
        /// </summary>
        public override System.Reflection.ICustomAttributeProvider provider
        {
            get { return _field; }
        }
        /// <summary>
        /// Gets the type of the underlying FieldInfo.
        /// </summary>
        public override System.Type itemType
        {
            get { return _field.FieldType; }
        }
        /// <summary>
        /// Gets teh item name of the underlying FieldInfo
        /// </summary>
        public override string itemName
        {
            get { return _field.Name; }
        }

        private void initField(FieldInfo fi)
        {
            _field = fi;
            if (GenerateDynamicMethodAccessors)
            {
                FastSetter = DynamicMethodCompiler.CreateSetHandler(fi.ReflectedType, fi);
                FastGetter = DynamicMethodCompiler.CreateGetHandler(fi.ReflectedType, fi);
                FastGetIsActive = true;
                FastSetIsActive = true;
            }
            this._member = fi;
            subjectType = _field.FieldType.IsSubclassOf(typeof(TIME.Core.Subject));
        }

    }
}
