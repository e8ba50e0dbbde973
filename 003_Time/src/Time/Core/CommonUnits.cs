/*
 * Lists the common units as enum members whose attributes carry the data: UnitName gives a short
 * symbol and a long name, and UnitDefinition gives a definition. Most definitions are a single
 * expression over other unit symbols, such as "m^2/day". Others take three arguments, such as
 * ("kL", "k", "L") or ("t", "g", 1e6). Ignore sits on both members of every aliased pair, not only
 * on the later name.
 */
using TIME.Core.Metadata;
using TIME.Core.Units;

namespace TIME.Core
{
	/// <summary>
	/// The units most often used in models; Unit.PredefinedUnit gives the Unit for each, built
	/// from its UnitDefinition and named by its UnitName. Members sharing a value (aliases) are
	/// marked Ignore, as Enum.ToString may give any of their names.
	/// </summary>
	public enum CommonUnits
	{
		/// <summary>
		/// none is the first member and so has the value zero, the default of any CommonUnits
		/// field; unittype_no_unit and unittype_ro share that value.
		/// </summary>
		[Ignore, UnitName("", "none")] none,
		[Ignore] unittype_no_unit = none,
		[Ignore] unittype_ro = none,
		[UnitName("%", "percent"), UnitDefinition("%", "c", "")] percent,
		[UnitName("proportion", "proportion"), UnitDefinition("proportion", "", "")] proportion,

		[UnitName("mm", "millimetres"), UnitDefinition("mm")] millimetres,
		[UnitName("cm", "centimetres"), UnitDefinition("cm")] centimetres,
		/// <summary>
		/// tenCM is named "10cm" but defined by the symbol "dm", and hundM by the string "100m".
		/// </summary>
		[UnitName("10cm", "tens of centimetres"), UnitDefinition("dm")] tenCM,
		[UnitName("m", "metres"), UnitDefinition("m")] metres,
		[UnitName("100m", "hundreds of metres"), UnitDefinition("100m")] hundM,
		[UnitName("km", "kilometres"), UnitDefinition("km")] kilometres,

		[UnitName("cm^2", "square centimetres"), UnitDefinition("cm^2")] squareCentimetres,
		[UnitName("m^2", "square metres"), UnitDefinition("m^2")] squareMetres,
		/// <summary>
		/// The hectare is defined as hm^2: a square 100 m on each side, which is 10,000 m^2.
		/// </summary>
		[UnitName("ha", "hectares"), UnitDefinition("hm^2")] hectare,
		[Ignore, UnitName("km^2", "square kilometres"), UnitDefinition("km^2")] squareKilometres,
		[Ignore] KM2 = squareKilometres,

		[UnitName("cm^3", "cubic centimetres"), UnitDefinition("cm^3")] cubicCentimetres,
		/// <summary>
		/// Litres rest on dm^3, one litre being a cubic decimetre; kL, ML and GL attach the metric
		/// prefixes k, M and G to L, so 1 ML is 1,000,000 L.
		/// </summary>
		[UnitName("L", "litres"), UnitDefinition("L", "", "dm^3")] litres,
		[UnitName("kL", "kilolitres"), UnitDefinition("kL", "k", "L")] kiloLitres,
		[UnitName("m^3", "cubic metres"), UnitDefinition("m^3")] cubicMetres,
		[UnitName("ML", "megalitres"), UnitDefinition("ML", "M", "L")] megaLitre,
		[UnitName("GL", "gigalitres"), UnitDefinition("GL", "G", "L")] gigaLitre,

		[UnitName("ug", "micrograms"), UnitDefinition("ug")] micrograms,
		[UnitName("mg", "milligrams"), UnitDefinition("mg")] milligrams,
		[UnitName("g", "grams"), UnitDefinition("g")] grams,
		[UnitName("kg", "kilograms"), UnitDefinition("kg")] kilograms,
		/// <summary>
		/// Tonnes are given against grams by a factor: 1 t = 1e6 g and 1 kt = 1e9 g.
		/// </summary>
		[UnitName("t", "tonnes"), UnitDefinition("t", "g", 1e6)] metricTon,
		[UnitName("kt", "kilotonnes"), UnitDefinition("kt", "g", 1e9)] kiloTon,

