/*
 * Represents a piecewise-linear function stored as sorted (x, y) points in the base class's tree.
 * f evaluates it by finding the points that bracket x, then returns an exact point value or
 * interpolates between the two. Outside the data, f either extrapolates from the two end points or
 * holds the end value, depending on Range. Equation exposes the same segments as a slope, an
 * intercept and the x interval they cover. The remaining members build new functions by scaling y
 * or x, summing several functions, or swapping x and y.
 */
using System;
using System.Collections.Generic;
using TIME.Science.Hydrology;
using TIME.Science.Utils;


namespace TIME.Science.Mathematics.Functions
{
    [Serializable]
    public class LinearPerPartFunction: InterpolatedFunction, IInvertableFunction<LinearPerPartFunction>, ICostFunction
    {
        public override ICloneableUnivariateFunction deepCopy()
        {
            var result = new LinearPerPartFunction();
            // Builds the copy's tree from this one's points and carries Range over; id is not
            // copied and keeps its default.
            result._sortedPoints = new DataTypes.RedBlackLeftLeaningDoubleTree(this._sortedPoints);
            result.Range = this.Range;
            return result;
        }

        #region Externals

        /// <summary>
        /// Obtain the value of y where the line intercepts at x. That is: y = f(x)
        /// </summary>
        /// <param name="x">the value of x</param>
        /// <returns></returns>
        public override double f(double x) {
            //Break y = mx + b
            var lower = new KeyValuePair<double?, double?>();
            var upper = new KeyValuePair<double?, double?>();

            // With the stationary direction, Bounds yields the neighbouring point on each side of
            // x; a side with no point has a null Key, which happens when x lies beyond the data.
            this._sortedPoints.Bounds(x, EquationDirection.stationary, out lower, out upper);

            if (lower.Key != null && upper.Key != null)
            {
                // When x falls exactly on a bracketing key, its stored y is returned directly
                // instead of going through interpolation.
                if (x == lower.Key.GetValueOrDefault() && lower.Key != null) return lower.Value.GetValueOrDefault();
                if (x == upper.Key.GetValueOrDefault() && upper.Key != null) return upper.Value.GetValueOrDefault();
                return MathUtils.linearInterpolation(x, lower.Key.GetValueOrDefault(), lower.Value.GetValueOrDefault(), upper.Key.GetValueOrDefault(), upper.Value.GetValueOrDefault());
            }
            int count = _sortedPoints.Count;
            // A single point defines no slope, so its y is used for every x, whatever Range says.
            if (count == 1)
            {
                return this._sortedPoints[this._sortedPoints.Max()];
            }
            if (count >= 2)
            {
                // A null lower side means x is below the smallest key. With Range set to None or
                // OutOfRangeTop, the bottom end is extrapolated along the line through the first
                // two points; otherwise the first y is held.
                if (lower.Key == null)
                {
                    if (Range == BoundaryConditions.None || Range == BoundaryConditions.OutOfRangeTop)
                    {
                        //Extrapolate in positive direction
                        double minKey, minValue;
                        this._sortedPoints.MinPair(out minKey, out minValue);
                        var higherPoint = this._sortedPoints.Higher(minKey);
                        double higherKey = higherPoint.Key, higherValue = higherPoint.Value;

                        return MathUtils.linearInterpolation<double>(x, minKey, minValue, higherKey, higherValue);
                    }
                    //Return the known value for out of range
                    double minKey2, minValue2;
                    this._sortedPoints.MinPair(out minKey2, out minValue2);
                    return minValue2;                    
                }

                //extrapolate in negative direction
                if (Range == BoundaryConditions.None || Range == BoundaryConditions.OutOfRangeBottom)
                {
                    // x is above the largest key here: the line through the last two points is
                    // extended, while OutOfRangeTop or OutOfRangeBottomAndTop fall through to hold
                    // the last y.
                    double maxKey, maxValue;
                    this._sortedPoints.MaxPair(out maxKey, out maxValue);
                    var lowerPoint = this._sortedPoints.Lower(maxKey);
                    double lowerKey = lowerPoint.Key, lowerValue = lowerPoint.Value;

                    return MathUtils.linearInterpolation<double>(x, lowerKey, lowerValue, maxKey, maxValue);
                }
                //Return the known value for out of range
                double maxKey2, maxValue2;
                this._sortedPoints.MaxPair(out maxKey2, out maxValue2);
                return maxValue2; 
            }
            // Reached only when there are no points, so an empty function evaluates to 0
            // everywhere.
            return 0.0;
        }

        /// <summary>
        /// Scales every y by the factor and keeps x and Range; for example, (2, 3) with factor 4
        /// becomes (2, 12).
        /// </summary>
        public ICostFunction MultiplyByScalar(double magnitudeScalar)
        {
            LinearPerPartFunction func = new LinearPerPartFunction();
            foreach (var p in _sortedPoints)
            {
                func.Add(p.Key, p.Value * magnitudeScalar);
            }
            func.Range = this.Range;
            return func;
        }

        /// <summary>
        /// Scales every x instead, stretching the curve horizontally; for example, (2, 3) with
        /// factor 4 becomes (8, 3).
        /// </summary>
        public ICostFunction MoveCostPointsByScalar(double magnitudeScalar)
        {
            LinearPerPartFunction func = new LinearPerPartFunction();
            foreach (var p in _sortedPoints)
            {
                func.Add(p.Key * magnitudeScalar, p.Value);
            }
            func.Range = this.Range;
            return func;
        }

        #region IInvertableFunction<LinearPerPartFunction> Members

