/*
 * Marks a class, property or field as an output in the category "Output". IsOutput checks only
 * attributes declared on the provider itself, not inherited ones.
 */
using System;
using System.Reflection;
namespace TIME.Core.Metadata
{
  [Serializable, AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false), Summary("Property is an output")]
  public class OutputAttribute : PropertyCategoryAttribute
  {
    public OutputAttribute()
      : base("Output")
    {
    }

    public static bool IsOutput(ICustomAttributeProvider provider)
    {
        return provider.IsDefined(typeof(OutputAttribute), false);
    }
  }
}
