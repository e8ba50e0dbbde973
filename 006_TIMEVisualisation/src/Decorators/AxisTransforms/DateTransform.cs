/*
 * Leaves date values unchanged in position and labels them as dates, using a pattern that defaults
 * to the en-AU short date pattern.
 */
using System;
using System.Globalization;
using TIME.DataTypes;
using TIME.Tools;

namespace TIME.Visualisation.Decorators.AxisTransforms
{
    public class DateTransform : AxisTransform
    {
        protected CultureInfo _ci;
        protected String _format;
        /// <summary>
        /// Reference series for subclasses such as DaySpanDateTransform; this class itself never
        /// reads it.
        /// </summary>
        protected TimeSeries _timeSeries;

        public DateTransform()
        {
            _ci = new CultureInfo("en-AU");
            // Only the pattern string comes from en-AU. date.ToString(_format) uses the current
            // thread culture for names and separators.
            _format = _ci.DateTimeFormat.ShortDatePattern;
        }

        public String Format
        {
            get { return _format; }
            set
            {
                _format = value;
                notify();
            }
        }

        public override string InverseTransform(double x, int decimalPlaces)
        {
            DateTime date = TimeSeries.dateTimeForDouble(x);
            return date.ToString(_format);
        }

        public override double Function(double x)
        {
            return x;
        }

        public override double InverseFunction(double y)
        {
            return y;
        }
    }
}
