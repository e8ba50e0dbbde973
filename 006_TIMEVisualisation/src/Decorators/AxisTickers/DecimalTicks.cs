using System;

namespace TIME.Visualisation.Decorators.AxisTickers
{
    public class DecimalTicks : AxisTicks
    {
        public DecimalTicks()
        {
        }

        public override double[] GetTickValues(double endVal1, double endVal2)
        {
            double min = endVal1;
            double max = endVal2;
            double increment = 0.0;
            
            if (!check(endVal1, endVal2))
                return new double[0];

            defineAxis(ref min, ref max, ref increment);
            int numTicks = (int)Math.Abs((max - min) / increment) + 1;

            checkTickCount(ref numTicks);
          
            double[] tickValues = new double[numTicks];
            for (int i = 0; i < numTicks; i++)
                tickValues[i] = min + increment * i;
            return tickValues;
        }

        /// <summary>
        /// Takes a power of ten derived from the range (max - min) as the initial spacing,
        /// rounds max up and min down to multiples of that spacing, and then halves the
        /// spacing until the axis holds at least six steps.
        /// If max is smaller than min the increment is set to 0; if they are equal an axis
        /// of width 1 with an increment of 1 is used.
        /// </summary>
        /// <param name="min">Smallest value in the underlying data; receives the axis minimum.</param>
        /// <param name="max">Largest value in the underlying data; receives the axis maximum.</param>
        /// <param name="increment">Receives the spacing between ticks.</param>
        public void defineAxis(ref double min, ref double max, ref double increment)
        {
            int t = 0;
            double min2;
            double max2;
            double tmp;
            double stepsize;

            double range = max - min;
            if (range < 0)
            {
                increment = 0;
                return;
            }            
            else if (range == 0)            
            {
                min = Math.Ceiling(max) - 1.0;
                max = min + 1.0;
                increment = 1.0;
                return;
            }          

            stepsize = Math.Pow(10.0, Math.Ceiling(Math.Log(range / 10.0, 10.0)));
            //Find maximum
            tmp = ((long)(max / stepsize)) * stepsize;
            //Adjust max to be next axis point exceeding highest data point (if needed)
            if (tmp < max)
            {
                tmp += stepsize;
            }

            max2 = tmp;

        //Loop to define exact number of axis points
        // Determine a minimum axis value lowerthan or equal to the minimum data point
        min2 = max2;
        t = 0;
        { 
            do
            {
                t++;            
                tmp = min2;
                tmp -= stepsize;
                if ((t > 100) || (tmp == min2))
                    break;
                min2 = tmp;
            } while (min2 > min);
        }

        while (t < 6)
        {
            stepsize = stepsize / 2.0;
            //Halve the step size until there are enough steps on the axis
            //This is done to make sure that the graph isnt too sparse
            if (t < 2)
                t = 2;
            else
                t = (2 * t - 1);

            //Adjust axis lowest point (if required) 
            if ((min2 + stepsize) <= min)
            {
                min2 += stepsize;
                t += 1;
            }

            //Adjust axis highest point (if required)
            if ((max2 - stepsize) >= max)
            {
                max2 -= stepsize;
                t += 1;
            }
        }
            
           
            max = max2;
            min = min2;
            increment = stepsize;
        }
    }
}
