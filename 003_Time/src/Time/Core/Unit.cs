using System;
using System.Collections.Generic;
using System.Reflection;
using TIME.Core.Exceptions;
using TIME.Core.Metadata;
using TIME.Core.Units;

namespace TIME.Core
{
	/// <summary>
	/// A unit of measure: a dimension, a scaling factor with respect to the reference units
	/// (m, g, s, K, A, mol, cd, rad, sr, $) and a label. Units combine with * / and pow, and
	/// convert between each other when their dimensions are commensurate.
	/// </summary>
	[Serializable]
	public abstract class Unit
	{
		protected internal string _label;
		protected internal bool _hasCustomLabel;

		protected Unit()
			: this("")
		{
		}

		protected Unit(string label)
		{
			_label = label;
		}

		public abstract Dimension dimensions { get; }

		/// <summary>
		/// How many reference units (m, g, s, ...) one of this unit is worth.
		/// </summary>
		public abstract double scalingFactor { get; }

		public abstract Unit clone();

		/// <summary>
		/// Gives the SI base units of this unit, and returns the factor from this unit to them.
		/// </summary>
		public abstract double convertToBaseUnit(out Unit unit);

		/// <summary>
		/// The factor f and offset o such that a value v in this unit is f*v+o in <paramref name="other"/>.
		/// </summary>
		public abstract double conversionFactor(Unit other, out double offset);

		public virtual double conversionFactor(Unit other)
		{
			double offset;
			return conversionFactor(other, out offset);
		}

		public double convert(double value, Unit other)
		{
			double offset;
			double factor = conversionFactor(other, out offset);
			return factor * value + offset;
		}

		public bool compatible(Unit other)
		{
			return other != null && dimensions.commensurate(other.dimensions);
		}

		/// <summary>
		/// The power of the elementary dimension <paramref name="ed"/> in this unit.
		/// </summary>
		public int dimension(ElementaryDimension ed)
		{
			return dimensions.dimension(ed);
		}

		public virtual Unit pow(int n)
		{
			if(n==1) { return this; }
			return new CompoundUnit(this,n);
		}

		internal virtual string Label
		{
			get { return _label; }
		}

		public virtual string SIUnits
		{
			get { return Label; }
		}

		/// <summary>
		/// The short name given to this unit by its predefined unit (e.g. "ML/d"), or else its symbol.
		/// </summary>
		public string ShortName
		{
			get
			{
				UnitNameAttribute name = predefinedName();
				return name == null ? ToString() : name.ShortName;
			}
		}

		/// <summary>
		/// The long name given to this unit by its predefined unit (e.g. "megalitres per day"), or else its symbol.
		/// </summary>
		public string LongName
		{
			get
			{
				UnitNameAttribute name = predefinedName();
				return name == null ? ToString() : name.LongName;
			}
		}

		public override string ToString()
		{
			return SIUnits;
		}

		/// <summary>
		/// Two units are equal when they have the same symbol and convert to each other with a factor of one.
		/// </summary>
		public override bool Equals(object obj)
		{
			Unit other = obj as Unit;
			if(other == null || ToString() != other.ToString() || !compatible(other)) { return false; }
			return Math.Abs(conversionFactor(other) - 1.0) < 1e-12;
		}

		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}

		public static Unit operator *(Unit u1, Unit u2)
		{
			if(u1 is NoUnit) { return u2; }
			if(u2 is NoUnit) { return u1; }
			return new CompoundUnit(u1,UnitOperator.Multiply,u2);
		}

		public static Unit operator /(Unit u1, Unit u2)
		{
			if(u2 is NoUnit) { return u1; }
			if(u1 is NoUnit) { return u2.pow(-1); }
			return new CompoundUnit(u1,UnitOperator.Divide,u2);
		}

		public static bool tryParse(string str, out Unit unit)
		{
			return UnitParser.tryParse(str,out unit);
		}

		public static Unit parse(string str)
		{
			Unit unit;
			if(!UnitParser.tryParse(str,out unit))
			{
				throw new UnitParseException(str);
			}
			return unit;
		}

		#region Predefined units

		private static readonly object _lock = new object();
		private static readonly Dictionary<Enum, Unit> _predefined = new Dictionary<Enum, Unit>();
		private static Dictionary<string, Enum> _bySymbol;

		public static Unit PredefinedUnit(CommonUnits u)
		{
			return predefined(u);
		}

		public static Unit PredefinedUnit(DerivedQuantity q)
		{
			return predefined(q);
		}

		private static Unit predefined(Enum id)
		{
			lock(_lock)
			{
				Unit unit;
				if(!_predefined.TryGetValue(id,out unit))
				{
					unit = build(id);
					_predefined[id] = unit;
				}
				return unit;
			}
		}

		/// <summary>
		/// Builds a predefined unit from its UnitDefinition: a unit expression, a labelled multiple
		/// of a reference unit, or a labelled (and prefixed) unit expression.
		/// </summary>
		private static Unit build(Enum id)
		{
			if(id.Equals(CommonUnits.none)) { return NoUnit.instance; }
			if(id.Equals(DerivedQuantity.celsius)) { return SimpleUnit.degCelsius; }
			UnitDefinitionAttribute def = attribute<UnitDefinitionAttribute>(id);
			if(def.Label == null) { return parse(def.Expression); }
			Unit unit;
			if(def.Prefix == null)
			{
				SimpleUnit.tryParseReferenceUnit(def.Expression,out unit);
				return new SimpleUnit((RefUnit)unit,def.Label,def.Scale);
			}
			UnitPrefix prefix;
			UnitPrefix.tryParse(def.Prefix,out prefix);
			unit = parse(def.Expression);
			return new CompoundUnit(def.Label,prefix,unit as CompoundUnit ?? new CompoundUnit(unit,1));
		}

		/// <summary>
		/// The attribute T on the enum field of <paramref name="id"/> (or on an alias of it).
		/// </summary>
		private static T attribute<T>(Enum id) where T : Attribute
		{
			foreach(FieldInfo field in id.GetType().GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				T attr = (T)Attribute.GetCustomAttribute(field,typeof(T));
				if(attr != null && id.Equals(field.GetValue(null))) { return attr; }
			}
			return null;
		}

		private UnitNameAttribute predefinedName()
		{
			Dictionary<string, Enum> bySymbol;
			lock(_lock)
			{
				if(_bySymbol == null)
				{
					bySymbol = new Dictionary<string, Enum>();
					foreach(Enum id in Enum.GetValues(typeof(CommonUnits))) { bySymbol[predefined(id).ToString()] = id; }
					foreach(Enum id in Enum.GetValues(typeof(DerivedQuantity))) { bySymbol[predefined(id).ToString()] = id; }
					_bySymbol = bySymbol;
				}
				bySymbol = _bySymbol;
			}
			Enum found;
			if(!bySymbol.TryGetValue(ToString(),out found) || !Equals(predefined(found))) { return null; }
			return attribute<UnitNameAttribute>(found);
		}

		#endregion
	}
}
