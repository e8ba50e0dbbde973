using System;

namespace TIME.Core.Units
{
	/// <summary>
	/// Defines the unit of a CommonUnits or DerivedQuantity member, for Unit.PredefinedUnit: either a
	/// unit expression ("ML/day"), a labelled multiple of a reference unit ("min" = 60 "s"), or a
	/// labelled, prefixed unit expression ("ML" = "M" "L").
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	internal sealed class UnitDefinitionAttribute : Attribute
	{
		public UnitDefinitionAttribute(string expression)
		{
			Expression = expression;
		}

		public UnitDefinitionAttribute(string label, string referenceUnit, double scale)
		{
			Label = label;
			Expression = referenceUnit;
			Scale = scale;
		}

		public UnitDefinitionAttribute(string label, string prefix, string expression)
		{
			Label = label;
			Prefix = prefix;
			Expression = expression;
		}

		public string Label { get; private set; }
		public string Prefix { get; private set; }
		public string Expression { get; private set; }
		public double Scale { get; private set; }
	}
}
