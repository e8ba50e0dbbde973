/*
 * Draws a colour key in screen pixels at one corner of the view: a vertical strip for the scheme
 * from min to max, evenly spaced tick labels, and an optional rounded background box. Every
 * property setter forwards notify() to Parent, so Parent must be set before any property is
 * assigned. Paint maps the clip rectangle to device pixels, resets the transform and clip so it
 * can draw in pixels, and restores the saved graphics state at the end. The
 * ExpandableObjectConverter lets a property grid edit it as a nested object.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing;
using TIME.Visualisation.Colors;
using TIME.Core;
using TIME.Visualisation.LegendItems;
using System.Drawing.Text;
using System.ComponentModel;

namespace TIME.Visualisation.Layers
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ColorSchemeBar
	{

		/// <summary>
		/// Pixel padding between the background edge and the content. It is also used as the corner
		/// radius.
		/// </summary>
		protected int _backgroundBuffer = 7;
		protected Color _backgroundColor = Color.White;
		protected Font _font;
		protected string _formatString = "g3";
		protected int _height = 100;
		protected CornerPosition _relativePosition;
		/// <summary>
		/// Pixel gap between the view edge and the bar or its background.
		/// </summary>
		protected int _sideBuffer = 20;
		protected bool _showBackground;
		/// <summary>
		/// Number of labels, counting both ends. Values of 0 or 1 give zero steps.
		/// </summary>
		protected int _ticks = 5;
		protected int _width = 17;
		protected bool _visible;

		/// <summary>
		/// Receives notify() on every property change. A null Parent makes the setters throw.
		/// </summary>
		public Subject Parent;

		public ColorSchemeBar()
		{
			_font = new Font("Arial", 8);
		}

		public Font Font
		{
			get
			{
				return _font;
			}
			set
			{
				_font = value;
				notify();
			}
		}

		public int Height
		{
			get
			{
				return _height;
			}
			set
			{
				_height = value;
				notify();
			}
		}

		public int Width
		{
			get
			{
				return _width;
			}
			set
			{
				_width = value;
				notify();
			}
		}

		public bool Visible
		{
			get
			{
				return _visible;
			}
			set
			{
				_visible = value;
				notify();
			}
		}

		public string FormatString
		{
			get
			{
				return _formatString;
			}
			set
			{
				_formatString = value;
				notify();
			}
		}

		public int SideBuffer
		{
			get
			{
				return _sideBuffer;
			}
			set
			{
				_sideBuffer = value;
				notify();
			}
		}

		public CornerPosition RelativePosition
		{
			get
			{
				return _relativePosition;
			}
			set
			{
				_relativePosition = value;
				notify();
			}
		}

		public int Ticks
		{
			get
			{
				return _ticks;
			}
			set
			{
				_ticks = value;
				notify();
			}
		}

		public bool ShowBackground
		{
			get
			{
				return _showBackground;
			}
			set
			{
				_showBackground = value;
				notify();
			}
		}

		public Color BackgroundColor
		{
			get
			{
				return _backgroundColor;
			}
			set
			{
				_backgroundColor = value;
				notify();
			}
		}

		public int BackgroundBuffer
		{
			get
			{
				return _backgroundBuffer;
			}
			set
			{
				_backgroundBuffer = value;
				notify();
			}
		}

		protected void notify()
		{
			Parent.notify();
		}

		public void Paint(Graphics g, ColorScheme cs, double dataMin, double dataMax)
		{
			// Clip corners in world units, transformed in place to device pixels.
			PointF[] p = new PointF[2];
			p[0] = new PointF(g.ClipBounds.Left, g.ClipBounds.Top);
			p[1] = new PointF(g.ClipBounds.Right, g.ClipBounds.Bottom);

			using (Matrix m = g.Transform)
				m.TransformPoints(p);
			// The layout below treats p[0].Y as the lower pixel edge and p[1].Y as the upper one.
			// This holds when the transform flips the Y axis.
			int viewBottom = (int)p[0].Y;
			int viewTop = (int)p[1].Y;
			int viewLeft = (int)p[0].X;
			int viewRight = (int)p[1].X;
		
			// Saved so that ResetTransform and ResetClip, which are needed to draw in pixels
			// possibly outside the old clip, are undone at the end.
			GraphicsState state = g.Save();
			g.ResetTransform();
			g.ResetClip();			
			double max = cs.UseDataMax == true ? dataMax : cs.Maximum;
			double min = cs.UseDataMin == true ? dataMin : cs.Minimum;

			int top = 0;
			int left = 0;
			int tickSize = 5;
			int tickLength = 3;

			//Labels are all aligned right.
			SizeF s = g.MeasureString("A", Font);

			int fontHeight = (int)s.Height;
			// Value and pixel step between ticks. For example, 5 ticks, min 0, max 100 and Height
			// 100 give labels 100, 75, 50, 25, 0, one every 25 pixels. With 1 tick, both steps are
			// 0 and only max is drawn, at the top.
			var step = _ticks > 1 ? (max - min) / (_ticks - 1) : 0.0;
			float tickPixelStep = _ticks > 1 ? ((float)Height / (float)(_ticks - 1)) : 0f;

			// Placement without a background. For example, BottomLeft with viewBottom 400, buffer
			// 20 and Height 100 gives top 280.
			switch (RelativePosition)
			{
				case CornerPosition.BottomLeft:
					top = viewBottom - _sideBuffer - Height;
					left = viewLeft + _sideBuffer;
					break;
				case CornerPosition.TopLeft:
					top = viewTop + _sideBuffer;
					left = viewLeft + _sideBuffer;
					break;
				case CornerPosition.BottomRight:
					top = viewBottom - _sideBuffer - Height;
					left = viewRight - (_sideBuffer + Width);
					break;
				case CornerPosition.TopRight:
					top = viewTop + _sideBuffer;
					left = viewRight - (_sideBuffer + Width);
					break;
			}

			if (_showBackground)
			{
				//Draw a background box for the color scheme bar.
				int maxLabelWidth = 0;
				// Measures every label so the background can fit the widest one.
				for (int i = 0; i < _ticks; i++)
				{
					var tickValue = max - i * step;
					String s2 = tickValue.ToString(_formatString);
					maxLabelWidth = Math.Max(maxLabelWidth, (int)g.MeasureString(s2, Font).Width);
				}

				/* Calculate the maximum width of the background box.		
				 * This width is best demonstrated thus:
				 * 
				 * 

				 +-----------+
				 | |          
				 | |          
				 | |          
				 | |          
				 | |          
				 | |   <Max Label For Tick>
				 | |          
				 | |          
				 | |          
				 | |          
				 | |          
				 +-----------+
 * 
				 * Then add on the buffers from each edge.
				 */

				int backgroundLeft = 0;
				int backgroundTop = 0;
				// Content width is widest label + tick line + strip. The height adds one font
				// height so the half-line labels at the first and last ticks fit.
				int width = maxLabelWidth + tickLength + Width;
				int backgroundWidth = BackgroundBuffer * 2 + width;
				int backgroundHeight = BackgroundBuffer * 2 + fontHeight + (Height);

				switch (RelativePosition)
				{
					case CornerPosition.BottomLeft:
						backgroundTop = viewBottom - _sideBuffer - backgroundHeight;
						backgroundLeft = viewLeft + _sideBuffer;
						// Centres the strip vertically in the box. For example, with a 14-pixel
						// font, height is 7*2 + 14 + 100 = 128, so top = backgroundTop + 14.
						top = backgroundTop + ((backgroundHeight - Height) / 2);
						left = backgroundLeft + BackgroundBuffer;
						break;
					case CornerPosition.TopLeft:
						backgroundTop = viewTop + _sideBuffer;
						backgroundLeft = viewLeft + _sideBuffer;
						top = backgroundTop + ((backgroundHeight - Height) / 2);
						left = backgroundLeft + BackgroundBuffer;
						break;
					case CornerPosition.BottomRight:
						backgroundTop = viewBottom - _sideBuffer - backgroundHeight;
						backgroundLeft = viewRight - _sideBuffer - backgroundWidth;
						// On the right-hand corners, the strip sits against the box's inner right
						// edge and the labels go to its left.
						left = backgroundLeft + backgroundWidth - BackgroundBuffer - Width;
						top = backgroundTop + ((backgroundHeight - Height) / 2);
						break;
					case CornerPosition.TopRight:
						backgroundTop = viewTop + _sideBuffer;
						backgroundLeft = viewRight - _sideBuffer - backgroundWidth;
						left = backgroundLeft + backgroundWidth - BackgroundBuffer - Width;
						top = backgroundTop + ((backgroundHeight - Height) / 2);
						break;
				}
				// Fills, then outlines, using BackgroundBuffer as the corner radius.
				using (var backgroundBrush = new SolidBrush(_backgroundColor))
					SpecialDrawing.FillRoundRectangle(g,
						backgroundBrush,
						backgroundLeft, backgroundTop,
						backgroundWidth, backgroundHeight, _backgroundBuffer);
				
				SpecialDrawing.DrawRoundRectangle(g,
					Pens.Black,
					backgroundLeft, backgroundTop,
					backgroundWidth, backgroundHeight, _backgroundBuffer);
			}




			// The strip is drawn before the ticks, so the tick lines and labels sit beside it.
			ColumnLegendItem.DrawColorStrip(g, cs, min, max, new Rectangle(left, top, Width, Height));
			for (int i = 0; i < _ticks; i++)
			{
				// Note these are printed in reverse order because the ticks
				// are always drawn from the top down.
				var tickValue = max - i * step;
				String s2 = tickValue.ToString(_formatString);
				// Subtracting half the font height, plus 1 pixel, centres each label on its tick
				// line.
				int textTop = (int)(top + tickPixelStep * i - fontHeight / 2 - 1);
				int tickY = (int)(top + tickPixelStep * i);
				switch (RelativePosition)
				{
					case CornerPosition.BottomLeft:
					case CornerPosition.TopLeft:
						// Left corners: the label starts 5 pixels right of the strip, past the
						// 3-pixel tick.
						g.DrawString(s2, Font, SystemBrushes.ControlText, left + Width + tickSize, textTop);
						g.DrawLine(Pens.Black, left + Width, tickY, left + Width + tickLength, tickY);
						break;
					case CornerPosition.TopRight:
					case CornerPosition.BottomRight:
						// Right corners: each label is measured so its right end sits 5 pixels
						// left of the strip.
						g.DrawString(s2, Font, SystemBrushes.ControlText, left - (g.MeasureString(s2, Font).Width + tickSize), textTop);
						g.DrawLine(Pens.Black, left - tickLength, tickY, left, tickY);
						break;
				}

			}
			
			// Restores the transform and clip for whatever is drawn next.
			g.Restore(state);
		}


		/// <summary>
		/// The corner of the view where the bar is placed.
		/// </summary>
		public enum CornerPosition
		{
			BottomLeft,
			TopLeft,
			TopRight,
			BottomRight
		}
	}

}
