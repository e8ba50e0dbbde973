/*
 * Quadratic (x - r1)(x - r2) with two given roots, paired with its exact derivative 2x - (r1 +
 * r2), so derivative-based and bracketing root finders can share it.
 */
using TIME.Science.Mathematics;

namespace TIME.Tests.TestScience.Mathematics.Solvers
{
	public class BinomialFunctionToTest : IDerivableUnivariateFunction
	{
		protected double _root1;
		protected double _root2;

		public BinomialFunctionToTest(double root1, double root2)
		{
			_root1 = root1;
			_root2 = root2;
		}

		public virtual double f(double x) { return (x - _root1) * (x - _root2); }

		public virtual double df(double x) { return 2 * x - (_root1 + _root2); }
	}
}
