/*
 * Abstract base for the calendar steps used by time series. Subclasses supply how to move a date
 * forward, back or by several steps, how many steps lie between two dates, and a name and a
 * period. The static constructor builds one shared instance of each common step, exposed by the
 * static properties, and the factory methods map a second count or a name back onto those
 * instances. Equality goes through isSameTimeStepAs and aggregation through a checked call into
 * internalAggregate. The helpers for step length, position in the period and year boundaries are
 * built from next, previous, add and numSteps.
 */
using System;
using TIME.Core;
using TIME.DataTypes.TimeSeriesImplementation;

namespace TIME.DataTypes
{
    [Serializable]
    public abstract class TimeStep
    {
        /// <summary>
        /// Used by the monthly step to compute steps per year and to turn aggregated months into
        /// years.
        /// </summary>
        public const int monthsPerYear = 12;

        /// <summary>
        /// Spans for the even steps. They are read-only, so only the static constructor can set
        /// them.
        /// </summary>
        protected static readonly TimeSpan DAILY;
        protected static readonly TimeSpan EIGHT_HOURS;
        protected static readonly TimeSpan FIFTEEN_MINUTES;
        protected static readonly TimeSpan FOUR_HOURS;
        protected static readonly TimeSpan HALF_HOURLY;
        protected static readonly TimeSpan HOURLY;
        protected static readonly TimeSpan SIX_HOURS;
        protected static readonly TimeSpan SIX_MINUTES;
        protected static readonly TimeSpan THREE_HOURS;
        protected static readonly TimeSpan TWELVE_HOURS;
        protected static readonly TimeSpan TWO_HOURS;
        protected static readonly TimeSpan WEEKLY;

        /// <summary>
        /// Shared instances returned by the static properties and compared in FromName and
        /// FromSeconds.
        /// </summary>
        private static AnnualTimeStep _annual;
        private static EvenTimeStep _daily;
        private static EvenTimeStep _eightHourly;
        private static EvenTimeStep _fifteenMinutes;
        private static EvenTimeStep _fourHourly;
        private static EvenTimeStep _halfHourly;
        private static EvenTimeStep _hourly;
        private static IrregularTimeStep _irregular;
        private static MonthlyTimeStep _monthly;
        private static EvenTimeStep _sixHourly;
        private static EvenTimeStep _sixMinutes;
        private static EvenTimeStep _threeHourly;
        private static EvenTimeStep _twelveHourly;
        private static EvenTimeStep _twoHourly;
        private static EvenTimeStep _weekly;

        static TimeStep()
        {
            // The spans must be set before the step instances are built. The fifteen-minute and
            // half-hourly steps pass these fields to the even-step constructor, which rejects a
            // span that is still zero.
            WEEKLY = new TimeSpan(7, 0, 0, 0);
            DAILY = new TimeSpan(1, 0, 0, 0);
            HOURLY = new TimeSpan(0, 1, 0, 0);
            TWO_HOURS = new TimeSpan(0, 2, 0, 0);
            THREE_HOURS = new TimeSpan(0, 3, 0, 0);
            FOUR_HOURS = new TimeSpan(0, 4, 0, 0);
            SIX_HOURS = new TimeSpan(0, 6, 0, 0);
            EIGHT_HOURS = new TimeSpan(0, 8, 0, 0);
            TWELVE_HOURS = new TimeSpan(0, 12, 0, 0);
            SIX_MINUTES = new TimeSpan(0, 0, 6, 0);
            HALF_HOURLY = new TimeSpan(0, 0, 30, 0);
            FIFTEEN_MINUTES = new TimeSpan(0, 0, 15, 0);
            // FromName and FromSeconds compare against these instances. The static constructor
            // creates them all on first use of the class, so they exist before either method runs.
            _annual = new AnnualTimeStep();
            _monthly = new MonthlyTimeStep();
            _weekly = new WeeklyTimeStep();
            _daily = new DailyTimeStep();
            _twelveHourly = new TwelveHourlyTimeStep();
            _eightHourly = new EightHourlyTimeStep();
            _sixHourly = new SixHourlyTimeStep();
            _fourHourly = new FourHourlyTimeStep();
            _threeHourly = new ThreeHourlyTimeStep();
            _twoHourly = new TwoHourlyTimeStep();
            _hourly = new HourlyTimeStep();
            _sixMinutes = new SixMinutesTimeStep();
            _halfHourly = new HalfHourlyTimeStep();
            _fifteenMinutes = new FifteenMinutesTimeStep();
            _irregular = new IrregularTimeStep();
        }

