/*
 * Keeps a fixed set of ten decimal prefixes as shared instances, one of them empty with factor 1.
 * tryParse matches a symbol exactly against this set, and Unit.build uses it to read the prefix of
 * a predefined unit. The * operator applies a prefix to a SimpleUnit and makes a new scaled unit.
 */
using System;

namespace TIME.Core.Units
{
	/// <summary>
	/// A decimal SI prefix (k, M, m, ...) scaling a unit by its factor.
	/// </summary>
	[Serializable]
	public sealed class UnitPrefix
	{
		private static readonly UnitPrefix _none = new UnitPrefix("", 1.0);
		private static readonly UnitPrefix _nano = new UnitPrefix("n", 1e-9);
		/// <summary>
		/// Micro's symbol is the letter u, so tryParse matches only that letter for it.
		/// </summary>
		private static readonly UnitPrefix _micro = new UnitPrefix("u", 1e-6);
		private static readonly UnitPrefix _milli = new UnitPrefix("m", 1e-3);
		private static readonly UnitPrefix _centi = new UnitPrefix("c", 1e-2);
		private static readonly UnitPrefix _deci = new UnitPrefix("d", 1e-1);
		private static readonly UnitPrefix _hecto = new UnitPrefix("h", 1e2);
		private static readonly UnitPrefix _kilo = new UnitPrefix("k", 1e3);
		private static readonly UnitPrefix _mega = new UnitPrefix("M", 1e6);
		private static readonly UnitPrefix _giga = new UnitPrefix("G", 1e9);
		/// <summary>
		/// The symbols are all distinct, so the order here does not change what tryParse finds; the
		/// empty symbol matches only an empty string.
		/// </summary>
		private static readonly UnitPrefix[] _all = { _none, _nano, _micro, _milli, _centi, _deci, _hecto, _kilo, _mega, _giga };

		private readonly string _symbol;
		private readonly double _factor;

		private UnitPrefix(string symbol, double factor)
		{
			_symbol = symbol;
			_factor = factor;
		}

		public static UnitPrefix none { get { return _none; } }
		public static UnitPrefix nano { get { return _nano; } }
		public static UnitPrefix milli { get { return _milli; } }
		public static UnitPrefix kilo { get { return _kilo; } }
		public static UnitPrefix mega { get { return _mega; } }
		public static UnitPrefix giga { get { return _giga; } }

		public string symbol { get { return _symbol; } }
		public double factor { get { return _factor; } }

		public static bool tryParse(string str, out UnitPrefix prefix)
		{
			foreach(UnitPrefix p in _all)
			{
				if(p._symbol == str)
				{
					prefix = p;
					return true;
				}
			}
			// On failure the prefix is none (factor 1), so a caller that ignores the result, as
			// Unit.build does, scales by 1.
			prefix = _none;
			return false;
		}

		/// <summary>
		/// The unit <paramref name="u"/> scaled by this prefix, e.g. mega * $ is M$.
		/// </summary>
		public static SimpleUnit operator *(UnitPrefix prefix, SimpleUnit u)
		{
			RefUnit r = u as RefUnit;
			if(r != null) { return new SimpleUnit(prefix, r); }
			// For a unit that is already scaled the factors multiply and the offset is kept: kilo
			// times a 60 s unit gives 60000 s, labelled with k in front.
			return new SimpleUnit(u, prefix._symbol + u.Label, prefix._factor, 0.0);
		}

		public override string ToString()
		{
			return _symbol;
		}
	}
}
