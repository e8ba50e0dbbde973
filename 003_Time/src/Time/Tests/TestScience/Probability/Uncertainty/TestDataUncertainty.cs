/*
 * Attaches a Burr uncertainty to arrayed data and checks the median percentile for each item.
 */
using NUnit.Framework;
using TIME.DataTypes;
using TIME.Science.Probability.Uncertainty;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.TestScience.Probability.Uncertainty
{
    [TestFixture]
    public class TestDataUncertainty : TIMETestCase
    {
        [Test]
        public void testUncertaintySetOnDataWorksOnThatData()
        {
            ArrayedData data = new ArrayedData(new double[] { 10, 20 });
            data.uncertainty = new BurrUncertainty(2, 5, 1);
            Assert.AreEqual(10.0420515, data.uncertainty.percentile(0, 0.5), 1e-7);
            // The item-1 median is 20.084103, twice the item-0 median of 10.0420515, just as 20 is
            // twice 10, so the percentile scales with the item's value.
            Assert.AreEqual(20.084103, data.uncertainty.percentile(1, 0.5), 1e-6);
        }
    }
}
