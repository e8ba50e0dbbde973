// Stands in for Microsoft.SmallBasic.Library.Primitive (Small Basic runtime, not served by any registry):
// a Small Basic value held as text, with the conversions and the comparison _SmallBasicProgram.cs uses.
using System.Globalization;

namespace Microsoft.SmallBasic.Library
{
    public struct Primitive
    {
        private readonly string value;

        private Primitive(string value)
        {
            this.value = value;
        }

        public static implicit operator Primitive(string value)
        {
            return new Primitive(value);
        }

        public static implicit operator Primitive(double value)
        {
            return new Primitive(value.ToString(CultureInfo.InvariantCulture));
        }

        // Numbers compare by value, anything else by its text; the result is the Small Basic "True" or "False".
        public static Primitive operator ==(Primitive a, Primitive b)
        {
            double x, y;
            bool equal = TryNumber(a.value, out x) && TryNumber(b.value, out y) ? x == y : a.ToString() == b.ToString();
            return equal ? "True" : "False";
        }

        public static Primitive operator !=(Primitive a, Primitive b)
        {
            return ConvertToBoolean(a == b) ? "False" : "True";
        }

        public static bool ConvertToBoolean(Primitive primitive)
        {
            return string.Equals(primitive.value, "True", System.StringComparison.OrdinalIgnoreCase);
        }

        private static bool TryNumber(string text, out double number)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        }

        public override string ToString()
        {
            return value ?? "";
        }
    }
}
