/*
 * Pairs a tick generator (AxisTicks), which picks tick values between two axis ends, with a
 * transform (AxisTransform), which maps values to positions and turns them into label text. It
 * also holds a decimal-place setting used when labels are formatted. A style subscribes to its
 * current ticker and transform, and update re-raises their notifications through notify. Its own
 * setters notify too, so changes to any of these surface from the style. Callers get tick values,
 * turn them into offsets within a width with ValuesToPositions, and turn them into text with
 * GenerateLabels. Static properties build ready-made NamedAxisStyle pairings, and
 * AxisStyleConverter lets design-time serialization rebuild a style through its parameterless
 * constructor.
 */
using System;
using System.ComponentModel;
using System.Configuration.Assemblies;
using System.Reflection;
using TIME.Visualisation.Decorators.AxisTickers;
using TIME.Visualisation.Decorators.AxisTransforms;
using TIME.DataTypes;
using TIME.Core;

namespace TIME.Visualisation.Decorators
{
    /// <summary>
    /// This class defines the style of an axis.  An axis can vary in its value spacing
    /// and how the value magnitudes are 'transformed' as it moves along the axis length.
    /// These different features are deemed independent which permits different combinations
    /// of features. Some combinations are `natural` like the binomial function with 
    /// the Probability AxisTransform class. Other combinations are less so, like using the
    /// Probability AxisTicks with Log scaled AxisTransform. But the intent is flexibility rather
    /// than restricting to a few combinations.
    /// </summary>
    [Editor("TIME.Winforms.AxisStylePropertyEditor, TIME.Winforms", typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(AxisStyleConverter))]
    public class AxisStyle: Subject, Observer
    {
        /// <summary>
        /// Current tick generator. The Ticker setter keeps it non-null and subscribed, and detaches
        /// whichever ticker it replaces.
        /// </summary>
        protected AxisTicks _ticker;
        protected AxisTransform _transform;
        /// <summary>
        /// Digits passed to the transform when a label is formatted. It is not range-checked here;
        /// the copy constructor carries it over but ApplyTo does not.
        /// </summary>
        protected int _decimalPlaces = 3;
        /// <summary>
        /// Starts as five evenly spaced ticks over an untransformed axis. TickCount is set after
        /// the ticker is subscribed, so that change also reaches this style.
        /// </summary>
        public AxisStyle()
        {
            Ticker = new FixedTicks();
            ((FixedTicks)Ticker).TickCount = 5;
            Transform = new NoTransform();
        }
        /// <summary>
        /// Shares the source's ticker and transform objects rather than cloning them, so both
        /// styles subscribe to the same instances and see each other's ticker changes.
        /// </summary>
        public AxisStyle(AxisStyle source)
        {
            Ticker = source.Ticker;
            Transform = source.Transform;
            DecimalPlaces = source.DecimalPlaces;
        } 
        /// <summary>
        /// The AxisTicks class that defines the tick values along the axis range.
        /// 
        /// Note that whenever the ticker changes its definition, a notification call is made
        /// upon this AxisStyle.
        /// </summary>
        public AxisTicks Ticker 
        { 
            get { return _ticker; }
            set
            {
                // Detaches from the outgoing ticker first, so its later notifications no longer
                // reach this style.
                if (_ticker != null)
                {
                    _ticker.unsubscribe(this);
                }

                // Null is replaced by a default FixedTicks of five ticks, so Ticker is never null
                // after a set.
                if (value == null)
                    _ticker = new FixedTicks();
                else
                   _ticker = value;
                
                // The style notifies on every assignment, even when the same ticker is assigned
                // again, which also unsubscribes and resubscribes it.
                _ticker.subscribe(this);
                notify();
            }
        }

        /// <summary>
        /// The AxisTransform class that defines the position of the tick values
        /// along the axis.
        /// </summary>
        /// Note that whenever the transform changes its definition, a notification call is made
        /// upon the associated AxisStyle.
        public AxisTransform Transform
        { 
            get { return _transform; }
            set
            {
                if (_transform != null)
                {
                    _transform.unsubscribe(this);
                }

                // Same rule as Ticker: null becomes a NoTransform, and the old transform is
                // unsubscribed before the new one is subscribed.
                if (value == null)
                    _transform = new NoTransform();
                else
                   _transform = value;
                
                _transform.subscribe(this);
                notify();
            }
        }