        #region properties
        protected int id { get; set; }

        public static TimeStep Annual
        {
            get { return _annual; }
        }

        public static TimeStep Monthly
        {
            get { return _monthly; }
        }

        public static TimeStep Weekly
        {
            get { return _weekly; }
        }

        public static TimeStep Daily
        {
            get { return _daily; }
        }

        public static TimeStep Hourly
        {
            get { return _hourly; }
        }

        public static TimeStep TwoHourly
        {
            get { return _twoHourly; }
        }

        public static TimeStep ThreeHourly
        {
            get { return _threeHourly; }
        }

        public static TimeStep FourHourly
        {
            get { return _fourHourly; }
        }

        public static TimeStep SixHourly
        {
            get { return _sixHourly; }
        }

        public static TimeStep EightHourly
        {
            get { return _eightHourly; }
        }

        public static TimeStep TwelveHourly
        {
            get { return _twelveHourly; }
        }

        public static TimeStep SixMinutes
        {
            get { return _sixMinutes; }
        }

        public static TimeStep HalfHourly
        {
            get { return _halfHourly; }
        }

        public static TimeStep FifteenMinutes
        {
            get { return _fifteenMinutes; }
        }

        public static TimeStep Irregular
        {
            get { return _irregular; }
        }
        #endregion

        /// <summary>
        /// For backwards compatibility
        /// </summary>
        public static bool DoubleEqual(double d1, double d2, double precision = 0.00000001)
        {
            // Inclusive absolute tolerance: 1.0 and 1.000000005 are equal under the default of
            // 1e-8, and no relative scaling is applied.
            return (Math.Abs(d1 - d2) <= precision);
        }

        /// <summary>
        /// Do not use.. deprecated.. will be removed by April 15 2016..
        /// </summary>
        public static TimeStep FromSeconds(double seconds)
        {
            // Each candidate's length comes from GetTimeSpan, so the fixed steps match their exact
            // second count, such as 900 for fifteen minutes or 86400 for a day.
            if (DoubleEqual(seconds, FifteenMinutes.GetTimeSpan().TotalSeconds))
            {
                return FifteenMinutes;
            }
            if (DoubleEqual(seconds, HalfHourly.GetTimeSpan().TotalSeconds))
            {
                return HalfHourly;
            }
            if (DoubleEqual(seconds, SixMinutes.GetTimeSpan().TotalSeconds))
            {
                return SixMinutes;
            }
            if (DoubleEqual(seconds, TwelveHourly.GetTimeSpan().TotalSeconds))
            {
                return TwelveHourly;
            }
            if (DoubleEqual(seconds, EightHourly.GetTimeSpan().TotalSeconds))
            {
                return EightHourly;
            }
            if (DoubleEqual(seconds, SixHourly.GetTimeSpan().TotalSeconds))
            {
                return SixHourly;
            }
            if (DoubleEqual(seconds, FourHourly.GetTimeSpan().TotalSeconds))
            {
                return FourHourly;
            }
            if (DoubleEqual(seconds, ThreeHourly.GetTimeSpan().TotalSeconds))
            {
                return ThreeHourly;
            }
            if (DoubleEqual(seconds, TwoHourly.GetTimeSpan().TotalSeconds))
            {
                return TwoHourly;
            }
            if (DoubleEqual(seconds, Hourly.GetTimeSpan().TotalSeconds))
            {
                return Hourly;
            }
            if (DoubleEqual(seconds, Daily.GetTimeSpan().TotalSeconds))
            {
                return Daily;
            }
            if (DoubleEqual(seconds, Weekly.GetTimeSpan().TotalSeconds))
            {
                return Weekly;
            }
            // Month lengths vary, so any value from 28 to 31 days counts as monthly. For example,
            // 2592000 seconds (30 days) returns Monthly.
            if ((seconds >= (((28 * 24) * 60) * 60)) && (seconds <= (((31 * 24) * 60) * 60)))
            {
                return Monthly;
            }
            // Likewise, any value from 365 to 366 days, which covers leap years, means annual.
            if ((seconds >= (((365 * 24) * 60) * 60)) && (seconds <= (((366 * 24) * 60) * 60)))
            {
                return Annual;
            }
            // Anything else, including values that fall between the listed steps, is rejected.
            throw new Exception("Unknown time step : " + seconds + " seconds");
        }
        
