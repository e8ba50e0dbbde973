/*
 * Draws one horizontal bar per value, one row per value, with each bar running from x = 0 to the
 * value or to its image under the X axis transform. The extent is computed once in the constructor
 * from the values, and the values array has no setter. The colour and width setters call notify()
 * so observers can repaint. Paint also passes the row descriptions to an ItemNameTransform on the
 * Y axis, if one is used. The layer has no data object and no legend.
 */
using System;
using System.Drawing;
using TIME.Visualisation.LegendItems;
using TIME.DataTypes;
using TIME.Core;
using System.Drawing.Drawing2D;
using TIME.Visualisation.Decorators;
using TIME.Visualisation.Decorators.AxisTransforms;
using TIME.Tools.Utils;
namespace TIME.Visualisation.Layers
{
	public class BarLayer : Layer
	{
		protected double _barWidth;
		protected Color _barsColor;
		protected Color _barsContours;
		protected string[] _descriptions;
		protected double _east;
		protected double _north;
		protected double[] _values;
		protected double _west;
		protected double _south;
		/// <summary>
		/// Lower clamp for barWidth. The upper clamp is 1.0, so bars placed one unit apart never
		/// overlap.
		/// </summary>
		protected const double MIN_BAR_WIDTH = 0.05;

		public BarLayer(double[] values, string[] descriptions)
			: base()
		{
			_values = values;
			_descriptions = descriptions;
			CalculateExtent();
			_barsColor = Color.Blue;
			_barsContours = Color.Black;
			_barWidth = 0.667;
		}

		public Color barsColor
		{
			get
			{
				return _barsColor;
			}
			set
			{
				_barsColor = value;
				notify();
			}
		}

		public Color barsContours
		{
			get
			{
				return _barsContours;
			}
			set
			{
				_barsContours = value;
				notify();
			}
		}


		public double barWidth
		{
			get
			{
				return _barWidth;
			}
			set
			{
				// Clamped to [0.05, 1.0]. For example, 1.5 becomes 1.0 and 0.01 becomes 0.05.
				_barWidth = Math.Min(1.0,Math.Max(value,MIN_BAR_WIDTH));
				notify();
			}
		}

		public override Data data
		{
			get
			{
				return null;
			}
		}

		public override double East
		{
			get
			{
				return _east;
			}
		}

		public override double West
		{
			get
			{
				return _west;
			}
		}

		public override double North
		{
			get
			{
				return _north;
			}
		}

		public override double South
		{
			get
			{
				return _south;
			}
		}

		public override LegendItemGroup LegendItemGroup
		{
			get
			{
				return null;
			}
		}

		protected double min(double[] array)
		{
			return ArrayUtils.min(array);
		}

		protected double max(double[] array)
		{
			return ArrayUtils.max(array);
		}

		protected void CalculateExtent()
		{
			// East and West always include 0, so the baseline at x = 0 stays inside the extent.
			// For example, values {3, 7} give West 0 and East 7.
			_east = Math.Max(0, max(_values));
			_west = Math.Min(0, min(_values));
			// Bars are centred on rows 1 to Length, so 0.5 pads each end. For example, 3 values
			// give South 0.5 and North 3.5.
			_north = _values == null ? 0 : _values.Length + 0.5;
			_south = _values == null ? 0 : 0.5;
			
		}

		protected void drawHorizontalBar(Graphics g, Brush fillBrush, Pen contourPen, float xTop, float yTop, 
			double[] values, int i, float barWidth, AxisTransform atX)
		{
			// xEast is a signed length, so negative values draw leftwards. Min and Abs keep the
			// fill rectangle's width positive: a value of -2 fills from x = -2 with width 2.
			float xEast = (float)(atX == null ? values[i] : atX.Function(values[i]));
			g.FillRectangle(fillBrush, Math.Min(xTop, xTop + xEast), yTop, Math.Abs(xEast), barWidth);
			
			// The outline is drawn as four separate lines, which works whichever side of xTop the
			// bar lies on.
			g.DrawLine(contourPen, xTop, yTop, xTop + xEast, yTop);
			g.DrawLine(contourPen, xTop + xEast, yTop, xTop + xEast, yTop + barWidth);
			g.DrawLine(contourPen, xTop + xEast, yTop + barWidth, xTop, yTop + barWidth);
			g.DrawLine(contourPen, xTop, yTop + barWidth, xTop, yTop);
		}

		public override void Paint(Graphics g, AxisTransform atX, AxisTransform atY)
		{
			if (_values == null)
			{
				return;
			}
			int numBars = _values.Length;

			if (atY != null && atY is ItemNameTransform)
			{
				((ItemNameTransform)atY).descriptions = _descriptions;
			}

			// Pen widths are 1/DpiX in the Graphics' current units.
			Pen bgPen = new Pen(_barsColor, 1/g.DpiX);
			Pen fgPen = new Pen(_barsContours, 1/g.DpiX);
			Brush bgBrush = bgPen.Brush;
			for (int i = 0; i < numBars; i++)
			{
				// The top edge is centre - barWidth = i + 1 - barWidth/2, so bar i spans i + 1 ±
				// barWidth/2. For example, i = 0 with width 0.667 spans 0.6665 to 1.3335.
				double centre = (i + 1 + _barWidth / 2);
				drawHorizontalBar(g, bgBrush, fgPen, 0, (float)(centre - _barWidth), _values, i, (float)_barWidth, atX);
			}
			// Vertical baseline at x = 0 across the full row range.
			g.DrawLine(bgPen, (float)0.0,(float)_north,(float)0.0,(float)_south);
			bgBrush.Dispose();
			bgPen.Dispose();
			fgPen.Dispose();
		}


	}
}
