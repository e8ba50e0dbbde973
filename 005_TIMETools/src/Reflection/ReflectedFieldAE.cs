using TIME.DataTypes;
using TIME.Core;
using System;
namespace TIME.Tools.Reflection
{
    /// <summary>
    /// ReflectedTarget
    /// </summary>
    /// <remarks>
    /// This class defines an access to a target object for a ReflectedField
    /// </remarks>
    /// 
    [Serializable]
    public abstract class ReflectedTarget
    {
        public int id { get; set; }
        public abstract object targetObject { get; set; }
        protected ReflectedTarget()
        {
        }
    }

    /// <summary>
    /// A <see cref="ReflectedTarget"/> that specifies the <see cref="targetObject"/> in the enclosed <see cref="ReflectedItem"/>
    /// </summary>
    [Serializable]
    public class ReflectedItemTarget : ReflectedTarget
    {

        public ReflectedItemTarget()
        {
        }
        public ReflectedItemTarget(ReflectedItem aReflectedItem)
        {
            _reflectedItem = aReflectedItem;
        }
        public ReflectedItem reflectedItem
        {
            get { return _reflectedItem; }
        }
        private ReflectedItem _reflectedItem;
        public override object targetObject
        {
            get
            {
                return _reflectedItem.itemValue;
            }
            set { }
        }
    }

    /// <summary>
    /// A <see cref="ReflectedTarget"/> that specifies an object in <see cref="targetObject"/> 
    /// to which the <see cref="ReflectedField"/> refers directly.
    /// </summary>
    [Serializable]
    public class ObjectTarget : ReflectedTarget
    {
        private object _targetObject;

        public ObjectTarget()
        {
        }
        public ObjectTarget(object targetObject)
        {
            _targetObject = targetObject;
        }

        public override object targetObject
        {
            get
            {
                return _targetObject;
            }
            set { _targetObject = value; }
        }
    }





}
