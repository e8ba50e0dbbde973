/*
 * Steps by a whole number of months through DateTime.AddMonths. The month count must be at least 1
 * at construction. Aggregation multiplies the count and turns exact multiples of twelve into
 * annual or multi-year steps. Step counting first moves both ends to the start of their month.
 */
using System;

namespace TIME.DataTypes
{
    [Serializable]
    public class MultiMonthlyTimeStep : TimeStep
    {
        private int _numPerStep;
        /// <summary>
        /// A fixed value XORed into the hash, so the hash is not just the raw month count, which is
        /// what the multi-year step returns for its year count.
        /// </summary>
        const int ARBITRARY_FOR_HASHCODE = 0x12d687;

        #region constructors
        protected MultiMonthlyTimeStep() { }

        public MultiMonthlyTimeStep(int numMonths)
        {
            if (numMonths < 1)
            {
                throw new ArgumentException("The number of months in a time step must be strictly positive", "numMonths");
            }
            _numPerStep = numMonths;
        } 
        #endregion

        public int numPerStep
        {
            get
            {
                return _numPerStep;
            }
        }

        #region Implementations
        public override string Name
        {
            get
            {
                return _numPerStep + " months";
            }
        }

        public override int period
        {
            get
            {
                // Steps per year by integer division: three-month steps give 4.
                return monthsPerYear / _numPerStep;
            }
        }

        public override DateTime next(DateTime dt)
        {
            return dt.AddMonths(_numPerStep);
        }

        public override DateTime previous(DateTime dt)
        {
            return dt.AddMonths(-_numPerStep);
        }

        public override int GetHashCode()
        {
            return ARBITRARY_FOR_HASHCODE ^ _numPerStep.GetHashCode();
        }

        public override int numSteps(DateTime start, DateTime end)
        {
            // Both ends are normalised to the start of their month before full months are counted.
            // That count is then divided by the step size and counted inclusively.
            start = TimeTools.FirstDayOfMonth(start);
            end = TimeTools.FirstDayOfMonth(end);
            int months = TimeTools.NumberOfFullMonths(start, end);
            return (months / _numPerStep) + 1;
        }

        public override bool isSameTimeStepAs(TimeStep other)
        {
            MultiMonthlyTimeStep timeStep = other as MultiMonthlyTimeStep;
            if (timeStep == null)
            {
                return false;
            }
            return timeStep._numPerStep == _numPerStep;
        }

        protected override TimeStep internalAggregate(int numStepsAggregated)
        {
            // Examples: three months aggregated by 4 gives 12 and an annual step. Six months by 4
            // gives 24 and a two-year step. Two months by 5 gives 10 and stays a monthly step.
            int newNumPerStep = _numPerStep * numStepsAggregated;
            if (newNumPerStep == monthsPerYear)
            {
                return new AnnualTimeStep();
            }
            if (newNumPerStep % monthsPerYear == 0)
            {
                return new MultiAnnualTimeStep(newNumPerStep / monthsPerYear);
            }
            return new MultiMonthlyTimeStep(newNumPerStep);
        }

        public override DateTime add(DateTime dt, int numSteps)
        {
            return dt.AddMonths(_numPerStep * numSteps);
        }

        public override string valueFor(DateTime dt)
        {
            return dt.ToString();
        } 
        #endregion
    }
}
