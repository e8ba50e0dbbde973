using System;
using System.Linq;
using System.Reflection;
using TIME;
using TIME.Core;
using TIME.Core.Units;
namespace TIME.Core.Metadata

{
    /// <summary>
	/// Represents the units used when calculating the value of the property,
	/// method parameter or field.
	/// </summary>
	/// <remarks>eg. for the property Mass, the Unit might be kilograms, grams or units of mass (if a generic unitless quantity)
	/// This attribute should be attached to ALL model properties which return a value in a unit consistent with 
	/// the geometric unit. For all properties which return amounts (e.g. total model solute flux) they be tagged appropriately.
	/// If the return value is kilograms, then that should be specified, for UnitAttribute, where the protected type then will be Unit;
	/// is used to construct an instance of Unit to store the unit for that quantity. This will then allow unit consistency checking in a strict
	/// CheckUnits() function, or where simple factor conversions are needed. permet simple multiplicative unit conversions. 
	/// Where there is no defined conversion ratio, it will have to be done by hand, often in functional method programming.</remarks>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property |
	AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
	 public class CalculationUnitsAttribute : Attribute
    {
		readonly Unit _unit;
        readonly string _label;
		public CalculationUnitsAttribute(CommonUnits u)
        {
			_unit = TIME.Core.Unit.PredefinedUnit(u);
            _label = _unit.ShortName;
        }
        public CalculationUnitsAttribute(DerivedQuantity du)
        {
			_unit = TIME.Core.Unit.PredefinedUnit(du);
			_label = _unit.ShortName;
        }
		public CalculationUnitsAttribute(string unitString)
		{
			TIME.Core.Units.UnitParser.tryParse(unitString, out _unit);
            _label = unitString;
		}
		public CalculationUnitsAttribute(Unit u)
		{
			_unit = u;
		}

        public string Label
        {
            get
            {
                return _label;
            }
        }

        public Unit Unit
        {
            get
            {
                return _unit;
            }
        }
		/// <summary>
		/// Find a units attribute on the input member info or return NoUnit.instance
		/// </summary>
		/// <param name="provider"></param>
		/// <returns></returns>
		public static Unit FindUnits(ICustomAttributeProvider provider)
		{
			if (provider == null)
			{
				return NoUnit.instance;
			}
			object[] attrArray = provider.GetCustomAttributes(typeof(CalculationUnitsAttribute), true);
			if (attrArray.Length == 0)
			{
				return NoUnit.instance;
			}
			return ((CalculationUnitsAttribute)attrArray[0]).Unit;
		}

        public static string FindLabel(ICustomAttributeProvider provider)
        {
            if (provider == null)
            {
                return "";
            }
            object[] attrArray = provider.GetCustomAttributes(typeof(CalculationUnitsAttribute), true);
            if (attrArray.Length == 0)
            {
                return "";
            }
            return ((CalculationUnitsAttribute)attrArray[0]).Label;
        }
        /// <summary>
        /// Get the units from the CalculationUnitsAttribute.
        /// </summary>
        /// <param name="provider"></param>
        /// <returns>Units from a CalculationUnitsAttribute, or if none found NoUnit.instance</returns>
        public static Unit ExpectedUnits(ICustomAttributeProvider provider)
        {
            CalculationUnitsAttribute attr = attributeOnProvider(provider);
            if (attr == null)
            {
                return NoUnit.instance;
            }
            return attr.Unit;
        }

        /// <summary>
        /// Use this method to get a nice looking label which includes the units as a string, for
        /// the provider's CalculationUnitsAttribute
        /// </summary>
        /// <param name="provider"></param>
        /// <returns></returns>
        public static string LabelUnits(ICustomAttributeProvider provider)
        {
            CalculationUnitsAttribute attr = attributeOnProvider(provider);
            if (attr == null)
            {
                return "";
            }
            return attr.Label;
        }

        private static CalculationUnitsAttribute attributeOnProvider(ICustomAttributeProvider provider)
        {
            if (provider == null)
            {
                return null;
            }
            object[] attrArray = provider.GetCustomAttributes(typeof(CalculationUnitsAttribute), true);
            if (attrArray.Length == 0)
            {
                return null;
            }
            return (CalculationUnitsAttribute)attrArray[0];
        }
		public override string ToString()
		{
			return base.ToString() + "(label: " + Label + ")";
		}
	}
}
