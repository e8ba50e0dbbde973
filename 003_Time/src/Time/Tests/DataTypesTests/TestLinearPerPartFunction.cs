/*
 * NUnit tests fix how LinearPerPartFunction splits the real line into linear pieces, and how its
 * Range setting treats x beyond the first and last stored points. TestEquation builds several
 * functions in turn: one point, two points with the default Range, then two points with each
 * one-sided clamp. For each it probes x from double.MinValue to double.MaxValue and checks the
 * slope, constant and bounds that Equation returns through out parameters, so each piece reads y =
 * slope * x + constant on [lowerBound, upperBound]. The direction argument decides which piece
 * owns a breakpoint. TestMultiplyByScalarKeepsRange checks that scaling carries the clamp setting
 * into the new function.
 */
using System;
using NUnit.Framework;
using TIME.Science.Mathematics.Functions;
using TIME.Core;

namespace TIME.Tests.DataTypesTests
{
    /// <summary>
    /// The class has no fields, so each test builds its own functions and nothing carries over
    /// between tests.
    /// </summary>
    [TestFixture]
    public class TestLinearPerPartFunction
    {

        /// <summary>
        /// One test walks through every function shape in sequence, and an assertion failure ends
        /// the method at once. A failure in an early block therefore leaves the later shapes
        /// unchecked until it passes.
        /// </summary>
        [Test]
        public void TestEquation()
        {
            // With the single point (1,1) there is no segment between points, so the test expects
            // the flat line y = 0 * x + 1 on both sides of x = 1.
            LinearPerPartFunction f = new LinearPerPartFunction();
            f.Add(1, 1);

            // These out targets are shared by every Equation call below. Each call overwrites all
            // four, so each assertion block reads only the result of the call just before it.
            double slope;
            double constant;
            double lowerBound;
            double upperBound;

            // x = double.MinValue probes the far left. The piece left of the only point should run
            // from double.MinValue up to 1, flat at 1.
            f.Equation(double.MinValue, InterpolatedFunction.EquationDirection.stationary, out slope, out constant, out lowerBound, out upperBound);
            // Slope and constant come from arithmetic, so they are compared with a 1E-9 tolerance.
            // The bounds are compared exactly, because they are expected to equal a stored x or
            // one of the double sentinels.
            Assert.AreEqual(0, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(1, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(double.MinValue, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(1, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // x = -1 lies strictly left of the point, so it lands in the same left piece as
            // double.MinValue.
            f.Equation(-1, InterpolatedFunction.EquationDirection.stationary, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(0, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(1, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(double.MinValue, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(1, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // x = 0 is still left of the single point at 1, so it gives the same left piece.
            f.Equation(0, InterpolatedFunction.EquationDirection.stationary, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(0, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(1, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(double.MinValue, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(1, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // At x = 1 itself, the stationary direction is expected to give the right-hand piece
            // [1, double.MaxValue], so the breakpoint belongs to the piece that starts there.
            f.Equation(1, InterpolatedFunction.EquationDirection.stationary, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(0, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(1, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(1, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(double.MaxValue, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // x = 2 lies right of the point and must report the same open-ended right piece.
            f.Equation(2, InterpolatedFunction.EquationDirection.stationary, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(0, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(1, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(1, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(double.MaxValue, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // Probing double.MaxValue checks that the right piece reaches the sentinel and does
            // not stop at the last stored x.
            f.Equation(double.MaxValue, InterpolatedFunction.EquationDirection.stationary, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(0, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(1, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(1, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(double.MaxValue, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // The second shape has points (0,0) and (2,3) with the default Range. Slope = (3 - 0)
            // / (2 - 0) = 1.5 and constant = 0 - 1.5 * 0 = 0, and the test expects this line to
            // continue outside [0, 2] rather than flatten.
            f = new LinearPerPartFunction();
            f.Add(0, 0);
            f.Add(2, 3);

            // Left of the first point the piece runs from double.MinValue to 0 but keeps slope 1.5
            // and constant 0, so by default the end segment is extrapolated.
            f.Equation(double.MinValue, InterpolatedFunction.EquationDirection.stationary, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(1.5, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(0, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(double.MinValue, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(0, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // x = -1 is strictly below the first point, so it gets the same left extension.
            f.Equation(-1, InterpolatedFunction.EquationDirection.stationary, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(1.5, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(0, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(double.MinValue, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(0, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // Stationary at x = 0 picks the interior piece [0, 2], not the left extension. This
            // matches the single-point case, where a breakpoint opens the piece to its right.
            f.Equation(0, InterpolatedFunction.EquationDirection.stationary, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(1.5, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(0, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(0, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(2, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // x = 1 is strictly inside [0, 2], so the interior piece is expected here. The falling
            // and rising blocks below expect the same piece at this x.
            f.Equation(1, InterpolatedFunction.EquationDirection.stationary, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(1.5, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(0, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(0, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(2, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // Stationary at the last point, x = 2, returns the right extension [2,
            // double.MaxValue], again because the breakpoint goes to the piece on its right.
            f.Equation(2, InterpolatedFunction.EquationDirection.stationary, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(1.5, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(0, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(2, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(double.MaxValue, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // x = 3 lies past the last point. Slope and constant stay 1.5 and 0, so under the
            // default Range the value there is 1.5 * 3 = 4.5.
            f.Equation(3, InterpolatedFunction.EquationDirection.stationary, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(1.5, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(0, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(2, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(double.MaxValue, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // The same right extension is expected when x is the top sentinel.
            f.Equation(double.MaxValue, InterpolatedFunction.EquationDirection.stationary, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(1.5, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(0, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(2, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(double.MaxValue, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // With the falling direction, the far left still lands in the left extension, because
            // direction only changes the result at a breakpoint.
            f.Equation(double.MinValue, InterpolatedFunction.EquationDirection.falling, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(1.5, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(0, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(double.MinValue, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(0, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // x = -1 is not a breakpoint, so falling agrees with stationary here.
            f.Equation(-1, InterpolatedFunction.EquationDirection.falling, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(1.5, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(0, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(double.MinValue, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(0, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // Falling at the breakpoint x = 0 gives the piece ending there, [double.MinValue, 0].
            // This is the opposite of the stationary choice at the same x.
            f.Equation(0, InterpolatedFunction.EquationDirection.falling, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(1.5, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(0, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(double.MinValue, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(0, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // Inside the interval, falling matches stationary and returns [0, 2].
            f.Equation(1, InterpolatedFunction.EquationDirection.falling, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(1.5, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(0, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(0, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(2, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // Falling at x = 2 returns [0, 2], the piece that ends at 2, where stationary returned
            // [2, double.MaxValue].
            f.Equation(2, InterpolatedFunction.EquationDirection.falling, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(1.5, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(0, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(0, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(2, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // Past the last point, falling and stationary agree again.
            f.Equation(3, InterpolatedFunction.EquationDirection.falling, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(1.5, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(0, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(2, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(double.MaxValue, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // At the top sentinel, falling also gives the right extension.
            f.Equation(double.MaxValue, InterpolatedFunction.EquationDirection.falling, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(1.5, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(0, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(2, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(double.MaxValue, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // With the rising direction, results away from breakpoints agree with the other two
            // directions.
            f.Equation(double.MinValue, InterpolatedFunction.EquationDirection.rising, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(1.5, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(0, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(double.MinValue, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(0, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // x = -1 still falls in the left extension.
            f.Equation(-1, InterpolatedFunction.EquationDirection.rising, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(1.5, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(0, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(double.MinValue, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(0, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // Rising at x = 0 returns [0, 2], the piece that starts there, which is the same
            // choice stationary makes.
            f.Equation(0, InterpolatedFunction.EquationDirection.rising, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(1.5, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(0, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(0, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(2, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // An interior x gives the interior piece under every direction tested.
            f.Equation(1, InterpolatedFunction.EquationDirection.rising, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(1.5, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(0, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(0, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(2, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // Rising at x = 2 moves on to [2, double.MaxValue]. Together with the x = 0 case, this
            // shows rising and stationary choose alike at each breakpoint tested.
            f.Equation(2, InterpolatedFunction.EquationDirection.rising, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(1.5, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(0, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(2, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(double.MaxValue, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // Beyond the last point, rising keeps the extrapolated line.
            f.Equation(3, InterpolatedFunction.EquationDirection.rising, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(1.5, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(0, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(2, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(double.MaxValue, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // The top sentinel gives the same right extension under rising.
            f.Equation(double.MaxValue, InterpolatedFunction.EquationDirection.rising, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(1.5, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(0, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(2, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(double.MaxValue, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // The third shape uses the same two points, with Range set before the points are
            // added.
            f = new LinearPerPartFunction();
            // OutOfRangeBottom is expected to flatten only the region left of the first point; the
            // region above x = 2 is not probed for this shape.
            f.Range = InterpolatedFunction.BoundaryConditions.OutOfRangeBottom;
            f.Add(0, 0);
            f.Add(2, 3);

            // Below x = 0 the piece becomes slope 0 and constant 0, the y of the first point, over
            // [double.MinValue, 0], in place of the 1.5 extension.
            f.Equation(double.MinValue, InterpolatedFunction.EquationDirection.stationary, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(0, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(0, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(double.MinValue, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(0, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // x = -1 gets the same flat clamp value 0, where the default Range gave 1.5 * -1 =
            // -1.5.
            f.Equation(-1, InterpolatedFunction.EquationDirection.stationary, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(0, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(0, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(double.MinValue, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(0, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // At x = 0, stationary still gives the sloped interior piece, so the clamp only
            // governs x strictly left of the first point.
            f.Equation(0, InterpolatedFunction.EquationDirection.stationary, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(1.5, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(0, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(0, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(2, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // Inside the interval, the bottom clamp leaves the piece unchanged.
            f.Equation(1, InterpolatedFunction.EquationDirection.stationary, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(1.5, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(0, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(0, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(2, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // The fourth shape mirrors the third, with OutOfRangeTop clamping above the last
            // point.
            f = new LinearPerPartFunction();
            // Only x at or beyond 2 is probed here, so behaviour left of x = 0 under this setting
            // is not covered.
            f.Range = InterpolatedFunction.BoundaryConditions.OutOfRangeTop;
            f.Add(0, 0);
            f.Add(2, 3);

            // At x = 2, stationary picks [2, double.MaxValue], which is now flat at constant 3,
            // the y of the last point, instead of continuing at slope 1.5.
            f.Equation(2, InterpolatedFunction.EquationDirection.stationary, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(0, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(3, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(2, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(double.MaxValue, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // At x = 3 the clamped value is 3, where the default Range gave 1.5 * 3 = 4.5.
            f.Equation(3, InterpolatedFunction.EquationDirection.stationary, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(0, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(3, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(2, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(double.MaxValue, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");

            // The flat top piece reaches the top sentinel.
            f.Equation(double.MaxValue, InterpolatedFunction.EquationDirection.stationary, out slope, out constant, out lowerBound, out upperBound);
            Assert.AreEqual(0, slope, 1E-9, "LinearPerPartFunction is reporting erroneous slope!");
            Assert.AreEqual(3, constant, 1E-9, "LinearPerPartFunction is reporting erroneous constant!");
            Assert.AreEqual(2, lowerBound, "LinearPerPartFunction is reporting wrong lower bound!");
            Assert.AreEqual(double.MaxValue, upperBound, "LinearPerPartFunction is reporting wrong upper bound!");
        }

        /// <summary>
        /// This test checks that MultiplyByScalar copies the Range setting along with the points.
        /// </summary>
        [Test]
        public void TestMultiplyByScalarKeepsRange()
        {
            LinearPerPartFunction f = new LinearPerPartFunction();
            // Both ends are clamped, so the scaled function must hold a constant value beyond x =
            // 2.
            f.Range = InterpolatedFunction.BoundaryConditions.OutOfRangeBottomAndTop;
            f.Add(0, 0);
            f.Add(2, 3);

            // If MultiplyByScalar returns some other type, the cast throws InvalidCastException
            // and the test fails on this line.
            LinearPerPartFunction g = (LinearPerPartFunction)f.MultiplyByScalar(2);
            // The scaled points are (0,0) and (2,6), so at x = 3 the top clamp gives 6. An
            // extrapolated line of slope 3 would give 9, which would mean g fell back to the
            // behaviour shown for the default Range.
            Assert.AreEqual(6, g.f(3), 1E-9, "LinearPerPartFunction scaled by 2 should clamp above its range");
        }
    }
}
