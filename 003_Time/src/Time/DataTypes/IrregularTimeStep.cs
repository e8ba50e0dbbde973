using System;

namespace TIME.DataTypes
{
    /// <summary>
    /// A time step whose items fall on a given, ascending list of dates (Steps), as read from a
    /// file whose dates are not evenly spaced.
    /// </summary>
    [Serializable]
    public class IrregularTimeStep : TimeStep
    {
        const int ARBITRARY_FOR_HASHCODE = 0x2f1a3b;

        public IrregularTimeStep() { }

        /// <summary>
        /// The dates of the items, in ascending order.
        /// </summary>
        public DateTime[] Steps { get; set; }

        public override string Name
        {
            get { return "Irregular"; }
        }

        public override int period
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Index of the last step at or before dt; -1 if dt is before the first step.
        /// </summary>
        private int stepAtOrBefore(DateTime dt)
        {
            int i = Array.BinarySearch(Steps, dt);
            return i >= 0 ? i : ~i - 1;
        }

        public override DateTime next(DateTime dt)
        {
            return Steps[stepAtOrBefore(dt) + 1];
        }

        public override DateTime previous(DateTime dt)
        {
            int i = Array.BinarySearch(Steps, dt);
            return Steps[(i >= 0 ? i : ~i) - 1];
        }

        public override DateTime add(DateTime dt, int numSteps)
        {
            return Steps[stepAtOrBefore(dt) + numSteps];
        }

        public override int numSteps(DateTime start, DateTime end)
        {
            return stepAtOrBefore(end) - stepAtOrBefore(start) + 1;
        }

        public override string valueFor(DateTime dt)
        {
            return dt.ToString();
        }

        public override int GetHashCode()
        {
            return ARBITRARY_FOR_HASHCODE;
        }

        public override bool isSameTimeStepAs(TimeStep other)
        {
            return other is IrregularTimeStep;
        }
    }
}
