/*
 * Holds the seven SI base dimensions as shared instances that the unit classes refer to, for
 * example RefUnit pairing each one with its reference unit. The private constructor keeps the set
 * fixed at these seven.
 */
using System;

namespace TIME.Core.Units
{
	/// <summary>
	/// The seven base dimensions of the SI.
	/// </summary>
	[Serializable]
	public sealed class BaseDimension : ElementaryDimension
	{
		private static readonly BaseDimension _length = new BaseDimension("Length");
		private static readonly BaseDimension _mass = new BaseDimension("Mass");
		private static readonly BaseDimension _time = new BaseDimension("Time");
		private static readonly BaseDimension _temperature = new BaseDimension("Temperature");
		private static readonly BaseDimension _electricCurrent = new BaseDimension("ElectricCurrent");
		private static readonly BaseDimension _amount = new BaseDimension("Amount");
		private static readonly BaseDimension _luminousIntensity = new BaseDimension("LuminousIntensity");

		/// <summary>
		/// Private, so no code outside this class can add a base dimension; RefUnit.getRefUnit
		/// finds a reference unit by matching a dimension against these shared instances.
		/// </summary>
		private BaseDimension(string name)
			: base(name)
		{
		}

		public static BaseDimension length { get { return _length; } }
		public static BaseDimension mass { get { return _mass; } }
		public static BaseDimension time { get { return _time; } }
		public static BaseDimension temperature { get { return _temperature; } }
		public static BaseDimension electricCurrent { get { return _electricCurrent; } }
		public static BaseDimension amount { get { return _amount; } }
		public static BaseDimension luminousIntensity { get { return _luminousIntensity; } }
	}
}
