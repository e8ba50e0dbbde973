using System;
using System.Reflection;
using TIME;
using TIME.Core;
using TIME.Core.Units;

namespace TIME.Core.Metadata
{
	/// <summary>
	/// An attribute which identifies whether the fitness function to be NEGATIVE always, better. eg. such as for likelihood functions or other functions, which need to be minimised,
	/// as defined by Advanced Simplexminimisation methods for Optimisaion.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
	public class MinimiseAttribute : Attribute
	{
		protected bool _optimiseByMinimising;
		public MinimiseAttribute(bool minimise) {
			_optimiseByMinimising = minimise;
		}

		/// <summary>
		/// Sets whether this property is to be minimised or otherwise ...
		/// </summary>
		public bool Minimise
		{
			get {
				return _optimiseByMinimising;	
			}
		}

		public static bool IsMinimisable(MethodInfo mi)
		{
			if (mi == null)
			{
				return true;
			}

			Type MinimiseType = typeof(MinimiseAttribute);
			bool ispresent = mi.IsDefined(MinimiseType, true);
			if (ispresent)
			{
				object[] attrArray = mi.GetCustomAttributes(MinimiseType, true);
				return ((MinimiseAttribute)attrArray[0]).Minimise;
			}
            // No annotation: minimise by default.
			return true;
		}

    public override string ToString()
    {
        return base.ToString() + "(minimise: " + _optimiseByMinimising + ")";
    }

	}
}
