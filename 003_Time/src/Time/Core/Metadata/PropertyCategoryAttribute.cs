using System;
using System.Reflection;
using System.ComponentModel;

namespace TIME.Core.Metadata
{
  /// <summary>
  /// The category of a property. Derived attributes (Ignore, Input, Output, ...) supply their own category;
  /// a plain PropertyCategoryAttribute takes priority over them.
  /// </summary>
  [Serializable, AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
  public class PropertyCategoryAttribute : Attribute
  {
    private readonly string category;

    public PropertyCategoryAttribute(string category)
    {
      this.category = category;
    }

    public string Category
    {
      get
      {
        return category;
      }
    }

    public static string CategoryFor(ICustomAttributeProvider member)
    {
      PropertyCategoryAttribute[] attrValues = (PropertyCategoryAttribute[])member.GetCustomAttributes(typeof(PropertyCategoryAttribute), true);

      // Priority to a plain PropertyCategoryAttribute
      foreach (PropertyCategoryAttribute attrValue in attrValues)
      {
        if (attrValue.GetType() == typeof(PropertyCategoryAttribute))
        {
          return attrValue.category;
        }
      }
      // Otherwise the first derived attribute (Ignore, Input, ...)
      foreach (PropertyCategoryAttribute attrValue in attrValues)
      {
        return attrValue.category;
      }
      //Return a specific name for Ungrouped properties in case someone does a grouping - rather than null return this.
      return "Ungrouped";
    }
  }
}
