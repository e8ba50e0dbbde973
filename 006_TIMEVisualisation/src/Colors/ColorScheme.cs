using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Soap;
using System.ComponentModel;

namespace TIME.Visualisation.Colors
{
	#region ColorScheme
	[Serializable,
	 Editor("TIME.Winforms.Designers.ColorSchemePropertyEditor, TIME.Winforms", typeof(System.Drawing.Design.UITypeEditor)) ]
	public abstract class ColorScheme: TIME.Core.Subject
	{
		#region Member Variables
			/// <summary>
			/// The color to use for data values not in the range 0->100
			/// </summary>
		protected Color _outOfRangeColor = Color.Black;
		protected Color _outOfRangeColorBelow;
		protected Color _outOfRangeColorAbove;
		protected double _oldMax;
		protected bool _oldMaxValid;
		protected double _oldMin;
		protected bool _oldMinValid;
			/// <summary>
			/// Whether we should use the data max or our actual max value.
			/// </summary>
		protected bool _useDataMax;
		protected bool _useDataMin;
		#endregion
		#region Constructors
		protected ColorScheme()
		{
		}
		#endregion

		#region Methods
		/// <summary>
		/// Given a value, returns a corresponding color.
		/// </summary>
		public abstract Color colorFor(Double val, Double dataMin, Double dataMax);
		public abstract bool valueInRange(Double val, Double dataMin, Double dataMax);
		/// <summary>
		/// Returns an array of legend items describing the color scheme to some level of detail.
		/// </summary>
		public abstract LegendItem[] getLegendItems(Double dataMin, Double dataMax);
		#endregion

		#region Accessors
		/// <summary>
		/// The color to use for data values not in the specified range.
		/// </summary>
		public Color outOfRangeColor
		{
			get
			{
				return _outOfRangeColor;
			}
			set
			{
				_outOfRangeColor = value;
				notify();
			}
		}
		public Color outOfRangeColorBelow
		{
			get
			{
				return _outOfRangeColorBelow;
			}
			set
			{
				_outOfRangeColorBelow = value;
				notify();
			}
		}
		public Color outOfRangeColorAbove
		{
			get
			{
				return _outOfRangeColorAbove;
			}
			set
			{
				_outOfRangeColorAbove = value;
				notify();
			}
		}
		/// <summary>
		/// The minimum data value that can be represented using this color scheme.
		/// </summary>
		public virtual double Minimum
		{
			get
			{
				return Double.MaxValue;
			}
			set
			{
				_useDataMin = false;
			}
		}
		/// <summary>
		/// The maximum data value that can be represented using this color scheme.
		/// </summary>
		public virtual double Maximum
		{
			get
			{
				return Double.MinValue;
			}
			set
			{
				// turn off useDataMax if max is set manually
				_useDataMax = false;
			}
		}
		protected double oldMin
		{
			get
			{
				if(_oldMinValid)
				{
					return _oldMin;
				}
				return this.Minimum;
			}
			set
			{
				_oldMinValid = true;
				_oldMin = value;
			}
		}
		/// <summary>
		/// If true, then the minimum value represented by this color scheme is the same as the the data minimum. The color scheme method recieves the data min.
		/// </summary>
		public virtual bool UseDataMin
		{
			get
			{
				return _useDataMin;
			}
			set
			{
				if(_useDataMin != value)
				{
					_useDataMin = value;
					if(_useDataMin)
					{
						// remember the old min
						oldMin = this.Minimum;
						this.Minimum = Double.MinValue;

						// refresh to enable grabbing of data min internally (always useDataMin is now true to match)
						_useDataMin = true;
					}
					else
					{
						// restore the old value
						this.Minimum = this.oldMin;
					}
					notify();
				}
			}
		}
		protected double oldMax
		{
			get
			{
				if(_oldMaxValid)
				{
					return _oldMax;
				}
				return this.Maximum;
			}
			set
			{
				_oldMaxValid = true;
				_oldMax = value;
			}
		}
		/// <summary>
		/// If true, then the maximum value represented by this color scheme is the same as the the data maximum. The color scheme method recieves the data max.
		/// </summary>
		public virtual bool UseDataMax
		{
			get
			{
				return _useDataMax;
			}
			set 
			{
				if(_useDataMax != value)
				{
					_useDataMax = value;
					if(_useDataMax)
					{
						// remember the old max
						oldMax = this.Maximum;
						this.Maximum = Double.MaxValue;

						// refresh to enable grabbing of data max internally (always useDataMax is now true to match)
						_useDataMax = true;
					}
					else
					{
						// restore the old value
						this.Maximum = this.oldMax;
					}
					notify();
 
				}
			}
		}
		#endregion


