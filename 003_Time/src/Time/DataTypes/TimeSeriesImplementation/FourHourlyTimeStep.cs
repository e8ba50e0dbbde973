/*
 * An even time step of TimeStep.FOUR_HOURS with period 6, matching the six four-hour steps in a
 * day, whose values show the hour and minute.
 */
using System;

namespace TIME.DataTypes.TimeSeriesImplementation
{
    [Serializable]
    class FourHourlyTimeStep : EvenTimeStep
    {
        public FourHourlyTimeStep() : base(TimeStep.FOUR_HOURS) { }

        #region Abstract class implementations
        public override string Name
        {
            get { return "Four hourly"; }
        }

        public override int period
        {
            get { return 6; }
        }

        public override string valueFor(DateTime dt)
        {
            return dt.ToString("HH:mm");
        }
        #endregion
    }
}
