/*
 * An even time step of TimeStep.THREE_HOURS with period 8, matching the eight three-hour steps in
 * a day, whose values show the hour and minute.
 */
using System;

namespace TIME.DataTypes.TimeSeriesImplementation
{
    [Serializable]
    class ThreeHourlyTimeStep : EvenTimeStep
    {
        public ThreeHourlyTimeStep() : base(TimeStep.THREE_HOURS) { }

        #region Abstract class implementations
        public override string Name
        {
            get { return "Three hourly"; }
        }

        public override int period
        {
            get { return 8; }
        }

        public override string valueFor(DateTime dt)
        {
            return dt.ToString("HH:mm");
        }
        #endregion
    }
}