        /// <summary>
        /// Creates the b and m coordinates for a linear perpart line.
        /// </summary>
        /// <param name="x">The reference point</param>
        /// <param name="direction">Whether the direction with reference to the reference point</param>
        /// <param name="m">the m variable</param>
        /// <param name="c">the b variable</param>
        /// <param name="lowerBound"></param>
        /// <param name="higherBound"></param>
        public void Equation(double x, EquationDirection direction, out double m, out double c, out double lowerBound, out double higherBound)
        {

            // Finds the segment for x in the given direction and returns it as y = m*x + c, with
            // lowerBound and higherBound giving the x interval it covers; open ends use
            // double.MinValue or double.MaxValue.
            var lower = new KeyValuePair<double?, double?>();
            var upper = new KeyValuePair<double?, double?>();

            this._sortedPoints.Bounds(x, direction, out lower, out upper);

            double deltaY;
            double deltaX;
            double higherX;
            double higherY;

            if (lower.Key == null)
            {
                lowerBound = double.MinValue;
                // With no points at all, the whole axis is one flat line at 0.
                if (upper.Key == null)
                {
                    higherBound = double.MaxValue;
                    m = 0;
                    c = 0;
                    return;
                }
                higherBound = upper.Key.GetValueOrDefault();
                // Below the data, a clamped bottom or a single point gives a flat line at the
                // first y.
                if (Range == BoundaryConditions.OutOfRangeBottom || Range == BoundaryConditions.OutOfRangeBottomAndTop ||
                    _sortedPoints.Count == 1)
                {
                    m = 0;
                    c = _sortedPoints[_sortedPoints.Min()];
                    return;
                }

                // Otherwise the line continues the first segment through the first point and the
                // next key above it; for example, points (0, 1) and (2, 5) give m = 4 / 2 = 2 and
                // c = 1 - 2 * 0 = 1.
                higherY = _sortedPoints.Higher(higherBound).Value; //ie click on point then query line to the right 
                higherX = _sortedPoints.Higher(higherBound).Key;

                deltaY = higherY - upper.Value.GetValueOrDefault();
                deltaX = higherX - upper.Key.GetValueOrDefault();

                // A zero or infinite x gap gives a horizontal line instead of dividing by it.
                if ((deltaX != 0) && (!double.IsInfinity(deltaX)))
                {
                    m = deltaY / deltaX;

                }
                else
                {
                    m = 0;
                }
                c = upper.Value.GetValueOrDefault() - (m * upper.Key.GetValueOrDefault());
                return;
            }

            double lowerY;
            if (upper.Key == null)
            {
                higherBound = double.MaxValue;
                lowerBound = lower.Key.GetValueOrDefault();
                // Above the data, a clamped top or a single point gives a flat line at the last y.
                if (Range == BoundaryConditions.OutOfRangeTop || Range == BoundaryConditions.OutOfRangeBottomAndTop ||
                    _sortedPoints.Count == 1)
                {
                    m = 0;
                    c = _sortedPoints[_sortedPoints.Max()];
                    return;
                }

                // Otherwise the last segment is continued, using the last point and the key below
                // it, with lowerBound as the anchor for c.
                var lowerResult = _sortedPoints.Lower(lowerBound);
                lowerY = lower.Value.GetValueOrDefault();
                deltaY = lowerY - lowerResult.Value; //ie click on point the query line to the left
                deltaX = lowerBound - lowerResult.Key;
            } else
            {
                // Inside the data, the segment runs between the two bracketing points.
                higherBound = upper.Key.GetValueOrDefault();
                lowerBound = lower.Key.GetValueOrDefault();
                    
                lowerY = lower.Value.GetValueOrDefault();
                deltaY = upper.Value.GetValueOrDefault() - lowerY;
                deltaX = higherBound - lowerBound;
            }
            if ((deltaX != 0) && (!double.IsInfinity(deltaX)))
            {
                m = deltaY / deltaX;

            }
            else
            {
                m = 0;
            }

            // c is solved from the lower anchor point; for example, lower (2, 5) and upper (4, 9)
            // give m = 4 / 2 = 2 and c = 5 - 2 * 2 = 1.
            c = lowerY - (m * lowerBound);
        }

        #endregion
        #region Internal Static Methods

        public static LinearPerPartFunction Collate(IList<LinearPerPartFunction> interpolatedFunctions)
        {
            List<InterpolatedFunction> _unwrappedFuncs = new List<InterpolatedFunction>();
            foreach (var f in interpolatedFunctions)
            {
                _unwrappedFuncs.Add(f);
            }

            // The base Collate always builds a LinearPerPartFunction, so this cast cannot yield
            // null; the result holds, at every x found in any input, the sum of all the inputs' f
            // at that x.
            return InterpolatedFunction.Collate(_unwrappedFuncs) as LinearPerPartFunction;
        }

        #endregion Internal Static Methods
        #endregion Externals

        #region IInvertableFunction<LinearPerPartFunction> Members

        public virtual LinearPerPartFunction Inverse()
        {
            LinearPerPartFunction inverse = new LinearPerPartFunction();
            inverse.reset();

            foreach (var item in this)
            {
                // Swaps x and y for each point. When several points share a y, only the first one
                // enumerated is kept, so a function that is not strictly monotonic loses points;
                // for example, (0, 5) and (1, 5) yield a single entry keyed 5.
                if(!inverse.Contains(item.Value))
                    inverse[item.Value] = item.Key;
            }

            return inverse;
        }

        #endregion
    }
}
