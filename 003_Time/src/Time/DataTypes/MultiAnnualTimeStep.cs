/*
 * Steps by a whole number of years through DateTime.AddYears, so leap-year rules come from the
 * framework. The year count is checked to be positive at construction and is multiplied on
 * aggregation. Step counting and labels look only at the year field.
 */
using System;

namespace TIME.DataTypes
{
    [Serializable]
    public class MultiAnnualTimeStep : TimeStep
    { 
        private int _numPerStep;
       
        #region constructors
        protected MultiAnnualTimeStep(){}
        
        public MultiAnnualTimeStep(int n) 
        {
            checkIsStrictlyPositive(n);
            _numPerStep = n;
        }
        #endregion

        public int numPerStep
        {
            get
            {
                return _numPerStep;
            }
        }

        #region Abstract class implementations
        public override String Name
        {
            get
            {
                return _numPerStep + " years";
            }
        }

        public override int period
        { 
            get 
            {
                // Integer division: one-year steps give 100 and three-year steps give 33.
                return 100 / _numPerStep;
            }
        }

        public override DateTime next(DateTime dt)
        {
            return dt.AddYears(_numPerStep);
        }

        public override DateTime previous(DateTime dt)
        {
            return dt.AddYears(-_numPerStep);
        }

        protected override TimeStep internalAggregate(int numStepsAggregated)
        {
            checkIsStrictlyPositive(numStepsAggregated);
            return new MultiAnnualTimeStep(_numPerStep * numStepsAggregated);
        }

        public override int numSteps(DateTime start, DateTime end)
        {
            // Month and day are ignored. With end nine years after start and two-year steps, the
            // result is 9 / 2 + 1 = 5.
            int years = end.Year - start.Year;
            return (years / _numPerStep) + 1;
        }

        public override int GetHashCode()
        {
            return _numPerStep.GetHashCode();
        }

        public override bool isSameTimeStepAs(TimeStep other)
        {
            // The type test also accepts the annual subclass, so the annual step is equal to a
            // multi-year step of one year.
            MultiAnnualTimeStep timeStep = other as MultiAnnualTimeStep;
            if (timeStep == null)
            {
                return false;
            }
            return timeStep._numPerStep == _numPerStep;
        }

        public override DateTime add(DateTime dt, int numSteps)
        {
            return dt.AddYears(numSteps * _numPerStep);
        }

        public override string valueFor(DateTime dt)
        {
            return dt.Year.ToString();
        }
        #endregion
    }
}
