/*
 * Exercises three root finders on the quadratic with roots -2 and 3 and on a discontinuous variant
 * built from the same roots. SetUp rebuilds both functions before each test, and TearDown drops
 * them. The bracketing solvers get one interval around each root and must land within one
 * millionth. They must then report failure on the discontinuous function. Newton-Raphson is
 * started on either side of the roots and must fail on arctangent. A final test checks that
 * findRootAround brackets the root of cos(x) - x starting from 3 and reports no root for x² + 1.
 */
using System;
using NUnit.Framework;

using TIME.Science.Mathematics;
using TIME.Science.Mathematics.Solvers.RootFinders;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.TestScience.Mathematics.Solvers
{
	[TestFixture]
	public class TestSolvers : TIMETestCase
	{
		private const double ROOT_ONE = -2.0;
		private const double ROOT_TWO = 3.0;
		private const double DEFAULT_EPSILON = 0.000001;

		private BinomialFunctionToTest _function;
		private DiscontinuousBinomialFunctionToTest _discontinuousFunction;

		[SetUp]
		protected override void SetUp()
		{
			_function = new BinomialFunctionToTest(ROOT_ONE, ROOT_TWO);
			_discontinuousFunction = new DiscontinuousBinomialFunctionToTest(ROOT_ONE, ROOT_TWO);
		}

		[TearDown]
		protected override void TearDown()
		{
			_function = null;
			_discontinuousFunction = null;
		}

		[Test]
		public void testHalvingIntervalMethod()
		{
			checkSimpleEnclosureMethods(new HalvingRootFinder());
			checkCannotFindRoot(new HalvingRootFinder(), _discontinuousFunction);
		}

		[Test]
		public void testNewtonRaphsonMethod()
		{
			NewtonRaphsonRootFinder nr = new NewtonRaphsonRootFinder();
			nr.MinXInterval = DEFAULT_EPSILON;
			nr.MinYInterval = DEFAULT_EPSILON;

			double theRoot;

			// Started at 5, where f = 14 and f' = 9, the first step goes to about 3.44 and
			// converges on the nearer root 3. Started at -30, where f = 924 and f' = -61, it moves
			// right to -2.
			bool found = nr.findRoot(_function, 5,out theRoot);

			checkFoundRoot(found, ROOT_TWO, theRoot, "NewtonRaphsonRootFinder");

			found = nr.findRoot(_function, -30,out theRoot);

			checkFoundRoot(found, ROOT_ONE, theRoot, "HalvingRootFinder");

			// ok, test our super-tricky function - ArcTangent - here we expect the failure
			found = nr.findRoot(new ArcTangent(), ROOT_ONE,out theRoot);
			Assert.IsTrue(!found, "NewtonRaphsonRootFinder should have indicated failure on ArcTangent");
		}

		[Test]
		public void testRegulaFalsi()
		{
			checkSimpleEnclosureMethods(new RegulaFalsiRootFinder());
			checkCannotFindRoot(new RegulaFalsiRootFinder(), _discontinuousFunction);
		}

		private void checkSimpleEnclosureMethods(SimpleEnclosureMethods solver)
		{
			solver.MinXInterval = DEFAULT_EPSILON;
			solver.MinYInterval = DEFAULT_EPSILON;

			double theRoot;
			// [1, 5] encloses only the root 3, since f(1) = -6 and f(5) = 14 have opposite signs.
			// [-6, 0] encloses only -2, with f(-6) = 36 and f(0) = -6.
			bool found = solver.findRoot(_function, 1, 5, out theRoot);

			checkFoundRoot(found, ROOT_TWO, theRoot, solver.ToString());

			found = solver.findRoot(_function, -6, 0, out theRoot);

			checkFoundRoot(found, ROOT_ONE, theRoot, solver.ToString());
		
		}

		private void checkCannotFindRoot(SimpleEnclosureMethods solver, IUnivariateFunction illConditioned)
		{
			solver.MinXInterval = DEFAULT_EPSILON;
			solver.MinYInterval = DEFAULT_EPSILON;

			double theRoot;
			// The same kind of intervals that succeed on the continuous quadratic must return
			// false here, for both the right and the left root.
			bool found = solver.findRoot(illConditioned, 1, 5, out theRoot);

			assertFalse(found, solver.ToString());

			found = solver.findRoot(illConditioned, -30, 0, out theRoot);

			assertFalse(found, solver.ToString());

		}

		private void assertFalse(bool value, string solverName)
		{
			Assert.IsTrue(!value, "Root finder " + solverName + " should have failed on ill-conditioned equation");
		}

		private void checkFoundRoot(bool success, double expected, double result, String methodName)
		{
			Assert.IsTrue(success, methodName + " should have solved well conditioned problem");
			Assert.AreEqual(expected, result, DEFAULT_EPSILON, methodName + ": incorrect solution for well-conditioned problem f(x) = 0");

		}

		/// <summary>
		/// cos(x) - x has derivative -sin(x) - 1 ≤ 0, so it decreases everywhere and has one root,
		/// near 0.7390851.
		/// </summary>
		private class CosMinusX : IUnivariateFunction
		{
			public double f(double x) { return Math.Cos(x) - x; }
		}

		/// <summary>
		/// x² + 1 never drops below 1, so there is no sign change to bracket and findRootAround
		/// must return false.
		/// </summary>
		private class SquarePlusOne : IUnivariateFunction
		{
			public double f(double x) { return x * x + 1; }
		}

		[Test]
		public void testBracketsDecreasingFunctionOrReportsNoRoot()
		{
			// This solver keeps its default tolerances, yet the root must still match to 1e-6.
			HalvingRootFinder solver = new HalvingRootFinder();
			double root;
			Assert.IsTrue(solver.findRootAround(new CosMinusX(), 3, out root));
			Assert.AreEqual(0.7390851, root, 1e-6);

			Assert.IsFalse(solver.findRootAround(new SquarePlusOne(), 0, out root));
		}
	}
}
