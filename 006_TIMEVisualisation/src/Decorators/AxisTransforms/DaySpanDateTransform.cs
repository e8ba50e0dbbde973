/*
 * Labels a date axis with the number of whole days since the start of a reference time series.
 */
using System;
using TIME.Core;
using TIME.DataTypes;
using TIME.Tools;

namespace TIME.Visualisation.Decorators.AxisTransforms
{
    public class DaySpanDateTransform : DateTransform
    {
        public DaySpanDateTransform()
        {
            _timeSeries = null;
        }

        public DaySpanDateTransform(TimeSeries refTimeSeries)
        {
            _timeSeries = refTimeSeries;
        }

        public override string InverseTransform(double x, int decimalPlaces)
        {
            if (_timeSeries == null)
                return "0";
            // Both values are floored before subtracting, so with a series start of 1000.5 and x
            // of 1010.2 the label is 10. Without a series every label is 0.
            long xL = (long)Math.Floor(x);
            long zeroL = (long)(Math.Floor(TimeSeries.doubleDateTime(_timeSeries.Start)));

            long numDays = xL - zeroL;
            return numDays.ToString();
        }
    }
}
