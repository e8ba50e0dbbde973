using System;
using System.Reflection;
namespace TIME.Core.Metadata
{
	/// <summary>
	/// An attribute which identifies a property or subcomponent (argument for a constructor) which should not automatically be recorded by a recording tool.
	/// Allowed on Generator.ManagedModel subclasses and their properties.
	/// </summary>
	[Serializable, Summary("A property or component that should not be recorded by default")]
	[AttributeUsage(AttributeTargets.All,AllowMultiple=false )]
	public class RecordNoneAttribute : PropertyCategoryAttribute
	{
        /// <summary>
        /// Sets the category to "RecordNoneAttribute".
        /// </summary>
        public RecordNoneAttribute() :base("RecordNoneAttribute")
        {
        }

        public static bool HasRecordNoneAttribute(ICustomAttributeProvider provider)
        {
            return provider.IsDefined(typeof(RecordNoneAttribute),false);

        }
	}
}
