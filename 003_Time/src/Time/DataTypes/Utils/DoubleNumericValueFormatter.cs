using System;
using System.Globalization;

namespace TIME.DataTypes.Utils
{
    /// <summary>
    /// Reads and writes numbers in data files whatever the current culture: a dot is written as
    /// the decimal separator, and a dot or a comma is read as one. Thousands separators are not
    /// accepted.
    /// </summary>
    public class DoubleNumericValueFormatter
    {
        private const NumberStyles STYLES = NumberStyles.Float;

        /// <summary>
        /// Throws FormatException when s is not a number.
        /// </summary>
        public double parse(string s)
        {
            return double.Parse(invariant(s), STYLES, CultureInfo.InvariantCulture);
        }

        public bool tryParse(string s, out double value)
        {
            return double.TryParse(invariant(s), STYLES, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// The shortest text that reads back as the same value.
        /// </summary>
        public virtual string toString(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        private static string invariant(string s)
        {
            return s.Replace(',', '.');
        }
    }
}
