using System;

namespace TIME.DataTypes
{
    /// <summary>
    /// Describes the set of dates to be used in a spatial raster or a spatial database.
    /// </summary>
    public class TemporalDescription
    {
        public DateTime startDate;
        public DateTime endDate;
        public TimeStep timeStep;

        public TemporalDescription()
        {
            this.startDate = new DateTime();
            this.endDate = new DateTime();
            this.timeStep = new DailyTimeStep();
        }

        public TemporalDescription(DateTime startDate, DateTime endDate, TimeStep timeStep)
        {
            this.startDate = startDate;
            this.endDate = endDate;
            this.timeStep = timeStep;
        }

        public int numSteps()
        {
            return this.timeStep.numSteps(this.startDate, this.endDate);
        }
    }
}
