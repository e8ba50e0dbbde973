using System;

namespace TIME.Core.Exceptions
{
	/// <summary>
	/// Thrown by Unit.parse when a string is not a unit expression.
	/// </summary>
	[Serializable]
	public class UnitParseException : FormatException
	{
		public UnitParseException(string unitString)
			: base("Cannot parse the unit '" + unitString + "'")
		{
		}
	}
}
