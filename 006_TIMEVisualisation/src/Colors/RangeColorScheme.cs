using System;
using System.Drawing;
using TIME.Visualisation.LegendItems;

namespace TIME.Visualisation.Colors
{
	///<summary>
	///colorscheme that gives one color to the data values from Minimum to Maximum
	///</summary>
	[Serializable]
	public class RangeColorScheme : ColorScheme, ColorModifier
	{
		protected Color _color;
		protected double _min;
		protected double _max;

		public RangeColorScheme(Color c, double min, double max)
		{
			_color = c;
			_min = min;
			_max = max;
		}

		public Color SingleColor
		{
			get { return _color; }
			set { _color = value; notify(); }
		}

		public override double Minimum
		{
			get { return _min; }
			set { base.Minimum = value; _min = value; notify(); }
		}

		public override double Maximum
		{
			get { return _max; }
			set { base.Maximum = value; _max = value; notify(); }
		}

		public override Color colorFor(double val, double dataMin, double dataMax)
		{
			return valueInRange(val, dataMin, dataMax) ? _color : outOfRangeColor;
		}

		///<summary>
		///true for min &lt;= val &lt;= max, as in ContinuousColorScheme (where ranges of a DiscreteColorScheme
		///meet, it takes the narrower); with UseDataMin/UseDataMax the data's own bound stands in
		///</summary>
		public override bool valueInRange(double val, double dataMin, double dataMax)
		{
			double min = UseDataMin ? dataMin : _min;
			double max = UseDataMax ? dataMax : _max;
			return val >= min && val <= max;
		}

		public override LegendItem[] getLegendItems(double dataMin, double dataMax)
		{
			return new LegendItem[] { new SingleLegendItem(
				(UseDataMin ? dataMin : _min) + " - " + (UseDataMax ? dataMax : _max), _color) };
		}

		public int alpha { set { SingleColor = Color.FromArgb(value, _color); } }
		public int red { set { SingleColor = Color.FromArgb(_color.A, value, _color.G, _color.B); } }
		public int green { set { SingleColor = Color.FromArgb(_color.A, _color.R, value, _color.B); } }
		public int blue { set { SingleColor = Color.FromArgb(_color.A, _color.R, _color.G, value); } }

		public void adjust(double alphaProportion, double redProportion, double greenProportion, double blueProportion)
		{
			SingleColor = adjustColor(_color, alphaProportion, redProportion, greenProportion, blueProportion);
		}
	}
}