		#region Colour Conversion
		public static double GetHue(Color c)
		{
		  float Min             = Math.Min(Math.Min(c.R, c.G), c.B);
		  float Max             = Math.Max(Math.Max(c.R, c.G), c.B);

		  float delta;

		  double H = 0.0;
		  double S;
		  
		  if (Max == 0)
			S = 0;
		  else
			S = (Max - Min) / (double)Max;

		  if (S == 0)
		  {
			H = -1;
		  }
		  else
		  {
			delta = Max - Min;
			  
			if (c.R == Max)
			  H = (c.G - c.B) / delta;
			else if (c.G == Max)
			  H = 2 + (c.B - c.R) / delta;
			else
			  H = 4 + (c.R - c.G) / delta;
			  
			H *= 60;

			if (H < 0)
			  H = H + 360;
		  }
		  
		  return H;
		}
		public static double GetSaturation(Color c)
		{
		  float Min             = Math.Min(Math.Min(c.R, c.G), c.B);
		  float Max             = Math.Max(Math.Max(c.R, c.G), c.B);
		  
		  double S;
		  
		  if (Max == 0)
			S = 0;
		  else
			S = (Max - Min) / Max;
		  
			return S;
		}
		public static double GetValue(Color c)
		{
		  float Max             = Math.Max(Math.Max(c.R, c.G), c.B);
			double V = Max / 255.0;

			return V;
		}

		protected Color adjustColor(Color aColor, double alphaProportion, double redProportion, double greenProportion, double blueProportion)
		{
			return Color.FromArgb(adjustColorComponent(aColor.A, alphaProportion), adjustColorComponent(aColor.R, redProportion), adjustColorComponent(aColor.G, greenProportion), adjustColorComponent(aColor.B, blueProportion));
		}
		protected int adjustColorComponent(int aComponent, double aadjust)
		{
			if (aComponent == 0) 
			{
				aComponent = 1;
			}

			double newComponent = aComponent + aadjust;
			// clamp
			
			if (newComponent > 255)
			{
				newComponent = 255;
			}
			else if(newComponent < 0)
			{
				newComponent = 0;
			}
			return (int)newComponent;
		}


		/// <summary>
		/// Convert from H/S/V to R/G/B
		/// </summary>
		/// <param name="hue">between 0 and 360</param>
		/// <param name="sat">between 0 and 1</param>
		/// <param name="val">brightness, between 0 and 1</param>
		public static Color HSVtoRGB(double hue, double sat, double val)
		{
			return ColorScheme.HSVtoRGB(255, hue, sat, val);
		}

		/// <summary>
		/// Convert from H/S/V to A/R/G/B
		/// </summary>
		/// <param name="hue">between 0 and 360</param>
		/// <param name="sat">between 0 and 1</param>
		/// <param name="val">brightness, between 0 and 1</param>
		public static Color HSVtoRGB(int alpha, double hue, double sat, double val)
		{
		  double r, g, b;
		  if (sat == 0)
		  {
			// Achromatic color (gray)
			r = g = b = val * 255;
		  }
		  else
		  {
			if (hue == 360)
			  hue = 0;

			double huesection = hue / 60;
			int i = (int)Math.Floor(huesection);
			double f = huesection - i;
			double p = val * (1 - sat);
			double q = val * (1 - sat * f);
			double t = val * (1 - sat * (1 - f));

			switch (i)
			{
			  case 0:
				r = val * 255;
				g = t * 255;
				b = p * 255;
				break;
			  case 1:
				r = q * 255;
				g = val * 255;
				b = p * 255;
				break;
			  case 2:
				r = p * 255;
				g = val * 255;
				b = t * 255;
				break;
			  case 3:
				r = p * 255;
				g = q * 255;
				b = val * 255;
				break;
			  case 4:
				r = t * 255;
				g = p * 255;
				b = val * 255;
				break;
			  case 5:
				r = val * 255;
				g = p * 255;
				b = q * 255;
				break;
			  default:
				r = 	g = b = 0;
				break;
			}
		  }
		  return Color.FromArgb(alpha, (int)Math.Round(r), (int)Math.Round(g), (int)Math.Round(b));
		}
		/// <summary>
		/// Return an array of observing Layer objects. Useful if we want to notify all layers using this color scheme (e.g. if their legend has changed.)
		/// </summary>
		public Layer[] observingLayers()
		{
			List<Layer> layers = new List<Layer>(this.Observers.Count);
			foreach(TIME.Core.Observer o in this.Observers)
			{
				if(o.GetType().IsSubclassOf(typeof(Layer)))
				{
					layers.Add((Layer)o);
				}
			}
			return layers.ToArray(); 
		}
		#endregion

