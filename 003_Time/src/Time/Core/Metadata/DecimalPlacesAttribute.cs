/*
 * Tags a property or field with a count of decimal places, and DecimalPlaces reads that count back
 * through reflection, including inherited attributes.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using TIME;
using TIME.Core;
using TIME.Core.Units;

namespace TIME.Core.Metadata
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
	public class DecimalPlacesAttribute : Attribute
	{
		readonly int _decimalPlaces;
		public DecimalPlacesAttribute( int n ) {
			// Negative counts are clamped, so Places is never below 0; for example, n = -2 stores
			// 0.
			_decimalPlaces = Math.Max( 0, n );
		}

    /// <summary>
    /// Get the decimal places.
    /// </summary>
    public int Places
    {
      get
      {
        return _decimalPlaces;
      }
    }
		
		public static int DecimalPlaces ( MemberInfo mi )
		{
			if ( mi == null ) {
				return 0;
			}
			object[] attrArray = mi.GetCustomAttributes(typeof(DecimalPlacesAttribute), true);
			// A null member or an untagged one gives 0 places, the same as an explicit zero.
			if (attrArray.Length == 0) {
				return 0;
			}
			return((DecimalPlacesAttribute)attrArray[0])._decimalPlaces;
		}

		public override string ToString ()
		{
			return base.ToString () + "(places: " + _decimalPlaces + ")";
		}
	}
}
