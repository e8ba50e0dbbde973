/*
 * Converts parallel lists of dates and values into a regular TimeSeries. getTimeSeries infers the
 * step from the gap between the first two dates using getTimeStep. It checks that each date falls
 * exactly one step after the previous one, then copies the values in order. getTimeStep prefers a
 * supported step with the same span before falling back to monthly, annual or even steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TIME.Core;

namespace TIME.DataTypes.IO.Utils
{
    public class TimeSeriesUtility
    {
        public static readonly DateTime DEFAULT_START_DATE = new DateTime(1901, 1, 1);
        public static readonly TimeStep DEFAULT_TIME_STEP = new DailyTimeStep();

        public static TimeSeries getTimeSeries(List<DateTime> dates, List<double> values)
        {
            if (dates.Count != values.Count)
            {
                // Lists of different lengths give null rather than an exception, so callers must
                // check the result.
                return null;
            }

            TimeSpan span = DEFAULT_TIME_STEP.GetTimeSpan();
            if (dates.Count > 1)
            {
                // Only the first gap sets the step; e.g. 1 Jan then 2 Jan gives one day, and every
                // later date is checked against that step.
                span = dates[1] - dates[0];
            }
            TimeStep step = getTimeStep(span);

            DateTime startDate = DEFAULT_START_DATE;
            DateTime endDate = DEFAULT_START_DATE;
            if (dates.Count > 0)
            {
                startDate = dates[0];
                endDate = dates[dates.Count - 1];
            }

            DateTime iterDate = startDate;
            for(int i = 0; i < dates.Count; i++)
            {
                if (iterDate != dates[i])
                {
                    // A date off the expected sequence stops conversion; e.g. 1, 2 and 4 Jan fails
                    // at index 2 while expecting 3 Jan.
                    throw new Exception("Unexpected date/time entry encountered at index "
                            + i + "." + Environment.NewLine + "Date encountered " + dates[i] + ", Date expected " + iterDate + ".");
                }
                iterDate = step.add(iterDate, 1);
            }

            TimeSeries ts = new TimeSeries(startDate, endDate, step);
            for (int i = 0; i < ts.count() && i < values.Count; i++)
            {
                ts[i] = values[i];
            }
            return ts;
        }

        public static TimeStep getTimeStep(TimeSpan span)
        {
            TimeStep ts = null;
            foreach (TimeStep step in TimeStep.SupportedTimeSteps())
            {
                if (step.GetTimeSpan() == span)
                {
                    ts = step;
                    break;
                }
            }
            if (ts == null)
            {
                // Reached only when no supported step has this exact span; gaps of 28 to 31
                // days are read as calendar months, so step.add, not a fixed span, checks later
                // dates.
                if (span == new TimeSpan(28, 0, 0, 0, 0)
                        || span == new TimeSpan(29, 0, 0, 0, 0)
                        || span == new TimeSpan(30, 0, 0, 0, 0)
                        || span == new TimeSpan(31, 0, 0, 0, 0))
                {
                    ts = new MonthlyTimeStep();
                }

                else if (span == new TimeSpan(365, 0, 0, 0, 0)
                        || span == new TimeSpan(366, 0, 0, 0, 0))
                {
                    ts = new AnnualTimeStep();
                }
            }
            if (ts == null)
            {
                // Any other span, such as six hours, becomes an even step of exactly that length.
                ts = new EvenTimeStep(span);
            }
            return ts;
        }

    }
}
