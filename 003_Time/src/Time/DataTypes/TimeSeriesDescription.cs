using System;
using TIME.Core;

namespace TIME.DataTypes
{
    /// <summary>
    /// A descriptor for a time series object.  Includes the data itself.  Useful for exporting.
    /// </summary>
    public class TimeSeriesDescription : ICloneable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public TimeSeriesDescription()
        {
            dataDescription = new DataDescription();
            temporalDescription = new TemporalDescription();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public TimeSeriesDescription(DataDescription dataDescription, TemporalDescription temporalDescription)
        {
            this.dataDescription = dataDescription;
            this.temporalDescription = temporalDescription;
        }

        /// <summary>
        /// The description of the data
        /// </summary>
        public DataDescription dataDescription;

        /// <summary>
        /// The description of the data in terms of temporal extents.
        /// </summary>
        public TemporalDescription temporalDescription;


        #region ICloneable Members

        /// <summary>
        /// Implementation of ICloneable
        /// </summary>
        /// <returns>A copy of this object</returns>
        public object Clone()
        {
            return new TimeSeriesDescription() { dataDescription = { missingData = dataDescription.missingData, name = dataDescription.name, units = dataDescription.units.clone() }, temporalDescription = { endDate = temporalDescription.endDate, startDate = temporalDescription.startDate, timeStep = temporalDescription.timeStep } };
        }

        #endregion
    }
}
