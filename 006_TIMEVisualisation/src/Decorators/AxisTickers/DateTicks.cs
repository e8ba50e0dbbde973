/*
 * Chooses calendar-aligned tick values for a date axis, converting axis values to and from
 * DateTime through TimeSeries. GetTickValues picks a granularity from the span between the ends:
 * whole-number steps under 7 days, weeks, half-months or months under 660.6 days, and years beyond
 * that. Ticks come back in the same double encoding as the inputs.
 */
using System;
using System.Collections.Generic;
using TIME.DataTypes;
using TIME.Tools;

namespace TIME.Visualisation.Decorators.AxisTickers
{
    public class DateTicks : AxisTicks
    {
        public DateTicks()
        {
        }

        /// <summary>
        /// Picks ticks by day, by week or month, or by year depending on the span
        /// between the two date values.
        /// </summary>
        public override double[] GetTickValues(double endVal1, double endVal2)
        {
            DateTime dt1 = TimeSeries.dateTimeForDouble(endVal1);
            DateTime dt2 = TimeSeries.dateTimeForDouble(endVal2);
            TimeSpan ts = dt2 - dt1;

            // Reversed ends give a negative span and fall into the finest branch.
            if (ts.TotalDays < 7.0)
                return ticksForDays(endVal1,endVal2);
            else if (ts.TotalDays < 660.6)
                return TicksForMonths(dt1,dt2);
            else
                return ticksForYears(dt1, dt2);
        }

        /// <summary>
        /// Starts at the ceiling of endVal1 and steps by 1.0 up to endVal2, so 3.2 to 5.7 gives 4
        /// and 5. The first value is added even when it exceeds endVal2.
        /// </summary>
        private double[] ticksForDays(double endVal1, double endVal2)
        {
            List<double> vals = new List<double>();
            double d = Math.Ceiling(endVal1);
            vals.Add(d);
            
            if (endVal1 < endVal2)
            {
                while (d + 1.0 <= endVal2)
                {
                    d += 1.0;
                    vals.Add(d);
                }
            }
            return vals.ToArray();
        }

        private double[] TicksForMonths(DateTime dt1, DateTime dt2)
        {
            // Returns no ticks when dt1 lies within five years of DateTime.MinValue.
            if (dt1 < DateTime.MinValue.AddYears(5))
                return new double[0];
            TimeSpan ts = dt2 - dt1;
            List<double> vals = new List<double>();
            // Spans under 49 days give weekly ticks counted from the 1st of the previous month.
            // For dt1 on 10 March in a non-leap year the walk is 1, 8, 15, 22 Feb, then 1 and 8
            // Mar, so the first tick is 15 March.
            if (ts.TotalDays < 7.0 * 7)
            {
                //return weeks
                int month = dt1.Month - 1;
                DateTime dt;
                if (month > 0)
                    dt = new DateTime(dt1.Year, month, 1);
                else
                    dt = new DateTime(dt1.Year-1, 12, 1);

                while (dt < dt1)
                {
                    dt = dt.AddDays(7);
                }
                while (dt <= dt2)
                {
                    vals.Add(TimeSeries.doubleDateTime(dt));
                    dt = dt.AddDays(7);
                }
            }
            else if (ts.TotalDays < 95)
            {
                //Return every two to three weeks
                int month = dt1.Month - 1;
                DateTime dt;
                if (month > 0)
                    dt = new DateTime(dt1.Year, month, 1);
                else
                    dt = new DateTime(dt1.Year - 1, 12, 1);

                while (dt < dt1)
                {
                    dt = addAboutAFortnight(dt);
                }
                while (dt <= dt2)
                {
                    vals.Add(TimeSeries.doubleDateTime(dt));
                    dt = addAboutAFortnight(dt);
                }
            }
            else
            {
                //Return 1st of every month or every 2 months
                int increment = 1;
                // Longer spans give the 1st of every month below 190 days, and of every second
                // month otherwise.
                if (ts.TotalDays < 190)
                    increment = 1;
                else
                    increment = 2;

                DateTime d = new DateTime(dt1.Year, dt1.Month, 1);
                // A dt1 not exactly at midnight on the 1st starts at the next month. dt2 itself is
                // excluded.
                if (d != dt1)
                    d = d.AddMonths(1);

                while (d < dt2)
                {
                    vals.Add(TimeSeries.doubleDateTime(d));
                    d = d.AddMonths(increment);
                }
            }
            return vals.ToArray();
        }

        /// <summary>
        /// A day before the 15th gets 14 days added, so the 1st becomes the 15th; the 15th or later
        /// jumps to the 1st of the next month.
        /// </summary>
        private DateTime addAboutAFortnight(DateTime d)
        {
            DateTime newDate;
            if (d.Day < 15)
            {
                newDate = d.AddDays(14);

            }
            else
            {
                DateTime mn = d.AddMonths(1);
                newDate = new DateTime(mn.Year, mn.Month, 1);
            }

            return newDate;
        }

        private double[] ticksForYears(DateTime dt1, DateTime dt2)
        {
            if (dt1 < DateTime.MinValue.AddYears(5))
                return new double[0];
            List<double> vals = new List<double>();
            DateTime dt = new DateTime(dt1.Year, 1, 1);

            int startYear;
            // Begins on 1 January of dt1's year only if dt1 is exactly that instant, otherwise on
            // 1 January of the following year.
            if (dt != dt1)
                startYear = dt.Year + 1;
            else
                startYear = dt.Year;

            int endYear = dt2.Year;

            if (startYear == endYear)
                return new double[] { TimeSeries.doubleDateTime(new DateTime(startYear, 1, 1)) };
            
            int increment = 1;

            int diff = endYear - startYear;
            // Doubles the year step until at most six steps fit, using integer division. For 1990
            // to 2020 the difference of 30 gives steps 1, 2, 4 and then 8, so the ticks are 1990,
            // 1998, 2006 and 2014.
            while ((diff / increment) > 6)
                increment *= 2;
           
            dt = new DateTime(startYear, 1, 1);
            while (dt.Year <= endYear)
            {
                vals.Add(TimeSeries.doubleDateTime(dt));
                dt = dt.AddYears(increment);
            }

            return vals.ToArray();
        }
    }
}