        public static TimeStep FromName(string name)
        {
            // Names are compared exactly and in this order, and the first match wins.
            if (Annual.Name == name)
            {
                return Annual;
            }
            if (Monthly.Name == name)
            {
                return Monthly;
            }
            if (Weekly.Name == name)
            {
                return Weekly;
            }
            if (Daily.Name == name)
            {
                return Daily;
            }
            if (Hourly.Name == name)
            {
                return Hourly;
            }
            if (TwoHourly.Name == name)
            {
                return TwoHourly;
            }
            if (ThreeHourly.Name == name)
            {
                return ThreeHourly;
            }
            if (FourHourly.Name == name)
            {
                return FourHourly;
            }
            if (SixHourly.Name == name)
            {
                return SixHourly;
            }
            if (EightHourly.Name == name)
            {
                return EightHourly;
            }
            if (TwelveHourly.Name == name)
            {
                return TwelveHourly;
            }
            if (SixMinutes.Name == name)
            {
                return SixMinutes;
            }
            if (HalfHourly.Name == name)
            {
                return HalfHourly;
            }
            if (FifteenMinutes.Name == name)
            {
                return FifteenMinutes;
            }
            if (Irregular.Name == name)
            {
                return Irregular;
            }
            TimeSpan result;
            // A name that matches no known step is parsed as TimeSpan text. This is the form an
            // even step's Name produces, so a custom span round-trips as a new instance. That
            // instance is equal to, but not the same object as, any shared step with that span.
            if (TimeSpan.TryParse(name, out result))
            {
                return new EvenTimeStep(result);
            }
            throw new Exception("Unknown time step : " + name);
        }

        public static TimeStep[] ComboBoxTimeSteps()
        {
            // Both lists hold the same eleven steps: here from longest to shortest, and in
            // SupportedTimeSteps from shortest to longest. Neither includes the six-minute,
            // fifteen-minute, half-hourly or irregular steps.
            return new [] { Annual, Monthly, Weekly, Daily, TwelveHourly, EightHourly, SixHourly, FourHourly, ThreeHourly, TwoHourly, Hourly };
        }
        public static TimeStep[] SupportedTimeSteps()
        {
            return new[] { Hourly, TwoHourly, ThreeHourly, FourHourly, SixHourly, EightHourly, TwelveHourly, Daily, Weekly, Monthly, Annual  };
        }

        public abstract String Name { get; }

        /// <summary>
        /// The number of steps in one repeating cycle. itemForTime reduces positions modulo this
        /// value.
        /// </summary>
        public abstract int period { get; }

