namespace TIME.DataTypes.Formatting
{
    /// <summary>
    /// Scientific notation with a given number of significant digits: with 3 digits 12345.6789
    /// shows as 1.23e+4.
    /// </summary>
    public class BasicScientificFormatSpecification
    {
        public int significantDigits = 3;

        /// <summary>
        /// The .NET custom format string of this notation, e.g. "0.00e+0" for 3 digits.
        /// </summary>
        public string formatString()
        {
            if (significantDigits <= 1)
                return "0e+0";
            return "0." + new string('0', significantDigits - 1) + "e+0";
        }
    }
}
