/*
 * An even time step of TimeStep.TWELVE_HOURS with period 2, matching the two twelve-hour steps in
 * a day, whose values show the hour and minute.
 */
using System;

namespace TIME.DataTypes.TimeSeriesImplementation
{
    [Serializable]
    class TwelveHourlyTimeStep : EvenTimeStep
    {
        public TwelveHourlyTimeStep() : base(TimeStep.TWELVE_HOURS) { }

        #region Abstract class implementations
        public override string Name
        {
            get { return "Twelve hourly"; }
        }

        public override int period
        {
            get { return 2; }
        }

        public override string valueFor(DateTime dt)
        {
            return dt.ToString("HH:mm");
        }
        #endregion
    }
}