        public int DecimalPlaces
        { 
            get { return _decimalPlaces; }
            // Every assignment notifies, even if the value is unchanged.
            set
            {
                _decimalPlaces = value;
                notify();
            }
        }        
        
        /// <summary>
        /// Filled once when the class is initialised, with each entry built by the static property
        /// of the same name. GetNamedStyles hands out this same array, so changes made to its
        /// styles are seen by every later caller. Monthly is not in the list.
        /// </summary>
        protected static NamedAxisStyle[] _predefined = new NamedAxisStyle[]
                                                         {
                                                             DecimalTicks,
                                                             FixedTicks,
                                                             FixedIncrements,
                                                             Log10,
                                                             Date,
                                                             Probability,
                                                             Integers,
                                                             Percentages
                                                         };

        /// <summary>
        /// Each predefined property builds a new NamedAxisStyle on every read, so reading a
        /// property directly gives an independent style, unlike the shared entries in _predefined.
        /// </summary>
        public static NamedAxisStyle DecimalTicks
        {
            get
            {
                NamedAxisStyle aS = new NamedAxisStyle();
                aS.Name = "Decimal Ticks";
                aS.Ticker = new DecimalTicks();
                aS.Transform = new NoTransform();
                return aS;
            }
        }

        public static NamedAxisStyle FixedTicks
        {
            get 
            {
                NamedAxisStyle aS = new NamedAxisStyle();
                aS.Name = "Fixed Ticks";
                aS.Ticker = new FixedTicks(5);
                aS.Transform = new NoTransform();
                return aS;
            }
        }

        public static NamedAxisStyle FixedIncrements
        {
            get
            {
                NamedAxisStyle aS = new NamedAxisStyle();
                aS.Name = "Fixed Increments";
                aS.Ticker = new FixedIncrement();
                aS.Transform = new NoTransform();
                return aS;
            }
        }

        /// <summary>
        /// Uses base 10 for both the ticks and the transform. The LogTicks constructor leaves it
        /// data driven, so ticks per decade are chosen from the range.
        /// </summary>
        public static NamedAxisStyle Log10
        {
            get
            {
                NamedAxisStyle aS = new NamedAxisStyle();
                aS.Name = "Log 10";
                aS.Ticker = new LogTicks();
                ((LogTicks)aS.Ticker).LogBase = 10;
                aS.Transform = new LogTransform(10);
                return aS;
            }
        }

        public static NamedAxisStyle Date
        {
            get
            {
                NamedAxisStyle aS = new NamedAxisStyle();
                aS.Name = "Dates";
                aS.Ticker = new DateTicks();
                aS.Transform = new DateTransform();
                return aS;
            }
        }

        public static NamedAxisStyle Probability
        {
            get
            {
                NamedAxisStyle aS = new NamedAxisStyle();
                aS.Name = "Probability";
                aS.Ticker = new ProbabilityTicks();
                aS.Transform = new GaussianTransform();
                return aS;
            }
        }

        public static NamedAxisStyle Integers
        {
            get
            {
                NamedAxisStyle aS = new NamedAxisStyle();
                aS.Name = "Integers";
                aS.Ticker = new IntTicks();
                aS.Transform = new NoTransform();
                return aS;
            }
        }

        public static NamedAxisStyle Percentages
        {
            get
            {
                NamedAxisStyle aS = new NamedAxisStyle();
                aS.Name = "Percentages";
                aS.Ticker = new DecimalTicks();
                aS.Transform = new RatioToPercentageTransform();
                return aS;
            }
        }

        /// <summary>
        /// Integer ticks labelled with month names for values 1 to 12; positions are left unchanged
        /// by MonthNameTransform.
        /// </summary>
        public static NamedAxisStyle Monthly
        {
            get 
            {
                NamedAxisStyle aS = new NamedAxisStyle();
                aS.Name = "Monthly Names";
                aS.Ticker = new IntTicks();
                aS.Transform = new MonthNameTransform();
                return aS;
            }
        }

