/*
 * Lists the units a property or field may be given in. AllowMultiple is true, so a member can
 * carry several of these attributes, and ExpectedUnits gathers every one, inherited ones included,
 * into a Unit array.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using TIME;
using TIME.Core;
namespace TIME.Core.Metadata
{
	[AttributeUsage(AttributeTargets.Property| AttributeTargets.Field , AllowMultiple = true)]
	public class ExpectedUnitsAttribute : Attribute
	{
		protected Unit _unit;
		public ExpectedUnitsAttribute(CommonUnits u)
		{
			_unit = TIME.Core.Unit.PredefinedUnit(u);
		}
		public ExpectedUnitsAttribute(DerivedQuantity q )
		{
			_unit = Unit.PredefinedUnit(q);
		}

		public Unit Unit
		{
			get
			{
				return _unit;

			}
		}

		public static Unit[] ExpectedUnits(MemberInfo mi)
		{
         
			if ( mi == null ) {
				// A null member gives an empty array rather than null, the same result as an
				// untagged member.
				return new Unit[]{};
			}
			object[] attrArray = mi.GetCustomAttributes (typeof (ExpectedUnitsAttribute), true);
            return arrayUnits(attrArray);
		}

        /// <summary>
        /// Maps each attribute object, in the order reflection returned them, to its Unit; for
        /// example, two tags yield a two-element array.
        /// </summary>
        private static Unit[] arrayUnits(object[] objs)
        {
			List<Unit> list = new List<Unit> ();
			for ( int j = 0; j < objs.Length; j++ ) {
				list.Add(((ExpectedUnitsAttribute)objs[j]).Unit);
			}
			return list.ToArray();
        }

        public override string ToString()
        {
            return base.ToString() + "(unit: " + _unit + ")";
        }
	}
}
