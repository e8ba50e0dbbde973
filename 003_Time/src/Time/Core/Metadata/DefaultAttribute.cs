/*
 * Holds a double default for a member, but it is marked obsolete as an error, so applying it fails
 * to compile. DefaultValue derives a default from a member's metadata. A double
 * System.ComponentModel.DefaultValueAttribute is used first, then a positive minimum, then a
 * negative maximum, and otherwise 0.
 */
using System;
using System.ComponentModel;
using System.Reflection;

using TIME.Core;
namespace TIME.Core.Metadata
{
  [Serializable, Obsolete( "Use  System.ComponentModel.DefaultValueAttribute", true )]
  [AttributeUsage( AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false )]
  public class DefaultAttribute : Attribute
  {
    protected double _val;

    public DefaultAttribute( double val )
    {
      _val = val;
    }

    public static double DefaultValue( MemberInfo mi )
    {
      if ( mi == null )
      {
        return 0.0;
      }
      object[] attrArray = mi.GetCustomAttributes( typeof( DefaultValueAttribute ), true );
      if ( attrArray.Length == 0 )
      {
        attrArray = mi.GetCustomAttributes( typeof( DefaultValueAttribute ), true );
        if ( attrArray.Length != 0 )
        {
          DefaultValueAttribute attr = (DefaultValueAttribute)attrArray[0];
          if ( attr.Value is double )
          {
            return (double)attr.Value;
          }
        }
        else
        {
          // Reached only when no DefaultValueAttribute exists. A minimum above zero becomes the
          // default, so a range of [2, 10] gives 2. double.MinValue means no minimum was set.
          double min = MinimumAttribute.MinimumFor( mi );
          if ( min != double.MinValue && min > 0.0 )
          {
            return min;
          }
          // A maximum below zero is tried next, so [-10, -3] gives -3. A range that spans zero
          // falls through to 0.
          double max = MaximumAttribute.MaximumFor( mi );
          if ( max != double.MaxValue && max < 0.0 )
          {
            return max;
          }
        }
      }
      else
      {
        object val = ( (DefaultValueAttribute)attrArray[0] ).Value;
        // A non-double default, such as a boxed int or a string, is ignored and 0 is returned.
        if ( val is double )
        {
          return (double)val;
        }
      }
      return 0;
    }

    public double Value
    {
      get
      {
        return _val;
      }
    }

    public override string ToString()
    {
      return base.ToString() + "(val: " + _val + ")";
    }
  }
}
