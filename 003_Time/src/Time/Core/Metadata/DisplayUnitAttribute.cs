/*
 * Attaches the unit that a value is shown or entered in to a member or parameter. The unit is
 * built from a CommonUnits value, a ready Unit or a parsed unit string, and FindUnits reads it
 * back through reflection.
 */
using System;
using System.Reflection;
using TIME;
using TIME.Core;
using TIME.Core.Units;

namespace TIME.Core.Metadata
{
  /// <summary>
  /// Defines the unit of measurement as displayed or entered via the GUI.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
  public class DisplayUnitAttribute : Attribute
  {
      protected Unit _unit;

      public DisplayUnitAttribute(CommonUnits u)
      {
          _unit = TIME.Core.Unit.PredefinedUnit(u);
      }
      public DisplayUnitAttribute(Unit u)
      {
          _unit = u;
      }
      public DisplayUnitAttribute(string unitString)
      {
          TIME.Core.Units.UnitParser.tryParse(unitString, out _unit);
      }

      public Unit Unit
      {
          get
          {
              return _unit;
          }
      }

      public override string ToString()
      {
          return base.ToString() + "(unit: " + _unit + ")";
      }
		/// <summary>
		/// Returns NoUnit.instance, not null, for a null provider or when no DisplayUnitAttribute
		/// is found, counting inherited ones.
		/// </summary>
		public static Unit FindUnits ( ICustomAttributeProvider provider )
		{
			if ( provider == null ) {
				return NoUnit.instance;
			}
			// AllowMultiple is false, so at most one attribute applies and the first entry is the
			// only one.
			object[] attrArray = provider.GetCustomAttributes(typeof(DisplayUnitAttribute), true);
			if (attrArray.Length == 0) {
				return NoUnit.instance;
			}
			return ((DisplayUnitAttribute)attrArray[0]).Unit;
		}
  }
}
