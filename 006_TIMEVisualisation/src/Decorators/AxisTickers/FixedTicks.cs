/*
 * Splits the axis into a fixed number of evenly spaced ticks that include both ends, five by
 * default.
 */
using TIME.Core;

namespace TIME.Visualisation.Decorators.AxisTickers
{
    /// <summary>
    /// Divides this axis into x number of equally spaced ticks where x is specified by the user.  The default is 5.
    /// </summary>
    public class FixedTicks : AxisTicks
    {
        protected int _tickCount;

        public FixedTicks() : base()
        {
            _tickCount = 5;
        }

        public FixedTicks(int ticks):base()
        {
            _tickCount = ticks;
        }

        public int TickCount
        {
            get { return _tickCount; }
            set
            {
                _tickCount = value;
                notify();
            }
        }

        public override double[] GetTickValues(double endVal1, double endVal2)
        {
            if (!check(endVal1, endVal2))
                return new double[0];

            // A count of zero or less yields no ticks, and a count of one puts a single tick at
            // the midpoint.
            if (_tickCount <= 0)
                return new double[0];
            if (_tickCount == 1)
                return new double[]{(endVal2+endVal1)/2.0};              

            double[] tickValues = new double[_tickCount];
            // For 0 to 10 with five ticks the spacing is 10 / 4 = 2.5, giving 0, 2.5, 5, 7.5 and
            // 10. Reversed ends give descending ticks, and TickCount is not limited by
            // checkTickCount.
            double increment = (endVal2 - endVal1) / (_tickCount-1);
            for (int i = 0; i < _tickCount; i++)
                tickValues[i] = endVal1 + increment * i;
            return tickValues;
        }
    }
}