		#region Serialisation
		public static void save(String fullFilename, ColorScheme cs)
		{
			IFormatter formatter = new SoapFormatter();
			Stream stream = new FileStream(fullFilename, FileMode.Create, FileAccess.Write, FileShare.None);   try
			{
				formatter.Serialize(stream, cs);
			}
			finally
			{
				stream.Close();
			}
		}
		public static ColorScheme load(String fullFilename)
		{
			IFormatter formatter = new SoapFormatter();
			Stream stream = new FileStream(fullFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
			ColorScheme cs = null;
			try
			{
				Object o = formatter.Deserialize(stream);
				cs = (ColorScheme)o;
			}
			finally
			{
				stream.Close();
			}
			return cs;
		}
		#endregion

	}
	#endregion
	#region ContinuousColorScheme
	/// <summary>
	/// Allows a smooth continuous colour scheme to be specified. The simplest method allows a min and max colour to be specified, scaled linearly between 0 and 100%. Additionally an alpha value may be set. By changing the minimum value, or the maximum value, the visual range of the colour scheme may be changed, and values lying outside this data range will be clamped.
	/// </summary>
	[Serializable]
	public class ContinuousColorScheme: ColorScheme, ColorModifier
	{
		#region Member Variables
		protected double _maxA;
		protected Color _maxColor;
		protected double _maxH;
		protected double _maxS;
		protected double _maxV;
		protected double _minA;
		protected Color _minColor;
		protected double _minH;
		protected double _minS;
		protected double _minV;
		
		/// <summary>
		/// The data value equivalent to the minimum colour. E.g. could be WATH data, whereas minColor=blue.
		/// </summary>
		protected double _visualMax;
		protected double _visualMin;
		#endregion

		#region Constructors
		public ContinuousColorScheme()
		{
			init(Color.White, 0, Color.Blue, 100);
			UseDataMax = true;
			UseDataMin = true;
		}

		public ContinuousColorScheme(Color minColor, Color maxColor)
		{
			init(minColor, 0, maxColor, 100);
			UseDataMax = true;
			UseDataMin = true;
		}

		public ContinuousColorScheme(Color minColor, double visualMin, Color maxColor, double visualMax)
		{
			init(minColor, visualMin, maxColor, visualMax);
			UseDataMax = false;
			UseDataMin = false;
		}
		#endregion

		#region Accessors
		public int alpha
		{
			set
			{
				init(Color.FromArgb(value, this.MinColor), _visualMin, Color.FromArgb(value, this.MaxColor), _visualMax);
			}
		}
		public int red
		{
			set
			{
				init(Color.FromArgb(this.MinColor.A, value, this.MinColor.G, this.MinColor.B), _visualMin, Color.FromArgb(this.MaxColor.A, value, this.MaxColor.G, this.MaxColor.B), _visualMax);
			}
		}
		public int green
		{
			set
			{
				init(Color.FromArgb(this.MinColor.A, this.MinColor.R, value, this.MinColor.B), _visualMin, Color.FromArgb(this.MaxColor.A, this.MaxColor.R, value, this.MaxColor.B), _visualMax);
			}
		}
		public int blue
		{
			set
			{
				init(Color.FromArgb(this.MinColor.A, this.MinColor.R, this.MinColor.G, value), _visualMin, Color.FromArgb(this.MaxColor.A, this.MaxColor.R, this.MaxColor.G, value), _visualMax);
			}
		}
		public virtual Color MaxColor
		{
			get
			{
				return _maxColor;
			}
			set
			{
				_maxColor = value;
				_maxH = GetHue(value);
				_maxS = GetSaturation(value);
				_maxV = GetValue(value);
				_maxA = value.A;
				notify();
			}
		}

