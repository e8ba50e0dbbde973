/*
 * An even time step of TimeStep.HOURLY with period 24, matching the twenty-four one-hour steps in
 * a day, whose values show the hour and minute.
 */
using System;

namespace TIME.DataTypes.TimeSeriesImplementation
{
    [Serializable]
    class HourlyTimeStep : EvenTimeStep
    {
        public HourlyTimeStep() : base(TimeStep.HOURLY) { }

        #region Abstract class implementations
        public override string Name
        {
            get { return "Hourly"; }
        }

        public override int period
        {
            get { return 24; }
        }

        public override string valueFor(DateTime dt)
        {
            return dt.ToString("HH:mm");
        }
        #endregion
    }
}
