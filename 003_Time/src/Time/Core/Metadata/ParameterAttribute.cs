/*
 * Marks a property or field as a parameter in the "Parameter" category. Its Fixed flag tells
 * whether the parameter is usually set by hand rather than calibrated.
 */
using System;
using System.Reflection;

namespace TIME.Core.Metadata
{
  /// <summary>
  /// 参数，模型中可以选择或优化的参数
  /// </summary>
  [Serializable, AttributeUsage(AttributeTargets.Property | AttributeTargets.Field,
     AllowMultiple = false),
  Summary("Property is a parameter that can be chosen or optimised")]
  public class ParameterAttribute : PropertyCategoryAttribute
  {
    protected bool _fixed;
    public ParameterAttribute() : base("Parameter")
    {
      _fixed = false;
    }
    public ParameterAttribute(bool isFixed)
      : base("Parameter")
    {
      _fixed = isFixed;
    }
    [Summary("True if the parameter is usually fixed manually and not calibrated")]
    public bool Fixed
    {
      get
      {
        return _fixed;
      }
      set
      {
        _fixed = value;
      }
    }

    /// <summary>
    /// Attribute.IsDefined also searches inherited attributes, so an overriding member whose base
    /// member is tagged counts as a parameter.
    /// </summary>
    public static bool IsParameter(MemberInfo mi)
    {
      return Attribute.IsDefined(mi, typeof(ParameterAttribute));
    }

    /// <summary>
    /// A null provider or an untagged member counts as not fixed, so Isfixed is true only when a
    /// found attribute has Fixed set.
    /// </summary>
    public static bool Isfixed(ICustomAttributeProvider provider)
    {
      if (provider == null)
      {
        return false;
      }
      object[] attrArray = provider.GetCustomAttributes(typeof(ParameterAttribute), true);
      if (attrArray.Length == 0)
      {
        return false;
      }
      return ((ParameterAttribute)attrArray[0]).Fixed;
    }
  }
}
