using System;
using System.Reflection;
using TIME.Core;

namespace TIME.Tools.Optimisation
{
    /// <summary>
    /// Works out an objective value from the data a model calculated
    /// </summary>
    [Serializable]
    public abstract class ObjectiveCalculator
    {
        protected bool _needRecalculation = true;

        protected ObjectiveCalculator()
        {
        }

        public string Name { get; set; }

        /// <summary>
        /// The value as an optimiser minimises it
        /// </summary>
        public abstract double MinimisableValue { get; }

        public abstract double Value { get; }

        public abstract SingleObjectiveCalculator[] calculators { get; }

        public abstract ObjectiveFunction objFunction { get; set; }

        public virtual int objectiveCount
        {
            get { return 1; }
        }

        public abstract bool silenceObserved { set; }

        public abstract ObjectiveCalculator copy();

        /// <summary>
        /// Gives the calculator the data recorded from the model member
        /// </summary>
        public abstract void setData(MemberInfo modelField, Data calculatedData);
    }
}
