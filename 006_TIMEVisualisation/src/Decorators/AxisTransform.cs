/*
 * Defines the contract for axis transforms and their design-time serialization. Function maps a
 * data value into the space where the axis is laid out linearly, and InverseFunction maps back.
 * InverseTransform turns an already transformed value into label text. Transforms derive from
 * Subject, and AxisStyle subscribes to the transforms it holds.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using TIME.Core;

namespace TIME.Visualisation.Decorators
{
    /// <summary>
    /// Recreates any transform through its runtime type's public parameterless constructor, using
    /// an incomplete descriptor so properties are written separately. Other conversions go to the
    /// base converter.
    /// </summary>
    public class AxisTransformConverter : TypeConverter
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

            if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) && value is AxisTransform)
            {
                AxisTransform ticks = (AxisTransform)value;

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

    [TypeConverter(typeof(AxisTransformConverter))]
    public abstract class AxisTransform : Subject
    {
        /// <summary>
        /// Receives a value already passed through Function and returns its label; implementations
        /// may ignore decimalPlaces.
        /// </summary>
        public abstract string InverseTransform(double x, int decimalPlaces);
        public abstract double Function(double x);
        public abstract double InverseFunction(double y);  

        /// <summary>
        /// Applies at.Function, or returns val unchanged when at is null.
        /// </summary>
        public static double Transform(double val, AxisTransform at)
        {
            double pos = val;
            if (at != null)
                pos = at.Function(val);
            return pos;
        }
    }
}
