using System;
using System.Collections.Generic;
using System.Globalization;

namespace TIME.DataTypes
{
    /// <summary>
    /// Date helpers: day numbers, months and years between dates, water years, and the time steps
    /// and common period of sets of time series.
    /// </summary>
    public static class TimeTools
    {
        public static string MonthName(int month)
        {
            return CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(month);
        }

        /// <summary>
        /// Whole days since DateTime.MinValue (1 January of year 1 is day 0).
        /// </summary>
        public static int dateToInt(DateTime dt)
        {
            return (int)((dt - DateTime.MinValue).Ticks / TimeSpan.TicksPerDay);
        }

        public static DateTime intToDate(int day)
        {
            return DateTime.MinValue.AddDays(day);
        }

        /// <summary>
        /// The day number of the first start of a water year (1 of month) on or after day.
        /// </summary>
        public static int waterYearStart(int day, int month)
        {
            DateTime date = intToDate(day);
            DateTime start = new DateTime(date.Year, month, 1);
            if (start < date)
            {
                start = start.AddYears(1);
            }
            return dateToInt(start);
        }

        /// <summary>
        /// The day number of the last end of a water year (the day before 1 of month) before the
        /// water year holding day starts; in year 1, where there is none, the end of that water
        /// year.
        /// </summary>
        public static int waterYearEnd(int day, int month)
        {
            DateTime date = intToDate(day);
            DateTime start = new DateTime(date.Year, month, 1);
            if (start > date)
            {
                if (date.Year == 1)
                {
                    return dateToInt(start.AddDays(-1));
                }
                start = start.AddYears(-1);
            }
            if (start == DateTime.MinValue)
            {
                return dateToInt(start.AddYears(1).AddDays(-1));
            }
            return dateToInt(start.AddDays(-1));
        }

        public static DateTime Earlier(DateTime d1, DateTime d2)
        {
            return d1 <= d2 ? d1 : d2;
        }

        public static DateTime Later(DateTime d1, DateTime d2)
        {
            return d1 >= d2 ? d1 : d2;
        }

        public static DateTime min(DateTime d1, DateTime d2)
        {
            return Earlier(d1, d2);
        }

        public static DateTime max(DateTime d1, DateTime d2)
        {
            return Later(d1, d2);
        }

        public static int DaysInMonth(DateTime dt)
        {
            return DateTime.DaysInMonth(dt.Year, dt.Month);
        }

        public static DateTime FirstDayOfMonth(DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, 1);
        }

