/*
 * Registers a SILO time series format under the .siloMortons extension and marks it Ignore; its
 * Pet series comes from the base lookup TimeSeriesLowerCaseStarting with the prefix "mwet".
 */
using TIME.Core.Metadata;

namespace TIME.DataTypes.IO
{
    [WorksWith(typeof(TimeSeries))]
    [Ignore]
    public class SiloMortonsStandardIO : AbstractSILOTimeSeriesIO
    {
        public virtual TimeSeries Pet
        {
            get
            {
                return TimeSeriesLowerCaseStarting("mwet");
            }
        }

        public override string filter()
        {
            return ".siloMortons";
        }

        public override string description()
        {
            return "SILO post June 2006 standard including Morton's ETo";
        }
    }
}
