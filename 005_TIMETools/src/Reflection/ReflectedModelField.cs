using System;
using System.Reflection;
using TIME.Core;
using TIME.Core.Metadata;
using TIME.DataTypes;
using TIME.Tools.ModelExecution;
namespace TIME.Tools.Reflection
{
    /// <summary>
    /// The ReflectedField is a ReflectedItem whose itemValue associates itself to its underlying,
    /// reflected .Net <see cref="FieldInfo"/>
    /// </summary>
    /// <remarks>
    /// This class has a limited way of accessing fields (only those that are public, public get and set, etc).
    /// One can employ this class or <see cref="ReflectedField"/> as a basis to access fields that need more invasive 
    /// security clearance or differentiate how <see cref="ReflectedField"/> and ReflectedModelField are accessed (what data
    /// structures hold them and how they are used within the View). 
    /// </remarks>
    public class ReflectedModelField : ReflectedField, IReflectedModelValueMember, Observer
    {
        public ReflectedModelField(FieldInfo fi, IModelRunner mr)
            : base(fi, mr.Model)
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
                if(_model != null)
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
                        this.modelRunner.dataToUpdate[this.field] = ov;
                    }
                    else
                    {   //if the new value is null, stop trying to update it on change of Model
                        if (this.modelRunner.dataToUpdate.ContainsKey(this.field))
                        {
                            this.modelRunner.dataToUpdate.Remove(this.field);
                        }
                    }
                }
            }
        }
        public MemberInfo reflectedMember
        {
            get
            {
                return field;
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
