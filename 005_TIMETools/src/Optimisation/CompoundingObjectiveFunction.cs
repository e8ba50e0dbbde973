using System;

namespace TIME.Tools.Optimisation
{
    /// <summary>
    /// Combines the minimisable values of several objective calculators into one
    /// </summary>
    [Serializable]
    public abstract class CompoundingObjectiveFunction
    {
        public abstract double compound(double[] values);
    }
}
