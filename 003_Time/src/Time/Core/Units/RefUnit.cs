/*
 * Builds the ten reference units once, ties each to its elementary dimension and to a BaseUnit
 * holding the prefix of its SI base unit, and lists them in all. getRefUnit and
 * SimpleUnit.tryParseReferenceUnit scan that list. Since the constructor is private and clone
 * returns the same object, each reference unit exists exactly once.
 */
using System;

namespace TIME.Core.Units
{
	/// <summary>
	/// The reference unit of an elementary dimension (m, g, s, K, A, mol, cd, rad, sr, $): scaling
	/// factors are expressed against these. Each knows its SI base unit (kg for g).
	/// </summary>
	[Serializable]
	public sealed class RefUnit : SimpleUnit
	{
		private static readonly RefUnit _m = new RefUnit("m", BaseDimension.length, UnitPrefix.none);
		/// <summary>
		/// Mass is the only dimension whose SI base unit carries a prefix: the reference stays the
		/// gram while the base unit is the kilogram.
		/// </summary>
		private static readonly RefUnit _g = new RefUnit("g", BaseDimension.mass, UnitPrefix.kilo);
		private static readonly RefUnit _s = new RefUnit("s", BaseDimension.time, UnitPrefix.none);
		private static readonly RefUnit _K = new RefUnit("K", BaseDimension.temperature, UnitPrefix.none);
		private static readonly RefUnit _A = new RefUnit("A", BaseDimension.electricCurrent, UnitPrefix.none);
		private static readonly RefUnit _mol = new RefUnit("mol", BaseDimension.amount, UnitPrefix.none);
		private static readonly RefUnit _cd = new RefUnit("cd", BaseDimension.luminousIntensity, UnitPrefix.none);
		private static readonly RefUnit _rad = new RefUnit("rad", SupplementaryDimension.planeAngle, UnitPrefix.none);
		private static readonly RefUnit _sr = new RefUnit("sr", SupplementaryDimension.solidAngle, UnitPrefix.none);
		private static readonly RefUnit _dollar = new RefUnit("$", OtherDimension.currency, UnitPrefix.none);
		/// <summary>
		/// Lookups take the first entry that matches, and each dimension and each symbol appears
		/// only once here, so each lookup has at most one match.
		/// </summary>
		internal static readonly RefUnit[] all = { _m, _g, _s, _K, _A, _mol, _cd, _rad, _sr, _dollar };

		private readonly ElementaryDimension _dimension;
		private readonly BaseUnit _baseUnit;

		private RefUnit(string label, ElementaryDimension dimension, UnitPrefix basePrefix)
			: base(label)
		{
			_dimension = dimension;
			// Each reference unit owns one BaseUnit, which SimpleUnit.baseUnit returns for every
			// unit sharing this reference.
			_baseUnit = new BaseUnit(basePrefix, this);
		}

		public static RefUnit m { get { return _m; } }
		public static RefUnit g { get { return _g; } }
		public static RefUnit s { get { return _s; } }
		public static RefUnit K { get { return _K; } }
		public static RefUnit A { get { return _A; } }
		public static RefUnit mol { get { return _mol; } }
		public static RefUnit cd { get { return _cd; } }
		public static RefUnit rad { get { return _rad; } }
		public static RefUnit sr { get { return _sr; } }
		public static RefUnit dollar { get { return _dollar; } }

		internal ElementaryDimension elementaryDimension
		{
			get { return _dimension; }
		}

		internal BaseUnit baseUnitOfRef
		{
			get { return _baseUnit; }
		}

		/// <summary>
		/// The reference unit of dimension <paramref name="d"/>.
		/// </summary>
		public static RefUnit getRefUnit(ElementaryDimension d)
		{
			foreach(RefUnit r in all)
			{
				if(r._dimension.Equals(d)) { return r; }
			}
			// A dimension with no entry in all throws here rather than returning null.
			throw new ArgumentException("No reference unit for the dimension " + d);
		}

		public override Unit clone()
		{
			return this;
		}
	}
}
