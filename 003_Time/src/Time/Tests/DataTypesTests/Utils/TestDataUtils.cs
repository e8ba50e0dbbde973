/*
 * Checks DataUtils.multiply on two four-item series: with the source all 1.0, the target all 0.0,
 * factor 0.5 and bounds 1 and 2, the expected values show that only target items 1 and 2 become
 * 0.5. So both bounds are inclusive, and items 0 and 3 keep 0.0.
 */
using NUnit.Framework;
using TIME.DataTypes;
using TIME.DataTypes.Utils;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.DataTypesTests.Utils
{
    public class TestDataUtils : TIMETestCase
    {
        [Test]
        public void testDataUtils()
        {
            TimeSeries tsOne = new TimeSeries(4);
            tsOne.uniform(1.0);
            TimeSeries tsToModify = new TimeSeries(4);
            tsToModify.uniform(0.0);
            DataUtils.multiply(tsOne, tsToModify, 0.5, 1, 2);
            Assert.AreEqual(0.0, tsToModify[0], 1e-13, "Incorrect value at index 0");
            Assert.AreEqual(0.5, tsToModify[1], 1e-13, "Incorrect value at index 1");
            Assert.AreEqual(0.5, tsToModify[2], 1e-13, "Incorrect value at index 2");
            Assert.AreEqual(0.0, tsToModify[3], 1e-13, "Incorrect value at index 3");
        }
    }
}
