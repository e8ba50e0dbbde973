using NUnit.Framework;
using TIME.DataTypes;
using TIME.DataTypes.Utils;

namespace TIME.Tests.DataTypesTests.Utils
{
    /// <summary>
    /// Checks that DataUtils.multiply leaves the target item null where the source item is null,
    /// alongside the expected values of the other two items.
    /// </summary>
    [TestFixture]
    public class TestDataUtilsNulls
    {
        [Test]
        public void testMultiplyKeepsNulls()
        {
            TimeSeries source = new TimeSeries(3);
            source.uniform(2.0);
            source[1] = source.NullValue;
            TimeSeries target = new TimeSeries(3);
            target.uniform(7.0);
            DataUtils.multiply(source, target, 3, 0, 1);
            Assert.AreEqual(6.0, target[0]);
            // Item 1 of the source was set to its null value, and the result at that index must be
            // the target's null value and not a product.
            Assert.AreEqual(target.NullValue, target[1]);
            Assert.AreEqual(7.0, target[2]);
        }
    }
}
