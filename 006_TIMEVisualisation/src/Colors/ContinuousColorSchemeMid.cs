using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel.Design;
using TIME.Visualisation.Colors;

namespace TIME.Visualisation.Colors
{
	///<summary>
	///colorscheme that allows colors only in a straight (continuous) line
	///</summary>
	[Serializable]
	public	class ContinuousColorSchemeMid:ColorScheme,ColorModifier
	{
		/// <summary>
		/// stores the value of maximum's a in hsva
		/// </summary>
		protected double _maxA;

		/// <summary>
		/// stores the value of maximum's color
		/// </summary>
		protected Color _maxColor;

		/// <summary>
		/// stores the value of maximum's h in hsva
		/// </summary>
		protected double _maxH;

		/// <summary>
		/// stores the value of maximum's s in hsva
		/// </summary>
		protected double _maxS;

		/// <summary>
		/// stores the value of maximum's v in hsva
		/// </summary>
		protected double _maxV;

		/// <summary>
		/// stores the value of minimum's a in hsva
		/// </summary>
		protected double _minA;

		/// <summary>
		/// stores the value of minimum's color
		/// </summary>
		protected Color _minColor;

		/// <summary>
		/// stores the value of minimum's hue
		/// </summary>
		protected double _minH;

		/// <summary>
		/// stores the value of minimum's saturation
		/// </summary>
		protected double _minS;

		/// <summary>
		/// stores the value of minimum's Value
		/// </summary>
		protected double _minV;

		/// <summary>
		/// stores the value of maximum in the scheme's visual limits
		/// </summary>
		protected double _visualMax;

		/// <summary>
		/// stores the value of minimum in the scheme's visual limits
		/// </summary>
		protected double _visualMin;

		/// <summary>
		/// stores the value of zero's a in hsva
		/// </summary>
		private double _zeroA;

		/// <summary>
		/// stores the value of the zero's color for interpolation numbers below zero
		/// </summary>
		protected Color _zeroColor;
		/// <summary>
		/// stores the value of zero's h in hsva
		/// </summary>
		private double _zeroH;
		/// <summary>
		/// stores the value of zero's s in hsva
		/// </summary>
		private double _zeroS;
		/// <summary>
		/// stores the value of zero's v in hsva
		/// </summary>
		private double _zeroV;


		///<summary>
		///the basic constructor - uses red and green with no visual extent
		///</summary>
		public ContinuousColorSchemeMid()
		{
			init(Color.Red,0, Color.Green,100);
			UseDataMax=true;
			UseDataMin=true;
		}

		///<summary>
		///alternative constructor with no visual extent
		///</summary>
		///<param name="minColor">the colour to use for the minimum</param>
		///<param name="maxColor">the colour to use for the maximum</param>
		public ContinuousColorSchemeMid(Color minColor,Color maxColor)
		{
			init(minColor,0,maxColor,100);
			UseDataMax=true;
			UseDataMin=true;
		}

		///<summary>
		///Pseudo constructor - allows you to create a ColorScheme
		///</summary>
		///<param name="minColor">the colour to use for the minimum</param>
		///<param name="visualMin">limit we are interested in (as a continuum) - inclusive</param>
		///<param name="maxColor">the colour to use for the maximum</param>
		///<param name="visualMax">limit we are interested in (as a continuum) - inclusive</param>
		public ContinuousColorSchemeMid(Color minColor,double visualMin, Color maxColor,double visualMax)
		{
			init(minColor,visualMin,maxColor,visualMax);
			UseDataMax=false;
			UseDataMin=false;
		}

		/// <summary>
		/// sets the alpha value of the scheme
		/// </summary>
		public int alpha
		{
			set
			{
				init(Color.FromArgb(value,MinColor),_visualMin,Color.FromArgb(value,MaxColor),_visualMax);
			}
		}

