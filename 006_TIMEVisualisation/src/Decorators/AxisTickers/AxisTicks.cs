using System;
using System.ComponentModel;
using TIME.Core;

namespace TIME.Visualisation.Decorators.AxisTickers
{
    public class AxisTickerConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
                return true;
            else
                return base.CanConvertTo(context, destType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {

            if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) && value is AxisTicks)
            {
                AxisTicks ticks = (AxisTicks)value;

                //Look for an appropriate constructor and return an instance descriptor if found
                System.Reflection.ConstructorInfo ci = ticks.GetType().GetConstructor(new Type[] { });
                if (ci != null)
                    return new System.ComponentModel.Design.Serialization.InstanceDescriptor(ci, new object[] { }, false);

                //Throw Exception here
                else
                    throw new Exception("Cant find a constructor for the AxisTicks");
            }
            return base.ConvertTo(context, culture, value, destType);
        }
    }
    [TypeConverter(typeof(AxisTickerConverter))]
    public abstract class AxisTicks : Subject
    {
        public const int DEFAULT_MAX_TICKS = 20;

        /// <summary>
        /// Returns a double array of values that correspond to ticker positions along an axis
        /// running from endVal1 to endVal2.
        /// </summary>
        /// <param name="endVal1">Value at the first end of the axis.</param>
        /// <param name="endVal2">Value at the second end of the axis.</param>
        /// <returns>A double array of values that correspond to ticker positions.</returns>
        public abstract double[] GetTickValues(double endVal1, double endVal2);
        
        protected virtual bool check(double endVal1, double endVal2)
        {
            if (double.IsNaN(endVal1) || double.IsNaN(endVal2) || 
                double.IsInfinity(endVal1) || double.IsInfinity(endVal2) ||
                double.IsInfinity(endVal2 - endVal1))
                return false;
            return true;
        }

        public virtual void checkTickCount(ref int tickCount)
        {
            tickCount = Math.Max(tickCount, 0);
            tickCount = Math.Min(tickCount, DEFAULT_MAX_TICKS);
        }
    }
}
