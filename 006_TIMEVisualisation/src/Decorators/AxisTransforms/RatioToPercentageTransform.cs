/*
 * Leaves axis values unchanged and only formats labels as percentages, so a ratio of 0.256 with
 * one decimal place reads "25.6%".
 */
namespace TIME.Visualisation.Decorators.AxisTransforms
{
    public class RatioToPercentageTransform : AxisTransform
    {
        public override string InverseTransform(double x, int decimalPlaces)
        {
            return (x * 100).ToString("f" + decimalPlaces) + "%";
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
