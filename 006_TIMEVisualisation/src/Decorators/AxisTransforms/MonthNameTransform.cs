/*
 * Labels integer positions 1 to 12 with month names from TimeTools.MonthName and anything else
 * with an empty string, keeping DateTransform's identity mapping.
 */
using TIME.DataTypes;
using TIME.Tools;

namespace TIME.Visualisation.Decorators.AxisTransforms
{
    public class MonthNameTransform : DateTransform
    {
        public override string InverseTransform(double x, int decimalPlaces)
        {
            int mnth = (int)x;
            if (mnth > 0 && mnth < 13)
                return TimeTools.MonthName(mnth);
            else
                return "";
        }
    }
}
