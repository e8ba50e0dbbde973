/*
 * Keeps a double in a text box and in both directions. Setting Value, Precision, significantDigits
 * or ShowOnlySignificantDigits rewrites the text from the stored value. Typing rewrites the stored
 * value whenever the text parses as a number in the current culture. A flag set while the control
 * writes its own text keeps that text from being parsed back. ValueChanged is raised only when the
 * number really differs, whether it changed from code or from typing.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace TIME.Winforms
{
    /// <summary>
    /// Text box holding a number. The text is formatted from Value by Precision, and a typed text that
    /// parses as a number becomes the new Value.
    /// </summary>
    public class NumEditor : TextBox
    {
        private double _value;
        private nePrecisions _precision = nePrecisions.Double;
        private int _significantDigits = 5;
        private bool _showOnlySignificantDigits;
        /// <summary>
        /// True only while showValue writes Text. It stops OnTextChanged from reading the rounded
        /// text back: with F5, one third would be shown as 0.33333 and would otherwise replace the
        /// exact value.
        /// </summary>
        private bool _formatting;

        public event EventHandler ValueChanged;

        public double Value
        {
            get { return _value; }
            set
            {
                // The text is always rewritten, even when the number is the same, but ValueChanged
                // fires only on a real change.
                bool changed = _value != value;
                _value = value;
                showValue();
                if (changed && ValueChanged != null) ValueChanged(this, EventArgs.Empty);
            }
        }

        public nePrecisions Precision
        {
            get { return _precision; }
            set { _precision = value; showValue(); }
        }

        public int significantDigits
        {
            get { return _significantDigits; }
            set { _significantDigits = value; showValue(); }
        }

        public bool ShowOnlySignificantDigits
        {
            get { return _showOnlySignificantDigits; }
            set { _showOnlySignificantDigits = value; showValue(); }
        }

        /// <summary>
        /// Hides TextBox.Lines, an array of lines, with the whole text as one string.
        /// </summary>
        public new string Lines
        {
            get { return Text; }
            set { Text = value; }
        }

        private void showValue()
        {
            _formatting = true;
            Text = format(_value);
            _formatting = false;
        }

        /// <summary>
        /// Builds the shown text from v using the current culture. Integer rounds to a whole
        /// number. Scientific shows significantDigits digits in all, for example 1234.5 with 5
        /// digits as 1.2345E+003. Otherwise it uses a fixed number of decimals, or significant
        /// digits when ShowOnlySignificantDigits is set.
        /// </summary>
        private string format(double v)
        {
            switch (_precision)
            {
                case nePrecisions.Integer:
                    return Math.Round(v).ToString(CultureInfo.CurrentCulture);
                case nePrecisions.Scientific:
                    // One digit comes before the point, so the exponent format asks for one
                    // decimal fewer. Max keeps zero or negative settings at "E0".
                    return v.ToString("E" + Math.Max(_significantDigits - 1, 0), CultureInfo.CurrentCulture);
                default:
                    if (_showOnlySignificantDigits)
                        return v.ToString("G" + _significantDigits, CultureInfo.CurrentCulture);
                    // F5 gives 3.14159 for pi and 2.00000 for 2, while G5 above gives 3.1416 and
                    // 2.
                    return v.ToString("F" + _significantDigits, CultureInfo.CurrentCulture);
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (_formatting) return;
            double v;
            // A text that does not parse, such as "-" while a user is still typing, leaves Value
            // as it was. A typed number is stored without reformatting the text.
            if (double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out v) && v != _value)
            {
                _value = v;
                if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
            }
        }
    }
}
