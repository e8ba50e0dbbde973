/*
 * Exercises the units library through NUnit. Predefined units from the CommonUnits and
 * DerivedQuantity enums are checked against hand-written tables of dimension exponents and scaling
 * factors. Ad-hoc units built from prefixes, products, quotients and powers are converted, parsed,
 * printed, cloned, serialised and compared. Private helpers build groups of units that should be
 * interchangeable, and they wrap paired assertions so most checks run in both directions. The
 * nested PredefinedUnitCheck classes hold the expected values; their allKnown factories return
 * dictionaries keyed by enum value, and the enum-walking tests fail for any value missing from
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NUnit.Framework;
using TIME.Core;
using TIME.Core.Units;
using TIME.Core.Metadata;
using TIME.DataTypes.IO;
using TIME.Tests.CoreTests.Units;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.CoreTests
{
    /// <summary>
    /// Unit Tests for the Units Framework
    /// </summary>
    [TestFixture]
    public class TestUnits
    {
        /// <summary>
        /// Throws an NUnit AssertionException so the test fails with a message naming the enum type
        /// and the value whose predefined unit came back null or NoUnit. The caller decides which
        /// values are allowed to be empty.
        /// </summary>
        private static void throwExceptionPredefinedUnitIncompleteImplementation(Type enumType, object enumeration)
        {
            throw new AssertionException("It seems that the " + enumType.Name + " " + enumeration + " is not fully predefined");
        }

        /// <summary>
        /// Parses a string and checks only that the result is commensurate with length over time.
        /// The Boolean returned by tryParse is not checked, so the outcome rests on compatible()
        /// alone. The message reads as a positive statement but is shown only when the check fails.
        /// </summary>
        protected static void speedParsing(String str)
        {
            Unit speed;
            UnitParser.tryParse(str, out speed);
            // The reference is built from base units rather than parsed, so the comparison does
            // not depend on the parser being tested.
            Unit speedRef = BaseUnit.length / BaseUnit.time;
            Assert.IsTrue(speedRef.compatible(speed), "The parsed unit string " + str +
                " is commensurate to speed");
        }

        /// <summary>
        /// Builds seven units that should all equal refUnit, meaning compatible both ways with a
        /// conversion factor of exactly 1: the unit itself, a clone, a factor-1.0 SimpleUnit over
        /// it, a nano-of-giga prefixed copy, a base-unit form, and two compounds that divide and
        /// multiply by the same extra units. testUnitEquality relies on each group being mutually
        /// equal and incompatible with every other group.
        /// </summary>
        private static Unit[] generateEqualUnits(RefUnit refUnit)
        {
            List<Unit> units = new List<Unit>();

            units.Add(refUnit);
            units.Add(refUnit.clone());
            // The label differs but the factor is 1.0, so this copy must still be equal; names
            // take no part in compatibility or conversion.
            units.Add(new SimpleUnit(refUnit, "Some fictive unit name", 1.0));
            // nano times giga is 1e-9 × 1e9, a net factor of one. The inner product is formed
            // first, so a prefix is applied to a unit that already carries one.
            units.Add(UnitPrefix.nano * (UnitPrefix.giga * refUnit));
            // For mass, the base unit is the kilogram, which testPrefixedBaseUnits shows is 1000
            // of RefUnit.g, so the base unit alone would not equal grams. Milli times the kilogram
            // brings the factor back to 1. Every other reference unit is compared with its base
            // unit directly.
            if (!RefUnit.g.dimensions.commensurate(refUnit.dimensions))
            {
                // Avoid grams and only add SI base units
                units.Add(refUnit.baseUnit);
            }
            else
            {
                // Try to get a prefixed base unit
                units.Add(UnitPrefix.milli * refUnit.baseUnit);
            }
            // Divides and multiplies by luminous intensity and by amount squared, so the extra
            // exponents cancel to zero. The compound must reduce to the reference unit's own
            // dimensions with a factor of one.
            units.Add(refUnit / BaseUnit.luminousIntensity * BaseUnit.luminousIntensity / BaseUnit.amount.pow(2) * BaseUnit.amount.pow(2));
            // The same cancellation runs through degCelsius, an offset unit, and through electric
            // current squared. The test expects that cancelling an offset unit inside a compound
            // leaves neither a scale nor a dimension behind.
            units.Add(refUnit / SimpleUnit.degCelsius * SimpleUnit.degCelsius / BaseUnit.electricCurrent.pow(2) * BaseUnit.electricCurrent.pow(2));
            return units.ToArray();
        }

        /// <summary>
        /// Ten reference units. testUnitEquality expects each to be incompatible with all the
        /// others, so adding one here adds a whole group of seven units to that test.
        /// </summary>
        private static RefUnit[] allRefUnits()
        {
            return new RefUnit[]
            {
                RefUnit.A, RefUnit.cd, RefUnit.dollar, RefUnit.g,
                RefUnit.K, RefUnit.m, RefUnit.mol, RefUnit.rad,
                RefUnit.s, RefUnit.sr
            };
        }

        /// <summary>
        /// One group of equal units per reference unit, in allRefUnits order, giving ten groups of
        /// seven units.
        /// </summary>
        private static Unit[][] generateEqualUnitsBasedOnRefUnits()
        {
            List<Unit[]> result = new List<Unit[]>();

            foreach (RefUnit refUnit in allRefUnits())
            {
                result.Add(generateEqualUnits(refUnit));
            }

            return result.ToArray();
        }

        /// <summary>
        /// One unit of each kind used in the library (a prefixed SimpleUnit, a RefUnit, a BaseUnit,
        /// NoUnit, and a compound with a negative and squared exponent) for the serialisation round
        /// trip.
        /// </summary>
        private static Unit[] typesOfUnits()
        {
            return new Unit[]
            {
                new SimpleUnit(UnitPrefix.mega, RefUnit.m),
                RefUnit.m,
                BaseUnit.amount,
                NoUnit.instance,
                BaseUnit.amount / BaseUnit.electricCurrent * BaseUnit.length.pow(2) * BaseUnit.luminousIntensity.pow(-2)
            };
        }

        /// <summary>
        /// Dimension counterparts for the serialisation round trip: a base dimension, a
        /// supplementary one, a currency dimension, and a composite with mixed positive and
        /// negative exponents.
        /// </summary>
        private static Dimension[] typesOfDimensions()
        {
            return new Dimension[]
            {
                BaseDimension.amount,
                SupplementaryDimension.planeAngle,
                OtherDimension.currency,
                BaseDimension.amount / BaseDimension.electricCurrent * BaseDimension.length.pow(2) * BaseDimension.luminousIntensity.pow(-2)
            };
        }

        /// <summary>
        /// Each check is made in both directions, so an asymmetric result is caught. The factors
        /// are compared exactly to 1.00 with no tolerance, so any rounding residue left by a chain
        /// of prefixes fails here.
        /// </summary>
        private static void assertUnitEquality(Unit unit1, Unit unit2, string msgIfFailed)
        {
            Assert.IsTrue(unit1.compatible(unit2), msgIfFailed + "; found not compatible, " + identifyComparedUnits(unit1, unit2));
            Assert.IsTrue(unit2.compatible(unit1), msgIfFailed + "; found not compatible, " + identifyComparedUnits(unit2, unit1));
            Assert.AreEqual(1.00, unit1.conversionFactor(unit2), msgIfFailed + "; conversion factor not 'one', " + identifyComparedUnits(unit1, unit2));
            Assert.AreEqual(1.00, unit2.conversionFactor(unit1), msgIfFailed + "; conversion factor not 'one', " + identifyComparedUnits(unit2, unit1));
        }

        /// <summary>
        /// The counterpart for units that must not convert: both directions must report
        /// incompatible.
        /// </summary>
        private static void assertNotCompatible(Unit unit1, Unit unit2, string msgIfFailed)
        {
            Assert.IsTrue(!unit1.compatible(unit2), msgIfFailed + "; found compatible, " + identifyComparedUnits(unit1, unit2));
            Assert.IsTrue(!unit2.compatible(unit1), msgIfFailed + "; found compatible, " + identifyComparedUnits(unit2, unit1));
        }

        /// <summary>
        /// Runtime type plus ShortName identifies a unit in failure messages, since units of
        /// different classes can share a label.
        /// </summary>
        private static string identifyComparedUnits(Unit unit1, Unit unit2)
        {
            return "[" + unit1.GetType() + ", " + unit1.ShortName + "]-[" + unit2.GetType() + ", " + unit2.ShortName + "]";
        }

        /// <summary>
        /// Maps an enum value to its predefined unit. Any enum that is not CommonUnits is cast to
        /// DerivedQuantity, so passing another enum type throws InvalidCastException here.
        /// </summary>
        private static Unit getUnit(Enum x)
        {
            if (x is CommonUnits)
            {
                return Unit.PredefinedUnit((CommonUnits)x);
            }
            return Unit.PredefinedUnit((DerivedQuantity)x);
        }

        /// <summary>
        /// Round trip: the unit's ToString output must parse back to a unit equal to the original,
        /// with identical ToString, ShortName and LongName. A null parse result is replaced by
        /// NoUnit.instance, which lets a dimensionless unit still match. tryParse's return value is
        /// not checked.
        /// </summary>
        private static void ParseUnitTest(Unit u)
        {
            Unit parsed;
            Unit.tryParse(u.ToString(), out parsed);
            if (parsed == null)
            {
                parsed = NoUnit.instance;
            }
            Assert.IsTrue(u.Equals(parsed), "Unit.equale are NOT equilavent:" + u + " and " + parsed);
            Assert.AreEqual(u.ToString(), parsed.ToString(), "Unit ToStrings are NOT equilavent.");
            Assert.AreEqual(u.ShortName, parsed.ShortName, "Unit ShortName are NOT equilavent.");
            Assert.AreEqual(u.LongName, parsed.LongName, "Unit LongName are NOT equilavent.");
        }

        /// <summary>
        /// The returned factor must turn mmPerDay into the flow given by
        /// UnitConversions.mmPerDayToCumecs. Depth per time and volume per time differ by an area,
        /// so CanConvert has to use the quantity it is called on to bridge them. The factor is
        /// applied linearly and compared with an absolute tolerance of 1e-9.
        /// </summary>
        private static void checkMmPerDayToCumecs(double areaSquareKM, double mmPerDay, Quantity qtt, Unit from, Unit to)
        {
            double factor;
            Assert.IsTrue(qtt.CanConvert(out factor, from, to), "Conversion from mm/day to cumecs, knowing the catchment area, should be possible");
            Assert.AreEqual(UnitConversions.mmPerDayToCumecs(mmPerDay, areaSquareKM), factor * mmPerDay, 1e-9, "Incorrect conversion from mm/day to cumecs");
        }

        /// <summary>
        /// Walks every CommonUnits value by name. Only CommonUnits.none may map to null or NoUnit.
        /// Every value must also have a row in PredefinedCommonUnitCheck.allKnown, so adding an
        /// enum value without a table row fails this test.
        /// </summary>
        [Test]
        public void testCommonUnits()
        {
            Type enumType = typeof(CommonUnits);
            string[] names = Enum.GetNames(enumType);
            Dictionary<CommonUnits, PredefinedCommonUnitCheck> checks = PredefinedCommonUnitCheck.allKnown();
            foreach (string name in names)
            {
                CommonUnits commonUnit = (CommonUnits)Enum.Parse(enumType, name, false);
                Unit unit = Unit.PredefinedUnit(commonUnit);
                // NoUnit is accepted for none only. The table row for none (all exponents zero,
                // multiple 1.0) is still applied below.
                if (unit is NoUnit || unit == null)
                {
                    if (commonUnit != CommonUnits.none)
                    {
                        throwExceptionPredefinedUnitIncompleteImplementation(enumType, commonUnit);
                    }
                }
                Assert.IsTrue(checks.ContainsKey(commonUnit), "There is no unit test set up for " + commonUnit);
                checks[commonUnit].check(unit);
            }
        }

        /// <summary>
        /// Converting deg C to milli deg C gives a factor of 1000, because one deg C is 1000 m deg
        /// C. The offset output is received but not asserted; only the scale of a prefixed offset
        /// unit is under test.
        /// </summary>
        [Test]
        public void testCompoundVsSimple()
        {
            SimpleUnit celsius = SimpleUnit.degCelsius;
            CompoundUnit milliCelsius = new CompoundUnit(UnitPrefix.milli, celsius);
            double offset;
            double factor = celsius.conversionFactor(milliCelsius, out offset);
            Assert.AreEqual(1000.0, factor, "deg. Celsius is 1000 milli deg. Celsius");
        }

        [Test]
        public void testConvertComplexCases()
        {
            BaseUnit length = BaseUnit.length;
            BaseUnit time = BaseUnit.time;
            BaseUnit current = BaseUnit.electricCurrent;
            BaseUnit mass = BaseUnit.mass;
            Unit mile = new SimpleUnit(length, "mile", 1.6, 0.0);
            Unit weirdTime = new SimpleUnit(time, "weirdTime", 1.5, 0.0);
            Unit weirdCurrent = new SimpleUnit(current, "weirdCur", 1.4, 0.0);
            Unit weirdMass = new SimpleUnit(mass, "weirdTime", 1.3, 0.0);
            // add(unit, power) raises a whole unit expression to a power inside an empty
            // CompoundUnit. The two compounds are then divided.
            CompoundUnit numerator = new CompoundUnit();
            numerator.add(mile * mile / weirdTime, 2);
            CompoundUnit denominator = new CompoundUnit();
            denominator.add(weirdCurrent / (weirdMass * weirdMass * weirdMass), 3);
            Unit complex = numerator / denominator;
            // The target has the same shape as complex but is built purely from base units, so the
            // factor is the product of the weird units' scales raised to their net powers.
            double factor = complex.conversionFactor((length.pow(2) / time).pow(2) / (current / mass.pow(3)).pow(3));
            // Traced factors: the numerator is (mile²/weirdTime)², and 1.6 × 1.6 / 1.5 = 1.70667,
            // squared. The denominator is (weirdCur/weirdMass³)³, and 1.4 / 1.3³ = 1.4 / 2.197 =
            // 0.63723, cubed. The overall factor is the first over the second.
            double expected = Math.Pow(1.706666666666667, 2.0) / Math.Pow(0.6372325898953116, 3.0);
            Assert.AreEqual(expected, factor, 1e-10, "Testing conversion factor in a complex CompoundUnit");
        }

        [Test]
        public void testConvertMass()
        {
            // mg is 0.001 of the gram reference, so 1200 mg is 1.2 g and 1,500,000 mg is 1.5 kg.
            // The tolerances are 1e-14 absolute.
            Assert.IsTrue(Unit.PredefinedUnit(CommonUnits.milligrams).compatible(Unit.PredefinedUnit(CommonUnits.grams)), "Can convert mg->g");
            Assert.IsTrue(Unit.PredefinedUnit(CommonUnits.milligrams).compatible(Unit.PredefinedUnit(CommonUnits.kilograms)), "Can convert mg->kg");
            Assert.IsTrue(Unit.PredefinedUnit(CommonUnits.milligrams).compatible(Unit.PredefinedUnit(CommonUnits.metricTon)), "Can convert mg->ton");
            Assert.AreEqual(1.2, Unit.PredefinedUnit(CommonUnits.milligrams).convert(1200.0, Unit.PredefinedUnit(CommonUnits.grams)), 1e-14, "Convert 1200mg->g");
            Assert.AreEqual(1.5, Unit.PredefinedUnit(CommonUnits.milligrams).convert(1500000.0, Unit.PredefinedUnit(CommonUnits.kilograms)), 1e-14, "Convert 1'500'000mg->kg");
        }

        [Test]
        public void testConvertToBaseUnits()
        {
            double value = 3.0;
            Unit tonPerSquareCm = Unit.PredefinedUnit(CommonUnits.metricTon) / Unit.PredefinedUnit(CommonUnits.squareCentimetres);
            // One t/cm² is 1e6 g over 1e-4 m², or 1000 kg over 1e-4 m², which is 1e7 kg/m², so 3
            // of them make 3e7. convertToBaseUnit returns that multiplier and reports the base
            // unit through its out parameter, which this test does not inspect.
            double expected = 3e7;
            Unit baseUnit;
            Assert.AreEqual(expected, value * tonPerSquareCm.convertToBaseUnit(out baseUnit), 1e-10, "Converting from T/cm^2 to kg/m^2");
        }

        [Test]
        public void testConvertVolumes()
        {
            // Compatibility is asserted in both directions before converting. 750 L is 0.75 m³
            // because a litre is 0.001 m³, and 1.25 m³ is 1250 L.
            Assert.IsTrue(Unit.PredefinedUnit(CommonUnits.cubicCentimetres).compatible(Unit.PredefinedUnit(CommonUnits.cubicMetres)), "Can convert cm^3->M^3");
            Assert.IsTrue(Unit.PredefinedUnit(CommonUnits.cubicMetres).compatible(Unit.PredefinedUnit(CommonUnits.cubicCentimetres)), "Can convert M^3->cm^3");
            Assert.IsTrue(Unit.PredefinedUnit(CommonUnits.cubicMetres).compatible(Unit.PredefinedUnit(CommonUnits.litres)), "Can convert M^3->L");
            Assert.IsTrue(Unit.PredefinedUnit(CommonUnits.litres).compatible(Unit.PredefinedUnit(CommonUnits.cubicMetres)), "Can convert L->M^3");
            Assert.AreEqual(0.75, Unit.PredefinedUnit(CommonUnits.litres).convert(750.0, Unit.PredefinedUnit(CommonUnits.cubicMetres)), 1e-10, "Convert 750 L->M^3");
            Assert.AreEqual(1250.0, Unit.PredefinedUnit(CommonUnits.cubicMetres).convert(1.25, Unit.PredefinedUnit(CommonUnits.litres)), 1e-10, "Convert 1.25 M^3->L");
        }

        [Test]
        public void testDerivedUnits()
        {
            // The same walk as testCommonUnits, over DerivedQuantity, but with no exempt value:
            // every derived quantity must yield a real unit and a table row.
            Type enumType = typeof(DerivedQuantity);
            string[] names = Enum.GetNames(enumType);
            Dictionary<DerivedQuantity, PredefinedDerivedUnitCheck> checks = PredefinedDerivedUnitCheck.allKnown();
            foreach (string name in names)
            {
                DerivedQuantity derived = (DerivedQuantity)Enum.Parse(enumType, name, false);
                Unit unit = Unit.PredefinedUnit(derived);
                if (unit is NoUnit || unit == null)
                {
                    throwExceptionPredefinedUnitIncompleteImplementation(enumType, derived);
                }
                Assert.IsTrue(checks.ContainsKey(derived), "There is no unit test set up for " + derived);
                checks[derived].check(unit);
            }
        }

        [Test]
        public void testDimensions()
        {
            // dimension(d) returns the exponent of base dimension d in a composite. Products add
            // exponents (length³ gives 3), quotients subtract (length/time/time gives time at -2),
            // and pow multiplies.
            Dimension dim = BaseDimension.mass;
            Assert.AreEqual(1, dim.dimension(BaseDimension.mass), "Dimension of mass");
            dim = BaseDimension.length;
            dim = dim * dim * dim;
            Assert.AreEqual(3, dim.dimension(BaseDimension.length), "Dimension of Volume regarding Length dimension - testing multiplication");
            dim = BaseDimension.mass * BaseDimension.length;
            Assert.AreEqual(1, dim.dimension(BaseDimension.mass), "Dimension of Mass.Langth regarding Length dimension - testing multiplication");
            Assert.AreEqual(1, dim.dimension(BaseDimension.length), "Dimension of Mass.Langth regarding Length dimension - testing multiplication");
            dim = BaseDimension.length / BaseDimension.time / BaseDimension.time;
            Assert.AreEqual(1, dim.dimension(BaseDimension.length), "Testing division - acceleration - Length should be 1 ");
            Assert.AreEqual(-2, dim.dimension(BaseDimension.time), "Testing division - acceleration - Time should be -2 ");
            dim = BaseDimension.length;
            dim = dim.pow(3);
            Assert.AreEqual(3, dim.dimension(BaseDimension.length), "Dimension of Volume regarding Length dimension - testing power operator");
        }

        [Test]
        public void testInvalidConversionFactorRequest()
        {
            // A dimensionless unit cannot convert to mass. conversionFactor must throw
            // ArgumentException rather than return a number.
            Assert.Throws<ArgumentException>(() => NoUnit.instance.conversionFactor(BaseUnit.mass));
        }

        [Test]
        public void testInvalidConversionRequest()
        {
            Unit mass = BaseUnit.mass;
            // convert between two base units of different dimensions must throw ArgumentException.
            Assert.Throws<ArgumentException>(() => mass.convert(2.0, BaseUnit.time));
        }

        [Test]
        public void testInvalidConversionRequestFromBaseUnitToCompound()
        {
            Unit speed = BaseUnit.length / BaseUnit.time;
            // From a base unit to a compound whose dimensions differ must throw as well; the
            // compound happens to contain the same base unit.
            Assert.Throws<ArgumentException>(() => BaseUnit.time.convert(2.0, speed));
        }

        [Test]
        public void testInvalidConversionRequestFromBaseUnitToNone()
        {
            // A dimensioned unit cannot convert to NoUnit either.
            Assert.Throws<ArgumentException>(() => BaseUnit.time.convert(2.0, NoUnit.instance));
        }

        [Test]
        public void testInvalidConversionRequestFromCompoundToBaseUnit()
        {
            Unit speed = BaseUnit.length / BaseUnit.time;
            // The reverse of the base-to-compound case must also throw.
            Assert.Throws<ArgumentException>(() => speed.convert(2.0, BaseUnit.time));
        }

        [Test]
        public void testInvalidConversionRequestFromCompoundToCompound()
        {
            Unit speed = BaseUnit.length / BaseUnit.time;
            Unit electricCharge = Unit.PredefinedUnit(DerivedQuantity.electricCharge);
            // Two compounds with different dimensions, one ad-hoc and one predefined, must not
            // convert.
            Assert.Throws<ArgumentException>(() => speed.convert(2.0, electricCharge));
        }

        [Test]
        public void testInvalidConversionRequestFromNoneToBaseUnit()
        {
            Unit none = NoUnit.instance;
            // The reverse of the base-to-NoUnit case must also throw.
            Assert.Throws<ArgumentException>(() => none.convert(2.0, BaseUnit.time));
        }

        [Test]
        public void testM2toKM2()
        {
            Unit squareMetres = Unit.PredefinedUnit(CommonUnits.squareMetres);
            Unit squareKilometres = Unit.PredefinedUnit(CommonUnits.squareKilometres);
            Assert.IsTrue(Unit.PredefinedUnit(CommonUnits.squareMetres).compatible(Unit.PredefinedUnit(CommonUnits.squareKilometres)), "Can convert M^2->KM^2");
            Assert.IsTrue(Unit.PredefinedUnit(CommonUnits.squareKilometres).compatible(Unit.PredefinedUnit(CommonUnits.squareMetres)), "Can convert KM^2->M^2");
            // 1 km² is 1e6 m², so 15,000,000 m² is 15 km² and 0.5 km² is 500,000 m².
            Assert.AreEqual(15.0, squareMetres.convert(15000000.0, squareKilometres), 1e-14, "Convert 15'000'000 m^2 to km^2");
            Assert.AreEqual(500000.0, squareKilometres.convert(0.5, squareMetres), 1e-14, "Convert 0.5 km^2 to m^2");
        }

        [Test]
        public void testmgLtokgM3()
        {
            Unit mgPerL = Unit.PredefinedUnit(CommonUnits.mgPerL);
            Unit kgPerM3 = Unit.PredefinedUnit(CommonUnits.kgPerM3);
            // 1 kg/m³ is 1e6 mg over 1000 L, so it is 1000 mg/L; 1.5 kg/m³ becomes 1500 mg/L, and
            // 500 mg/L becomes 0.5 kg/m³.
            Assert.AreEqual(1500.0, kgPerM3.convert(1.5, mgPerL), 1e-10, "Convert 1.5 kg/M^3 -> mg/L");
            Assert.AreEqual(0.5, mgPerL.convert(500.0, kgPerM3), 1e-10, "Convert 500 mg/L -> kg/M^3");
        }

        [Test]
        public void testmmToM()
        {
            Unit millimetres = Unit.PredefinedUnit(CommonUnits.millimetres);
            Unit metres = Unit.PredefinedUnit(CommonUnits.metres);
            // 50 mm at 0.001 m each is 0.05 m.
            Assert.AreEqual(0.05, millimetres.convert(50.0, metres), 1e-14, "Convert 50 millimetres to m");
        }

        [Test]
        public void testmmtomm()
        {
            Unit millimetres = Unit.PredefinedUnit(CommonUnits.millimetres);
            // Converting a value to its own unit must return it unchanged.
            Assert.AreEqual(5.0, millimetres.convert(5.0, millimetres), 1e-14, "Convert 5 mm to mm -- Trick question!");
        }

        [Test]
        public void testMtomm()
        {
            Unit millimetres = Unit.PredefinedUnit(CommonUnits.millimetres);
            Unit metres = Unit.PredefinedUnit(CommonUnits.metres);
            // 5 m at 1000 mm per metre is 5000 mm.
            Assert.AreEqual(5000.0, metres.convert(5.0, millimetres), 1e-14, "Convert 5 metres to mm");
        }

        [Test]
        public void testMultiplyIsCommutative()
        {
            Unit metres = Unit.PredefinedUnit(CommonUnits.metres);
            Unit squareMetres = Unit.PredefinedUnit(CommonUnits.squareMetres);
            // Unit multiplication must not depend on operand order: m²·m and m·m² must be
            // compatible both ways with a factor of 1 within 1e-14.
            Unit volume1 = squareMetres * metres;
            Unit volume2 = metres * squareMetres;
            Assert.IsTrue(volume1.compatible(volume2), "Compatible works");
            Assert.IsTrue(volume2.compatible(volume1), "Compatible works");
            Assert.AreEqual(1.0, volume1.conversionFactor(volume2), 1e-14, "Conversion Factor is 1");
            Assert.AreEqual(1.0, volume2.conversionFactor(volume1), 1e-14, "Conversion Factor is 1");
        }

        [Test]
        public void testOneDimensionIsElementary()
        {
            // length·time/length cancels length to exponent zero and leaves time to the first
            // power. The library is expected to collapse such a result to an ElementaryDimension
            // rather than keep a composite.
            Dimension dim = BaseDimension.length * BaseDimension.time / BaseDimension.length;
            Assert.IsTrue(dim is ElementaryDimension, "If there is only one dimension of degree one, we should use an ElementaryDimension");
        }

        [Test]
        public void testParseUnits()
        {
            string unitString;
            Unit parsed;
            Unit speed = BaseUnit.length / BaseUnit.time;
            // First parse the library's own string form of length/time, then hand-written
            // spellings that must all reduce to the same dimensions.
            unitString = speed.ToString();
            Assert.IsTrue(UnitParser.tryParse(unitString, out parsed), "Parsing of speed string was unsuccessful");
            Assert.IsTrue(speed.compatible(parsed), "The parsed unit is NOT commensurate to speed");
            speedParsing("m^1/s^1");
            speedParsing("m^1/s");
            speedParsing("m/s");
            // Mixes '.' products and '/' quotients in one string. The test expects the net
            // dimensions to come out as length over time.
            speedParsing("m.m/m/s/s.s");

            // Named symbols must resolve to predefined units: degC keeps the ShortName of
            // SimpleUnit.degCelsius, and N and V keep their own symbols as ShortName.
            unitString = "degC";
            Assert.IsTrue(UnitParser.tryParse(unitString, out parsed), "Parsing of deg celsius failed");
            Assert.IsTrue(parsed.compatible(BaseUnit.temperature), "deg celsius wrong dimensions:" + parsed.dimensions);
            Assert.IsTrue(SimpleUnit.degCelsius.ShortName == parsed.ShortName, "Not the same label for deg celsius");

            unitString = "N";
            Assert.IsTrue(UnitParser.tryParse(unitString, out parsed), "Parsing of Newton failed");
            Assert.IsTrue(parsed.compatible(BaseUnit.mass * BaseUnit.length / BaseUnit.time.pow(2)), "force in Newton wrong dimensions:" + parsed.dimensions);
            Assert.AreEqual("N", parsed.ShortName, "Symbol for a force is not N");

            unitString = "V";
            Assert.IsTrue(UnitParser.tryParse(unitString, out parsed), "Parsing of Volts failed");
            Assert.IsTrue(parsed.compatible(BaseUnit.mass * BaseUnit.length.pow(2) * BaseUnit.time.pow(-3) * BaseUnit.electricCurrent.pow(-1)), "potential difference wrong dimensions:" + parsed.dimensions);
            Assert.AreEqual("V", parsed.ShortName, "Symbol for a potential difference is not V");

            // A prefixed volume over a named time unit. ToString keeps the dot-and-exponent form
            // ML.day^-1, while ShortName is the slash form ML/d, the same pair that testToString
            // expects from CommonUnits.MLPerDay.
            unitString = "ML/day";
            Assert.IsTrue(UnitParser.tryParse(unitString, out parsed), "Parsing of ML per day  failed");
            Assert.IsTrue(parsed.compatible(BaseUnit.length.pow(3) * BaseUnit.time.pow(-1)), "ML per day wrong dimensions:" + parsed.dimensions);
            Assert.AreEqual("ML.day^-1", parsed.ToString(), "Unexpected symbol for megalitres per day");
            Assert.AreEqual("ML/d", parsed.ShortName, "Unexpected symbol for megalitres per day");
        }

        [Test]
        public void TestParsingAllUnits()
        {
            // Round-trips every predefined unit of both enums through ParseUnitTest, including
            // CommonUnits.none and values marked with IgnoreAttribute.
            foreach (CommonUnits commonUnit in Enum.GetValues(typeof(CommonUnits)))
            {
                ParseUnitTest(Unit.PredefinedUnit(commonUnit));
            }
            foreach (DerivedQuantity derived in Enum.GetValues(typeof(DerivedQuantity)))
            {
                ParseUnitTest(Unit.PredefinedUnit(derived));
            }
        }

        [Test]
        public void testPrefixedBaseUnits()
        {
            // A prefixed unit is still a SimpleUnit whose refUnit is the unprefixed metre.
            // metre.conversionFactor(kilometre) is 0.001 because one metre is 0.001 km.
            Unit metre = RefUnit.m;
            Unit kilometre = Unit.PredefinedUnit(CommonUnits.kilometres);
            Assert.IsTrue(kilometre is SimpleUnit, "Kilometers are a type SimpleUnit");
            Assert.AreEqual(metre, ((SimpleUnit)kilometre).refUnit, "Reference Unit of kilometers");
            Assert.AreEqual(0.001, metre.conversionFactor(kilometre), 1e-12, "Reference Unit of kilometers");

            // Mass differs from the other base dimensions: the reference unit is the gram, while
            // BaseUnit.mass is the kilogram, with a scalingFactor of 1000 relative to the gram.
            // This is why the check tables give grams 1.0 and kilograms 1000.0.
            SimpleUnit gram = RefUnit.g;
            Assert.AreEqual(gram.baseUnit, BaseUnit.mass, "the base unit for mass is the Kg");
            Assert.AreEqual(1000.0, BaseUnit.mass.scalingFactor, 1e-12, "The base unit for mass is the Kg - testing conversion factor to ref unit");

            SimpleUnit milligram = new SimpleUnit(UnitPrefix.milli, RefUnit.g);
            int one = 1;
            Unit baseUnit;
            // One milligram is 1e-3 g, and the base unit is the kilogram, so the multiplier
            // returned is 1e-6 and the out parameter must be BaseUnit.mass.
            Assert.AreEqual(1e-6, one * milligram.convertToBaseUnit(out baseUnit), 1e-13, "One milligram in kilograms");
            Assert.AreEqual(BaseUnit.mass, baseUnit, "Base Unit for the milligram");

            // Prefixes apply to non-SI reference units too. One mega-dollar converts to 1e6
            // dollars, compared exactly.
            SimpleUnit megaDollar = UnitPrefix.mega * RefUnit.dollar;
            Assert.AreEqual(1e6, megaDollar.convert(1.0, RefUnit.dollar));
        }

        [Test]
        public void testQuantityConversion()
        {
            // 3000 km² and 1 mm/day. The same check runs on the area and on 1/area, so CanConvert
            // is expected to find the bridge whichever way the quantity's dimensions point.
            double areaSquareKM = 3000.0;
            double mmPerDay = 1.0;
            Quantity area = new Quantity(areaSquareKM, Unit.PredefinedUnit(CommonUnits.squareKilometres));
            Unit mmPerDayUnit = Unit.PredefinedUnit(CommonUnits.mmPerDay);
            Unit cumecs = Unit.PredefinedUnit(CommonUnits.cubicMetresPerSecond);
            checkMmPerDayToCumecs(areaSquareKM, mmPerDay, area, mmPerDayUnit, cumecs);
            Quantity inverseArea = 1.0 / area;
            checkMmPerDayToCumecs(areaSquareKM, mmPerDay, inverseArea, mmPerDayUnit, cumecs);
        }

        [Test]
        public void testQuantityToBaseUnits()
        {
            // Converting a quantity to base units must replace its unit with m² and scale its
            // value, so 1 km² becomes 1e6 m².
            Quantity area = new Quantity(1.0, Unit.PredefinedUnit(CommonUnits.squareKilometres));
            Quantity inBaseUnits = area.ConvertToBaseUnit();
            Assert.IsTrue(inBaseUnits.Unit.Equals(Unit.PredefinedUnit(CommonUnits.squareMetres)), "Unexpected base unit for square KM " + inBaseUnits);
            Assert.AreEqual(area.Val * 1e6, inBaseUnits.Val, 1e-12, "Incorrect conversion to base units for quantity");
        }

        [Test]
        public void testSerialisation()
        {
            // Each dimension and unit goes through a binary serialise/deserialise cycle. The copy
            // must be commensurate with the original both ways, and units must also convert to the
            // original with a factor of exactly 1.
            foreach (Dimension dimension in typesOfDimensions())
            {
                Dimension copy = (Dimension)SerialisationHelper.binarySerialiseThenDeserialise(dimension);
                Assert.IsTrue(copy.commensurate(dimension), "Serialised/deserialised Dimension failed: " + dimension.GetType() + ", " + dimension.Label);
                Assert.IsTrue(dimension.commensurate(copy), "Serialised/deserialised Dimension failed: " + dimension.GetType() + ", " + dimension.Label);
            }
            foreach (Unit unit in typesOfUnits())
            {
                Unit copy = (Unit)SerialisationHelper.binarySerialiseThenDeserialise(unit);
                assertUnitEquality(unit, copy, "Serialised/deserialised Unit equality test failed ");
            }
        }

        [Test]
        public void testSingularDimensionlessCases()
        {
            // s/day has a time exponent of zero, so it must be compatible with NoUnit. A day is
            // 86400 s, so one s/s equals 86400 s/day, and NoUnit must give the same factor as s/s.
            Unit secondsPerDay = BaseUnit.time / Unit.PredefinedUnit(CommonUnits.day);
            Assert.AreEqual(0, secondsPerDay.dimension(BaseDimension.time), "Unexpected time dimension in a unit in [time]/[time]");
            Unit none = NoUnit.instance;
            Assert.IsTrue(none.compatible(secondsPerDay), "Seconds per day should be commensurate to no unit (no dimension)");
            Unit secondsPerSecond = BaseUnit.time / BaseUnit.time;
            double factor = secondsPerSecond.conversionFactor(secondsPerDay);
            Assert.AreEqual(86400.0, factor, "conversion factor from s/s to s/day failed");
            factor = none.conversionFactor(secondsPerDay);
            Assert.AreEqual(86400.0, factor, "conversion factor from unitless(=s/s) to s/day failed");
        }

        [Test]
        public void testTemperatures()
        {
            // 5 deg C is 278.15 K, so convert applies the Celsius offset as well as the scale. The
            // Fahrenheit unit is defined on Celsius with factor 0.5556 and offset -17.78; for the
            // final assertion, 41 × 0.5556 − 17.78 = 5 deg C.
            SimpleUnit celsius = SimpleUnit.degCelsius;
            Assert.AreEqual(278.15, celsius.convert(5.0, BaseUnit.temperature), 1e-10, "5 deg celsius is 278.15 K");
            SimpleUnit fahrenheit = new SimpleUnit(celsius, "fahrenheit", 0.5555555555555556, -17.77777777777778);
            double offset;
            // With an offset unit, conversionFactor returns the slope and puts the intercept in
            // offset, giving the target as a linear function of the source. From kelvin, F = 1.8 K
            // − 459.67, since 1.8 × 273.15 = 491.67 and 491.67 − 459.67 = 32. From Celsius, F =
            // 1.8 C + 32.
            double slope = BaseUnit.temperature.conversionFactor(fahrenheit, out offset);
            Assert.AreEqual(1.8, slope, 1e-10, "slope for F = f(Kelvins)");
            Assert.AreEqual(-459.67, offset, 1e-10, "offset for F = f(Kelvins)");
            slope = celsius.conversionFactor(fahrenheit, out offset);
            Assert.AreEqual(1.8, slope, 1e-10, "slope for F = f(Celsius)");
            Assert.AreEqual(32.0, offset, 1e-10, "offset for F = f(Celsius)");
            Assert.AreEqual(5.0, fahrenheit.convert(41.0, celsius), 1e-10, "41 deg F is 5 deg celsius");
        }

        [Test]
        public void testTonHa_to_TonKm2()
        {
            Unit tonPerHa = Unit.PredefinedUnit(CommonUnits.tonPerHa);
            Unit tonPerKm2 = Unit.PredefinedUnit(CommonUnits.tonPerKm2);
            // A hectare is 1e4 m² and a km² is 1e6 m², so 1 t/ha spreads to 100 t/km².
            Assert.AreEqual(100.0, tonPerHa.convert(1.0, tonPerKm2), 1e-14, "Factor of 100 different");
        }

        [Test]
        public void testTonHaY_to_TonKm2Y()
        {
            Unit tonPerHaPerYear = Unit.PredefinedUnit(CommonUnits.tonPerHaPerYear);
            Unit tonPerKm2PerYear = Unit.PredefinedUnit(CommonUnits.tonPerKm2PerYear);
            // The per-year pair shares the same time denominator, so the factor of 100 carries
            // over unchanged.
            Assert.AreEqual(100.0, tonPerHaPerYear.convert(1.0, tonPerKm2PerYear), 1e-14, "Factor of 100 different");
        }

        [Test]
        public void testToString()
        {
            // A dimension label is the dimension name with ^exponent. A five-dimension composite
            // is joined with dots, so splitting on dots must give five parts; the order of the
            // parts is not asserted, only the count.
            Dimension dim = BaseDimension.length.pow(2);
            string label = dim.ToString();
            Assert.AreEqual("Length^2", label, "String serialisation of 1 dimension");
            dim = BaseDimension.length.pow(2) * BaseDimension.mass * BaseDimension.time.pow(-2) * BaseDimension.temperature.pow(-1) * BaseDimension.amount.pow(-1);
            label = dim.ToString();
            string[] parts = StringHelper.split(label, "\\.");
            Assert.AreEqual(5, parts.Length, "Multiple dimensions - inconsistent with string output");

            // Unit labels use symbols joined by dots, with negative exponents instead of '/';
            // speed prints as m.s^-1.
            Unit kilograms = Unit.PredefinedUnit(CommonUnits.kilograms);
            Assert.AreEqual("kg", kilograms.ToString(), "kilogram");
            Unit speed = BaseUnit.length / BaseUnit.time;
            Assert.AreEqual("m.s^-1", speed.ToString(), "Testing labels - speed");
            Unit acceleration = BaseUnit.length * BaseUnit.time.pow(-2);
            Assert.AreEqual("m.s^-2", acceleration.ToString(), "Testing labels - acceleration");
            Unit mlPerDay = Unit.PredefinedUnit(CommonUnits.MLPerDay);
            Assert.AreEqual("ML.day^-1", mlPerDay.ToString(), "Unexpected symbol for megalitres per day");
            Assert.AreEqual("ML/d", mlPerDay.ShortName, "Unexpected symbol for megalitres per day");

            // add raises each expression to the given power and lists its factors in insertion
            // order. Speed³ gives m^3.s^-3, and (ML.day^-1)^-5 gives ML^-5.day^5.
            CompoundUnit weird = new CompoundUnit();
            weird.add(speed, 3);
            weird.add(mlPerDay, -5);
            Assert.AreEqual("m^3.s^-3.ML^-5.day^5", weird.ToString(), "Weirdish");
        }

        [Test]
        public void testUnitClone()
        {
            // A clone must have the same SIUnits value as its source, for every predefined unit of
            // both enums.
            foreach (CommonUnits commonUnit in Enum.GetValues(typeof(CommonUnits)))
            {
                Unit unit = Unit.PredefinedUnit(commonUnit);
                Unit clone = unit.clone();
                Assert.AreEqual(unit.SIUnits, clone.SIUnits, "Clone of " + unit.SIUnits + " resulted in " + clone.SIUnits);
            }
            foreach (DerivedQuantity derived in Enum.GetValues(typeof(DerivedQuantity)))
            {
                Unit unit = Unit.PredefinedUnit(derived);
                Unit clone = unit.clone();
                Assert.AreEqual(unit.SIUnits, clone.SIUnits, "Clone of " + unit.SIUnits + " resulted in " + clone.SIUnits);
            }
        }

        /// <summary>
        /// With ten groups of seven units, each of the 70 units is checked against all 70: seven
        /// expected equal and 63 expected incompatible. That makes 4900 pairs, each asserted both
        /// ways, hence the Slow category.
        /// </summary>
        [Category("Slow")]
        [Test]
        public void testUnitEquality()
        {
            Unit[][] groups = generateEqualUnitsBasedOnRefUnits();
            for (int group = 0; group < groups.Length; group++)
            {
                for (int i = 0; i < groups[group].Length; i++)
                {
                    for (int j = 0; j < groups[group].Length; j++)
                    {
                        // This includes i == j, so each unit is also compared with itself.
                        assertUnitEquality(groups[group][i], groups[group][j], "Unit equality test failed ");
                    }
                    for (int otherGroup = 0; otherGroup < groups.Length; otherGroup++)
                    {
                        // Pairs inside the same group are covered by the equality loop above, so
                        // they are skipped here.
                        if (otherGroup == group)
                        {
                            continue;
                        }
                        for (int k = 0; k < groups[otherGroup].Length; k++)
                        {
                            assertNotCompatible(groups[group][i], groups[otherGroup][k], "Unexpected unit compatibility");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects every predefined value not marked with the metadata IgnoreAttribute, then
        /// compares every ordered pair with Equals. The diagonal must be equal. Any off-diagonal
        /// equality is appended to one message, so all duplicate definitions are reported together
        /// instead of the test stopping at the first.
        /// </summary>
        [Test]
        public void TestUnitsEquality()
        {
            List<Enum> units = new List<Enum>();
            foreach (CommonUnits commonUnit in Enum.GetValues(typeof(CommonUnits)))
            {
                // GetField, looked up by the enum member's name, reaches the attributes on that
                // member. The fully qualified attribute type keeps it apart from NUnit's
                // IgnoreAttribute, which is also in scope through the using directives.
                FieldInfo field = commonUnit.GetType().GetField(commonUnit.ToString());
                object[] ignoreAttributes = field.GetCustomAttributes(typeof(TIME.Core.Metadata.IgnoreAttribute), false);
                if (ignoreAttributes.Length == 0)
                {
                    units.Add(commonUnit);
                }
            }
            foreach (DerivedQuantity derived in Enum.GetValues(typeof(DerivedQuantity)))
            {
                FieldInfo field = derived.GetType().GetField(derived.ToString());
                object[] ignoreAttributes = field.GetCustomAttributes(typeof(TIME.Core.Metadata.IgnoreAttribute), false);
                if (ignoreAttributes.Length == 0)
                {
                    units.Add(derived);
                }
            }

            bool allDistinct = true;
            string message = "";
            for (int i = 0; i < units.Count; i++)
            {
                for (int j = 0; j < units.Count; j++)
                {
                    // Equals decides the outcome, not reference identity. The i == j case checks
                    // that a unit equals a second lookup of the same enum value.
                    Unit first = getUnit(units[i]);
                    Unit second = getUnit(units[j]);
                    bool equal = first.Equals(second);
                    if (i == j)
                    {
                        Assert.IsTrue(equal, "Unit should be equal.");
                    }
                    else if (equal)
                    {
                        allDistinct = false;
                        message += "Unit should return false for different units." + units[i] + " and " + units[j] + Environment.NewLine;
                    }
                }
            }
            Assert.IsTrue(allDistinct, message);
        }

        /// <summary>
        /// The expected shape of a predefined unit: an integer exponent for each of seven base
        /// dimensions, plus the expected scalingFactor, the multiple of the reference units (the
        /// gram for mass, so a kilogram is 1000). Currency and angles are not among the seven, so
        /// units built from them are told apart only by the multiple.
        /// </summary>
        private abstract class PredefinedUnitCheck
        {
            public int amount;
            public int electricCurrent;
            public int length;
            public int luminousIntensity;
            public int mass;
            public double multipleFromBaseUnits;
            public int temperature;
            public int time;

            /// <summary>
            /// Parameter order is length, mass, time, temperature, electric current, amount,
            /// luminous intensity, then the multiple. The table rows below are positional and rely
            /// on this order, which differs from the order of the field declarations.
            /// </summary>
            protected PredefinedUnitCheck(int length, int mass, int time, int temperature, int electricCurrent, int amount, int luminousIntensity, double multipleFromBaseUnits)
            {
                this.length = length;
                this.mass = mass;
                this.time = time;
                this.temperature = temperature;
                this.electricCurrent = electricCurrent;
                this.amount =amount;
                this.luminousIntensity = luminousIntensity;
                this.multipleFromBaseUnits = multipleFromBaseUnits;
            }

            /// <summary>
            /// Checks the seven exponents in turn, then the multiple. The first mismatch fails with
            /// a message naming the enum value and the unit's ShortName.
            /// </summary>
            protected void check(Unit unit, Enum identifier)
            {
                check(unit, identifier, BaseDimension.length, length);
                check(unit, identifier, BaseDimension.mass, mass);
                check(unit, identifier, BaseDimension.time, time);
                check(unit, identifier, BaseDimension.temperature, temperature);
                check(unit, identifier, BaseDimension.electricCurrent, electricCurrent);
                check(unit, identifier, BaseDimension.amount, amount);
                check(unit, identifier, BaseDimension.luminousIntensity, luminousIntensity);
                check(unit, identifier, multipleFromBaseUnits);
            }

            /// <summary>
            /// The expected exponent is compared exactly with the unit's exponent for that one
            /// dimension.
            /// </summary>
            private static void check(Unit unit, Enum identifier, ElementaryDimension dimension, int expectedDimension)
            {
                Assert.AreEqual(expectedDimension, unit.dimension(dimension), "Unexpected dimension WRT " + dimension + " for unit " + identifier + "(" + unit.ShortName + ")");
            }

            /// <summary>
            /// Relative comparison with a bound of 1e-14, so the tolerance scales with the expected
            /// value: for an expected 1e6, scalingFactor may differ by less than 1e-8. An expected
            /// zero would divide by zero, so it throws ArgumentException instead; double.Epsilon is
            /// the smallest positive double, so only zero and subnormal values reach that branch.
            /// </summary>
            private static void check(Unit unit, Enum identifier, double expectedMultiple)
            {
                double deltaValue = unit.scalingFactor - expectedMultiple;
                if (Math.Abs(expectedMultiple) <= double.Epsilon)
                {
                    throw new ArgumentException("An expected multiple of zero is highly unlikely. Check your unit tests!");
                }
                double deltaRelative = Math.Abs(deltaValue / expectedMultiple);
                Assert.IsTrue(deltaRelative < 0.00000000000001, "Unexpected multiple to base units for unit " + identifier + ". Expected " + expectedMultiple + ", got " + unit.scalingFactor + ", relative delta is " + deltaRelative);
            }
        }

        /// <summary>
        /// Binds one row of expected values to a DerivedQuantity. The stored enum value only names
        /// the unit in failure messages.
        /// </summary>
        private class PredefinedDerivedUnitCheck : PredefinedUnitCheck
        {
            public DerivedQuantity derived;

            public PredefinedDerivedUnitCheck(
                DerivedQuantity derived,
                int length, int mass, int time, int temperature,
                int electricCurrent, int amount, int luminousIntensity,
                double multipleFromBaseUnits
            ) : base(length, mass, time, temperature, electricCurrent, amount, luminousIntensity, multipleFromBaseUnits)
            {
                this.derived = derived;
            }

            public void check(Unit unit)
            {
                check(unit, derived);
            }

            /// <summary>
            /// Expected values for every DerivedQuantity. Multiples are relative to the gram, so
            /// any unit with mass to the first power carries 1000 (force is kg·m·s^-2, hence 1000),
            /// and mass to the power -1 gives 1/1000, as in capacitance and conductance. Units
            /// without mass have 1.0.
            /// </summary>
            public static Dictionary<DerivedQuantity, PredefinedDerivedUnitCheck> allKnown()
            {
                Dictionary<DerivedQuantity, PredefinedDerivedUnitCheck> result = new Dictionary<DerivedQuantity, PredefinedDerivedUnitCheck>();
                result[DerivedQuantity.frequency] = new PredefinedDerivedUnitCheck(DerivedQuantity.frequency,
                    0, 0, -1, 0, 0, 0, 0, 1.0);
                result[DerivedQuantity.force] = new PredefinedDerivedUnitCheck(DerivedQuantity.force,
                    1, 1, -2, 0, 0, 0, 0, 1000.0);
                result[DerivedQuantity.pressure] = new PredefinedDerivedUnitCheck(DerivedQuantity.pressure,
                    -1, 1, -2, 0, 0, 0, 0, 1000.0);
                result[DerivedQuantity.energy] = new PredefinedDerivedUnitCheck(DerivedQuantity.energy,
                    2, 1, -2, 0, 0, 0, 0, 1000.0);
                result[DerivedQuantity.power] = new PredefinedDerivedUnitCheck(DerivedQuantity.power,
                    2, 1, -3, 0, 0, 0, 0, 1000.0);
                result[DerivedQuantity.electricCharge] = new PredefinedDerivedUnitCheck(DerivedQuantity.electricCharge,
                    0, 0, 1, 0, 1, 0, 0, 1.0);
                result[DerivedQuantity.electricPotentialDifference] = new PredefinedDerivedUnitCheck(DerivedQuantity.electricPotentialDifference,
                    2, 1, -3, 0, -1, 0, 0, 1000.0);
                result[DerivedQuantity.capacitance] = new PredefinedDerivedUnitCheck(DerivedQuantity.capacitance,
                    -2, -1, 4, 0, 2, 0, 0, 1.0 / 1000.0);
                result[DerivedQuantity.electricResistance] = new PredefinedDerivedUnitCheck(DerivedQuantity.electricResistance,
                    2, 1, -3, 0, -2, 0, 0, 1000.0);
                result[DerivedQuantity.electricConductance] = new PredefinedDerivedUnitCheck(DerivedQuantity.electricConductance,
                    -2, -1, 3, 0, 2, 0, 0, 1.0 / 1000.0);
                result[DerivedQuantity.magneticFlux] = new PredefinedDerivedUnitCheck(DerivedQuantity.magneticFlux,
                    2, 1, -2, 0, -1, 0, 0, 1000.0);
                result[DerivedQuantity.magneticFluxDensity] = new PredefinedDerivedUnitCheck(DerivedQuantity.magneticFluxDensity,
                    0, 1, -2, 0, -1, 0, 0, 1000.0);
                result[DerivedQuantity.inductance] = new PredefinedDerivedUnitCheck(DerivedQuantity.inductance,
                    2, 1, -2, 0, -2, 0, 0, 1000.0);
                result[DerivedQuantity.celsius] = new PredefinedDerivedUnitCheck(DerivedQuantity.celsius,
                    0, 0, 0, 1, 0, 0, 0, 1.0);
                result[DerivedQuantity.radionucleideActivity] = new PredefinedDerivedUnitCheck(DerivedQuantity.radionucleideActivity,
                    0, 0, -1, 0, 0, 0, 0, 1.0);
                result[DerivedQuantity.surfaceTension] = new PredefinedDerivedUnitCheck(DerivedQuantity.surfaceTension,
                    0, 1, -2, 0, 0, 0, 0, 1000.0);
                result[DerivedQuantity.heatFluxDensity] = new PredefinedDerivedUnitCheck(DerivedQuantity.heatFluxDensity,
                    0, 1, -3, 0, 0, 0, 0, 1000.0);
                return result;
            }
        }

        /// <summary>
        /// Binds one row to a CommonUnits value. As with the derived check, the stored enum value
        /// only labels failure messages, while the dictionary key decides which unit the row is
        /// applied to.
        /// </summary>
        private class PredefinedCommonUnitCheck : PredefinedUnitCheck
        {
            public CommonUnits commonUnit;

            public PredefinedCommonUnitCheck(
                CommonUnits commonUnit,
                int length, int mass, int time, int temperature,
                int electricCurrent, int amount, int luminousIntensity,
                double multipleFromBaseUnits
            ) : base(length, mass, time, temperature, electricCurrent, amount, luminousIntensity, multipleFromBaseUnits)
            {
                this.commonUnit = commonUnit;
            }

            public void check(Unit unit)
            {
                check(unit, commonUnit);
            }

            /// <summary>
            /// Expected rows for every CommonUnits value; testCommonUnits fails for any value
            /// without a row. A day is 60 × 60 × 24 = 86400 s and a year is 365.25 × 24 × 3600 =
            /// 31,557,600 s, so rates per day or per year carry the reciprocals of those numbers in
            /// their multiples.
            /// </summary>
            public static Dictionary<CommonUnits, PredefinedCommonUnitCheck> allKnown()
            {
                    Dictionary<CommonUnits, PredefinedCommonUnitCheck> result = new Dictionary<CommonUnits, PredefinedCommonUnitCheck>();

                    result[CommonUnits.none] = new PredefinedCommonUnitCheck(CommonUnits.none, 0, 0, 0, 0, 0, 0, 0, 1.0);
                    result[CommonUnits.tenCM] = new PredefinedCommonUnitCheck(CommonUnits.tenCM, 1, 0, 0, 0, 0, 0, 0, 0.1);
                    result[CommonUnits.millimetres] = new PredefinedCommonUnitCheck(CommonUnits.millimetres, 1, 0, 0, 0, 0, 0, 0, 0.001);
                    result[CommonUnits.centimetres] = new PredefinedCommonUnitCheck(CommonUnits.centimetres, 1, 0, 0, 0, 0, 0, 0, 0.01);
                    result[CommonUnits.metres] = new PredefinedCommonUnitCheck(CommonUnits.metres, 1, 0, 0, 0, 0, 0, 0, 1.0);
                    result[CommonUnits.kilometres] = new PredefinedCommonUnitCheck(CommonUnits.kilometres, 1, 0, 0, 0, 0, 0, 0, 1000.0);
                    result[CommonUnits.squareCentimetres] = new PredefinedCommonUnitCheck(CommonUnits.squareCentimetres, 2, 0, 0, 0, 0, 0, 0, 0.0001);
                    result[CommonUnits.squareMetres] = new PredefinedCommonUnitCheck(CommonUnits.squareMetres, 2, 0, 0, 0, 0, 0, 0, 1.0);
                    result[CommonUnits.squareKilometres] = new PredefinedCommonUnitCheck(CommonUnits.squareKilometres, 2, 0, 0, 0, 0, 0, 0, 1000000.0);
                    result[CommonUnits.cubicCentimetres] = new PredefinedCommonUnitCheck(CommonUnits.cubicCentimetres, 3, 0, 0, 0, 0, 0, 0, 0.000001);
                    result[CommonUnits.cubicMetres] = new PredefinedCommonUnitCheck(CommonUnits.cubicMetres, 3, 0, 0, 0, 0, 0, 0, 1.0);
                    result[CommonUnits.litres] = new PredefinedCommonUnitCheck(CommonUnits.litres, 3, 0, 0, 0, 0, 0, 0, 0.001);
                    result[CommonUnits.kiloLitres] = new PredefinedCommonUnitCheck(CommonUnits.kiloLitres, 3, 0, 0, 0, 0, 0, 0, 1.0);
                    result[CommonUnits.megaLitre] = new PredefinedCommonUnitCheck(CommonUnits.megaLitre, 3, 0, 0, 0, 0, 0, 0, 1000.0);
                    result[CommonUnits.gigaLitre] = new PredefinedCommonUnitCheck(CommonUnits.gigaLitre, 3, 0, 0, 0, 0, 0, 0, 1000000.0);
                    result[CommonUnits.micrograms] = new PredefinedCommonUnitCheck(CommonUnits.micrograms, 0, 1, 0, 0, 0, 0, 0, 0.000001);
                    result[CommonUnits.milligrams] = new PredefinedCommonUnitCheck(CommonUnits.milligrams, 0, 1, 0, 0, 0, 0, 0, 0.001);
                    result[CommonUnits.grams] = new PredefinedCommonUnitCheck(CommonUnits.grams, 0, 1, 0, 0, 0, 0, 0, 1.0);
                    result[CommonUnits.kilograms] = new PredefinedCommonUnitCheck(CommonUnits.kilograms, 0, 1, 0, 0, 0, 0, 0, 1000.0);
                    result[CommonUnits.metricTon] = new PredefinedCommonUnitCheck(CommonUnits.metricTon, 0, 1, 0, 0, 0, 0, 0, 1000000.0);
                    result[CommonUnits.gPerL] = new PredefinedCommonUnitCheck(CommonUnits.gPerL, -3, 1, 0, 0, 0, 0, 0, 1000.0);
                    // 1 mg/L is 1e-3 g over 1e-3 m³, a multiple of 1.
                    result[CommonUnits.mgPerL] = new PredefinedCommonUnitCheck(CommonUnits.mgPerL, -3, 1, 0, 0, 0, 0, 0, 1.0);
                    result[CommonUnits.ugPerL] = new PredefinedCommonUnitCheck(CommonUnits.ugPerL, -3, 1, 0, 0, 0, 0, 0, 0.001);
                    result[CommonUnits.kgPerM3] = new PredefinedCommonUnitCheck(CommonUnits.kgPerM3, -3, 1, 0, 0, 0, 0, 0, 1000.0);
                    result[CommonUnits.tonPerM3] = new PredefinedCommonUnitCheck(CommonUnits.kgPerM3, -3, 1, 0, 0, 0, 0, 0, 1000000.0);
                    result[CommonUnits.second] = new PredefinedCommonUnitCheck(CommonUnits.second, 0, 0, 1, 0, 0, 0, 0, 1.0);
                    result[CommonUnits.minute] = new PredefinedCommonUnitCheck(CommonUnits.minute, 0, 0, 1, 0, 0, 0, 0, 60.0);
                    result[CommonUnits.hour] = new PredefinedCommonUnitCheck(CommonUnits.hour, 0, 0, 1, 0, 0, 0, 0, 3600.0);
                    result[CommonUnits.day] = new PredefinedCommonUnitCheck(CommonUnits.day, 0, 0, 1, 0, 0, 0, 0, 60 * 60 * 24.0);
                    result[CommonUnits.week] = new PredefinedCommonUnitCheck(CommonUnits.week, 0, 0, 1, 0, 0, 0, 0, 60 * 60 * 24 * 7.0);
                    // Currency is not among the seven checked dimensions, so dollars show all-zero
                    // exponents here, like none and proportion, and differ from them only by what
                    // the library itself stores.
                    result[CommonUnits.dollars] = new PredefinedCommonUnitCheck(CommonUnits.dollars, 0, 0, 0, 0, 0, 0, 0, 1.0);
                    result[CommonUnits.dollarsPerM] = new PredefinedCommonUnitCheck(CommonUnits.dollarsPerM, -1, 0, 0, 0, 0, 0, 0, 1.0);
                    result[CommonUnits.dollarsPerKm] = new PredefinedCommonUnitCheck(CommonUnits.dollarsPerKm, -1, 0, 0, 0, 0, 0, 0, 0.001);
                    result[CommonUnits.dollarsPerM2] = new PredefinedCommonUnitCheck(CommonUnits.dollarsPerM2, -2, 0, 0, 0, 0, 0, 0, 1.0);
                    result[CommonUnits.dollarsPerKm2] = new PredefinedCommonUnitCheck(CommonUnits.dollarsPerKm2, -2, 0, 0, 0, 0, 0, 0, 0.000001);
                    result[CommonUnits.dollarsPerM3] = new PredefinedCommonUnitCheck(CommonUnits.dollarsPerM3, -3, 0, 0, 0, 0, 0, 0, 1.0);
                    result[CommonUnits.dollarsPerML] = new PredefinedCommonUnitCheck(CommonUnits.dollarsPerML, -3, 0, 0, 0, 0, 0, 0, 0.001);
                    result[CommonUnits.dollarsPerLitre] = new PredefinedCommonUnitCheck(CommonUnits.dollarsPerLitre, -3, 0, 0, 0, 0, 0, 0, 1000.0);
                    // Per-kilogram means per 1000 g, so the multiple is 0.001; per ton, at 1e6 g,
                    // gives 1e-6.
                    result[CommonUnits.dollarsPerKilogram] = new PredefinedCommonUnitCheck(CommonUnits.dollarsPerKilogram, 0, -1, 0, 0, 0, 0, 0, 0.001);
                    // Per year gives 1 / 31,557,600 s, about 3.1688e-8.
                    result[CommonUnits.dollarsPerYear] = new PredefinedCommonUnitCheck(CommonUnits.dollarsPerYear, 0, 0, -1, 0, 0, 0, 0, 3.16880878140289E-8);
                    result[CommonUnits.dollarsPerTon] = new PredefinedCommonUnitCheck(CommonUnits.dollarsPerTon, 0, -1, 0, 0, 0, 0, 0, 0.000001);
                    result[CommonUnits.KLperDay] = new PredefinedCommonUnitCheck(CommonUnits.KLperDay, 3, 0, -1, 0, 0, 0, 0, 1.15740740740741E-5);
                    result[CommonUnits.KLPerYear] = new PredefinedCommonUnitCheck(CommonUnits.KLperDay, 3, 0, -1, 0, 0, 0, 0, 3.1688087814029E-8);
                    result[CommonUnits.tonPerHaPerYear] = new PredefinedCommonUnitCheck(CommonUnits.tonPerHaPerYear, -2, 1, -1, 0, 0, 0, 0, 3.16880878140289E-6);
                    // 1 t/ha is 1e6 g over 1e4 m², which is 100.
                    result[CommonUnits.tonPerHa] = new PredefinedCommonUnitCheck(CommonUnits.tonPerHa, -2, 1, 0, 0, 0, 0, 0, 100.0);
                    result[CommonUnits.tonPerYear] = new PredefinedCommonUnitCheck(CommonUnits.tonPerYear, 0, 1, -1, 0, 0, 0, 0, 0.0316880878140289);
                    // 1 t/day is 1e6 g over 86400 s, which is 11.574 g/s.
                    result[CommonUnits.tonPerDay] = new PredefinedCommonUnitCheck(CommonUnits.tonPerDay, 0, 1, -1, 0, 0, 0, 0, 11.57407407407407);
                    result[CommonUnits.metresSquaredPerSecond] = new PredefinedCommonUnitCheck(CommonUnits.metresSquaredPerSecond, 2, 0, -1, 0, 0, 0, 0, 1.0);
                    result[CommonUnits.metresSquaredPerDay] = new PredefinedCommonUnitCheck(CommonUnits.metresSquaredPerDay, 2, 0, -1, 0, 0, 0, 0, 0.000011574074074074073);
                    result[CommonUnits.hectare] = new PredefinedCommonUnitCheck(CommonUnits.hectare, 2, 0, 0, 0, 0, 0, 0, 10000.0);
                    result[CommonUnits.hundM] = new PredefinedCommonUnitCheck(CommonUnits.hundM, 1, 0, 0, 0, 0, 0, 0, 100.0);
                    result[CommonUnits.year] = new PredefinedCommonUnitCheck(CommonUnits.year, 0, 0, 1, 0, 0, 0, 0, 365.25 * 24 * 3600.0);
                    result[CommonUnits.MLPerYear] = new PredefinedCommonUnitCheck(CommonUnits.MLPerYear, 3, 0, -1, 0, 0, 0, 0, 3.1688087814029E-5);
                    // 1 ML/day is 1000 m³ over 86400 s, which is 0.011574.
                    result[CommonUnits.MLPerDay] = new PredefinedCommonUnitCheck(CommonUnits.MLPerDay, 3, 0, -1, 0, 0, 0, 0, 0.011574074074074073);
                    result[CommonUnits.MLPerWeek] = new PredefinedCommonUnitCheck(CommonUnits.MLPerWeek, 3, 0, -1, 0, 0, 0, 0, 0.0016534391534391533);
                    result[CommonUnits.GLPerDay] = new PredefinedCommonUnitCheck(CommonUnits.GLPerDay, 3, 0, -1, 0, 0, 0, 0, 11.574074074074073);
                    result[CommonUnits.cubicMetresPerSecond] = new PredefinedCommonUnitCheck(CommonUnits.cubicMetresPerSecond, 3, 0, -1, 0, 0, 0, 0, 1.0);
                    result[CommonUnits.LPerSecond] = new PredefinedCommonUnitCheck(CommonUnits.LPerSecond, 3, 0, -1, 0, 0, 0, 0, 0.001);
                    result[CommonUnits.metresPerSecond] = new PredefinedCommonUnitCheck(CommonUnits.metresPerSecond, 1, 0, -1, 0, 0, 0, 0, 1.0);
                    result[CommonUnits.mmPerHour] = new PredefinedCommonUnitCheck(CommonUnits.mmPerHour, 1, 0, -1, 0, 0, 0, 0, 2.77777777777778E-7);
                    result[CommonUnits.mmPerDay] = new PredefinedCommonUnitCheck(CommonUnits.mmPerDay, 1, 0, -1, 0, 0, 0, 0, 1.1574074074074074E-8);
                    result[CommonUnits.mmPerYear] = new PredefinedCommonUnitCheck(CommonUnits.mmPerYear, 1, 0, -1, 0, 0, 0, 0, 3.16880878140289E-11);
                    result[CommonUnits.KgPerYear] = new PredefinedCommonUnitCheck(CommonUnits.KgPerYear, 0, 1, -1, 0, 0, 0, 0, 3.16880878140289E-5);
                    result[CommonUnits.KgPerDay] = new PredefinedCommonUnitCheck(CommonUnits.KgPerDay, 0, 1, -1, 0, 0, 0, 0, 0.011574074074074073);
                    result[CommonUnits.metresPerYear] = new PredefinedCommonUnitCheck(CommonUnits.metresPerYear, 1, 0, -1, 0, 0, 0, 0, 3.16880878140289E-8);
                    result[CommonUnits.metresPerDay] = new PredefinedCommonUnitCheck(CommonUnits.metresPerDay, 1, 0, -1, 0, 0, 0, 0, 1.1574074074074073E-5);
                    result[CommonUnits.kiloTonPerYear] = new PredefinedCommonUnitCheck(CommonUnits.kiloTonPerYear, 0, 1, -1, 0, 0, 0, 0, 31.6880878140289);
                    result[CommonUnits.kiloTonPerDay] = new PredefinedCommonUnitCheck(CommonUnits.kiloTonPerDay, 0, 1, -1, 0, 0, 0, 0, 11574.074074074074);
                    // A kiloton is 1000 t, or 1e9 g.
                    result[CommonUnits.kiloTon] = new PredefinedCommonUnitCheck(CommonUnits.kiloTon, 0, 1, 0, 0, 0, 0, 0, 1000000000.0);
                    result[CommonUnits.tonPerKm2PerYear] = new PredefinedCommonUnitCheck(CommonUnits.tonPerKm2PerYear, -2, 1, -1, 0, 0, 0, 0, 3.16880878140289E-8);
                    result[CommonUnits.tonPerKm2] = new PredefinedCommonUnitCheck(CommonUnits.tonPerKm2, -2, 1, 0, 0, 0, 0, 0, 1.0);
                    result[CommonUnits.tonPerKmPerYear] = new PredefinedCommonUnitCheck(CommonUnits.tonPerKmPerYear, -1, 1, -1, 0, 0, 0, 0, 3.16880878140289E-5);
                    result[CommonUnits.tonPerKm] = new PredefinedCommonUnitCheck(CommonUnits.tonPerKm, -1, 1, 0, 0, 0, 0, 0, 1000.0);
                    result[CommonUnits.percent] = new PredefinedCommonUnitCheck(CommonUnits.percent, 0, 0, 0, 0, 0, 0, 0, 0.01);
                    result[CommonUnits.proportion] = new PredefinedCommonUnitCheck(CommonUnits.proportion, 0, 0, 0, 0, 0, 0, 0, 1.0);
                    result[CommonUnits.gPerKg] = new PredefinedCommonUnitCheck(CommonUnits.proportion, 0, 0, 0, 0, 0, 0, 0, 0.001);
                    // A watt is kg·m²·s^-3, which is 1000 relative to grams, so a kW is 1e6, a MW
                    // 1e9 and a GW 1e12.
                    result[CommonUnits.kW] = new PredefinedCommonUnitCheck(CommonUnits.kW, 2, 1, -3, 0, 0, 0, 0, 1000000d);
                    result[CommonUnits.MW] = new PredefinedCommonUnitCheck(CommonUnits.MW, 2, 1, -3, 0, 0, 0, 0, 1000000000d);
                    result[CommonUnits.GW] = new PredefinedCommonUnitCheck(CommonUnits.GW, 2, 1, -3, 0, 0, 0, 0, 1000000000000d);
                    // Per-hour power adds one more time exponent (-4) and divides the multiple by
                    // 3600 s.
                    result[CommonUnits.kWPerHour] = new PredefinedCommonUnitCheck(CommonUnits.kWPerHour, 2, 1, -4, 0, 0, 0, 0, 1000000 / 3600d);
                    result[CommonUnits.MWPerHour] = new PredefinedCommonUnitCheck(CommonUnits.MWPerHour, 2, 1, -4, 0, 0, 0, 0, 1000000000 / 3600d);
                    result[CommonUnits.GWPerHour] = new PredefinedCommonUnitCheck(CommonUnits.GWPerHour, 2, 1, -4, 0, 0, 0, 0, 1000000000000 / 3600d);
                    return result;
                
            }
        }
    }
}
