/*
 * Collects each value read through the accessor and rebuilds the values as an evenly stepped
 * TimeSeries that starts at the first read time. mode counts the first two reads so that their
 * times fix the step, and later reads are assumed to keep that spacing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TIME.Tools.ModelExecution;
using TIME.Tools.Reflection;
using TIME.DataTypes;

namespace MultipleRunsSystem.MultiRunSystem
{
    [Serializable]
    public class TimeSeriesGetter : PropertyGetter
    {
        DateTime first;
        int mode;
        DateTime second;
        List<double> values;

        public TimeSeriesGetter(ReflectedAccessor key) : base(key)
        {
            values = new List<double>();
            mode = 0;
        }

        public TimeSeries TimeSeries
        {
            get
            {
                TimeStep ts = new EvenTimeStep(second - first);
                return new TimeSeries(first, ts, values.ToArray());
            }
        }

        protected override void getValue(DateTime now, object obj)
        {
            if (mode < 2)
            {
                if (mode == 0)
                {
                    first = now;
                }
                else if (mode == 1)
                {
                    second = now;
                }
                ++mode;
            }
            // obj is unboxed, so the read value must be a double.
            values.Add((double)obj);
        }
    }
}
