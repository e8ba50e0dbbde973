/*
 * A fixed fifteen-minute step with its own name, a period of 96 steps (one day) and values
 * labelled by time of day.
 */
using System;
using TIME.DataTypes;

namespace TIME.DataTypes.TimeSeriesImplementation
{
    [Serializable]
    class FifteenMinutesTimeStep : EvenTimeStep
    {
        public FifteenMinutesTimeStep() : base(TimeStep.FIFTEEN_MINUTES){}

        #region Abstract class implementations
        public override string Name
        {
            get { return "Fifteen minutes"; }
        }

        public override int period
        {
            get { return 96; }
        }

        public override string valueFor(DateTime dt)
        {
            // Only the hour and minute are shown, on a 24-hour clock.
            return dt.ToString("HH:mm");
        }
        #endregion
    }
}
