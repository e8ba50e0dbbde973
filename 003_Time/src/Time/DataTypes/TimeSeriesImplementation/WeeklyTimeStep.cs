/*
 * An even time step of TimeStep.WEEKLY with period 52, as 52 weeks × 7 = 364 days, about one year,
 * whose values show day and month.
 */
using System;

namespace TIME.DataTypes.TimeSeriesImplementation
{
    [Serializable]
    class WeeklyTimeStep : EvenTimeStep
    {
        public WeeklyTimeStep() : base(TimeStep.WEEKLY) { }

        #region Abstract class implementations
        public override string Name
        {
            get { return "Weekly"; }
        }

        public override int period
        {
            get { return 52; }
        }

        public override string valueFor(DateTime dt)
        {
            return dt.ToString("dd/MM");
        }
        #endregion
    }
}