        /// <summary>
        /// Any subscribed ticker or transform that calls back here makes this style notify in turn.
        /// </summary>
        public void update(Subject s)
        {
            notify();
        }

        public double[] GenerateTickValues(double endVal1, double endVal2)
        {
            return Ticker.GetTickValues(endVal1, endVal2);
        }

        /// <summary>
        /// Tick values are produced again here, so the positions match GenerateTickValues for the
        /// same ends as long as the ticker is unchanged in between.
        /// </summary>
        public double[] GenerateTickPositions(double endVal1, double endVal2, double scaledWidth)
        {
            double[] tickVals = Ticker.GetTickValues(endVal1, endVal2);
            return ValuesToPositions(tickVals, endVal1, endVal2, scaledWidth);
        }

        /// <summary>
        /// Maps each value linearly between the transformed ends: pos = (f(v) - f(end1)) / (f(end2)
        /// - f(end1)) * scaledWidth. With f(end1) = 0, f(end2) = 10, f(v) = 2.5 and width 200 this
        /// gives 50. Values beyond the ends fall below 0 or above scaledWidth. Equal transformed
        /// ends divide by zero, giving infinite or NaN positions.
        /// </summary>
        public double[] ValuesToPositions(double[] values, double end1, double end2, double scaledWidth)
        {
            double[] pos = new double[values.Length];

            double minWidth = Transform.Function(end1);
            double maxWidth = Transform.Function(end2);
            for (int i = 0; i < values.Length; i++)
            {
                pos[i] = ((Transform.Function(values[i]) - minWidth) / (maxWidth - minWidth)) * scaledWidth;
            }
            return pos;
        }

        public string[] GenerateLabels(Double[] vals)
        {
            string[] fs = new string[vals.Length];
            for (int i = 0; i < vals.Length; i++)
            {
                fs[i] = GenerateLabel(vals[i]);
            }
            return fs;
        }

        /// <summary>
        /// The value goes through Function first because InverseTransform expects a transformed
        /// value and produces the label text. For the Gaussian transform, 0.9 becomes its normal
        /// quantile, which InverseTransform turns back into a percentage with DecimalPlaces digits.
        /// </summary>
        public string GenerateLabel(Double val)
        {
            // The Transform setter never stores null, so this two-decimal fallback applies only if
            // the _transform field is left null directly.
            if (Transform != null)
                return Transform.InverseTransform(Transform.Function(val),_decimalPlaces);
            else
                return val.ToString("0.00");
        }

        /// <summary>
        /// Returns the shared static array, not a copy.
        /// </summary>
        public static NamedAxisStyle[] GetNamedStyles()
        {
            return _predefined;
        }

        /// <summary>
        /// Copies only the ticker and transform references, so aStyle then shares those instances
        /// with this style. DecimalPlaces is not copied, and aStyle notifies once per assignment.
        /// </summary>
        public void ApplyTo(AxisStyle aStyle)
        {
            aStyle.Ticker = Ticker;
            aStyle.Transform = Transform;
        }
    }


    /// <summary>
    /// Adds a display name to a style; Name is a plain field, so setting it raises no notification.
    /// </summary>
    public class NamedAxisStyle: AxisStyle
    {
        public String Name;
    }

    /// <summary>
    /// Lets design-time code serialization rebuild any AxisStyle, including subclasses, through the
    /// runtime type's public parameterless constructor.
    /// </summary>
    public class AxisStyleConverter: TypeConverter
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
            
            if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) && value is AxisStyle)
            {
                AxisStyle ticks = (AxisStyle)value;
            
                //Look for an appropriate constructor and return an instance descriptor if found
                ConstructorInfo ci = ticks.GetType().GetConstructor(new Type[] { });
                // The descriptor passes no arguments and is marked incomplete, so the serializer
                // must still write the object's properties separately. A type without a public
                // parameterless constructor causes an exception.
                if (ci != null)
                    return new System.ComponentModel.Design.Serialization.InstanceDescriptor(ci, new object[] { }, false);
            
                //Throw Exception here
                else
                    throw new Exception("Cant find a constructor for the AxisStyle");
            }
            // Every other destination type or value goes to the base TypeConverter.
            return base.ConvertTo(context, culture, value, destType);
        }
    }
}