		[UnitName("s", "seconds"), UnitDefinition("s")] second,
		/// <summary>
		/// Time units are factors of the second: 60 per minute, 3600 per hour, 86400 per day, 7 ×
		/// 86400 = 604800 per week, and 365.25 × 86400 = 31557600 per year.
		/// </summary>
		[UnitName("min", "minutes"), UnitDefinition("min", "s", 60)] minute,
		[UnitName("h", "hours"), UnitDefinition("h", "s", 3600)] hour,
		/// <summary>
		/// Day, week and year are defined under the symbols "day", "week" and "year", while their
		/// short names are "d", "wk" and "yr"; the rate definitions below use the long symbols,
		/// e.g. "m/day".
		/// </summary>
		[UnitName("d", "days"), UnitDefinition("day", "s", 86400)] day,
		[UnitName("wk", "weeks"), UnitDefinition("week", "s", 604800)] week,
		[UnitName("yr", "years"), UnitDefinition("year", "s", 31557600)] year,

		/// <summary>
		/// Rates and ratios are quotients of the symbols above, so "mm/year" divides millimetres by
		/// the 31557600-second year.
		/// </summary>
		[UnitName("m/s", "metres per second"), UnitDefinition("m/s")] metresPerSecond,
		[UnitName("m/d", "metres per day"), UnitDefinition("m/day")] metresPerDay,
		[UnitName("m/yr", "metres per year"), UnitDefinition("m/year")] metresPerYear,
		[UnitName("mm/h", "millimetres per hour"), UnitDefinition("mm/h")] mmPerHour,
		[Ignore, UnitName("mm/d", "millimetres per day"), UnitDefinition("mm/day")] mmPerDay,
		[Ignore] MM_per_Day = mmPerDay,
		[UnitName("mm/yr", "millimetres per year"), UnitDefinition("mm/year")] mmPerYear,
		[UnitName("m^2/s", "square metres per second"), UnitDefinition("m^2/s")] metresSquaredPerSecond,
		[UnitName("m^2/d", "square metres per day"), UnitDefinition("m^2/day")] metresSquaredPerDay,

		[UnitName("L/s", "litres per second"), UnitDefinition("L/s")] LPerSecond,
		[Ignore, UnitName("m^3/s", "cubic metres per second"), UnitDefinition("m^3/s")] cubicMetresPerSecond,
		[Ignore] m3s = cubicMetresPerSecond,
		/// <summary>
		/// A kilolitre equals a cubic metre, matching the alias m3d that shares KLperDay's value.
		/// </summary>
		[Ignore, UnitName("kL/d", "kilolitres per day"), UnitDefinition("kL/day")] KLperDay,
		[Ignore] m3d = KLperDay,
		[UnitName("kL/yr", "kilolitres per year"), UnitDefinition("kL/year")] KLPerYear,
		[Ignore, UnitName("ML/d", "megalitres per day"), UnitDefinition("ML/day")] MLPerDay,
		[Ignore] ML_per_Day = MLPerDay,
		[UnitName("ML/wk", "megalitres per week"), UnitDefinition("ML/week")] MLPerWeek,
		[UnitName("ML/yr", "megalitres per year"), UnitDefinition("ML/year")] MLPerYear,
		[UnitName("GL/d", "gigalitres per day"), UnitDefinition("GL/day")] GLPerDay,

		[UnitName("ug/L", "micrograms per litre"), UnitDefinition("ug/L")] ugPerL,
		[UnitName("mg/L", "milligrams per litre"), UnitDefinition("mg/L")] mgPerL,
		[UnitName("g/L", "grams per litre"), UnitDefinition("g/L")] gPerL,
		[UnitName("g/kg", "grams per kilogram"), UnitDefinition("g/kg")] gPerKg,
		[UnitName("kg/m^3", "kilograms per cubic metre"), UnitDefinition("kg/m^3")] kgPerM3,
		[UnitName("t/m^3", "tonnes per cubic metre"), UnitDefinition("t/m^3")] tonPerM3,

