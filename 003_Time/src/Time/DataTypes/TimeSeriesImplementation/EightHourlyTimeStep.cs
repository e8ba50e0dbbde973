/*
 * An even time step of TimeStep.EIGHT_HOURS with period 3, matching the three eight-hour steps in
 * a day, whose values show the hour and minute.
 */
using System;

namespace TIME.DataTypes.TimeSeriesImplementation
{
    [Serializable]
    class EightHourlyTimeStep : EvenTimeStep
    {
        public EightHourlyTimeStep() : base(TimeStep.EIGHT_HOURS) { }

        #region Abstract class implementations
        public override string Name
        {
            get { return "Eight hourly"; }
        }

        public override int period
        {
            get { return 3; }
        }

        public override string valueFor(DateTime dt)
        {
            return dt.ToString("HH:mm");
        }
        #endregion
    }
}
