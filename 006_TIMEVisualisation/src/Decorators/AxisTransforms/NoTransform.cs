/*
 * Identity axis transform whose only real work is label formatting.
 */
using System;

namespace TIME.Visualisation.Decorators.AxisTransforms
{
    public class NoTransform : AxisTransform
    {
        public override string InverseTransform(double x, int decimalPlaces)
        {
            if (x == 0)
                return x.ToString("N" + decimalPlaces);
            // Small magnitudes switch to exponent notation. With 2 decimal places the cutoff is
            // 0.1, so 0.5 prints as 0.50 and 0.05 as 5.00E-002.
            if ( Math.Abs(x) > Math.Pow(10, -(decimalPlaces - 1)) )
                return x.ToString("N" + decimalPlaces);
            return x.ToString("E" + decimalPlaces);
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
