/*
 * Registers the SILO 2006 format under the .silo2006 extension; its Pet series comes from the base
 * lookup TimeSeriesLowerCaseStarting with the prefix "fao".
 */
using TIME.Core.Metadata;

namespace TIME.DataTypes.IO
{
    [WorksWith(typeof(TimeSeries))]
    public class Silo2006StandardIO : AbstractSILOTimeSeriesIO
    {
        public virtual TimeSeries Pet
        {
            get
            {
                return TimeSeriesLowerCaseStarting("fao");
            }
        }

        public override string filter()
        {
            return ".silo2006";
        }

        public override string description()
        {
            return "SILO 2006 data file format";
        }
    }
}
