using System;

namespace TIME.Core.Units
{
	/// <summary>
	/// A unit of a single elementary dimension: a RefUnit, or a multiple of one (with an offset
	/// for scales like degrees Celsius). A value v of this unit is scale*v+offset in its RefUnit.
	/// </summary>
	[Serializable]
	public class SimpleUnit : Unit
	{
		private readonly RefUnit _refUnit;
		private readonly double _scale;
		private readonly double _offset;

		/// <summary>
		/// For a RefUnit, which is its own reference.
		/// </summary>
		protected SimpleUnit(string label)
			: base(label)
		{
			_refUnit = (RefUnit)this;
			_scale = 1.0;
		}

		public SimpleUnit(UnitPrefix prefix, RefUnit r)
			: base(prefix.symbol + r.Label)
		{
			_refUnit = r;
			_scale = prefix.factor;
		}

		public SimpleUnit(RefUnit r, string label, double scale)
			: this(r, label, scale, 0.0)
		{
		}

		/// <summary>
		/// A unit whose value v is scale*v+offset in <paramref name="reference"/>.
		/// </summary>
		public SimpleUnit(SimpleUnit reference, string label, double scale, double offset)
			: base(label)
		{
			_hasCustomLabel = true;
			_refUnit = reference._refUnit;
			_scale = reference._scale * scale;
			_offset = reference._scale * offset + reference._offset;
		}

		public static SimpleUnit degCelsius
		{
			get { return Celsius.degree; }
		}

		/// <summary>
		/// Holds degCelsius apart, so that it is made only once RefUnit is initialised.
		/// </summary>
		private static class Celsius
		{
			internal static readonly SimpleUnit degree = new SimpleUnit(RefUnit.K, "degC", 1.0, 273.15);
		}

		public RefUnit refUnit
		{
			get { return _refUnit; }
		}

		public BaseUnit baseUnit
		{
			get { return _refUnit.baseUnitOfRef; }
		}

		public override Dimension dimensions
		{
			get { return _refUnit.elementaryDimension; }
		}

		public override double scalingFactor
		{
			get { return _scale; }
		}

		public override double conversionFactor(Unit other, out double offset)
		{
			if(!compatible(other))
			{
				throw new ArgumentException("Cannot get conversion factor between non-commensurate units " + this + " and " + other);
			}
			SimpleUnit su = other as SimpleUnit;
			if(su == null)
			{
				offset = 0;
				return _scale / other.scalingFactor;
			}
			offset = (_offset - su._offset) / su._scale;
			return _scale / su._scale;
		}

		public override double convertToBaseUnit(out Unit unit)
		{
			unit = baseUnit;
			return conversionFactor(unit);
		}

		public override Unit clone()
		{
			return (Unit)MemberwiseClone();
		}

		/// <summary>
		/// Finds the reference unit whose symbol is <paramref name="str"/>.
		/// </summary>
		public static bool tryParseReferenceUnit(string str, out Unit unit)
		{
			foreach(RefUnit r in RefUnit.all)
			{
				if(r.Label == str)
				{
					unit = r;
					return true;
				}
			}
			unit = NoUnit.instance;
			return false;
		}
	}
}