		/// <summary>
		/// sets the red value of the scheme
		/// </summary>
		public int red
		{
			set
			{
				init(Color.FromArgb((int)MinColor.A,value,(int)MinColor.G,(int)MinColor.B),_visualMin,Color.FromArgb((int)MaxColor.A,value,(int)MaxColor.G,(int)MaxColor.B),_visualMax);
			}
		}

		/// <summary>
		/// sets the green value of the scheme
		/// </summary>
		public int green
		{
			set
			{
				init(Color.FromArgb((int)MinColor.A,(int)MinColor.R,value,(int)MinColor.B),_visualMin,Color.FromArgb((int)MaxColor.A,(int)MaxColor.R,value,(int)MaxColor.B),_visualMax);
			}
		}

		/// <summary>
		/// sets the blue value of the scheme
		/// </summary>
		public int blue
		{
			set
			{
				init(Color.FromArgb((int)MinColor.A,(int)MinColor.R,(int)MinColor.G,value),_visualMin,Color.FromArgb((int)MaxColor.A,(int)MaxColor.R,(int)MaxColor.G,value),_visualMax);
			}
		}

		///<summary>
		///use - set the maximum color of the scheme
		///</summary>
		public virtual Color MaxColor
		{
			set
			{
				_maxColor=value;
				_maxH=ColorScheme.GetHue(value);
				_maxS=ColorScheme.GetSaturation(value);
				_maxV=ColorScheme.GetValue(value);
				_maxA=value.A;
				notify();
			}
			get
			{
				return _maxColor;
			}
		}

		///<summary>
		///use - set the minimum color of the scheme
		///</summary>
		public virtual Color MinColor
		{
			set
			{
				_minColor=value;
				_minH=ColorScheme.GetHue(value);
				_minS=ColorScheme.GetSaturation(value);
				_minV=ColorScheme.GetValue(value);
				_minA=value.A;
				notify();
			}
			get
			{
				return _minColor;
			}
		}

		///<summary>
		///use - set the minimum value to be visualised (mapped to a color)
		///</summary>
		public override double Minimum
		{
			set
			{
				base.Minimum=value;
				_visualMin=value;
				notify();
			}

			get
			{
				return _visualMin;
			}
		}

		///<summary>
		///use - set the maximum value to be visualised
		///</summary>
		public override double Maximum
		{
			set
			{
				base.Maximum=value;
				_visualMax=value;

				notify();
			}

			get
			{
				return _visualMax;
			}
		}
		///<summary>
		///pseudo constructor - all constructors should eventually call this method
		///</summary>
		///<param name="minColor">the colour to use for the minimum</param>
		///<param name="visualMin">limit we are interested in (as a continuum) - inclusive</param>
		///<param name="maxColor">the colour to use for the maximum</param>
		///<param name="visualMax">limit we are interested in (as a continuum) - inclusive</param>
		protected void init(Color minColor, double visualMin, Color maxColor, double visualMax)
		{
			MinColor=minColor;
			_visualMin=visualMin;

			MaxColor=maxColor;
			_visualMax=visualMax;

		}

		///<summary>
		/// Adjusts the four channels by that proportion
		///</summary>
		public void adjust(double alphaProportion,double redProportion, double greenProportion, double blueProportion)
		{
			init(adjustColor(MinColor,alphaProportion,redProportion,greenProportion,blueProportion),_visualMin,adjustColor(MaxColor,alphaProportion,redProportion,greenProportion,blueProportion),_visualMax);
		}

