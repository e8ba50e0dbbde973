using System;

namespace TIME.DataTypes.IO
{
    /// <summary>
    /// Reads and writes the dates of a text time series file in one format.
    /// </summary>
    public abstract class DateTimeFormatter
    {
        /// <summary>
        /// Throws FormatException when s is not a date in this format.
        /// </summary>
        public abstract DateTime parse(string s);

        public abstract string toString(DateTime date);

        public bool tryParse(string s)
        {
            try
            {
                parse(s);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}