		public virtual Color MinColor
		{
			get
			{
				return _minColor;
			}

			set
			{
				_minColor = value;
				_minH = GetHue(value);
				_minS = GetSaturation(value);
				_minV = GetValue(value);
				_minA = value.A;
				notify();
			}
		}

		public override double Minimum
		{
			get
			{
				return _visualMin;
			}
			set
			{
				base.Minimum = value;
				_visualMin = value;
				notify();
			}
		}
		public override double Maximum
		{
			get
			{
				return _visualMax;
			}
			set
			{
				base.Maximum = value;
				_visualMax = value;
				notify();
			}
		}
		#endregion

		protected void init(Color minColor, double visualMin, Color maxColor, double visualMax)
		{
			this.MinColor = minColor;
			_visualMin = visualMin;
			this.MaxColor = maxColor;
			_visualMax = visualMax;
		}

		#region Methods
		public void adjust(double alphaProportion, double redProportion, double greenProportion, double blueProportion)
		{
			init(adjustColor(MinColor, alphaProportion, redProportion, greenProportion, blueProportion), _visualMin, adjustColor(MaxColor, alphaProportion, redProportion, greenProportion, blueProportion), _visualMax);
		}

		public override Color colorFor(double val, double dataMin, double dataMax)
		{
			double currentMaxData;
			double currentMinData;

			if(UseDataMax)
			{
				currentMaxData = dataMax;
			}
			else
			{
				currentMaxData = _visualMax;	
			}
			if(UseDataMin)
			{
				currentMinData = dataMin;
			}
			else
			{
				currentMinData = _visualMin;	
			}

			// Check if out of range.
			if (val > currentMaxData)
			{
				if(outOfRangeColorAbove.IsEmpty)
				{
					return this.outOfRangeColor;
				}
				return this.outOfRangeColorAbove;
			}
			if (val < currentMinData)
			{
				if(outOfRangeColorBelow.IsEmpty)
				{
					return this.outOfRangeColor;
				}
				return this.outOfRangeColorBelow;
			}

			// catch to stop divide by zero
			if (val == currentMinData) return _minColor;
			if (val == currentMaxData) return _maxColor;

			// Scale val between min and max.
			double proportion = (val - currentMinData) / (currentMaxData - currentMinData);

			// work out saturation and brightness
			double newS = _minS + (proportion * (_maxS - _minS));
			double newV = _minV + (proportion * (_maxV - _minV));
			double newH;

			// don't bother hue shifting for white, or to white
			if (_minS == 0)
			{
				newH = _maxH;

			}
			else if (_maxS == 0)
			{
				newH = _minH;
			}
			else
			{
				// Hue shift. Go the shortest way around the wheel
				double minH = _minH;
				double maxH = _maxH;
				
				if ((maxH - minH) > 180) maxH -= 360;
				else if ((minH - maxH) > 180) minH -= 360;
				
				newH = minH + (proportion * (maxH - minH));
				
				// brought back into range
				if (newH < 0)
				{
					newH = newH + 360.0;
				}
			}

			// Opacity.
			double newA = _minA + (proportion * (_maxA - _minA));
			// return new value
			return ColorScheme.HSVtoRGB((int)newA, newH, newS, newV);
		}
		#endregion
 
 
		#region Legend

		public override bool valueInRange(double val, double dataMin, double dataMax)
		{
			double currentMaxData;
			double currentMinData;

			if(UseDataMax)
			{
				currentMaxData = dataMax;
			}
			else
			{
				currentMaxData = _visualMax;	
			}
			if(UseDataMin)
			{
				currentMinData = dataMin;
			}
			else
			{
				currentMinData = _visualMin;	
			}


			return val <= currentMaxData && val >= currentMinData;
		}

		public override LegendItem[] getLegendItems(double dataMin, double dataMax)
		{
			LegendItem[] items = new LegendItem[1];
			items[0] = new LegendItems.ColumnLegendItem(this, dataMin, dataMax);
			return items;
		}

