using System;

namespace TIME.DataTypes.Formatting
{
    /// <summary>
    /// Turns numbers into text for display, in the culture of formatProvider and, when a
    /// formatSpecification is set, in its notation.
    /// </summary>
    public class NumericFormatter
    {
        public IFormatProvider formatProvider { get; set; }

        /// <summary>
        /// Null shows numbers in general notation.
        /// </summary>
        public BasicScientificFormatSpecification formatSpecification { get; set; }

        public string textForValue(double value)
        {
            if (formatSpecification == null)
                return value.ToString(formatProvider);
            return value.ToString(formatSpecification.formatString(), formatProvider);
        }
    }
}
