/*
 * Lists the SI derived units, each defined either from base units, such as kg.m.s^-2 for the
 * newton, or from earlier members, such as N/m^2 for the pascal and J/s for the watt. The
 * definitions therefore chain back through the list, with "." joining factors and "^-" marking a
 * negative power.
 */
using TIME.Core.Metadata;
using TIME.Core.Units;

namespace TIME.Core
{
	/// <summary>
	/// The SI derived quantities; Unit.PredefinedUnit gives the Unit for each, built from its
	/// UnitDefinition and named by its UnitName.
	/// </summary>
	public enum DerivedQuantity
	{
		/// <summary>
		/// Hertz and becquerel share the definition s^-1.
		/// </summary>
		[UnitName("Hz", "hertz"), UnitDefinition("Hz", "", "s^-1")] frequency,
		[UnitName("N", "newtons"), UnitDefinition("N", "", "kg.m.s^-2")] force,
		[UnitName("Pa", "pascals"), UnitDefinition("Pa", "", "N/m^2")] pressure,
		[UnitName("J", "joules"), UnitDefinition("J", "", "N.m")] energy,
		[UnitName("W", "watts"), UnitDefinition("W", "", "J/s")] power,
		[UnitName("C", "coulombs"), UnitDefinition("C", "", "A.s")] electricCharge,
		[UnitName("V", "volts"), UnitDefinition("V", "", "W/A")] electricPotentialDifference,
		[UnitName("F", "farads"), UnitDefinition("F", "", "C/V")] capacitance,
		[UnitName("ohm", "ohms"), UnitDefinition("ohm", "", "V/A")] electricResistance,
		[UnitName("S", "siemens"), UnitDefinition("S", "", "A/V")] electricConductance,
		[UnitName("Wb", "webers"), UnitDefinition("Wb", "", "V.s")] magneticFlux,
		[UnitName("T", "teslas"), UnitDefinition("T", "", "Wb/m^2")] magneticFluxDensity,
		[UnitName("H", "henries"), UnitDefinition("H", "", "Wb/A")] inductance,
		/// <summary>
		/// celsius has a name but, unlike every other member, no UnitDefinition.
		/// </summary>
		[UnitName("degC", "degrees Celsius")] celsius,
		[UnitName("Bq", "becquerels"), UnitDefinition("Bq", "", "s^-1")] radionucleideActivity,
		/// <summary>
		/// N/m and W/m^2 are single expressions, without the empty middle argument used above.
		/// </summary>
		[UnitName("N/m", "newtons per metre"), UnitDefinition("N/m")] surfaceTension,
		[UnitName("W/m^2", "watts per square metre"), UnitDefinition("W/m^2")] heatFluxDensity
	}
}
