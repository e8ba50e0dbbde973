/*
 * Steps by a fixed TimeSpan. next, previous and add shift a date by one or more copies of the
 * span, and the step length is the same before and after any date. The span is set once in the
 * constructor, which rejects zero and stores the absolute value, so next always moves a date
 * forward.
 */
using System;

namespace TIME.DataTypes
{
    [Serializable]
    public class EvenTimeStep : TimeStep
    {
        protected TimeSpan _span;
       
        #region constructors
        protected EvenTimeStep(){}
        public EvenTimeStep(TimeSpan ts) 
        {
            init(ts);
        }
        #endregion

        public TimeSpan span
        {
            get
            {
                return _span;
            }
        }

        #region Abstract class implementations
        public override String Name
        {
            get
            {
                return _span.ToString();
            }
        }

        public override int period
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        private void init(TimeSpan ts)
        {
            if (ts.Equals(TimeSpan.Zero))
            {
                throw new ArgumentException("You cannot create an EvenTimeStep with a zero time step");
            }
            // Duration drops the sign, so a span of minus one hour is stored as one hour.
            _span = ts.Duration();
        }

        public override DateTime next(DateTime dt)
        {
            return dt + _span;
        }

        public override DateTime previous(DateTime dt)
        {
            return dt - _span;
        }

        public override TimeSpan timeStepLengthAfter(DateTime date)
        {
            return _span;
        }

        public override TimeSpan timeStepLengthBefore(DateTime date)
        {
            return _span;
        }

        public override int numSteps(DateTime start, DateTime end)
        {
            // Counts steps inclusively. With a one-day span and end two days after start, the
            // result is 2 + 1 = 3. Any partial trailing step is dropped by the integer division.
            return (int)((end - start).Ticks / _span.Ticks) + 1;
        }

        protected override TimeStep internalAggregate(int numStepsAggregated)
        {
            return new EvenTimeStep(multiply(_span, numStepsAggregated));
        }

        public override int GetHashCode()
        {
            return _span.GetHashCode();
        }

        public override bool isSameTimeStepAs(TimeStep other)
        {
            EvenTimeStep timeStep = other as EvenTimeStep;
            // The type test accepts any subclass with the same span, so the fifteen-minute step is
            // equal to a plain even step of fifteen minutes.
            return timeStep != null && timeStep._span.Equals(_span);
        }

        public override DateTime add(DateTime dt, int numSteps)
        {
            return dt + multiply(_span, numSteps);
        }

        public override string valueFor(DateTime dt)
        {
            return dt.ToString();
        }
        #endregion
    }
}
