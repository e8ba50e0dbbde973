/*
 * Arctangent with its exact derivative 1/(1 + x²), whose Newton steps move further from the root
 * when started far from zero.
 */
using System;
using TIME.Science.Mathematics;

namespace TIME.Tests.TestScience.Mathematics.Solvers
{
	public class ArcTangent : IDerivableUnivariateFunction
	{
		public double df(double x) { return 1/(1 + x*x); }

		public double f(double x) { return Math.Atan(x); }
	}
}
