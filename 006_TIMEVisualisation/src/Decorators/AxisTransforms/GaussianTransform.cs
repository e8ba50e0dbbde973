/*
 * Lays out a probability axis on a normal scale. Function sends a probability to its normal
 * quantile, and labels convert it back to a percentage.
 */
using System;
using TIME.Tools;
using TIME.Science.Probability;

namespace TIME.Visualisation.Decorators.AxisTransforms
{
    public class GaussianTransform : AxisTransform
    {
        protected const double MIN_DISTANCE_FROM_BOUNDARIES = 0.0001;

        private static double DoFunction(double x)
        {
            return Normal.NormalCdf(x);
        }

        private static double BoundProbability(double probability)
        {
            // Clamps to [0.0001, 0.9999] so the inverse CDF never receives 0 or 1. Probabilities
            // outside that range share the end positions.
            return Math.Max(MIN_DISTANCE_FROM_BOUNDARIES, Math.Min(probability, 0.9999));
        }

        private static double DoInverseFunction(double y)
        {
            return Normal.InverseNormalCdf(BoundProbability(y));
        }

        public override string InverseTransform(double y, int decimalPlaces)
        {
            // y is a quantile, so NormalCdf turns it back into a probability, shown as a percent
            // with decimalPlaces digits; negative counts are treated as 0.
            return DoFunction(y).ToString("P" + Math.Max(decimalPlaces,0));
        }

        public override double Function(double x)
        {
            return DoInverseFunction(x);
        }

        public override double InverseFunction(double y)
        {
            return DoFunction(y);
        }
    }
}
