/*
 * Produces ticks at a constant spacing. The spacing is either set through the constructor or
 * Increment, or guessed as a quarter of the axis span.
 */
using System;
using System.Collections.Generic;

namespace TIME.Visualisation.Decorators.AxisTickers
{
    public class FixedIncrement : AxisTicks
    {
        double increment = 0;
        bool incrementSet = false;

        public FixedIncrement() : base()
        {
            
        }

        public FixedIncrement(double inc)
            : base()
        {
            increment = inc;
            incrementSet = true;
        }

        public double Increment
        {
            get { return increment; }
            set 
            { 
                // Setting Increment marks it as user-set, so GetTickValues stops guessing and uses
                // it for every later range.
                increment = value;
                if (!incrementSet)
                    incrementSet = true;
                notify(); 
            }
        }

        public override double[] GetTickValues(double endVal1, double endVal2) 
        {
            if (!check(endVal1, endVal2))
                return new double[0];

            //Guess an increment if one hasn't been set
            if (!incrementSet)
            {
                increment = (endVal2 - endVal1) / 4;
            }
            List<double> ticValues = new List<double>();

            // The start is the power of ten at or below |endVal1|, given endVal1's sign, then
            // moved by whole increments to at or below endVal1. For 37 to 80 with no increment
            // set: increment 10.75, power 10, floor(27 / 10.75) = 2, so the start is 31.5.
            double startVal;
            if (endVal1 > 0)
                startVal = Math.Pow(10.0, Math.Floor(Math.Log10(endVal1)));
            else
                startVal = -Math.Pow(10.0, Math.Floor(Math.Log10(Math.Abs(endVal1))));
            if (increment != 0)
                startVal += Math.Floor((endVal1 - startVal) / increment) * increment;

            ticValues.Add(startVal);

            // Adds at least one value past the start and stops after the first tick beyond
            // endVal2, so 37 to 80 ends with 74.5 and then 85.25. With a zero increment, reached
            // returns true after one step.
            do
            {
                startVal += increment;
                ticValues.Add(startVal);
            } while (!reached(endVal2, startVal, increment));

            return ticValues.ToArray();
        }

        protected static bool reached(double max, double val, double inc)
        {
            if (inc > 0)
                return val > max;
            else if (inc < 0)
                return val < max;
            return true;
        }
    }
}
