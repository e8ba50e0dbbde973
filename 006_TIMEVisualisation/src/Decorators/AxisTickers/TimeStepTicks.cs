/*
 * Places date ticks on the boundaries of a given TimeStep, thinning them when the range holds many
 * steps. Without a TimeStep it behaves like DateTicks.
 */
using System;
using System.Collections.Generic;
using TIME.DataTypes;

namespace TIME.Visualisation.Decorators.AxisTickers
{
    public class TimeStepTicks:DateTicks
    {
        public const int TARGET_MAX_NUM_TICKS = 8;
        protected TimeStep _tstep;

        public TimeStepTicks(TimeStep tstep) 
        {
            _tstep = tstep;
        }

        public override double[] GetTickValues(double endVal1, double endVal2)
        {
            if (_tstep == null)
                return base.GetTickValues(endVal1, endVal2);

            DateTime dt1 = TimeSeries.dateTimeForDouble(endVal1);
            DateTime dt2 = TimeSeries.dateTimeForDouble(endVal2);

            //Find tick increment
            int incr = 1;
            int numSteps = _tstep.numSteps(dt1, dt2);
            // Above eight steps the stride is numSteps / 9 by integer division, at least 1, so 40
            // steps give a stride of 4 and about ten ticks.
            if (numSteps > TARGET_MAX_NUM_TICKS)
            {
                incr = numSteps / (TARGET_MAX_NUM_TICKS + 1);
                incr = Math.Max(1, incr);
            }

            List<double> vals = new List<double>();
            DateTime dt;

            //Find first value tick
            dt = _tstep.floor(dt1);
            // When the floor of dt1 differs from dt1 it is moved on by next, so no tick comes
            // before dt1. Ticks stop before dt2.
            if (dt != dt1)
            {
                dt = _tstep.next(dt);
            }
            //..and then add all the others
            while (dt < dt2)
            {
                vals.Add(TimeSeries.doubleDateTime(dt));
                dt = _tstep.add(dt, incr);
            }

            return vals.ToArray();
        }
    }
}
