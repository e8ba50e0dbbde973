/*
 * A one-year step: a multi-year step whose year count is fixed at 1, so all of its date arithmetic
 * is inherited.
 */
using System;

namespace TIME.DataTypes
{
    [Serializable]
    public class AnnualTimeStep : MultiAnnualTimeStep
    {
        public AnnualTimeStep() : base(1){}

        #region Abstract class implementations
        public override string Name
        {
            get { return "Annual"; }
        }

        protected override TimeStep internalAggregate(int numStepsAggregated)
        {
            // Aggregating by one keeps this instance. Aggregating by 5 falls through to the base,
            // which builds a five-year step.
            if (numStepsAggregated == 1)
            {
                return this;
            }
            return base.internalAggregate(numStepsAggregated);
        }
        #endregion
    }
}
