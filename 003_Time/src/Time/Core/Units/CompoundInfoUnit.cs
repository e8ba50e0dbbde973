/*
 * Represents a unit built as a product of other units raised to integer exponents, with an
 * optional prefix and an optional custom label. Entries are added through add and kept in order.
 * dimensions, scalingFactor and the label are all worked out from these entries each time they are
 * read. Conversion between two units is the ratio of their scaling factors with no offset.
 * toBaseUnits rebuilds an equivalent unit from the base unit of each elementary dimension.
 */
using TIME.Core.Exceptions;
using System.Collections;
using System;


namespace TIME.Core.Units
{
	[Serializable]
	public class CompoundInfoUnit : Unit
	{
		/// <summary>
		/// Ordered list of PoweredUnit entries; the label is built in this order.
		/// </summary>
		private ArrayList _units;
		private UnitPrefix _prefix;

		/// <summary>
		/// Returns the unit of each entry; the exponents are not included.
		/// </summary>
		public ArrayList BaseUnits
		{
			get
			{
				ArrayList l = new ArrayList();
				foreach(PoweredUnit u in _units)
				{
					l.Add(u.unit);
				}
				return l;
			}
		}

		public CompoundInfoUnit()
			: base("")
		{
			init();
		}

		public CompoundInfoUnit(string s)
			:base(s)
		{
			init();
			_hasCustomLabel = true;
		}

		public CompoundInfoUnit(Unit u, int power)
			:base("")
		{
			init();
			add(u,power);
		}

		public CompoundInfoUnit(string s, Unit u, int power)
			:base(s)
		{
			init();
			add(u,power);
			_hasCustomLabel = true;
		}

		public CompoundInfoUnit(UnitPrefix prefix, CompoundInfoUnit cu)
			:base(cu.Label)
		{
			// copyCtor must run first to take cu's label settings. init then resets only the entry
			// list and prefix, so the label survives. The entries are shared with cu rather than
			// cloned.
			copyCtor(cu);
			init();
			for(int i=0;i<cu._units.Count;i++)
			{
				add(cu.unit(i),cu.exponent(i));
			}
			_prefix = prefix;
		}

		public CompoundInfoUnit(UnitPrefix prefix, SimpleUnit su)
			:base("")
		{
			init();
			add(su,1);
			_prefix = prefix;
		}

		public CompoundInfoUnit(string overrideStr, Unit u1,UnitOperator op, Unit u2)
			:base(overrideStr)
		{
			init();
			_hasCustomLabel = true;
			add(u1,1);
			bool mult = op==UnitOperator.Multiply;
			add(u2,mult?1:-1);
		}

		private void copyCtor(CompoundInfoUnit cu)
		{
			_hasCustomLabel = cu._hasCustomLabel;
			_label = cu._label;
		}

		private void init()
		{
			_units = new ArrayList();
			_prefix = UnitPrefix.none;
		}

		private int Count
		{
			get { return _units.Count; }
		}

		private Unit unit(int i)
		{
			if(i >= _units.Count)
			{
				return PoweredUnit.none.unit;
			}
			return ((PoweredUnit)_units[i]).unit;
		}

		private int exponent(int i)
		{
			if(i >= _units.Count)
			{
				return 0;
			}
			return ((PoweredUnit)_units[i]).power;
		}

		/// <summary>
		/// Zero powers and NoUnit.instance are skipped, so neither can appear as an entry.
		/// </summary>
		public void add(Unit u, int power)
		{
			if(power ==0)
			{
				return;
			}
			if(u==NoUnit.instance)
			{
				return;
			}
				_units.Add(new PoweredUnit(u,power));
		}

		public override double convertToBaseUnit(out Unit unit)
		{
			unit = toBaseUnits();
			return this.conversionFactor(unit);
		}

		/// <summary>
		/// Starts from NoUnit and multiplies in the base unit for each elementary dimension, raised
		/// to its power. Example: a dimension of L^1.T^-1 yields the length base unit times the
		/// time base unit to the power -1.
		/// </summary>
		private Unit toBaseUnits()
		{
			Unit baseUnits = NoUnit.instance;
			Dimension dim = this.dimensions;

			ICollection dims = dim.Keys;
			foreach(ElementaryDimension ed in dims)
			{
				baseUnits *= BaseUnit.baseUnitFor(ed).pow(dim.dimension(ed));
			}
			return baseUnits;
		}

