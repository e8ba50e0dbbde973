/*
 * Marks a class, property or field as an input under the category "Input". IsInput checks only
 * attributes declared on the provider itself, not inherited ones.
 */
using System;
using System.Reflection;

namespace TIME.Core.Metadata
{
  [Serializable, AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false), Summary("Property is a an input")]
  public class InputAttribute : PropertyCategoryAttribute
  {

    public InputAttribute()
      : base("Input")
    {
    }

    public static bool IsInput(ICustomAttributeProvider provider)
    {
        return provider.IsDefined(typeof(InputAttribute), false);
    }
  }
}
