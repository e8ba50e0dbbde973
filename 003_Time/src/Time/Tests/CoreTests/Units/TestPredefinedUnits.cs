/*
 * Tests of the unit library: converting a predefined unit, comparing powers of a base dimension,
 * naming parsed unit text from the predefined list, and throwing on text that is not a unit.
 */
using NUnit.Framework;
using TIME.Core;
using TIME.Core.Exceptions;
using TIME.Core.Units;

namespace TIME.Tests.CoreTests.Units
{
    [TestFixture]
    public class TestPredefinedUnits
    {
        [Test]
        public void PercentIsAHundredthOfAProportion()
        {
            Unit percent = Unit.PredefinedUnit(CommonUnits.percent);
            // 50 percent expressed as a proportion is 50 / 100 = 0.5, checked to within 1e-12.
            Assert.AreEqual(0.5, percent.convert(50.0, Unit.PredefinedUnit(CommonUnits.proportion)), 1e-12);
        }

        [Test]
        public void ADimensionToThePowerZeroIsNotCommensurateWithIt()
        {
            // Power zero is expected to give a dimension not commensurate with length, while power
            // two is expected to match length times length.
            Dimension none = BaseDimension.length.pow(0);
            Assert.IsFalse(none.commensurate(BaseDimension.length));
            Assert.IsTrue(BaseDimension.length.pow(2).commensurate(BaseDimension.length * BaseDimension.length));
        }

        [Test]
        public void NamesComeFromTheMatchingPredefinedUnit()
        {
            Unit parsed = Unit.parse("ML/day");
            Assert.AreEqual("megalitres per day", parsed.LongName);
            Unit unnamed = Unit.parse("ML/h");
            Assert.AreEqual("ML.h^-1", unnamed.ShortName, "a unit that is not predefined is named by its symbol");
        }

        [Test]
        public void ParsingANonUnitThrows()
        {
            Assert.Throws<UnitParseException>(() => Unit.parse("furlong/fortnight"));
        }
    }
}
