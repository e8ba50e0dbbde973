/*
 * A monthly time step, built as a multi-monthly step of one month.
 */
using System;

namespace TIME.DataTypes
{
    [Serializable]
    public class MonthlyTimeStep : MultiMonthlyTimeStep
    {
        public MonthlyTimeStep() : base(1) { }

        #region Abstract class implementations
        public override string Name
        {
            get { return "Monthly"; }
        }

        protected override TimeStep internalAggregate(int numStepsAggregated)
        {
            // Grouping one month gives this same step; other counts, e.g. 3, are handled by the
            // multi-monthly base.
            if (numStepsAggregated == 1)
            {
                return this;
            }
            return base.internalAggregate(numStepsAggregated);
        }
        #endregion
    }
}
