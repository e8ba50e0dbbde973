using System;

namespace TIME.DataTypes
{
    /// <summary>
    /// A seasonal time step whose seasons have names: labels[k] names season k of the cycle.
    /// </summary>
    [Serializable]
    public class LabeledSeasonalTimeStep : SeasonalTimeStep
    {
        private string[] _labels;

        public LabeledSeasonalTimeStep(string[] labels, DateTime[] seasonStarts, int cycleYears)
            : base(seasonStarts, cycleYears)
        {
            _labels = labels;
        }

        /// <summary>
        /// The name of the season holding dt.
        /// </summary>
        public string label(DateTime dt)
        {
            return _labels[seasonForTime(dt)];
        }
    }
}