        public static DateTime LastDayOfMonth(DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, DaysInMonth(dt));
        }

        /// <summary>
        /// The number of whole months from start to end: 29 Feb 1996 to 28 Feb 1997 is 12, since
        /// adding 12 months to the start gives 28 Feb 1997.
        /// </summary>
        public static int NumberOfFullMonths(DateTime start, DateTime end)
        {
            int months = (end.Year - start.Year) * TimeStep.monthsPerYear + end.Month - start.Month;
            if (start.AddMonths(months) > end)
            {
                months--;
            }
            return months;
        }

        /// <summary>
        /// The number of whole years from start to end, with the end day included: 2 January 1999
        /// to 1 January 2003 is 4 years. Never negative.
        /// </summary>
        public static int FullYears(DateTime start, DateTime end)
        {
            int years = end.Year - start.Year;
            if (start.AddYears(years) > end.AddDays(1))
            {
                years--;
            }
            return Math.Max(0, years);
        }

        /// <summary>
        /// The number of calendar years (1 January to 31 December) lying wholly between start and
        /// end.
        /// </summary>
        public static int FullCalendarYears(DateTime start, DateTime end)
        {
            int first = start == new DateTime(start.Year, 1, 1) ? start.Year : start.Year + 1;
            int last = (end.Month == 12 && end.Day == 31) ? end.Year : end.Year - 1;
            return Math.Max(0, last - first + 1);
        }

        /// <summary>
        /// The time step that leads from d1 to d2: annual, monthly, or an even step of d2 - d1
        /// (the named one where there is one).
        /// </summary>
        public static TimeStep getTimeStep(DateTime d1, DateTime d2)
        {
            if (d1.AddYears(1) == d2)
            {
                return TimeStep.Annual;
            }
            if (d1.AddMonths(1) == d2)
            {
                return TimeStep.Monthly;
            }
            TimeStep result = new EvenTimeStep(d2 - d1);
            foreach (TimeStep named in new[] { TimeStep.SixMinutes, TimeStep.FifteenMinutes, TimeStep.HalfHourly })
            {
                if (named.Equals(result)) return named;
            }
            foreach (TimeStep named in TimeStep.SupportedTimeSteps())
            {
                if (named.Equals(result)) return named;
            }
            return result;
        }

        private static readonly CultureInfo _englishAustralia = new CultureInfo("en-AU");

        /// <summary>
        /// The culture of Australian English (day before month).
        /// </summary>
        public static CultureInfo englishAustralia
        {
            get { return _englishAustralia; }
        }

        private static readonly string[] isoFormats =
            { "yyyy-MM-dd", "yyyy-MM-dd HH:mm", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-ddTHH:mm", "yyyy-MM-ddTHH:mm:ss" };

        /// <summary>
        /// The ISO 8601 style format that reads date exactly, e.g. "yyyy-MM-dd HH:mm" for
        /// "2000-01-31 13:00"; "" when none does.
        /// </summary>
        public static string detectFormat(string date)
        {
            DateTime d;
            foreach (string format in isoFormats)
            {
                if (DateTime.TryParseExact(date.Trim(), format, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                    return format;
            }
            return "";
        }

        /// <summary>
        /// The first of the cultures that reads date; null when none does.
        /// </summary>
        public static CultureInfo detectFormat(string date, CultureInfo[] cultures)
        {
            DateTime d;
            foreach (CultureInfo c in cultures)
            {
                if (DateTime.TryParse(date, c, DateTimeStyles.None, out d))
                    return c;
            }
            return null;
        }

        /// <summary>
        /// Finds the time step of a series from the texts of its first, second and thirteenth
        /// dates. Each culture is tried in turn; it must read all three dates, the step from the
        /// first to the second date must lead to the thirteenth in twelve steps. Returns null, and
        /// culture null, when no culture does.
        /// </summary>
        public static TimeStep detectTimeStep(string first, string second, string thirteenth, CultureInfo[] cultures, out CultureInfo culture)
        {
            foreach (CultureInfo c in cultures)
            {
                DateTime d1, d2, d13;
                if (!DateTime.TryParse(first, c, DateTimeStyles.None, out d1) ||
                    !DateTime.TryParse(second, c, DateTimeStyles.None, out d2) ||
                    !DateTime.TryParse(thirteenth, c, DateTimeStyles.None, out d13) ||
                    d2 <= d1)
                {
                    continue;
                }
                TimeStep step = getTimeStep(d1, d2);
                if (step.add(d1, 12) == d13)
                {
                    culture = c;
                    return step;
                }
            }
            culture = null;
            return null;
        }

        /// <summary>
        /// The distinct time steps of the series, in order of first appearance.
        /// </summary>
        public static TimeStep[] timeSteps(TimeSeries[] series)
        {
            List<TimeStep> result = new List<TimeStep>();
            foreach (TimeSeries ts in series)
            {
                if (!result.Contains(ts.timeStep))
                {
                    result.Add(ts.timeStep);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// The step that is shortest after today, or null if there is none.
        /// </summary>
        public static TimeStep smallestStep(TimeStep[] steps)
        {
            TimeStep result = null;
            foreach (TimeStep step in steps)
            {
                if (result == null || step.GetTimeSpan() < result.GetTimeSpan())
                {
                    result = step;
                }
            }
            return result;
        }

        /// <summary>
        /// With isFromConfigForm, the period chosen (in a configuration form) is cut to the period
        /// the series share; without it, the whole shared period is taken.
        /// </summary>
        public static TemporalCharacteristics findTemporalCharacteristics(TimeSeries[] series, DateTime start, DateTime end, bool isFromConfigForm)
        {
            if (isFromConfigForm)
            {
                return findTemporalCharacteristics(series, start, end);
            }
            return findTemporalCharacteristics(series, DateTime.MinValue, DateTime.MaxValue);
        }

        /// <summary>
        /// The period shared by all the series (minimum to maximum) and that period cut to the
        /// requested start and end. With no series, minimum and maximum are DateTime.MinValue and
        /// DateTime.MaxValue and the requested period is kept; when the series share no period,
        /// every date is 1 January 2000. validTimeSpan tells whether a shared period was found.
        /// </summary>
        public static TemporalCharacteristics findTemporalCharacteristics(TimeSeries[] series, DateTime start, DateTime end)
        {
            TemporalCharacteristics result = new TemporalCharacteristics();
            result.numInputTimeSeries = series.Length;
            result.inputTimeSteps = timeSteps(series);
            result.minimum = DateTime.MinValue;
            result.maximum = DateTime.MaxValue;
            foreach (TimeSeries ts in series)
            {
                result.minimum = max(result.minimum, ts.Start);
                result.maximum = min(result.maximum, ts.End);
            }

            if (result.minimum > result.maximum)
            {
                DateTime none = new DateTime(2000, 1, 1);
                result.minimum = result.maximum = result.start = result.end = none;
                result.validTimeSpan = false;
                return result;
            }

            result.start = max(start, result.minimum);
            result.end = min(end, result.maximum);
            result.validTimeSpan = series.Length > 0 && result.start <= result.end;
            return result;
        }
    }
}