		[UnitName("kg/d", "kilograms per day"), UnitDefinition("kg/day")] KgPerDay,
		[UnitName("kg/yr", "kilograms per year"), UnitDefinition("kg/year")] KgPerYear,
		[UnitName("t/d", "tonnes per day"), UnitDefinition("t/day")] tonPerDay,
		[UnitName("t/yr", "tonnes per year"), UnitDefinition("t/year")] tonPerYear,
		[UnitName("kt/d", "kilotonnes per day"), UnitDefinition("kt/day")] kiloTonPerDay,
		[UnitName("kt/yr", "kilotonnes per year"), UnitDefinition("kt/year")] kiloTonPerYear,
		/// <summary>
		/// t/hm^2 uses the same hm^2 as hectare, and tonnes per hectare per year extends it to
		/// t/hm^2/year.
		/// </summary>
		[UnitName("t/ha", "tonnes per hectare"), UnitDefinition("t/hm^2")] tonPerHa,
		[UnitName("t/ha/yr", "tonnes per hectare per year"), UnitDefinition("t/hm^2/year")] tonPerHaPerYear,
		[UnitName("t/km", "tonnes per kilometre"), UnitDefinition("t/km")] tonPerKm,
		[UnitName("t/km/yr", "tonnes per kilometre per year"), UnitDefinition("t/km/year")] tonPerKmPerYear,
		[UnitName("t/km^2", "tonnes per square kilometre"), UnitDefinition("t/km^2")] tonPerKm2,
		[UnitName("t/km^2/yr", "tonnes per square kilometre per year"), UnitDefinition("t/km^2/year")] tonPerKm2PerYear,

		/// <summary>
		/// W itself is defined as J/s in DerivedQuantity; these members prefix it, e.g. 1 MW = 1000
		/// kW.
		/// </summary>
		[UnitName("kW", "kilowatts"), UnitDefinition("kW", "k", "W")] kW,
		[UnitName("MW", "megawatts"), UnitDefinition("MW", "M", "W")] MW,
		[UnitName("GW", "gigawatts"), UnitDefinition("GW", "G", "W")] GW,
		[UnitName("kW/h", "kilowatts per hour"), UnitDefinition("kW/h")] kWPerHour,
		[UnitName("MW/h", "megawatts per hour"), UnitDefinition("MW/h")] MWPerHour,
		[UnitName("GW/h", "gigawatts per hour"), UnitDefinition("GW/h")] GWPerHour,

		/// <summary>
		/// Cost units divide "$" by the symbols above, e.g. "$/ML" per megalitre and "$/m^3" per
		/// cubic metre.
		/// </summary>
		[UnitName("$", "dollars"), UnitDefinition("$")] dollars,
		[UnitName("$/yr", "dollars per year"), UnitDefinition("$/year")] dollarsPerYear,
		[UnitName("$/kg", "dollars per kilogram"), UnitDefinition("$/kg")] dollarsPerKilogram,
		[UnitName("$/t", "dollars per tonne"), UnitDefinition("$/t")] dollarsPerTon,
		[UnitName("$/L", "dollars per litre"), UnitDefinition("$/L")] dollarsPerLitre,
		[UnitName("$/ML", "dollars per megalitre"), UnitDefinition("$/ML")] dollarsPerML,
		[UnitName("$/m", "dollars per metre"), UnitDefinition("$/m")] dollarsPerM,
		[UnitName("$/km", "dollars per kilometre"), UnitDefinition("$/km")] dollarsPerKm,
		[UnitName("$/m^2", "dollars per square metre"), UnitDefinition("$/m^2")] dollarsPerM2,
		[UnitName("$/km^2", "dollars per square kilometre"), UnitDefinition("$/km^2")] dollarsPerKm2,
		[UnitName("$/m^3", "dollars per cubic metre"), UnitDefinition("$/m^3")] dollarsPerM3
	}
}
