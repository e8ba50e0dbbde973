using System;
using System.Reflection;
using TIME.Core;
using TIME.Core.Metadata;
using TIME.DataTypes;
using TIME.Tools.ModelExecution;
namespace TIME.Tools.Reflection
{
    /// <summary>
    /// The ReflectedModelProperty is a ReflectedProperty whose item value and model are synchronous
    /// </summary>
    /// <remarks>
    /// This class has a limited way of accessing fields (only those that are public, public get and set, etc).
    /// One can employ this class or <see cref="ReflectedProperty"/> as a basis for a more directed ModelProperty
    /// that may have separate accessor and mutator rights (different or separate lists for getting versus setting). 
    /// </remarks>
    public class ReflectedModelProperty : ReflectedProperty, IReflectedModelValueMember, Observer
    {
        public ReflectedModelProperty(PropertyInfo pi, IModelRunner mr)
            : base(pi, mr.Model)
        {
            modelRunner = mr;
        }

        public IModelRunner modelRunner
        {
            get { return _modelRunner; }
            set
            {
                if (_modelRunner != value)
                {
                    _modelRunner = value;
                    model = _modelRunner.Model;
                }
            }
        }
        protected IModel model
        {
            get { return _model; }
            set
            {
                if (_model != null)
                {
                    _model.unsubscribe(this);
                }
                if (_model != value)
                {
                    _model = value;
                    modelChanged();
                }
                if (_model != null)
                    _model.subscribe(this);
                TargetObject = _model;
                update();
            }
        }
        public virtual System.DateTime now
        {
            get { return _now; }
            set
            {
                _now = value;
                nowChanged();
            }
        }

        public override object itemValue
        {
            get
            {
                return base.itemValue;
            }
            set
            {
                base.itemValue = value;
                if (subjectType)
                {
                    object ov = itemValue;
                    if (ov != null)
                    {
                        this.modelRunner.dataToUpdate[this.property] = ov;
                    }
                    else
                    {   //if the new value is null, stop trying to update it on change of Model
                        if (this.modelRunner.dataToUpdate.ContainsKey(this.property))
                        {
                            this.modelRunner.dataToUpdate.Remove(this.property);
                        }
                    }
                }
            }
        }
        public MemberInfo reflectedMember
        {
            get
            {
                return property;
            }
        }
        public void nowChanged()
        {
            OnValueChanged();
        }
        public void modelChanged()
        {
            OnValueChanged();
        }
        protected IModelRunner _modelRunner;
        private IModel _model;
        protected System.DateTime _now;
    }
}