		#endregion


	}
	#endregion
	#region BiasedContinuousColorScheme
	[Serializable]
	public class BiasedContinuousColorScheme : ContinuousColorScheme
	{
		#region Member Variables
		public const double MAX_BIAS = 0.999;
		public const double MIN_BIAS = 0.001;

		protected double _bias;
		protected double _power;
		#endregion

		#region Constructors
		public BiasedContinuousColorScheme()
		{
			this.bias = 0.1;
		}
		public BiasedContinuousColorScheme(Color minColor, Color maxColor)
			: base(minColor, maxColor)
		{
			this.bias = 0.1;
		}

		public BiasedContinuousColorScheme(Color minColor, double visualMin, Color maxColor, double visualMax)
			: base(minColor, visualMin, maxColor, visualMax)
		{
			this.bias = 0.1;
		}

		public BiasedContinuousColorScheme(BiasedContinuousColorScheme b)
			: base(b._minColor, b._visualMin, b._maxColor, b._visualMax)
		{
			this.bias = b.bias;
		}
		public BiasedContinuousColorScheme(ContinuousColorScheme source, double bias)
			: base(source.MinColor, source.MaxColor)
		{
			this.bias = bias;
		}
		#endregion

		#region hide stuff


		// hide max / min colors - they can't be chosen in this version
		[Browsable(false)]
		public override Color MaxColor
		{
		  get{return base.MaxColor;}
		  set{base.MaxColor = value;}
		}

		[Browsable(false)]
		public override Color MinColor
		{
		  get{return base.MinColor;}
		  set{base.MinColor = value;}
		}

		[Browsable(false)]
		public override double Minimum
		{
		  get{return base.Minimum;}
		  set{base.Minimum = value;}
		}

		[Browsable(false)]
		public override double Maximum
		{
		  get{return base.Maximum;}
		  set{base.Maximum = value;}
		}
		[Browsable(false)]
		public override bool UseDataMax
		{
		  get{return base.UseDataMax;}
		  set{base.UseDataMax = value;}
		}
		[Browsable(false)]
		public override bool UseDataMin
		{
		  get{return base.UseDataMin;}
		  set{base.UseDataMin = value;}
		}
		#endregion

		#region Accessors

		/// <summary>
		/// Value mapping bias - anything in 0->1
		/// </summary>
		[Description("Bias (between zero and one) towards one extreme in the data range, for non linear color interpolation."),Browsable(true)]
		public double bias
		{
			get
			{
				return _bias;
			}
			set
			{
			  	_bias = Math.Min(MAX_BIAS, Math.Max(MIN_BIAS, value));
				_power = Math.Log(0.5) / Math.Log(_bias);
				notify();
			}
		}


		#endregion

		#region Methods
		public override Color colorFor(double val, double dataMin, double dataMax)
		{
			double currentMinData;
			double currentMaxData = dataMax;
			currentMinData = dataMin;

			// Check if out of range.
			if (val > currentMaxData || val < currentMinData)
			{
				return this.outOfRangeColor;
			}

			// catch to stop divide by zero
			if (val == currentMinData) return _minColor;
			if (val == currentMaxData) return _maxColor;

			// Scale val between min and max.
			double proportion = (val - currentMinData) / (currentMaxData - currentMinData);
			
			proportion = Math.Pow(proportion, _power);

			// work out saturation and brightness
			double newS = _minS + (proportion * (_maxS - _minS));
			double newV = _minV + (proportion * (_maxV - _minV));
			double newH;

			// don't bother hue shifting for white, or to white
			if (_minS == 0)
			{
				newH = _maxH;

			}
			else if (_maxS == 0)
			{
				newH = _minH;
			}
			else
			{
				// Hue shift. Go the shortest way around the wheel
				double minH = _minH;
				double maxH = _maxH;
				
				if ((maxH - minH) > 180) maxH -= 360;
				else if ((minH - maxH) > 180) minH -= 360;
				
				newH = minH + (proportion * (maxH - minH));
				
				// brought back into range
				if (newH < 0)
				{
					newH = newH + 360.0;
				}
			}

			// Opacity.
			double newA = _minA + (proportion * (_maxA - _minA));
			// return new value
			return ColorScheme.HSVtoRGB((int)newA, newH, newS, newV);
		}
		#endregion
 	}
	#endregion
}
