/*
 * Stores a lower limit for a property, field or parameter. The hard minimum is the one Satisfied
 * and the lookups use, and the nominal minimum is the recommended bound. The one-argument
 * constructor makes both equal. MinimumFor and MinimumForInt return the type's smallest value when
 * the provider is null or untagged, so an unset bound accepts every value.
 */
using System;
using System.Reflection;
using TIME;
using TIME.Core;
using TIME.Core.Units;

namespace TIME.Core.Metadata
{
	/// <summary>
	/// An attribute which identifies the minimum value for that property.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false), Summary("Specify the minimum value for a parameter")] 
	public class MinimumAttribute : Attribute
	{
		/// <summary>
		/// Arbitrary limit to model
		/// </summary>
		readonly double minimum;
		
		/// <summary>
		/// Recommended value if show error dialogue to limit the parameter.
		/// </summary>
		readonly double nominalMinimum;

    public MinimumAttribute(double min)
    {
      minimum = min;
      nominalMinimum = min;
    }
    
    public MinimumAttribute(double mathMin, double usualMin)
    {
      minimum = mathMin;
      nominalMinimum = usualMin;
    }

    public double Minimum
    {
      get
      {
        return minimum;
      }
    }

    public double NominalMinimum
    {
      get
      {
        return nominalMinimum;
      }
    }

    /// <summary>
    /// DefaultAttribute.DefaultValue treats double.MinValue from this method as meaning that no
    /// minimum is set.
    /// </summary>
    public static double MinimumFor(ICustomAttributeProvider provider)
    {
      if (provider == null)
      {
        return double.MinValue;
      }
      object[] attrArray = provider.GetCustomAttributes(typeof(MinimumAttribute), true);
      if (attrArray.Length == 0)
      {
        return double.MinValue;
      }
      return ((MinimumAttribute)attrArray[0]).minimum;
    }

    /// <summary>
    /// Convert.ToInt32 rounds halfway values to even, so a minimum of 0.5 gives 0 and 1.5 gives 2.
    /// Values outside the int range throw OverflowException.
    /// </summary>
    public static int MinimumForInt(ICustomAttributeProvider provider)
    {
      if (provider == null)
      {
        return int.MinValue;
      }
      object[] attrArray = provider.GetCustomAttributes(typeof(MinimumAttribute), true);
      if (attrArray.Length == 0)
      {
        return int.MinValue;
      }
      else
        return Convert.ToInt32(((MinimumAttribute)attrArray[0]).minimum);
    }

    public bool Satisfied(double v)
    {
      // The bound is inclusive: with a minimum of 0, Satisfied(0) is true and Satisfied(-0.001) is
      // false.
      return (v >= minimum);
    }

    public override string ToString()
    {
      return base.ToString() + "(minimum: " + minimum + ", nominial minimum: " + nominalMinimum + ")";
    }
	}
}