        #region Overrides
        public override bool Equals(object obj)
        {
            TimeStep timeStep = obj as TimeStep;
            if (timeStep == null)
            {
                return false;
            }
            // Null and non-TimeStep arguments give false. Otherwise the receiver's
            // isSameTimeStepAs decides, so subclasses define equality and their GetHashCode must
            // stay consistent with it.
            return isSameTimeStepAs(timeStep);
        }

        public override int GetHashCode()
        {
            // Base hashing throws, so every concrete step must override GetHashCode to be used as
            // a dictionary key.
            throw new NotImplementedException(
                "Inheritors from TimeStep must override GetHashCode");
        }
        #endregion
        public abstract bool isSameTimeStepAs(TimeStep other);



        #region Abstract methods
        public abstract DateTime next(DateTime dt);
        public abstract DateTime previous(DateTime dt);
        /// <summary>
        /// Moves by numSteps whole steps. The subclasses here accept negative counts and then move
        /// backwards.
        /// </summary>
        public abstract DateTime add(DateTime dt, int numSteps);

        /// <summary>
        /// Counts steps from start to end inclusively, so equal dates give 1. itemForTime subtracts
        /// one from this to get a zero-based index.
        /// </summary>
        public abstract int numSteps(DateTime start, DateTime end);
        public abstract string valueFor(DateTime dt);
        #endregion

        #region Aggregation
        public TimeStep aggregate(int numStepsAggregated)
        {
            // The count is validated here once, so overrides of internalAggregate can assume it is
            // at least 1.
            checkIsStrictlyPositive(numStepsAggregated);
            return internalAggregate(numStepsAggregated);
        }
        protected virtual TimeStep internalAggregate(int numStepsAggregated)
        {
            // Steps that do not override this cannot be aggregated and throw
            // NotSupportedException.
            throw new NotSupportedException("There is no support of aggregation for " + GetType().Name);
        }
        #endregion

        #region Misc methods
        protected void checkIsStrictlyPositive(int n)
        {
            if(n <= 0)
            {
                throw new ArgumentException("The argument must be strictly positive");
            }
        }

        public virtual TimeSpan timeStepLengthBefore(DateTime date)
        {
            // The default length is the gap back to the previous step, so for monthly steps it
            // varies with the month. Even steps override both directions with their fixed span.
            return date - previous(date);
        }

        public virtual TimeSpan timeStepLengthAfter(DateTime date)
        {
            return next(date) - date;
        }

        /// <summary>
        /// The default leaves the date as given. Overrides can snap it to a step boundary.
        /// </summary>
        public virtual DateTime floor(DateTime dt)
        {
            return dt;
        }

        public virtual int itemForTime(DateTime dt)
        {
            // Counts whole steps from a fixed reference date, minus one, which gives the
            // zero-based position of dt relative to that date.
            int num = numSteps(new DateTime(0x770, 1, 1), dt) - 1;
            if (num < 0)
            {
                // Negative positions are lifted by a multiple of period. With num -5 and period 4:
                // -5 + (5 / 4 + 1) * 4 = -5 + 8 = 3.
                num += ((-num / period) + 1) * period;
            }
            // Wraps the position into the range 0 to period - 1. Position 10 with period 4 gives
            // 2.
            return (num % period);
        }

        public bool IsFirstDateOfYear(DateTime dt)
        {
            // True when stepping back lands in another year. For a daily step, that is any time on
            // the first of January.
            return (previous(dt).Year != dt.Year);
        }

        public bool IsLastDateOfYear(DateTime dt)
        {
            // The mirror test: true when the next step lands in a later year.
            return (next(dt).Year != dt.Year);
        }

        public TimeSpan GetTimeSpan()
        {
            // The length of one step starting at today's midnight, so for monthly or annual steps
            // the result depends on the current date.
            return (add(DateTime.Today, 1) - DateTime.Today);
        }

        protected TimeSpan multiply(TimeSpan ts, int i)
        {
            // Scales by ticks, so a negative i gives a negative span.
            return new TimeSpan(ts.Ticks * i);
        }
        #endregion
    }
}
