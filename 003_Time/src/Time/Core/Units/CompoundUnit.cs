/*
 * Represents a unit built as a product of other units raised to integer exponents, with a prefix,
 * used among others by UnitParser for prefixed derived units. Its dimension and scaling factor are
 * worked out from the entry list on each read. conversionFactor compares scaling factors, and
 * toBaseUnits rebuilds the unit from the base units of its dimension. Its text form comes from the
 * entries' SIUnits strings, unless a custom label was given.
 */
using System.Collections;
using System;


namespace TIME.Core.Units
{
	[Serializable]
	public class CompoundUnit : Unit
	{
		internal UnitPrefix _prefix;
		/// <summary>
		/// Ordered list of PoweredUnit entries; SIUnit builds the text in this order.
		/// </summary>
		private ArrayList _units;

		/// <summary>
		/// A container class which stores a Unit and its exponent.
		/// </summary>
		/// <remarks>
		/// This class is immutable once instanciated.
		/// </remarks>
		[Serializable]
		private class PoweredUnit
		{
			private int _p;
			private Unit _u;

			public PoweredUnit(Unit u, int power)
			{
				_u = u;
				_p = power;
			}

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

		public CompoundUnit()
		{
			init();
		}

		public CompoundUnit(Unit u, int power)
		{
			init();
			add(u,power);
		}

		public CompoundUnit(string label, Unit u, int power):base(label)
		{
			init();
			add(u, power);
			_hasCustomLabel = true;
		}
		
		/// <summary>
		/// Copies cu's entries, which still refer to the same Unit objects, and replaces its prefix
		/// with the one given. cu's label is not copied.
		/// </summary>
		public CompoundUnit(UnitPrefix prefix, CompoundUnit cu)
		{
			init();
			for(int i=0;i<cu._units.Count;i++)
			{
				add(cu.unit(i),cu.exponent(i));
			}
			_prefix = prefix;
		}

		public CompoundUnit(string label, UnitPrefix prefix, CompoundUnit cu):base(label)
		{
			init();
			for(int i=0;i<cu._units.Count;i++)
			{
				add(cu.unit(i),cu.exponent(i));
			}
			_prefix = prefix;
			_hasCustomLabel = true;
		}

		public CompoundUnit(UnitPrefix prefix, SimpleUnit su)
		{
			init();
			add(su,1);
			_prefix = prefix;
		}

		public CompoundUnit(Unit u1,UnitOperator op, Unit u2)
		{
			init();
			add(u1,1);
			bool mult = op==UnitOperator.Multiply;
			add(u2,mult?1:-1);
		}

		/// <summary>
		/// Looks up both operands as predefined units; dividing adds the second with exponent -1.
		/// </summary>
		public CompoundUnit(CommonUnits u1, UnitOperator op, CommonUnits u2)
		{
			init();
			add( Unit.PredefinedUnit(u1), 1);

			bool mult = op== UnitOperator.Multiply;
			add( Unit.PredefinedUnit(u2),mult ? 1 : -1);
		}

		private int Count
		{
			get
			{
				return _units.Count;
			}
		}

		public override Dimension dimensions
		{
			get
			{
				Dimension d = DimensionLess.dimensionless;
				for(int i=0,n=Count;i<n;i++)
				{
					d *= unit(i).dimensions.pow(exponent(i));
				}
				return d;
			}
		}

		public override string SIUnits
		{
			get
			{
				return SIUnit(1);
			}
		}

		public override double scalingFactor
		{
			get
			{
				// Starts at 1 and multiplies in each entry's factor raised to its exponent. The
				// branch for factors below 1 computes 1 / (1/f)^p, which is mathematically the
				// same as f^p. The prefix factor is applied last.
				double theScalingFactor =1.0F;
				for(int i=0;i<Count;i++)
				{
					double scalingFactor = unit(i).scalingFactor;
					int power = exponent(i);			
					if(scalingFactor < 1) 
					{
						theScalingFactor *= 1/Math.Pow(1/scalingFactor,power);
					}
					else
					{
						theScalingFactor *= Math.Pow(scalingFactor,power);
					}
				}
				
				return theScalingFactor * _prefix.factor;
			}
		}


		private void init()
		{
			_units = new ArrayList();
			_prefix = UnitPrefix.none;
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
		
		
		public override double  convertToBaseUnit(out Unit unit)
		{
			unit = toBaseUnits();
			return conversionFactor(unit);
		}

		/// <summary>
		/// Starts from NoUnit and multiplies in the base unit for each elementary dimension, raised
		/// to that dimension's power in this unit.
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

		//for raising a compoundunit to a power
		internal string customLabel(int power)
		{
			return _prefix.symbol + _label + strPow(power);
		}

		/// <summary>
		/// A custom label is returned with the power but no prefix. Otherwise entries are joined
		/// with dots, each one's SIUnits followed by its exponent times power. A nested
		/// CompoundUnit recurses with the combined power, so (m^2) to the power -1 inside gives
		/// "m^-2".
		/// </summary>
		private string SIUnit(int power)
		{
			if(_hasCustomLabel)
			{
				return _label + strPow(power);
			}
			string s = "";
			bool first=true;
			for(int i=0,n=Count;i<n;i++)
			{
				if(!first) { s += "."; }

				Unit u = unit(i);
				int power_uI = exponent(i);
				if(u is CompoundUnit) { s += ((CompoundUnit)u).SIUnit(power_uI*power); }
				else { s = s + u.SIUnits + strPow(power_uI*power); }

				first = false;
			}
			return s;
		}

		public override string ToString()
		{
			return SIUnit(1);
		}

		private static string strPow(int n)
		{
			if(n==1) { return ""; }
			return "^"+n;
		}

		public override double conversionFactor(Unit other)
		{
			double offset=0;
			return conversionFactor(other, out offset);
		}

		/// <summary>
		/// Offset is always 0. Units that are not compatible throw, and the message names both
		/// units.
		/// </summary>
		public override double conversionFactor(Unit other, out double offset)
		{
			offset=0;
			if(!this.compatible(other))
			{
				throw new System.ArgumentException("Not Compatible cannot get conversion factor between " + this +
					"  and (non-commensurate units):  " + other);
			}
			return scalingFactor/other.scalingFactor;
		}

		public override Unit clone()
		{
			// Copies the label, flag and prefix, and clones each entry.
			CompoundUnit cu = new CompoundUnit();
			cu._label = this._label;
			cu._hasCustomLabel = this._hasCustomLabel;
			cu._prefix = this._prefix;
			for(int i=0;i<_units.Count;i++)
			{
				cu._units.Add(((PoweredUnit)_units[i]).clone());
			}
			return cu;
		}
	}
}
