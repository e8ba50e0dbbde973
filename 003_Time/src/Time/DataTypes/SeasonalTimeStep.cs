using System;

namespace TIME.DataTypes
{
    /// <summary>
    /// A time step whose steps start on given dates of a cycle of whole years: the seasons. The
    /// dates give the starts of the seasons in the first cycle (ascending, within cycleYears years
    /// of the first date), and the pattern repeats every cycleYears years. Only the position of a
    /// year within the cycle matters, so dates in 1900 or 2000 give the same time step.
    /// </summary>
    [Serializable]
    public class SeasonalTimeStep : TimeStep
    {
        private int _cycleYears;
        private int _firstYear;
        private int[] _yearOffsets;
        private DateTime[] _seasonStarts;

        public SeasonalTimeStep(DateTime[] seasonStarts, int cycleYears)
        {
            checkIsStrictlyPositive(cycleYears);
            _cycleYears = cycleYears;
            _firstYear = seasonStarts[0].Year;
            _seasonStarts = (DateTime[])seasonStarts.Clone();
            _yearOffsets = new int[seasonStarts.Length];
            for (int k = 0; k < seasonStarts.Length; k++)
            {
                _yearOffsets[k] = seasonStarts[k].Year - _firstYear;
            }
        }

        #region Season arithmetic
        private static int floorDiv(int a, int b)
        {
            return (a >= 0) ? a / b : -((-a + b - 1) / b);
        }

        /// <summary>
        /// The start of season k of the cycle that begins in cycleStartYear; a 29 February start
        /// falls on 28 February in other years.
        /// </summary>
        private DateTime seasonStart(int cycleStartYear, int k)
        {
            DateTime s = _seasonStarts[k];
            int year = cycleStartYear + _yearOffsets[k];
            int day = Math.Min(s.Day, DateTime.DaysInMonth(year, s.Month));
            return new DateTime(year, s.Month, day) + s.TimeOfDay;
        }

        /// <summary>
        /// Counts seasons from the first season of the cycle that starts in the first date's year.
        /// </summary>
        private DateTime timeForIndex(int index)
        {
            int n = _seasonStarts.Length;
            int cycle = floorDiv(index, n);
            return seasonStart(_firstYear + cycle * _cycleYears, index - cycle * n);
        }

        /// <summary>
        /// The index (as in timeForIndex) of the season that holds dt.
        /// </summary>
        private int indexForTime(DateTime dt)
        {
            int n = _seasonStarts.Length;
            int cycle = floorDiv(dt.Year - _firstYear, _cycleYears);
            int cycleStartYear = _firstYear + cycle * _cycleYears;
            for (int k = n - 1; k >= 0; k--)
            {
                if (seasonStart(cycleStartYear, k) <= dt)
                {
                    return cycle * n + k;
                }
            }
            // dt lies before the first season of its cycle, so in the last season of the cycle
            // before.
            return cycle * n - 1;
        }

        /// <summary>
        /// The position (0 to the number of seasons - 1) of the season holding dt in its cycle.
        /// </summary>
        protected int seasonForTime(DateTime dt)
        {
            int n = _seasonStarts.Length;
            int index = indexForTime(dt);
            return index - floorDiv(index, n) * n;
        }
        #endregion

        #region Abstract class implementations
        public override string Name
        {
            get { return "Seasonal (" + _seasonStarts.Length + " seasons over " + _cycleYears + " years)"; }
        }

        public override int period
        {
            get { return _seasonStarts.Length; }
        }

        /// <summary>
        /// The start of the season holding dt.
        /// </summary>
        public override DateTime floor(DateTime dt)
        {
            return timeForIndex(indexForTime(dt));
        }

        /// <summary>
        /// The start of the season after the one holding dt.
        /// </summary>
        public override DateTime next(DateTime dt)
        {
            return timeForIndex(indexForTime(dt) + 1);
        }

        /// <summary>
        /// The start of the season before the one holding dt.
        /// </summary>
        public override DateTime previous(DateTime dt)
        {
            return timeForIndex(indexForTime(dt) - 1);
        }

        public override DateTime add(DateTime dt, int numSteps)
        {
            return timeForIndex(indexForTime(dt) + numSteps);
        }

        /// <summary>
        /// The number of seasons from the one holding start to the one holding end, both included.
        /// </summary>
        public override int numSteps(DateTime start, DateTime end)
        {
            return indexForTime(end) - indexForTime(start) + 1;
        }

        public override string valueFor(DateTime dt)
        {
            return dt.ToString();
        }

        public override int GetHashCode()
        {
            int hash = _cycleYears * 31 + (_firstYear - floorDiv(_firstYear, _cycleYears) * _cycleYears);
            for (int k = 0; k < _seasonStarts.Length; k++)
            {
                hash = hash * 31 + _yearOffsets[k];
                hash = hash * 31 + _seasonStarts[k].Month * 32 + _seasonStarts[k].Day;
                hash = hash * 31 + _seasonStarts[k].TimeOfDay.GetHashCode();
            }
            return hash;
        }

        public override bool isSameTimeStepAs(TimeStep other)
        {
            SeasonalTimeStep timeStep = other as SeasonalTimeStep;
            if (timeStep == null || timeStep._cycleYears != _cycleYears ||
                timeStep._seasonStarts.Length != _seasonStarts.Length ||
                (timeStep._firstYear - _firstYear) % _cycleYears != 0)
            {
                return false;
            }
            for (int k = 0; k < _seasonStarts.Length; k++)
            {
                if (timeStep._yearOffsets[k] != _yearOffsets[k] ||
                    timeStep._seasonStarts[k].Month != _seasonStarts[k].Month ||
                    timeStep._seasonStarts[k].Day != _seasonStarts[k].Day ||
                    timeStep._seasonStarts[k].TimeOfDay != _seasonStarts[k].TimeOfDay)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion
    }
}
