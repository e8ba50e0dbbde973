using NUnit.Framework;
using TIME.Science.Probability;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.TestScience.Probability
{
    [TestFixture]
    public class TestNormalCdfInverse : TIMETestCase
    {
        [Test]
        public void testInverseOfStandardNormalCdf()
        {
            Assert.AreEqual(1.959964, Normal.normal_01_cdf_inv(0.975), 1e-6);
            Assert.AreEqual(0.0, Normal.normal_01_cdf_inv(0.5), 1e-12);
            Assert.AreEqual(0.253347, Normal.normal_01_cdf_inv(0.6), 1e-6);
            Assert.AreEqual(-8.222082, Normal.normal_01_cdf_inv(1e-16), 1e-6);
            Assert.AreEqual(0.5204998778, Normal.erf(0.5), 1e-9);
            Assert.AreEqual(0.004677734981, Normal.erfc(2.0), 1e-12);
        }
    }
}
