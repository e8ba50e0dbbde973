/*
 * Holds one sequence of values at a fixed time step and hands all storage to a swappable state
 * object, chosen at init from the instance's state type. That state type is copied from a static
 * default when the series is constructed. Constructors set NullValue first and then call an init
 * overload; all overloads end in the five-argument init, which builds the state, optionally fills
 * it with NullValue and subscribes this series to it. Changes raised by the state come back
 * through update and are passed on to this series' own observers. Static helpers convert between
 * DateTime and a day count held as a double, and compute the period shared by several series.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

using TIME.Core.Metadata;
using TIME.Core;
using TIME.DataTypes.TimeSeriesImplementation;


using TIME.Tools;

namespace TIME.DataTypes
{
    /// <summary>
    /// A TimeSeries is a specialized form of Data.  It represents a sequence of values taken at regular time intervals.  It
    /// supports unit annotation and a range of memory access patterns.  Users should not ever instantiate a TimeSeries using
    /// 'new'.  Instead, they should first set an appropriate value for TimeSeries.DefaultStateType, which indicates the
    /// desired underlying state type to be used by subsequently created TimeSeries instances.  Then, 'new TimeSeries(...)'
    /// calls can be used in constructing TimeSeries instances without worrying about how the instance will access its data.
    /// Alternatively, if you already have an appropriate TimeSeriesState instance in hand, you may instantiate a TimeSeries
    /// instance backed by that specific state directly through the TimeSeries constructor that takes a TimeSeriesState as
    /// an argument.
    /// </summary>
    [Serializable]
    public partial class TimeSeries : Data, IGeometry, ICompatible, IDisposable, ICloneable, ITimeSeries, ITimeSeries<double>, ITimeSeriesFastIndexerProvider
    {
        public const string TIMESERIES_DP = "Time Series";

        /// <summary>
        /// Read only by the instance field initialiser of stateType, so changing it affects series
        /// constructed afterwards, not existing ones.
        /// </summary>
        [Summary("Choose the type of time series memory state the sytem will use.")]
        [Aka("Select Time Series State")]
        [UserOption()]
        [DisplayPath(new string[] { "Data", TIMESERIES_DP })]
        private static TimeSeriesStateType defaultStateType = TimeSeriesStateType.StandardTimeSeries;

        /// <summary>
        /// Cache for TicksPerDay, filled on first read; ticksPerDayCached records whether that has
        /// happened yet.
        /// </summary>
        protected static double ticksPerDay = 0;
        protected static bool ticksPerDayCached = false;

        /// <summary>
        /// Backing store for all values, dates and the time step; it stays null until an init call,
        /// the state constructor or the state setter assigns it.
        /// </summary>
        protected TimeSeriesState _state;

        /// <summary>
        /// TicksPerDay is a convenience quantity representing how many DateTime ticks are in a day.  This information
        /// is useful when manipulating DateTime instances.
        /// </summary>
        public static double TicksPerDay
        {
            get
            {
                // Worked out once from two dates a day apart, giving 864,000,000,000 ticks (ten
                // million ticks per second times 86,400 seconds).
                if (!ticksPerDayCached)
                {
                    DateTime dt2 = new DateTime(1, 1, 2);
                    DateTime dt1 = new DateTime(1, 1, 1);

                    ticksPerDay = dt2.Ticks - dt1.Ticks;
                    ticksPerDayCached = true;
                }

                return ticksPerDay;
            }
        }

        /// <summary>
        /// The NullValue of a time series is the value assigned to data that did not explicitly contain data.
        /// </summary>
        public override double NullValue
        {
            get
            {
                return base.NullValue;
            }
            set
            {
                bool changed = base.NullValue != value;
                base.NullValue = value;

                if(changed &&
                    (_state is NullTimeSeriesState))
                {
                    ((NullTimeSeriesState)_state).SetNullValue(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the default time series state type.  This sets the type of time series data state implementation that
        /// all subsequently created (and implicitly instantiated) time series instances will utilize.
        /// </summary>
        public static TimeSeriesStateType DefaultStateType
        {
            get
            {
                return defaultStateType;
            }

            set
            {
                defaultStateType = value;
            }
        }

        /// <summary>
        /// Gets or sets the time series state type of this time series instance.
        /// </summary>
        public TimeSeriesStateType StateType
        {
            get
            {
                return stateType;
            }

            set
            {
                stateType = value;
            }
        }

        public TimeSeriesState state
        {
            get
            {
                return _state;
            }
            // Moves the subscription from the old state to the new one so that only the current
            // state's changes reach update; the old state is unsubscribed before the swap, so it
            // has to be non-null here.
            set
            {
                _state.unsubscribe(this);
                _state = value;
                _state.subscribe(this);
            }
        }

        public bool IsOnSecondaryYAxis { get; set;}

        /// <summary>
        /// The series acts as its own IGeometry, so a compatibility check against another series'
        /// geometry receives that TimeSeries in IsCompatibleWith.
        /// </summary>
        public override IGeometry geometry
        {
            get
            {
                return this;
            }
        }
      
        /// <summary>
        /// Gets or sets the start of the time series.
        /// </summary>
        public virtual DateTime Start
        {
            get
            {
                return _state.start;
            }

            set
            {
                _state.start = value;
            }
        }

        /// <summary>
        /// Gets or sets the end of the time series.
        /// </summary>
        public virtual DateTime End
        {
            get
            {
                return _state.end;
            }

            set
            {
                _state.end = value;
            }
        }

        /// <summary>
        /// Effective end is the date that you need to use when you're comparing a TimeSeries
        /// to a datetime and you want to avoid weird off by ones.
        /// </summary>
        public DateTime EffectiveEnd
        {
            get
            {
                // Returns one millisecond before the following step, so for a daily series whose
                // last item is at midnight, EffectiveEnd is 23:59:59.999 that same day and any
                // time within the last step compares as not after it.
                return timeStep.next(End) - new TimeSpan(0,0,0,0,1);
            }
        }

        /// <summary>
        /// The TimeStep of the time series describes the constant interval between its time based values.
        /// </summary>
        public virtual TimeStep timeStep
        {
            get
            {
                return _state.timeStep;
            }
        }

        /// <summary>
        /// The precision in which the state stores the values.
        /// </summary>
        public Precision Precision
        {
            get { return _state.Precision; }
        }

        /// <summary>
        /// Returns the value of the first date/time passed
        /// </summary>
        public virtual double this[DateTime dt]
        {
            get
            {
                return getTime(dt);
            }
            set
            {
                setTime(dt, value);
            }
        }

        /// <summary>
        /// DateTime is up to 8 bytes per item, converting to doubles is a great way
        /// to save space if you don't need the entire precision of a datetime.
        /// We could route our time series to be a 1 day time series, but we can do better
        /// than that by storing things as doubles.
        /// </summary>
        public static double doubleDateTime(DateTime dt)
        {
            // Gives days since DateTime.MinValue as a fraction, so a result of 1.5 means one and a
            // half days after that origin.
            return dt.Ticks / TicksPerDay;
        }

        /// <summary>
        /// Message from the most recent IsCompatibleWith call, read back by
        /// GetCompatibilityErrorMessage; every check overwrites it.
        /// </summary>
        private string _compatibilityProblem = "";
        /// <summary>
        /// Copies the static default when the instance is built; the five-argument init switches on
        /// this value to choose the state class.
        /// </summary>
        private TimeSeriesStateType stateType = defaultStateType;

        /// <summary>
        /// Takes a double and turns it into a valid DateTime by first converting it
        /// to an integer, this is an unambiguous operation and will always return
        /// a valid datetime.
        /// </summary>

        //Constants for dateTimeForDouble
        private static double MAX_DOUBLE_DT = doubleDateTime(DateTime.MaxValue);
        /// <summary>
        /// Bounds for dateTimeForDouble, computed once when the type is initialised; the day bounds
        /// let out-of-range inputs return early, before they are multiplied back into ticks.
        /// </summary>
        private static long MAX_TICKS = DateTime.MaxValue.Ticks;
        private static double MIN_DOUBLE_DT = doubleDateTime(DateTime.MinValue);
        private static long MIN_TICKS = DateTime.MinValue.Ticks;

        public static DateTime dateTimeForDouble(Double d)
        {
            // Inverse of doubleDateTime: day counts outside the representable range clamp to
            // DateTime.MinValue or DateTime.MaxValue.
            if (d < MIN_DOUBLE_DT)
            {
                return DateTime.MinValue;
            }
            else if (d > MAX_DOUBLE_DT)
            {
                return DateTime.MaxValue;
            }

            // The cast truncates toward zero, so 1.5 days becomes exactly 1,296,000,000,000 ticks,
            // and fractions smaller than one tick are dropped.
            long x = (long)(TicksPerDay * d);

            // Clamps again in tick units so the DateTime constructor always receives a count
            // inside its valid range, even for values right at the edges of the day bounds.
            long y = Math.Max(MIN_TICKS, Math.Min(MAX_TICKS, x));

            return new DateTime(y);
        }

        /// <summary>
        /// Computes the period covered by all of the time series passed.  If no series are passed,
        /// start is DateTime.MaxValue and end is DateTime.MinValue.
        /// </summary>
        public static void overlap(TimeSeries[] series, out DateTime start, out DateTime end)
        {
            // With no series there is no common period, so the result is an inverted range, with
            // start after end.
            if ((series == null) || (series.Length == 0))
            {
                start = DateTime.MaxValue;
                end = DateTime.MinValue;
                return;
            }

            // Starts from the widest possible range and narrows it, so the latest Start and the
            // earliest End win; series whose ranges never meet also leave start later than end.
            start = DateTime.MinValue;
            end = DateTime.MaxValue;

            for (int i = 0; i < series.Length; i++)
            {
                start = TimeTools.max(start, series[i].Start);
                end = TimeTools.min(end, series[i].End);
            }
        }

        /// <summary>
        /// Extends this time series so that it covers at least the period of the supplied time series.
        /// </summary>
        public virtual void pad(TimeSeries toMatch)
        {
            pad(toMatch.Start, toMatch.End);
        }

        /// <summary>
        /// Extends this time series so that it covers at least the supplied period.  New values are set to the NullValue.
        /// </summary>
        public virtual void pad(DateTime newStart, DateTime newEnd)
        {
            DateTime paddedStart;
            // Takes the earlier of the two starts and the later of the two ends, so padding never
            // shortens the series; a range already inside the series keeps its extent but still
            // rebuilds the data.
            if (Start < newStart)
            {
                paddedStart = Start;
            }
            else
            {
                paddedStart = newStart;
            }

            DateTime paddedEnd;
            if (End > newEnd)
            {
                paddedEnd = End;
            }
            else
            {
                paddedEnd = newEnd;
            }

            // The clone keeps the old values and their times, because the init call below resets
            // the live state to the wider range.
            TimeSeriesState previousState = _state.Clone();
            // Re-initialises the existing state object over the padded range, instead of building
            // a new one through the series' init.
            _state.init(paddedStart, paddedEnd);
            // Every slot starts as NullValue; the loop then writes the old values back by time
            // rather than by index, because an earlier start shifts every index.
            uniform(NullValue);

            for (int i = 0; i < previousState.count; i++)
            {
                this[previousState.timeForItem(i)] = previousState.item(i);
            }
        }

        /// <summary>
        /// Extends the start of this time series back to the supplied date.
        /// </summary>
        public virtual void padStart(DateTime newStart)
        {
            pad(newStart, End);
        }

        /// <summary>
        /// Extends the end of this time series out to the supplied date.
        /// </summary>
        public virtual void padEnd(DateTime newEnd)
        {
            pad(Start, newEnd);
        }

        /// <remarks>
        /// This object is backed by the time series state pattern.  Hence, if you subclass this type or want
        /// to tell a TimeSeries to use another type of time series state implementation, look at TimeSeriesState
        /// for the information you need.
        /// </remarks>
        public TimeSeries()
            : this(true)
        {
        }

        /// <summary>
        /// Passing false leaves _state null for callers that assign a state themselves before any
        /// use. All constructors set NullValue before init, so a state that init nullifies is
        /// filled with that value.
        /// </summary>
        protected TimeSeries(bool callInitMethod)
        {
            NullValue = DEFAULT_NULL_VALUE;

            // Default shape is a single daily item at a fixed start date.
            if (callInitMethod)
            {
                init(new DateTime(1900, 1, 1), TimeStep.Daily, 1);
            }
        }

        public TimeSeries(int count)
        {
            NullValue = DEFAULT_NULL_VALUE;
            DateTime start = new DateTime(1900, 1, 1);
            init(start, TimeStep.Daily, count);
        }

        public TimeSeries(DateTime startTime, TimeStep timeStep, int numEntries)
        {
            NullValue = DEFAULT_NULL_VALUE;
            init(startTime, timeStep, numEntries);
        }
        public TimeSeries(DateTime startTime, TimeStep timeStep, int numEntries, Precision precision, bool nullifyData)
        {
            NullValue = DEFAULT_NULL_VALUE;
            init(startTime, timeStep, numEntries, precision, nullifyData);
        }
        public TimeSeries(int year, TimeStep timeStep, int numEntries)
        {
            NullValue = DEFAULT_NULL_VALUE;
            DateTime start = new DateTime(year, 1, 1);
            init(start, timeStep, numEntries);
        }

        public TimeSeries(DateTime startTime, TimeStep timeStep, double[] values)
        {
            NullValue = DEFAULT_NULL_VALUE;
            init(startTime, timeStep, values.Length);
            // The array length fixes the item count, and values are copied by index starting at
            // startTime.
            for (int i = 0; i < values.Length; i++)
            {
                this[i] = values[i];
            }
        }

        /// <summary>
        /// Allows a user to create a new TimeSeries with a specific TimeSeriesState implementation.
        /// </summary>
        public TimeSeries(TimeSeriesState initialState)
        {
            NullValue = DEFAULT_NULL_VALUE;

            // Maps the supplied state's class back to the enum so StateType and later init calls
            // reflect it; the first matching test wins, and any other class becomes Unknown.
            if (initialState is NullTimeSeriesState)
            {
                stateType = TimeSeriesStateType.AmnesiaTimeSeries;
            }
            else if (initialState is RainfallTimeSeriesState)
            {
                stateType = TimeSeriesStateType.RainfallTimeSeries;
            }
            else if (initialState is SparseTimeSeriesState)
            {
                stateType = TimeSeriesStateType.SparseTimeSeries;
            }
            else if (initialState is StandardTimeSeriesState)
            {
                stateType = TimeSeriesStateType.StandardTimeSeries;
            }
            else if (initialState is LazyTimeSeriesState)
            {
                stateType = TimeSeriesStateType.LazyTimeSeries;
            }
            else
            {
                stateType = TimeSeriesStateType.Unknown;
            }

            // The state is taken as given, without init, so its existing start, step and values
            // are kept.
            _state = initialState;
            _state.subscribe(this);
        }

        public TimeSeries(DateTime startTime, DateTime endTime, TimeStep timeStep)
        {
            NullValue = DEFAULT_NULL_VALUE;
            init(startTime, endTime, timeStep);
        }
        public TimeSeries(DateTime startTime, DateTime endTime, TimeStep timeStep, bool nullifyData)
        {
            NullValue = DEFAULT_NULL_VALUE;
            init(startTime, timeStep, timeStep.numSteps(startTime, endTime), Precision.DOUBLE, nullifyData);
        }

        public TimeSeries(DateTime startTime, DateTime endTime, TimeStep timeStep, Precision precision, bool nullifyData)
        {
            NullValue = DEFAULT_NULL_VALUE;
            init(startTime, timeStep, timeStep.numSteps(startTime, endTime), precision, nullifyData);
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public TimeSeries(TimeSeries timeSeries)
        {
            // NullValue is copied before init so that init fills the new state with the source's
            // null value instead of the default.
            NullValue = timeSeries.NullValue;
            init(timeSeries.Start, timeSeries.End, timeSeries.timeStep);

            name = timeSeries.name;

            units = timeSeries.units.clone();

            if (timeSeries.metadata != null)
            {
                metadata = timeSeries.metadata.clone();
            }

            // A PatternTimeSeriesState source is cloned and swapped in through the state setter,
            // which moves this series' subscription to the clone; the loop below still writes
            // every value over it.
            if (timeSeries.state is PatternTimeSeriesState)
            {
                state = (TimeSeriesState)(timeSeries.state.Clone());
            }
            // Copies by index, relying on init above having produced the same start, step and
            // count as the source.
            for (int i = 0; i < timeSeries.count(); i++)
            {
                this[i] = timeSeries[i];
            }
        }

        /// <summary>
        /// Interface method necessary to support ICloneable.
        /// </summary>
        public object Clone()
        {
            return new TimeSeries(this);
        }

        /// <summary>
        /// This method initializes a time series of the default state type.
        /// The time series is initialized with a default StartTime, a default TimeSpan, and default TimeStep.
        /// This method is most useful when the structure of the Time Series is not known when it is instantiated.
        /// </summary>
        public virtual void init()
        {
            init(new DateTime(2000, 1, 1), TimeStep.Daily, 0);
        }

        /// <summary>
        /// This method is similar to the init that takes a starttime, a TimeSpan, and a timestep. Except this method will
        /// calculate the TimeSpan as the difference between the endtime and start time.
        /// </summary>
        public virtual void init(DateTime startTime, DateTime endTime, TimeStep ts)
        {
            // An end before the start yields an empty series at startTime instead of a negative
            // count.
            if (endTime >= startTime)
            {
                init(startTime, ts, (ts.numSteps(startTime, endTime)));
            }
            else
            {
                init(startTime, ts, 0);
            }
        }

        /// <summary>
        /// This is a convenience method for initializing time series.  It makes the assumption that a user wants
        /// double precision data, since this is the most commonly encountered data type for this class.
        /// </summary>
        public virtual void init(DateTime startTime, TimeStep timeStep, int recordCount)
        {
            // Keeps the precision of the current state when re-initialising; only a series with no
            // state yet takes defaultDataPrecision.
            Precision precision = _state == null ? defaultDataPrecision : _state.Precision;

            init(startTime, timeStep, recordCount, precision);
        }

        /// <summary>
        /// This is a convenience method for initializing time series.  It allows a user to specify a data
        /// precision when calling it.
        /// </summary>
        public void init(DateTime startTime, TimeStep timeStep, int recordCount, Precision precision)
        {
            init(startTime, timeStep, recordCount, precision, true);
        }

        /// <summary>
        /// Deep init
        /// </summary>
        public void init(DateTime startTime, TimeStep timeStep, int recordCount, Precision precision, bool nullifyData)
        {
            // Detaches the old wrapper's StateFull handler first, so a reused wrapper is not
            // subscribed twice and a replaced one can no longer call back.
            if (_state is NullTimeSeriesState)
            {
                ((NullTimeSeriesState)_state).StateFull -= StateFull;
            }

            switch (StateType)
            {
                case TimeSeriesStateType.AmnesiaTimeSeries:
                    NullTimeSeriesState statetouse;
                    // A NullTimeSeriesState is reused when the time step matches; a different step
                    // needs a new wrapper around a new AmnesiaTimeSeriesState, which is always
                    // built with double precision whatever precision was passed.
                    if (!((_state is NullTimeSeriesState) && (_state.timeStep == timeStep))) //reuse statetouse if possible to reduce recomputation time (must rebuild for new timestep)
                    {
                        statetouse = new NullTimeSeriesState(NullValue, new AmnesiaTimeSeriesState(timeStep, Precision.DOUBLE));
                    }
                    else
                    {
                        statetouse = (NullTimeSeriesState)_state;
                    }

                    // The StateFull handler below responds by swapping the wrapper's inner state
                    // in as _state.
                    statetouse.StateFull += StateFull;

                    // nullifyData has no effect on this branch; the wrapper receives NullValue
                    // when it is built.
                    statetouse.init(startTime, recordCount);
                    _state = statetouse;
                    break;

                case TimeSeriesStateType.KacherTimeSeries:
                    _state = new KacherTimeSeriesState(timeStep);
                    _state.init(startTime, recordCount);

                    if (nullifyData)
                    {
                        //Set the data iteravely to nulldata
                        uniform(NullValue);
                    }
                    break;

                case TimeSeriesStateType.RainfallTimeSeries:
                    _state = new RainfallTimeSeriesState();
                    _state.init(startTime, recordCount);

                    if (nullifyData)
                    {
                        //Set the data iteravely to nulldata
                        uniform(NullValue);
                    }
                    break;

                case TimeSeriesStateType.SparseTimeSeries:
                    _state = new SparseTimeSeriesState();
                    _state.init(startTime, recordCount);

                    if (nullifyData)
                    {
                        //Set the data iteravely to nulldata
                        uniform(NullValue);
                    }
                    break;

                case TimeSeriesStateType.StandardTimeSeries:
                    _state = new StandardTimeSeriesState(timeStep);
                    _state.init(startTime, recordCount);

                    if (nullifyData)
                    {
                        //Set the data iteravely to nulldata
                        uniform(NullValue);
                    }
                    break;

                // The lazy state receives start, step and count through its constructor, and this
                // branch never fills it with NullValue.
                case TimeSeriesStateType.LazyTimeSeries:
                    _state = new LazyTimeSeriesState(startTime, timeStep, recordCount);
                    break;
                // Other values, including Unknown and DataStreamTimeSeries, keep the current
                // _state and only resubscribe to it.
                default:
                    break;
            }

            // Subscribing here is what lets update forward the state's notifications to this
            // series' observers.
            _state.subscribe(this);
        }

        /// <summary>
        /// Returns an empty time series with the same dimensions as this one.
        /// </summary>
        public Data blankData()
        {
            // The result uses the default state type, not this series' type, with the same start,
            // step, count and precision, and every item set to its NullValue.
            TimeSeries results = new TimeSeries();

            results.init(Start, _state.timeStep, count(), Precision);
            results.uniform(results.NullValue);

            return results;
        }

        /// <summary>
        /// Tells whether a time series is sufficiently tied to another time series.
        /// </summary>
        public bool IsCompatibleWith(IGeometry other)
        {
            if (other is TimeSeries)
            {
                TimeSeries other_ts = (TimeSeries)other;
                List<string> problems = new List<string>();
                // Each mismatch is recorded as text so GetCompatibilityErrorMessage can report all
                // of them, not just the first; that message belongs to the most recent check only.
                if (other_ts.Start != this.Start)
                {
                    problems.Add("{Start: " + other_ts.Start + " != " + this.Start + "}");
                }
                if (other_ts.End != this.End)
                {
                    problems.Add("{End (" + other_ts.End + " != " + this.End + "}");
                }
                if (other_ts.count() != this.count())
                {
                    problems.Add("{Count (" + other_ts.count() + " != " + this.count() + "}");
                }
                if (!other_ts.timeStep.Equals(this.timeStep))
                {
                    problems.Add("{TimeStep (" + other_ts.timeStep + " != " + this.timeStep + "}");
                }

                if (problems.Count > 0)
                {
                    string problemString = String.Join(", ", problems);

                    _compatibilityProblem = "The attributes [ {0} ] of time series '{1}' and '{2}' are incompatible.";
                    _compatibilityProblem = String.Format(_compatibilityProblem, problemString,
                        this.name, other_ts.name);
                }
                else
                {
                    _compatibilityProblem = "";
                }

                // Repeats the four tests instead of using the problem list, and the result is true
                // exactly when that list is empty.
                return (((other_ts.Start == this.Start) &&
                         (other_ts.End == this.End) &&
                         (other_ts.count() == this.count())) &&
                         (other_ts.timeStep.Equals(this.timeStep)));
            }

            // Any geometry other than a TimeSeries is never compatible.
            _compatibilityProblem = "The object against which compatibility is being checked is not a Time Series.";
            return false;
        }

        public string GetCompatibilityErrorMessage()
        {
            return _compatibilityProblem;
        }

        /// <summary>
        /// Tells whether two DateTimes are both within bounds of this TimeSeries.
        /// </summary>
        public bool coversPeriod(DateTime start, DateTime end)
        {
            // Both bounds are inclusive and are tested against Start and End, so a time after End
            // but still within the last step counts as outside the series.
            return (((start >= Start) && (start <= End)) &&
                    ((end >= Start) && (end <= End)));
        }

        /// <summary>
        /// Convenience method for utilizing a date plus a number of time steps that
        /// we'd like to cover, rather than specifiying the start and end times.
        ///
        /// Returns True if the time steps beyond the start time crosses neither the start
        /// of the time series nor the end of the time series.
        /// </summary>
        public bool coversPeriod(DateTime start, int count)
        {
            // Rejects int.MinValue because count - 1 would overflow; a count of 3 ends the period
            // two steps after start, and a count of 1 checks start alone.
            if (count < int.MinValue + 1) throw new OverflowException();

            DateTime end = timeStep.add(start, count - 1);
            return coversPeriod(start, end);
        }

        /// <summary>
        /// Tells how many items are in the series.
        /// </summary>
        public int count()
        {
            return _state.count;
        }

        /// <summary>
        /// Gives the weight of the item at a specified index for Variance.
        /// </summary>
        public double weight(int i)
        {
            return 1.0;
        }

        /// <summary>
        /// Gives a string describing the item at a specified index.
        /// </summary>
        public string description(int i)
        {
            return timeForItem(i).ToString();
        }

        /// <summary>
        /// Compatibility method--moved fxn to data
        /// </summary>
        [Obsolete("Use parent's ToArray instead")]
        public double[] toArray()
        {
            return ToArray();
        }

        /// <summary>
        /// Convenience method simulates Fortran-like 'open' with 'seek' allows easier simulation inspection.
        /// </summary>
        public TimeSeries offset(int timeSteps)
        {
            // The values are not changed, only relabelled: offset(2) gives the same values
            // starting at the time of item 2.
            DateTime newStart = timeForItem(timeSteps);

            return offset(newStart);
        }

        /// <summary>
        /// Convenience method simulates Fortran-like 'open' with 'seek' allows easier simulation inspection.
        /// </summary>
        public TimeSeries offset(DateTime newStart)
        {
            // Copies by index into a new series of the default state type with the same length, so
            // each value moves to the time the same number of steps after newStart.
            TimeSeries ts = new TimeSeries(newStart, timeStep, count());
            for (int i = 0; i < count(); i++)
            {
                ts[i] = this[i];
            }
            return ts;
        }

        /// <summary>
        /// Convenience method simulates Fortran-like 'open' with 'seek' allows easier simulation inspection.
        /// </summary>
        public TimeSeries offsetPadded(DateTime newStart)
        {
            // Positions that fall before the start or past the end of this series are written as
            // 0.0, not NullValue.
            int tsOffsetSteps = timeStep.numSteps(Start, newStart) - 1;
            TimeSeries ts = new TimeSeries(Start, timeStep, count());
            int j = 0;
            for (int i = tsOffsetSteps; i < this.count() + tsOffsetSteps; i++)
            {
                if (i < 0 || i >= this.count())
                {
                    ts[j] = 0.0;
                }
                else
                {
                    ts[j] = this[i];
                }
                j++;
            }

            return ts;
        }

        /// <summary>
        /// Uses a linear interp to fill in the missing values in a time series
        /// </summary>
        public void LinearInterpNoDataValues()
        {
            // Fills each run of nulls that lies between real values; nulls at the very start or
            // end of the series are left unchanged.
            for (int i = 0; i < count() - 1; i++)
            {
                if (this[i] != NullValue && this[i + 1] == NullValue)
                {
                    double lowerBound = this[i];
                    int j = i + 1;
                    for (; j < count() - 1; j++)
                    {
                        if (this[j] != NullValue)
                        {
                            break;
                        }
                    }

                    double upperBound = this[j];
                    if (upperBound == NullValue)
                        break;
                    // Example: the values 2, null, null, 8 give slope (8 - 2) / 3 = 2 and fill the
                    // gap with 4 and 6.
                    double slope = (upperBound - lowerBound) / (j - i);

                    int k = 1;
                    for (int p = i + 1; p < j; p++)
                    {
                        this[p] = lowerBound + (slope * k);
                        k++;
                    }
                }
            }
        }

        /// <summary>
        /// Sets all of the data to be equal to some specified value.
        /// </summary>
        [Obsolete("Use Data.uniform(double val)", true)]
        public void SetToSingleValue(double singleValue)
        {
        }

        /// <summary>
        /// Applies a TimeSeriesDescription to this timeseries.  Note: this is likely to change
        /// points internally.
        /// </summary>
        public void ApplyDescription(TimeSeriesDescription description)
        {
            // Sets the end before the start, and writes both directly on the state; metadata is
            // left as it is.
            this.NullValue = description.dataDescription.missingData;
            this.name = description.dataDescription.name;
            this.units = description.dataDescription.units.clone();
            this._state.end = description.temporalDescription.endDate;
            this._state.start = description.temporalDescription.startDate;
            //Let the metadata object in this timeseries remain uninitialized, since we can't actually store anything there
        }

        /// <summary>
        /// Converts the data from the active metadata into a TimeSeriesDescription
        /// </summary>
        public TimeSeriesDescription ReteriveDescription()
        {
            // Builds a description from the same fields that ApplyDescription sets, plus the time
            // step.
            return new TimeSeriesDescription()
            {
                dataDescription = { missingData = this.NullValue, name = this.name, units = this.units.clone() },
                temporalDescription = { endDate = this._state.end, startDate = this._state.start, timeStep = this._state.timeStep }
            };
        }
        
        /// <summary>
        /// Event handler for event generated by the state of this time series notifying of a change.
        /// Data method override.  Handles the notification of a change come from subscribed to
        /// state objects by making sure that this TimeSeries passes a notification up through the
        /// observer chain.
        /// </summary>
        public override void update(Subject s)
        {
            // Data's handling runs first. A notification from the current state is then forwarded
            // to this series' observers; other subjects, including a state that has since been
            // replaced, are not forwarded.
            base.update(s);

            if (s == _state)
            {
                // the object is backed by a changing state, let all subscribed entities know
                notify();
            }
        }

        /// <summary>
        /// Raised by the NullTimeSeriesState wrapper. It unhooks itself, makes the wrapped state
        /// the live one, and moves every observer across, this series included, so notifications
        /// keep reaching them.
        /// </summary>
        private void StateFull(object sender, EventArgs e)
        {
            if (_state is NullTimeSeriesState)
            {
                NullTimeSeriesState nullState = _state as NullTimeSeriesState;
                nullState.StateFull -= StateFull;
                _state = nullState.State;

                foreach (Observer observer in nullState.Observers)
                {
                    _state.subscribe(observer);
                }

                // Clears the wrapper's observers so it no longer notifies anyone.
                nullState.unsubscribeAll();
            }
        }

        /// <summary>
        /// Provides a string based representation of the timeseries.  This method is for debugging only and shouldn't
        /// be used on production code.
        /// </summary>
        public override string ToString()
        {
            // Shows at most the first 20 values; an empty series falls back to Data's text.
            if (count() == 0)
            {
                return (base.ToString());
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("TimeSeries - values: " + this[0]);

            for (int i = 1; i < Math.Min(count(), 20); i++)
            {
                sb.Append(", " + this[i]);
            }
            if (count() > 19)
            {
                sb.Append("...");
            }
            return sb.ToString();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The state is disposed together with the series, including a state supplied
                // through the constructor or the state setter.
                this._state.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        DateTime ITimeSeries<double>.EndDate
        {
            get 
            { 
                return End; 
            }
        }

        public DateTime StartDate
        {
            get 
            { 
                return Start; 
            }
        }

        public int Count
        {
            get 
            { 
                return count(); 
            }
        }

        #region ITimeSeriesFastIndexerProvider Members

        bool ITimeSeriesFastIndexerProvider.ProvidesFastIndexer
        {
            get 
            {
                return providesFastAccessor(); 

            }
        }

        private bool providesFastAccessor()
        {
            // True only when the current state implements ITimeSeriesFastIndexerProvider and
            // reports that it provides a fast indexer.
            ITimeSeriesFastIndexerProvider p = state as ITimeSeriesFastIndexerProvider;
            return p != null && p.ProvidesFastIndexer;
        }

        ITimeSeriesFastIndexer ITimeSeriesFastIndexerProvider.GetFastIndexer()
        {
            if (state != null && providesFastAccessor())
            {
                return ((ITimeSeriesFastIndexerProvider)state).GetFastIndexer();
            }

            // Thrown whenever the state offers no fast indexer, so callers check
            // ProvidesFastIndexer first.
            throw new NotSupportedException();
        }

        #endregion

        /// <summary>
        /// The kinds of memory state that can back a time series.
        /// </summary>
        public enum TimeSeriesStateType
        {
            /// <summary>
            /// Explicit numbers keep each member's value fixed if members are reordered or added.
            /// </summary>
            Unknown = 0,
            StandardTimeSeries = 1,
            RainfallTimeSeries = 2,
            SparseTimeSeries = 3,
            LazyTimeSeries = 4,
            AmnesiaTimeSeries = 5,
            DataStreamTimeSeries = 6,
            KacherTimeSeries = 7
        }
    }
}
