/*
 * An even time step of TimeStep.SIX_HOURS with period 4, matching the four six-hour steps in a
 * day, whose values show the hour and minute.
 */
using System;

namespace TIME.DataTypes.TimeSeriesImplementation
{
    [Serializable]
    class SixHourlyTimeStep : EvenTimeStep
    {
        public SixHourlyTimeStep() : base(TimeStep.SIX_HOURS) { }

        #region Abstract class implementations
        public override string Name
        {
            get { return "Six hourly"; }
        }

        public override int period
        {
            get { return 4; }
        }

        public override string valueFor(DateTime dt)
        {
            return dt.ToString("HH:mm");
        }
        #endregion
    }
}
