using System;

namespace TIME.DataTypes
{
    [Serializable]
    public class DailyTimeStep : EvenTimeStep
    {
        public DailyTimeStep() : base(TimeStep.DAILY) { }

        #region Abstract class implementations
        public override string Name
        {
            get { return "Daily"; }
        }

        /// <summary>
        /// One item per day of a leap year, so 29 February has its own item.
        /// </summary>
        public override int period
        {
            get { return 366; }
        }

        /// <summary>
        /// The day of the year counted as in a leap year: 1 March is item 60 in every year.
        /// </summary>
        public override int itemForTime(DateTime dt)
        {
            int item = dt.DayOfYear - 1;
            if (!DateTime.IsLeapYear(dt.Year) && dt.Month > 2)
            {
                item++;
            }
            return item;
        }

        public override string valueFor(DateTime dt)
        {
            return dt.ToString("dd/MM");
        }
        #endregion
    }
}
