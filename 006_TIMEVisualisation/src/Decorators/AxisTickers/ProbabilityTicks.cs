/*
 * Offers a fixed ladder of probabilities from 0.001 to 0.999 as ticks, keeping those that lie
 * between the ends inclusive.
 */
using System.Collections.Generic;
using TIME.Visualisation.Decorators.AxisTransforms;

namespace TIME.Visualisation.Decorators.AxisTickers
{
    public class ProbabilityTicks : AxisTicks
    {
        protected static double[] _probabilityVals = new double[]{0.001,0.01,0.1,0.5,0.9,0.99,0.999};

        private static GaussianTransform gt = new GaussianTransform();

        public override double[] GetTickValues(double endVal1, double endVal2)
        {
            if (!check(endVal1, endVal2))
                return new double[0];

            List<double> vals = new List<double>();
            for (int i = 0; i < _probabilityVals.Length; i++)
            {
                double prob = _probabilityVals[i];
                // Reversed ends match no value and give an empty array. For 0.05 to 0.95 the ticks
                // are 0.1, 0.5 and 0.9.
                if (prob >= endVal1 && prob <= endVal2) 
                    vals.Add(_probabilityVals[i]);
            }
            return vals.ToArray();
        }
    }
}
