/*
 * Describes one data series by its name, the value that marks missing data, a numeric precision
 * and its units. The parameterless constructor fills in an empty name, the default null value,
 * double precision and no unit.
 */
namespace TIME.Core
{
    public class DataDescription
    {
        public double missingData;
        public string name;

        public DataDescription()
        {
            name = "";
            missingData = Data.DEFAULT_NULL_VALUE;
            this.precision = Precision.DOUBLE;
            this.units = Unit.PredefinedUnit(CommonUnits.none);
        }

        public DataDescription(string name, double missingData, Precision precision, Unit units)
        {
            this.name = name;
            this.missingData = missingData;
            this.precision = precision;
            this.units = units;
        }

        public Precision precision { get; set; }
        public Unit units { get; set; }
    }
}
