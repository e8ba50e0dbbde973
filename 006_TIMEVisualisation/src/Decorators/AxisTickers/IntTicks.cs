/*
 * Places a tick on every whole number between the two ends, in either direction.
 */
using System;
using System.Collections.Generic;

namespace TIME.Visualisation.Decorators.AxisTickers
{
    public class IntTicks: AxisTicks
    {
        public override double[] GetTickValues(double endVal1, double endVal2)
        {
            if (!check(endVal1, endVal2))
                return new double[0];

            List<double> values = new List<double>();

            double val = Math.Floor(endVal1);
            double end = Math.Floor(endVal2);
            // Ascending, the floor of endVal1 is kept only if endVal1 is already whole, so 2.5 to
            // 6.2 gives 3, 4, 5, 6. Descending runs to the ceiling of endVal2 and always keeps the
            // start, so 6.2 to 2.5 gives 6, 5, 4, 3.
            int incr = val > end ? -1 : 1;
            if (incr < 0)
                end = Math.Ceiling(endVal2);

            // When both ends lie within one unit, 3.0 to 3.7 gives 3 but 3.2 to 3.7 gives nothing.
            if (val == end)
            {                 
                if (val == endVal1 || incr < 0)
                    return new double[] { val };
                else
                    return new double[0];
            }
            
            if (val == endVal1 || incr < 0)
                values.Add(val);

            for (double d = val + incr; !reached(end,d,incr); d+=incr)
            {
                values.Add(d);
            }
            return values.ToArray();
        }

        protected bool reached(double max, double val, double increment)
        {
            if (increment > 0)
                return val > max;
            else if (increment < 0)
                return val < max;
            return true;
        }
    }
}
