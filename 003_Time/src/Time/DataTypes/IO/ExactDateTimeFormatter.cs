using System;
using System.Globalization;

namespace TIME.DataTypes.IO
{
    /// <summary>
    /// Dates in one fixed format string, e.g. "yyyy-MM-dd", whatever the culture.
    /// </summary>
    public class ExactDateTimeFormatter : DateTimeFormatter
    {
        private string _format;

        public ExactDateTimeFormatter(string format)
        {
            _format = format;
        }

        public override DateTime parse(string s)
        {
            return DateTime.ParseExact(s.Trim(), _format, CultureInfo.InvariantCulture);
        }

        public override string toString(DateTime date)
        {
            return date.ToString(_format, CultureInfo.InvariantCulture);
        }
    }
}
