/*
 * Parses and writes dates in the conventions of the culture given to the constructor, so in en-AU
 * "31/01/2000" reads as 31 January.
 */
using System;
using System.Globalization;

namespace TIME.DataTypes.IO
{
    /// <summary>
    /// Dates as a culture writes them, e.g. 31/01/2000 in en-AU.
    /// </summary>
    public class CultureDateTimeFormatter : DateTimeFormatter
    {
        private CultureInfo _culture;

        public CultureDateTimeFormatter(CultureInfo culture)
        {
            _culture = culture;
        }

        public override DateTime parse(string s)
        {
            // DateTime.Parse throws FormatException on text it cannot read, which is what the base
            // class tryParse catches.
            return DateTime.Parse(s, _culture);
        }

        public override string toString(DateTime date)
        {
            return date.ToString(_culture);
        }
    }
}
