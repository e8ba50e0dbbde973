/*
 * An even time step of TimeStep.SIX_MINUTES with period 240, as 24 hours × 60 minutes / 6 = 240,
 * whose values show the hour and minute.
 */
using System;

namespace TIME.DataTypes.TimeSeriesImplementation
{
    [Serializable]
    class SixMinutesTimeStep : EvenTimeStep
    {
        public SixMinutesTimeStep() : base(TimeStep.SIX_MINUTES) { }

        #region Abstract class implementations
        public override string Name
        {
            get { return "Six minutes"; }
        }

        public override int period
        {
            get { return 240; }
        }

        public override string valueFor(DateTime dt)
        {
            return dt.ToString("HH:mm");
        }
        #endregion
    }
}
