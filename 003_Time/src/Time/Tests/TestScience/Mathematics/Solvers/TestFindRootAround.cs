using System;
using NUnit.Framework;
using TIME.Science.Mathematics;
using TIME.Science.Mathematics.Solvers.RootFinders;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.TestScience.Mathematics.Solvers
{
    [TestFixture]
    public class TestFindRootAround : TIMETestCase
    {
        private class CosMinusX : IUnivariateFunction
        {
            public double f(double x) { return Math.Cos(x) - x; }
        }

        private class SquarePlusOne : IUnivariateFunction
        {
            public double f(double x) { return x * x + 1; }
        }

        [Test]
        public void testBracketsDecreasingFunctionOrReportsNoRoot()
        {
            HalvingRootFinder solver = new HalvingRootFinder();
            double root;
            Assert.IsTrue(solver.findRootAround(new CosMinusX(), 3, out root));
            Assert.AreEqual(0.7390851, root, 1e-6);

            Assert.IsFalse(solver.findRootAround(new SquarePlusOne(), 0, out root));
        }
    }
}