		///<summary>
		///returns the colour that the specified val should be assigned,
		///based on the extrema of the data
		///</summary>
		public override System.Drawing.Color colorFor(double val, double dataMin, double dataMax)
		{
			//scale from the visual proper to the values we are expecting
			//from the data we are currently drawing.

			_zeroColor=Color.White;			//assume that the in-between colour is white
			_zeroH=ColorScheme.GetHue(Color.White);
			_zeroS=ColorScheme.GetSaturation(Color.White);
			_zeroV=ColorScheme.GetValue(Color.White);
			_zeroA=Color.White.A;

			//work out which bound to work the proportions of - realtesting or display testing?
			double min;
			double max;
			if(this.UseDataMax)
			{
				max=dataMax;
			}
			else
			{
				max=_visualMax;
			}

			if(this.UseDataMin)
			{
				min=dataMin;
			}
			else
			{
				min=_visualMin;
			}


			if(val>max)
			{
				//if there is a coulour defined
				if(!(this.outOfRangeColorAbove.IsEmpty))
				{
					//return that colour
					return outOfRangeColorAbove;
				}
				else
				{
					//return the main colour
					return outOfRangeColor;
				}
			}
			else if(val<min)
			{
				//if there is a colour defined
				if(!(this.outOfRangeColorBelow.IsEmpty))
				{
					//return that colour
					return outOfRangeColorBelow;
				}
				else
				{
					//return the main colour
					return outOfRangeColor;
				}
			}

			if(System.Math.Abs(max)>System.Math.Abs(min))
			{
				min=-max;
			}
			else
			{
				max=-min;
			}

			if(val==min)
			{
				return _minColor;
			}
			else if(val==max)
			{
				return _maxColor;
			}
			else if(val>0)
			{
				double prop=val/max;

				double s=_zeroS+(prop*(_maxS-_zeroS));
				double v=_zeroV+(prop*(_maxV-_zeroV));

				double h;
				if(_zeroS==0)
				{
					h=_maxH;
				}
				else if(_maxS==0)
				{
					h=_zeroH;
				}
				else
				{
					double _zeroHtemp=_zeroH;
					double _maxHtemp=_maxH;
					if((_maxHtemp-_zeroHtemp)>180)
					{
						_maxHtemp-=360;
					}
					else if((_zeroHtemp-_maxHtemp)>180)
					{
						_zeroHtemp-=360;
					}
					h=_zeroHtemp+(prop*(_maxHtemp-_zeroHtemp));
					if(h<0)
					{
						h+=360;
					}
				}
				double a=_zeroA+(prop*(_maxA-_zeroA));

				return HSVtoRGB((int)a,h,s,v);
			}
			else
			{
				double prop=(val-min)/(0-min);

				double s=_minS+(prop*(_zeroS-_minS));
				double v=_minV+(prop*(_zeroV-_minV));

				double h;
				if(_minS==0)
				{
					h=_zeroH;
				}
				else if(_zeroS==0)
				{
					h=_minH;
				}
				else
				{
					double _minHtemp=_minH;
					double _zeroHtemp=_zeroH;

					if((_zeroHtemp-_minHtemp)>180)
					{
						_zeroHtemp-=360;
					}
					else if((_minHtemp-_zeroHtemp)>180)
					{
						_minHtemp-=360;
					}
					h=_minHtemp+(prop*(_zeroHtemp-_minHtemp));
					if(h<0)
					{
						h+=360;
					}
				}
				double a=_minA+(prop*(_zeroA-_minA));

				return HSVtoRGB((int)a,h,s,v);
			}
		}

		/// <summary>
		/// Returns whether the val is in the range of the data (since this is a conditional scheme)
		/// </summary>
		/// <returns>true if the val is in the range of the data</returns>
		public override bool valueInRange(double val,double dataMin,double dataMax)
		{
			double min;
			double max;
			if(this.UseDataMax)
			{
				max=dataMax;
			}
			else
			{
				max=_visualMax;
			}

			if(this.UseDataMin)
			{
				min=dataMin;
			}
			else
			{
				min=_visualMin;
			}
			return (val<=max&&val>=min);
		}

		/// <summary>
		/// gets a list of legend items that can be rendered
		/// </summary>
		/// <returns></returns>
		public override LegendItem[] getLegendItems(double dataMin, double dataMax)
		{
			LegendItem[] temp=new LegendItem[1];

			temp[0]=new TIME.Visualisation.LegendItems.ColumnLegendItem(this,dataMin,dataMax);
			return temp;
		}
	}
}
