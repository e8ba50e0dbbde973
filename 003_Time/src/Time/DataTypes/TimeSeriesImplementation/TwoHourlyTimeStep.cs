/*
 * An even time step of TimeStep.TWO_HOURS with period 12, matching the twelve two-hour steps in a
 * day, whose values show the hour and minute.
 */
using System;

namespace TIME.DataTypes.TimeSeriesImplementation
{
    [Serializable]
    class TwoHourlyTimeStep : EvenTimeStep
    {
        public TwoHourlyTimeStep() : base(TimeStep.TWO_HOURS) { }

        #region Abstract class implementations
        public override string Name
        {
            get { return "Two hourly"; }
        }

        public override int period
        {
            get { return 12; }
        }

        public override string valueFor(DateTime dt)
        {
            return dt.ToString("HH:mm");
        }
        #endregion
    }
}
