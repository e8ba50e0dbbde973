/*
 * Colour scheme that colours exactly one data value and gives every other value the out-of-range
 * colour. Every setter goes through notify so observers redraw.
 */
using System;
using System.Drawing;
using TIME.Visualisation.LegendItems;

namespace TIME.Visualisation.Colors
{
	///<summary>
	///colorscheme that gives one color to exactly one data value (e.g. a category)
	///</summary>
	[Serializable]
	public class SingleColorScheme : ColorScheme, ColorModifier
	{
		protected Color _color;
		protected double _value;
		protected string _name;

		///<param name="name">legend text; empty shows the value</param>
		public SingleColorScheme(Color c, double value, string name = "")
		{
			_color = c;
			_value = value;
			_name = name;
		}

		public Color SingleColor
		{
			get { return _color; }
			set { _color = value; notify(); }
		}

		/// <summary>
		/// Minimum and Maximum both read and write the one _value, so setting either moves the
		/// single matched value.
		/// </summary>
		public override double Minimum
		{
			get { return _value; }
			set { base.Minimum = value; _value = value; notify(); }
		}

		public override double Maximum
		{
			get { return _value; }
			set { base.Maximum = value; _value = value; notify(); }
		}

		public override Color colorFor(double val, double dataMin, double dataMax)
		{
			return valueInRange(val, dataMin, dataMax) ? _color : outOfRangeColor;
		}

		/// <summary>
		/// Exact equality; dataMin and dataMax are ignored, so 2.0 matches a value of 2.0 but
		/// 2.0000001 does not.
		/// </summary>
		public override bool valueInRange(double val, double dataMin, double dataMax)
		{
			return val == _value;
		}

		public override LegendItem[] getLegendItems(double dataMin, double dataMax)
		{
			// An empty name shows the value's text instead.
			return new LegendItem[] { new SingleLegendItem(_name != "" ? _name : _value.ToString(), _color) };
		}

		/// <summary>
		/// Each channel setter rebuilds the colour from the current one and goes through
		/// SingleColor so observers are notified; Color.FromArgb throws for a channel outside
		/// 0–255.
		/// </summary>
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
