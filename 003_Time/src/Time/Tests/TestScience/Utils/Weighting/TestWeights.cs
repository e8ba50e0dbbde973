/*
 * NUnit test of NormalisedWeights. It covers length, redistribution of freed weight when one entry
 * changes, clamping of negative input to zero, locking (both shielding other entries and blocking
 * writes), and resizing.
 */
using System;
using NUnit.Framework;
using TIME.Science.Utils.Weighting;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.TestScience.Utils.Weighting
{
    public class TestWeights : TIMETestCase
    {
        [Test]
        public void testNormalisedWeights()
        {
            title();
            NormalisedWeights weight;

            weight = new NormalisedWeights(10);
            Assert.AreEqual(10, weight.Length, "Length");
            // Ten equal weights start at 0.1 each, so subtracting 0.1 leaves entry 0 at zero.
            weight[0] = weight[0] - TEN_POWER_MINUS_ONE; //i.e. 10%

            Assert.AreEqual(0, weight[0], TEN_POWER_MINUS_EIGHT, "entry 0 should have been set to another value");
            double othervalue = 1.0 / 9;

            // Expects entries 1 to 8 to share the freed weight equally as 1/9 each.
            for (int i = 1; i < 9; i++)
                Assert.AreEqual(othervalue, weight[i], TEN_POWER_MINUS_EIGHT, "entry " + i + "should have been set to another value");

            weight = new NormalisedWeights(10);
            // A negative value is expected to be stored as 0, with the other nine again at 1/9.
            weight[0] = -5; //check that a 0 weight is added back to it
            Assert.AreEqual(0, weight[0], TEN_POWER_MINUS_EIGHT, "entry 0 should have been set to another value");

            othervalue = 1.0 / 9;

            for (int i = 1; i < 10; i++)
                Assert.AreEqual(othervalue, weight[i], TEN_POWER_MINUS_EIGHT, "entry " + i + "should have been set to another value");

            //now check that locking cells result on value-sensitivity on the other entries
            weight = new NormalisedWeights(10);
            // Locks entries 1 to 8, leaving only entries 0 and 9 free to move.
            for (int i = 1; i < 9; i++)
                weight.Lock(i);

            // Halving entry 0 from 0.1 to 0.05 frees 0.05, which can only go to entry 9.
            weight[0] = othervalue = weight[0] / 2;

            Assert.AreEqual(othervalue, weight[0], TEN_POWER_MINUS_EIGHT, "entry 0 should have been set to another value");
            // 3 × 0.05 = 0.15 is the value entry 9 should reach: its own 0.1 plus the freed 0.05.
            othervalue *= 3;
            for (int i = 1; i < 9; i++)
                Assert.AreEqual(TEN_POWER_MINUS_ONE, weight[i], TEN_POWER_MINUS_EIGHT, "entry " + i + "should have been set to another value");
            Assert.AreEqual(othervalue, weight[9], TEN_POWER_MINUS_EIGHT, "entry " + 9 + "should have been set to another value");
    
            //check that locked weights cannot be changed (can only be if you unlock them)
            weight = new NormalisedWeights(10);
            double initialvalue = weight[0];
            // Once entry 0 is locked, the write below is expected to be ignored.
            weight.Lock(0);
            weight[0] = 0.5;
            Assert.AreEqual(initialvalue, weight[0], TEN_POWER_MINUS_EIGHT, "Trying to change a locked weight");

            //check that resizing works as expected
            weight = new NormalisedWeights(10);
            // Shrinking to 5 entries is expected to renormalise each to 0.2. Growing back to 10
            // keeps those 0.2 values and gives the new entries 0, so the total stays 1.
            weight.resize(5);
            Assert.AreEqual(0.2, weight[0], TEN_POWER_MINUS_EIGHT, "resizing to half size failed: NormalisedWeights probab;y not respecting constraints");

            weight.resize(10);
            Assert.AreEqual(0.2, weight[0], TEN_POWER_MINUS_EIGHT, "Resize to larger length on NormalisedWeights: unexpected change in weight for item 0 ");
            Assert.AreEqual(0, weight[5], TEN_POWER_MINUS_EIGHT, "Resize to larger length on NormalisedWeights: unexpected change in weight for item 5 ");

            

            Console.WriteLine("");
            Console.WriteLine("Passed test of NormalisedWeights");
            Console.WriteLine("");
            TIME.Tests.TestHelpers.TestCaseHelper.passed("Passed sucessfully tests of the Normalised Weights");
        }

    }
}