		public override Dimension dimensions
		{
			get
			{
				Dimension d = DimensionLess.dimensionless;
				for(int i=0,n=Count;i<n;i++)
				{
					// Each entry's dimension is raised to its exponent and multiplied in, starting
					// from dimensionless, so a unit with no entries is dimensionless.
					d *= this.unit(i).dimensions.pow(this.exponent(i));
				}
				return d;
			}
		}

		internal override string Label
		{
			get
			{
				return ToString(1);
			}
		}

		//for exponentiating a compound unit
		private string customLabel(int power)
		{
			return _prefix.symbol + _label + strPow(power);
		}

		/// <summary>
		/// With a custom label, this returns the prefix symbol, the label and the power. Otherwise
		/// it joins the entries with dots, and a nested CompoundInfoUnit is written with its
		/// exponent times the outer power. Example: entries (m,1) and (s,-2) give "m.s^-2".
		/// </summary>
		private string ToString(int power)
		{
			if(this._hasCustomLabel)
			{
				return customLabel(power);
			}
			string s = "";
			bool first=true;
			for(int i=0,n=Count;i<n;i++)
			{
				if(!first)
				{
					s += ".";
				}
				Unit u = this.unit(i);
				int power_uI = this.exponent(i);
				if(u is CompoundInfoUnit)
				{
					s += ((CompoundInfoUnit)u).ToString(power_uI*power);
				}
				else
				{
					s = s + u + strPow(power_uI*power);
				}
				first = false;
			}
			return s;
		}

		/// <summary>
		/// An exponent of 1 is left out of labels.
		/// </summary>
		private static string strPow(int n)
		{
			if(n==1)
			{
				return "";
			}
			return "^"+n;
		}

		public override double conversionFactor(Unit other)
		{
			double offset=0;
			return conversionFactor(other, out offset);
		}

		/// <summary>
		/// Offset is always 0 for compound units. The factor is this scaling factor over the
		/// other's, and incompatible units throw ArgumentException.
		/// </summary>
		public override double conversionFactor(Unit other, out double offset)
		{
			offset=0;
			if(!this.compatible(other))
			{
				throw new System.ArgumentException("Cannot get conversion factor btw non-commensurate units");
			}
			return scalingFactor/other.scalingFactor;
		}

		public override double scalingFactor
		{
			get
			{
				// Product of each entry's scaling factor raised to its exponent, times the prefix
				// factor. Example: factors 1000 to the power 1 and 3600 to the power -1 give about
				// 0.2778.
				double d = 1;
				for(int i=0;i<Count;i++)
				{
					Unit u = unit(i);
					int power=exponent(i);
					d *= Math.Pow(u.scalingFactor,power);
				}
				return d*_prefix.factor;
			}
		}

		public override Unit clone()
		{
			// Unlike the prefix constructor, each entry is cloned, and so is the unit it refers
			// to.
			CompoundInfoUnit cu = new CompoundInfoUnit();
			cu._prefix = this._prefix;
			cu._hasCustomLabel = this._hasCustomLabel;
			cu._label = this._label;
			for(int i=0;i<_units.Count;i++)
			{
				cu._units.Add(((PoweredUnit)_units[i]).clone());
			}
			return cu;
		}

		/// <summary>
		/// A container class which stores a Unit and its exponent.
		/// </summary>
		/// <remarks>
		/// This class is immutable once instanciated.
		/// </remarks>
		[Serializable]
		private class PoweredUnit
		{
			readonly Unit _u;
			readonly int _p;

			public PoweredUnit(Unit u, int power)
			{
				_u = u;
				_p = power;
			}

			/// <summary>
			/// Used by unit(i) when the index is past the end; it returns NoUnit with power 0.
			/// </summary>
			public static PoweredUnit none
			{
				get { return new PoweredUnit(NoUnit.instance,0); }
			}

			public Unit unit{get{ return _u;}}
			public int power{get{ return _p;}}
			internal PoweredUnit clone()
			{
				return new PoweredUnit(_u.clone(),_p);
			}
		}
	}
}
