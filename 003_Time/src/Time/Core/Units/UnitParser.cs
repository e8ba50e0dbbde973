/*
 * Turns unit strings such as "kg.m/s^2" into Unit objects. tryParse splits on dots and slashes,
 * and parse handles each operator and exponent. parseSingle then finds a known derived or
 * reference unit at the end of each piece and reads whatever comes before it as a prefix or a
 * numeric scale. The resulting pieces are multiplied together, starting from NoUnit.
 */
using System;
using System.Text.RegularExpressions;
namespace TIME.Core.Units
{
	using DQ = TIME.Core.DerivedQuantity;
	public class UnitParser
	{
		static Regex _dotOrSlash = new Regex(@"([/\.])");
		static Regex _hat = new Regex(@"\^");

		/// <summary>
		/// The capturing group in _dotOrSlash keeps separators in the Split output. A valid array
		/// therefore has odd length, with units at even indexes and separators at odd ones.
		/// </summary>
		static private bool isWellFormed(string[] elemts)
		{
			if( (elemts.Length %2) != 1)
			{
				return false;
			}

			int n = elemts.Length/2;
			for(int i=0;i<n;i++)
			{
				if(!_dotOrSlash.Match(elemts[2*i+1]).Success) { return false; }
			}
			return true;
		}

		/// <summary>
		/// "none", "dimensionless" and the empty string, in any case, all parse to NoUnit.
		/// </summary>
		static private bool dimensionless(string str)
		{
			string tmp = str.ToLower();
			return tmp=="none" || tmp=="" || tmp=="dimensionless";
		}

		public static bool tryParse(string str,out Unit unit)
		{
			Unit u = NoUnit.instance;
			unit = NoUnit.instance;
			if(dimensionless(str))
			{
				return true;
			}
			// Example: "kg.m/s^2" splits into ["kg", ".", "m", "/", "s^2"].
			string[] elemts = _dotOrSlash.Split(str);
			if(!isWellFormed(elemts))
			{
				return false;
			}
			string[] stripped = new string[elemts.Length+1];
			// A leading "." is prepended so that every unit token follows an operator, giving
			// pairs such as (".", "kg"), (".", "m"), ("/", "s^2").
			stripped[0] = ".";
			elemts.CopyTo(stripped,1);
			int n = stripped.Length/2;
			for(int i=0;i<n;i++)
			{
				Unit unit2;
				// Any failing piece resets the output to NoUnit and stops the parse.
				if(!parse(stripped[2*i],stripped[2*i+1],out unit2))
				{
					unit = NoUnit.instance;
					return false;
				}
				u *= unit2;
			}
			unit = u;
			return true; 
		}

		private static bool parse(string theOperator, string str, out Unit unit)
		{
			unit = NoUnit.instance;
			bool positive;
			if(theOperator==".")
			{
				positive=true;
			}
			else if(theOperator=="/")
			{
				positive=false;
			}
			else
			{
				return false;
			}
			int power=1;

			// One "^" splits off an integer exponent, which may be negative. Two or more, or an
			// exponent that is not an integer, make the piece fail.
			string[] base_exp = _hat.Split(str);
			if(base_exp.Length==2)
			{
				try
				{
					power = int.Parse(base_exp[1]);
				}
				catch
				{
					return false;
				}
				if(!parseSingle(base_exp[0],out unit))
				{
					return false; 
				}
			}
			else if(base_exp.Length==1)
			{
				if(!parseSingle(base_exp[0],out unit))
				{
					return false;
				}
			}
			else
			{
				return false;
			}
			// Division negates the exponent, so "/s^2" becomes s to the power -2.
			unit = unit.pow(positive ? power : -power);
			return true;
		}

		private static bool parseSingle(string str, out Unit unit)
		{
			unit = NoUnit.instance;
			string prefix,subString;
			UnitPrefix prefix_obj ;
			Unit refu;
			// Tries suffixes from the whole string down to the last character. The first suffix
			// that is a derived or reference unit decides the result, and the loop does not go on
			// to shorter ones. A whole-string match such as "kW" is found at i = 0 and leaves an
			// empty prefix.
			for(int i=0;i<str.Length;i++)
			{
				subString = str.Substring(i,str.Length-i);
				if(parseDerivedUnit(subString,out refu) || SimpleUnit.tryParseReferenceUnit(subString, out refu))
				{
					// Derived units are checked before reference units, so a symbol that could be
					// both is treated as derived.
					if(parseDerivedUnit(subString,out refu))
					{
						prefix = str.Substring(0,i);
						if(UnitPrefix.tryParse(prefix,out prefix_obj))
						{
							if(prefix_obj== UnitPrefix.none)
							{
								unit = refu;
								return true;
							}

							//we have an additional prefix
							if(refu == SimpleUnit.degCelsius)
							{
								unit = new CompoundUnit(prefix_obj,SimpleUnit.degCelsius);
								return true;
							}
							else if(refu is CompoundUnit)
							{
								unit = new CompoundUnit(prefix_obj,(CompoundUnit)refu);
								return true;
							}	
							else
							{
								// Prefixes are applied only to degC and to compound derived units;
								// any other prefixed derived unit fails.
								return false;
							}
						}
						else
						{
							// Leading text that is not a unit prefix is tried as a numeric scale
							// factor.
							return parseScaled(str,prefix,refu,out unit);
						}
					}
					else if(SimpleUnit.tryParseReferenceUnit(subString,out refu))
					{
						prefix = str.Substring(0,i);
					
						if(UnitPrefix.tryParse(prefix,out prefix_obj))
						{
							if(refu is RefUnit)
							{
								unit = new SimpleUnit(prefix_obj, (RefUnit)refu);
								return true;
							}
							else
							{
								return false;
							}
						}
						else
						{
							return parseScaled(str,prefix,refu,out unit);
						}
					}
				}
			}
			
			return false;
		}

