/*
 * Stores an upper limit for a property, field or parameter as two numbers. The hard maximum is the
 * one Satisfied and the lookups use, and the nominal maximum marks the usual range. The
 * one-argument constructor sets both to the same value. When there is no attribute, MaximumFor and
 * MaximumForInt return the type's largest value, so an unset limit rejects nothing.
 */
using System;
using System.Reflection;
using TIME;
using TIME.Core;
using TIME.Core.Units;

namespace TIME.Core.Metadata
{
  /// <summary>
  /// An attribute which identifies the maximum value for that property.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false), Summary("Specify the maximum value for a parameter"), Serializable]
  public class MaximumAttribute : Attribute
  {
    /// <summary>
    /// Extreme boundary of the value.
    /// </summary>
    private readonly double maximum;
    /// <summary>
    /// Usual upper boundary of the value.
    /// </summary>
    private readonly double nominalMaximum;

    public MaximumAttribute(double max)
    {
      maximum = max;
      nominalMaximum = max;
    }

    public MaximumAttribute(double mathMax, double usualMax)
    {
      maximum = mathMax;
      nominalMaximum = usualMax;
    }

    public double NominalMaximum
    {
      get
      {
        return nominalMaximum;
      }
    }

    public double Maximum
    {
      get
      {
        return maximum;
      }
    }

    public bool Satisfied(double v)
    {
      // The bound is inclusive: with a maximum of 5, Satisfied(5) is true and Satisfied(5.1) is
      // false. A NaN value always fails.
      return (v <= maximum);
    }

    public static double MaximumFor(ICustomAttributeProvider provider)
    {
      if (provider == null)
      {
        return double.MaxValue;
      }
      object[] attrArray = provider.GetCustomAttributes(typeof(MaximumAttribute), true);
      if (attrArray.Length == 0)
      {
        return double.MaxValue;
      }
      return ((MaximumAttribute)attrArray[0]).maximum;
    }

    /// <summary>
    /// Convert.ToInt32 rounds to the nearest integer with ties going to even, so a maximum of 2.5
    /// gives 2 and 3.5 gives 4. A maximum outside the int range throws OverflowException.
    /// </summary>
    public static int MaximumForInt(ICustomAttributeProvider provider)
    {
      if (provider == null)
      {
        return int.MaxValue;
      }
      object[] attrArray = provider.GetCustomAttributes(typeof(MaximumAttribute), true);
      if (attrArray.Length == 0)
      {
        return int.MaxValue;
      }
      else
        return Convert.ToInt32(((MaximumAttribute)attrArray[0]).maximum);
    }

    public override string ToString()
    {
      return base.ToString() + "(maximum: " + maximum + ", nominial maximum: " + nominalMaximum + ")";
    }
  }
}
