using System;
using System.Reflection;
using TIME.Core;
namespace TIME.Core.Metadata
{
	/// <summary>
	/// Represents an Other name for class,property,method,field,enumeration,etc..
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Interface, AllowMultiple = false), Serializable]
	public sealed class AkaAttribute : Attribute
	{
		readonly string name;
		/// <summary>
		/// Store the Unit as a CommonUnits enum value, because Attributes can't use
		/// a Unit, as it has an operator which can not be executed at compile time.
		/// </summary>
		readonly CommonUnits contextUnits;
		public AkaAttribute ( string name)
		{
			this.name = name;
		}
		public AkaAttribute(string name, CommonUnits contextUnits)	{
			this.name = name;
			this.contextUnits = contextUnits;
		}
		
		/// <summary>
		/// A concrete unit is returned from an extrinsic property, as Attributes
		/// can't store Unit objects.
		/// </summary>
		public Unit OtherUnit
		{
			get { return Unit.PredefinedUnit(contextUnits); }
		}
		public string Name {
			get { return name; }
		}
		
		public CommonUnits ContextUnits {
			get { return contextUnits; }
		}
		
		public override string ToString ()
		{
			string s;
			if (OtherUnit == null) {
				s = "(otherName: " + Name + ")";
			} else {
				s = "(otherName: " + Name + ", otherUnit: " + OtherUnit + ")";
			}
			return base.ToString () + s;
		}

		
		public static string FindAka (MemberInfo provider)
		{
			if (provider == null) {
				return "";
			}
			object[] attrArray =  provider.GetCustomAttributes (typeof (AkaAttribute), true);
			if (attrArray.Length == 0) {
				return provider.Name;
			}
			return ((AkaAttribute)attrArray [0]).Name;
		}
		
		public static string FindAka (Enum value)
		{
			return FindAka (value.GetType ().GetField (value.ToString ()));
		}
	}
}
