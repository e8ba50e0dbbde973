using System;
using System.Linq;
using System.Reflection;
namespace TIME.Core.Metadata
{
    /// <summary>
    /// Represents a method or property which transforms the input value seen by the model
    /// when a record, play, or playunits call is made on a property or method.
    /// </summary>
    [Summary("A property whose value is a transformation of played value.")]
    [Serializable, AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class PlayedValueRedirectAttribute: Attribute
    {
        /// <summary>
        /// The property which calculates the played value from
        /// the input value.
        /// </summary>
        public MemberInfo MethodInfo { get; private set; }

        /// <summary>
        /// When a method or property has this attribute play, getplayed, playunits and recordedvalue calls 
        /// pass the input value to the
        /// property identified in the PlayedValueRedirect call.
        /// </summary>
        /// <param name="type">Type declaring the property to redirect to</param>
        /// <param name="methodName">Name of the property to redirect to</param>
        public PlayedValueRedirectAttribute(Type type, string methodName)
        {
            MethodInfo = type.GetProperty(methodName);
        }

        /// <summary>
        /// Find a played units redirect attribute on the input member info or return the member info if it does not exist.
        /// </summary>
        /// <param name="provider"></param>
        /// <returns></returns>
        public static MemberInfo FindPlayedValueRedirect (MemberInfo provider)
        {
		
		if (provider == null)
			{
				return null;
			}
			object[] attrArray = provider.GetCustomAttributes(typeof(PlayedValueRedirectAttribute), true);
			if (attrArray.Length == 0)
			{
				return provider;
			}
			return ((PlayedValueRedirectAttribute)attrArray[0]).MethodInfo;
		}
    }
}
