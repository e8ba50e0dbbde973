using TIME.Core;

namespace TIME.Tools.DataTools
{
    /// <summary>
    /// Converts data from its own units to targetUnit, multiplying by a converting quantity where
    /// the two units are not commensurate (e.g. ML/day to mm/day through 1 / catchment area).
    /// Missing values stay missing.
    /// </summary>
    public class DataConverter
    {
        public Unit targetUnit;
        public Quantity quantity;

        /// <summary>
        /// False, with no result, when the quantity can't bring d's units to targetUnit.
        /// </summary>
        public bool tryConvert(Data d, out Data converted)
        {
            converted = null;
            double factor;
            if (quantity == null || !quantity.CanConvert(out factor, d.units, targetUnit))
                return false;
            converted = d.geometry.blankData();
            converted.NullValue = d.NullValue;
            for (int i = 0; i < d.itemCount(); i++)
                converted[i] = d.isMissingValue(i) ? d.NullValue : d[i] * factor;
            converted.units = targetUnit;
            return true;
        }
    }
}
