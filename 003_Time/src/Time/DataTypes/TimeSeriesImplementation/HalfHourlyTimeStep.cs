/*
 * A fixed thirty-minute step whose period of 48 covers one day and whose values are labelled by
 * time of day alone.
 */
using System;

namespace TIME.DataTypes.TimeSeriesImplementation
{
    [Serializable]
    class HalfHourlyTimeStep : EvenTimeStep
    {
        public HalfHourlyTimeStep() : base(TimeStep.HALF_HOURLY) { }

        #region Abstract class implementations
        public override string Name
        {
            get { return "Half hourly"; }
        }

        public override int period
        {
            get { return 48; }
        }

        public override string valueFor(DateTime dt)
        {
            // Hours and minutes on a 24-hour clock.
            return dt.ToString("HH:mm");
        }
        #endregion
    }
}
