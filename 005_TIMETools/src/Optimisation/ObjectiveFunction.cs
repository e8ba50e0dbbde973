using System;
using TIME.Core;

namespace TIME.Tools.Optimisation
{
    /// <summary>
    /// A measure of the distance between observed and calculated data, to minimise or maximise
    /// </summary>
    [Serializable]
    public abstract class ObjectiveFunction
    {
        public abstract double distance(Data observed, Data calculated);

        /// <summary>
        /// True when smaller values are better
        /// </summary>
        public abstract bool minimise { get; }

        /// <summary>
        /// The items where neither data holds its null value
        /// </summary>
        protected static bool bothHold(Data observed, Data calculated, int i)
        {
            return observed[i] != observed.NullValue && calculated[i] != calculated.NullValue;
        }
    }
}
