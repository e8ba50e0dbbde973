using System;
using System.Reflection;
using TIME.Core;
using TIME.Tools.ModelExecution;
namespace TIME.Tools.Reflection
{
    /// <summary>
    /// The ReflectedAccessor is a ReflectedItem whose itemValue associates itself to its underlying,
    /// reflected .Net <see cref="MemberInfo"/>.
    /// </summary>
    /// <remarks>
    /// This abstract class provides a mechanism for accessing non-public members via any IMemberKey. 
    /// If this is not desired, please use <see cref="ReflectedItem"/>
    /// </remarks>
    [Serializable]
    public abstract class ReflectedAccessor : ReflectedItem, IMemberKey
    {
        public static bool GenerateDynamicMethodAccessors = ModelExecution.ModelExecutionConfiguration.UseDynamicMethodAccessors;
        protected ReflectedTarget _reflectedTarget;
        // 8/4/2011 Avoid stack overflows in update() => OnValueChanged() <=> update() loops.
		private bool _updating = false;

        //dynamic method accessor stuff
        protected GetHandler FastGetter;
        protected SetHandler FastSetter;
        protected bool FastGetIsActive = false;
        protected bool FastSetIsActive = false;
        //new stuff I made up to avoid registering IModels or other Subjects with Monitors
        protected bool subjectType;

        protected ReflectedAccessor(MemberInfo member, object permanentTarget)
            : base(member, permanentTarget)
        {
            ;
        }
        protected ReflectedAccessor(MemberInfo member)
            : base(member)
        {
            ;
        }
        protected ReflectedAccessor()
        {
            ;
        }
		
        /// <summary>
        /// Gets or sets the <see cref="ReflectedTarget"/>, the object target to which the reflected item refers.
        /// </summary>
        public ReflectedTarget reflectedTarget
        {
            get
            {
                return _reflectedTarget;
            }
            set
            {
                _reflectedTarget = value;
            }
        }
        /// <summary>
        /// Gets the type of the underlying <see cref="TargetObject"/>
        /// </summary>
        public virtual Type declaringType
        {
            get
            {
                return TargetObject.GetType();
            }
        }
        /// <summary>
        /// Gets or sets the targetObject, the object to which this <see cref="ReflectedField"/> refers.
        /// </summary>
        public virtual object TargetObject
        {
            get
            {
                return _reflectedTarget.targetObject;
            }
            set
            {
                _reflectedTarget.targetObject = value;
                OnValueChanged();
            }
        }
        /// <summary>
        /// Initializes this <see cref="ReflectedField"/> with a target object, and the <see cref="FieldInfo"/> of that object
        /// that this will reflect upon.
        /// </summary>
        /// <param name="target"></param>
        protected void init(object target)
        {
            _reflectedTarget = new ObjectTarget(target);
            OnValueChanged();
        }
        /// <summary>
        /// Initializes this <see cref="ReflectedField"/> with a <see cref="ReflectedTarget"/>, and the <see cref="FieldInfo"/> of that object
        /// that this will reflect upon.
        /// </summary>
        /// <param name="target"></param>
        protected void init(ReflectedTarget target)
        {
            _reflectedTarget = target;
            OnValueChanged();
        }
        /// <summary>
        /// Updates the this <see cref="ReflectedAccessor"/>, who notifies the View that the underlying data has changed.
        /// </summary>
          // 8/4/2011 Avoid stack overflows in update() => OnValueChanged() <=> update() loops.
        public void update()
        {
            if (_updating)
            {
                return;
            }
            _updating = true;
            OnValueChanged();
            _updating = false;
        }
        /// <summary>
        /// Updates in response to a backing model that has change.
        /// </summary>
        /// <param name="s"></param>
        public void update(Subject s)
        {
            // This can fire multiple times in rapid succession so check in to see if I am already updating.
            if (_updating)
            {
                return;
            }
            update();
        }
        /// <summary>
        /// This triggers the ReflectedAccessor to update on all its event rasing memmbers: value, type, name, provider changed
        /// </summary>
        /// <remarks> This can be used to fire updates on all members whenever the member changes on the underlying object.</remarks>
        public void fieldChanged()
        {
            OnNameChanged();
            OnTypeChanged();
            OnProviderChanged();
            OnValueChanged();
        }

        internal TimeSpan GetTemporalOffset()
        {
            // Retrieves the temporal offset metadata
            var t = TargetObject as ITemporalOffset;
            if (t == null)
            {
                return TimeSpan.Zero;
            }

            return t.GetTemporalOffset(_member);
        }

    }
}
