/*
 * Lets design-time serialisation describe a view as a constructor call. A view decorator becomes a
 * call to its own constructor that takes a single View, with the view it wraps as the argument. A
 * canvas becomes a call to the parameterless Canvas constructor. Any other value or target type is
 * passed to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.ComponentModel.Design.Serialization;

namespace TIME.Visualisation
{
	/// <summary>
	/// This is necessary because the View Decorators are all nested right now
	/// and the design-time generation has some serious issues. . . 
	/// http://msdn.microsoft.com/library/default.asp?url=/library/en-us/cpguide/html/cpcontypeconverterexample.asp
	/// </summary>
	public class ViewConverter : TypeConverter
  {

    public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
    {
      if ( destType == typeof(InstanceDescriptor) )
      {
        return true;
      }

      return base.CanConvertTo(context, destType);
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
    {
      if ( destType == typeof(InstanceDescriptor) )
      {
        if (value is ViewDecorator)
        {
          ViewDecorator vd = (TIME.Visualisation.ViewDecorator) value;
          Type decoratorType = vd.GetType();
          // Looks for a public constructor taking exactly one View; if the decorator has none, the
          // method throws rather than falling back to the base converter.
          System.Reflection.ConstructorInfo ci = decoratorType.GetConstructor(new Type[] { typeof(View) });
          if ( ci != null )
          {
            // false marks the description as incomplete, so the designer may still set further
            // properties after construction.
            return new InstanceDescriptor( ci, new object[] { vd.View }, false );
          }
          else
          {
            throw new Exception("Cant find a constructor for the ViewDecorator");
          }
        }
        else if (value is Canvas)
        {
          Canvas c = (Canvas) value;

          System.Reflection.ConstructorInfo ci = typeof(Canvas).GetConstructor(new Type[] { });
          if ( ci != null )
          {
            return new InstanceDescriptor( ci, new object[] { }, false );
          }
          else
          {
            throw new Exception("Cant find a constructor for the Canvas");
          }

        }
      }

      return base.ConvertTo(context, culture, value, destType);
    }




  }
}
