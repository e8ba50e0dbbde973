/*
 * Registers the base SILO time series reader and writer under the .silo extension and adds no
 * behaviour of its own.
 */
using TIME.Core.Metadata;

namespace TIME.DataTypes.IO
{
    [WorksWith(typeof(TimeSeries))]
    public class SiloStandardTimeSeriesIO : AbstractSILOTimeSeriesIO
    {
        public override string filter()
        {
            return ".silo";
        }

        public override string description()
        {
            return "SILO Standard Timeseries format";
        }
    }
}
