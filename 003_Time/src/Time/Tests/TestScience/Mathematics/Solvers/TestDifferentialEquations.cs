/*
 * Solves dy/dx = y from y(0) = 1 with FourthOrderRungeKutta at step 0.1. It integrates forward to
 * x = 2 and backward to x = -2, then compares the results with e^2 and e^-2 within
 * TEN_POWER_MINUS_THREE. ATestODE supplies the derivative through IBivariateFunction.
 */
using System;
using TIME.Science.Mathematics.Solvers.DifferentialEquations;
using TIME.Tests.TestHelpers;
using NUnit.Framework;

using TIME.Science.Mathematics;

namespace TIME.Tests.TestScience.Mathematics.Solvers
{
	public class TestDifferentialEquations: TIMETestCase
	{
		private ATestODE _function;
		
		[SetUp] protected override void SetUp()
		{
			_function = new ATestODE();
		}
		
		[TearDown] protected override void TearDown()
		{
			_function = null;
		}

		private void checkFoundRoot(bool success, double expected, double result, string methodName)
		{
			NUnit.Framework.Assert.IsTrue(success, methodName + " should have solved well conditioned problem");
			NUnit.Framework.Assert.AreEqual(expected, result, TEN_POWER_MINUS_SIX,
				methodName + ": incorrect solution for well-conditioned problem f(x) = 0");
		}

		[Test] public void testFourthOrderRungeKutta()
		{
			FourthOrderRungeKutta rk = new FourthOrderRungeKutta();
			rk.DeltaX = TEN_POWER_MINUS_ONE;
			rk.Function = _function;
			double result;
			// The last two arguments are the start point (0, 1); only that reading is consistent
			// with an expected result of exp(2).
			bool success = rk.valueAt(2, out result, 0, 1);
			Assert.IsTrue(success, "Runge-Kutta should have been successful on simple ODE");
			Assert.AreEqual(Math.Exp(2.0), result, TEN_POWER_MINUS_THREE, "Incorrect y-value solving ODE, dx positive");
			// The target lies below the start, so the same positive DeltaX must be applied in the
			// negative direction.
			success = rk.valueAt(-2, out result, 0, 1);
			Assert.IsTrue(success, "Runge-Kutta should have been successful on simple ODE");
			Assert.AreEqual(Math.Exp(-2.0), result, TEN_POWER_MINUS_THREE, "Incorrect y-value solving ODE, dx megative");
		}
	}
	
	/// <summary>
	/// Derivative f(x, y) = y, whose solution through (0, 1) is exp(x).
	/// </summary>
	public class ATestODE: IBivariateFunction
	{
		#region ODE_ function Members

		public double f(double x, double y)
		{
			return y; // dy/dx = y; implies y = exp(x)
		}

		#endregion
	}
}
