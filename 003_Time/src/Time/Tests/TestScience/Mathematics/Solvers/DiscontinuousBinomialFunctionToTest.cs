/*
 * Turns the base quadratic into a step: f gives 4.0 and df gives 0.0 unless x lies within 0.01 of
 * a root, where (x - root1)(x - root2) and its slope apply.
 */
using System;

namespace TIME.Tests.TestScience.Mathematics.Solvers
{
    public class DiscontinuousBinomialFunctionToTest : BinomialFunctionToTest
    {
		protected const double TEN_POW_MINUS_2 = 1E-2;

	    public DiscontinuousBinomialFunctionToTest(double root1, double root2) : base(root1, root2)
	    {

	    }

		public override double f(double x)
		{
			if (isInDefinitionDomain(x))
			{
				return 4.0;
			}

			return (x - _root1)*(x - _root2);
		}

		private bool isInDefinitionDomain(double x)
		{
			// The bound is strict, so an x exactly 0.01 from a root still gets the constant.
			bool isNearRoot = Math.Abs(x - _root1) < TEN_POW_MINUS_2 || Math.Abs(x - _root2) < TEN_POW_MINUS_2;
			return !isNearRoot;
		}

		public override double df(double x)
		{
			if (isInDefinitionDomain(x))
			{
				return 0.0;
			}

			return 2.0*x - (_root1 + _root2);
		}
    }
}
