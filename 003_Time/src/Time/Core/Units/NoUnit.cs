/*
 * Represents the absence of a unit as one shared, dimensionless instance: Unit's * and / operators
 * drop it, and pow and clone hand back the same object.
 */
using System;

namespace TIME.Core.Units
{
	/// <summary>
	/// The absence of a unit: dimensionless, with a scaling factor of one.
	/// </summary>
	[Serializable]
	public sealed class NoUnit : Unit
	{
		private static readonly NoUnit _instance = new NoUnit();

		private NoUnit()
		{
		}

		public static NoUnit instance
		{
			get { return _instance; }
		}

		public override Dimension dimensions
		{
			get { return DimensionLess.dimensionless; }
		}

		public override double scalingFactor
		{
			get { return 1.0; }
		}

		public override double conversionFactor(Unit other, out double offset)
		{
			offset = 0;
			if(!compatible(other))
			{
				throw new ArgumentException("Cannot get conversion factor between no unit and the non-dimensionless unit " + other);
			}
			// Only dimensionless units get here, and the factor is the reciprocal of their scaling
			// factor, so a unit scaled by 0.01 gives 100.
			return 1.0 / other.scalingFactor;
		}

		public override double convertToBaseUnit(out Unit unit)
		{
			unit = this;
			return 1.0;
		}

		public override Unit pow(int n)
		{
			return this;
		}

		public override Unit clone()
		{
			return this;
		}
	}
}