		/// <summary>
		/// Parses the leading text as a double; on success, builds a SimpleUnit labelled with the
		/// whole string and scaled by that number. Only RefUnit and SimpleUnit references can be
		/// scaled.
		/// </summary>
		private static bool parseScaled(string str, string prefix, Unit reference, out Unit unit)
		{
			unit = NoUnit.instance;
			double theScale ;
			if(Double.TryParse(prefix,out theScale))
			{
				if(reference is RefUnit)
				{
					unit = new SimpleUnit( (RefUnit)reference,str,theScale);
					return true;
				}
				else if(reference is SimpleUnit)
				{
					unit = new SimpleUnit((SimpleUnit)reference,str,theScale,0);
					return true;
				}
			}
			return false;
		}

		private static bool parseDerivedUnit(string str, out Unit unit)
		{
			unit = NoUnit.instance;

			// Exact, case-sensitive match on a fixed list of symbols. "C" gives electric charge,
			// while Celsius is written "degC".
			switch (str)
			{
					// Derived Units supported in source file for Unit class.
				case "Hz":
					unit = Unit.PredefinedUnit(DQ.frequency);
					return true;
				case "N":
					unit = Unit.PredefinedUnit(DQ.force);
					return true;
				case "Pa":
					unit = Unit.PredefinedUnit(DQ.pressure);
					return true;
				case "J":
					unit = Unit.PredefinedUnit(DQ.energy);
					return true;
				case "W":
					unit = Unit.PredefinedUnit(DQ.power);
					return true;
				case "degC":
					unit = SimpleUnit.degCelsius;
					return true;
				case "C":
					unit = Unit.PredefinedUnit(DQ.electricCharge);
					return true;
				case "V":
					unit = Unit.PredefinedUnit(DQ.electricPotentialDifference);
					return true;
				case "F":
					unit = Unit.PredefinedUnit(DQ.capacitance);
					return true;
				case "ohm":
					unit = Unit.PredefinedUnit(DQ.electricResistance);
					return true;
				case "S":
					unit = Unit.PredefinedUnit(DQ.electricConductance);
					return true;
				case "Wb":
					unit = Unit.PredefinedUnit(DQ.magneticFlux);
					return true;
				case "T":
					unit = Unit.PredefinedUnit(DQ.magneticFluxDensity);
					return true;
				case "H":
					unit = Unit.PredefinedUnit(DQ.inductance);
					return true;
				case "Bq":
					unit = Unit.PredefinedUnit(DQ.radionucleideActivity);
					return true;

					// Derived Units from CommonUnits enum
				case "min":
					unit = Unit.PredefinedUnit(CommonUnits.minute);
					return true;
				case "h":
					unit = Unit.PredefinedUnit(CommonUnits.hour);
					return true;
				case "day":
					unit = Unit.PredefinedUnit(CommonUnits.day);
					return true;
				case "week":
					unit = Unit.PredefinedUnit(CommonUnits.week);
					return true;
				case "L":
					unit = Unit.PredefinedUnit(CommonUnits.litres);
					return true;
				case "ML":
					unit = Unit.PredefinedUnit(CommonUnits.megaLitre);
					return true;
				case "kL":
					unit = Unit.PredefinedUnit(CommonUnits.kiloLitres);
					return true;
				case "GL":
					unit = Unit.PredefinedUnit(CommonUnits.gigaLitre);
					return true;
				case "t":
					unit = Unit.PredefinedUnit(CommonUnits.metricTon);
					return true;
				case "kt":
					unit = Unit.PredefinedUnit(CommonUnits.kiloTon);
					return true;
				case "year":
					unit = Unit.PredefinedUnit(CommonUnits.year);
					return true;
				case "%":
					unit = Unit.PredefinedUnit(CommonUnits.percent);
					return true;
				case "proportion":
					unit = Unit.PredefinedUnit(CommonUnits.proportion);
					return true;
				case "kW":
					unit = Unit.PredefinedUnit(CommonUnits.kW);
					return true;
				case "MW":
					unit = Unit.PredefinedUnit(CommonUnits.MW);
					return true;
				case "GW":
					unit = Unit.PredefinedUnit(CommonUnits.GW);
					return true;
				default:
					return false;
			}
		}
	}
}
