using System;
using System.Reflection;
using TIME.Core.Metadata;

namespace TIME.Tools.Reflection
{
    /// <summary>
    /// A single parameter on a method, in ObjectVisualization Application
    /// </summary>
    public class ReflectedParameter : ReflectedItem
    {
        protected object _value;
        protected System.Reflection.ParameterInfo _parameter;
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="pi">.NET ParameterInfo object describing argument</param>
        public ReflectedParameter(System.Reflection.ParameterInfo pi)
        {
            _parameter = pi;
            _value = defaultValue(this.itemType);
        }
        /// <summary>
        /// gets .NET paramater.  
        /// </summary>
        public System.Reflection.ParameterInfo parameter
        {
            get
            {
                return _parameter;
            }
        }
        /// <summary>
        /// current value as object.  
        /// </summary>
        public override object itemValue
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }
        /// <summary>
        /// gets  .Net Paramater Type object
        /// </summary>
        public override System.Reflection.ICustomAttributeProvider provider
        {
            get
            {
                return _parameter;
            }
        }
        /// <summary>
        /// Gets the type of the paramater
        /// </summary>
        public override System.Type itemType
        {
            get
            {
                return _parameter.ParameterType;
            }
        }
        /// <summary>
        /// gets paramter name
        /// </summary>
        public override string itemName
        {
            get { return _parameter.Name; }
        }
    }
}
