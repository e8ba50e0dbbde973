/*
 * Draws a red rectangle outline between the two corner points given to setPoints. The extent
 * reported to the view comes separately from setBounds, so the drawn box and the reported bounds
 * are independent. Neither setter calls notify(), so callers must trigger a repaint themselves.
 * Both the points and the bounds stay at zero until they are set.
 */
using TIME.Visualisation.Decorators;
using System.Drawing;
using TIME.Core;

namespace TIME.Visualisation.Layers
{
	public class BoxLayer : Layer
	{
		protected double _east;
		protected double _north;
		protected double _south;
		protected double _west;
		protected double _x1;
		protected double _x2;
		protected double _y1;
		protected double _y2;


		public override double North
		{
			get { return _north; }
		}

		public override double South
		{
			get { return _south; }
		}

		public override double West
		{
			get { return _west; }
		}

		public override double East
		{
			get { return _east; }
		}

		public override LegendItemGroup LegendItemGroup
		{
			get { return null; }
		}

		public override Data data
		{
			get { return null; }
		}

		public void setBounds(double north, double south, double west, double east)
		{
			_north = north;
			_south = south;
			_west = west;
			_east = east;
		}

		public void setPoints(double x1, double y1, double x2, double y2)
		{
			_x1 = x1;
			_y1 = y1;
			_x2 = x2;
			_y2 = y2;
		}

		public override void Paint(Graphics g, AxisTransform atX, AxisTransform atY)
		{
			// The width of 3 is in the Graphics' current units. The points are drawn raw, and atX
			// and atY are not applied.
			Pen pen = new Pen(Color.Red, 3);
			float left = (float)_x1;
			float top = (float)_y1;
			float right = (float)_x2;
			float bottom = (float)_y2;

			g.DrawLine(pen, left, top, right, top);
			g.DrawLine(pen, left, bottom, right, bottom);
			g.DrawLine(pen, left, top, left, bottom);
			g.DrawLine(pen, right,top, right, bottom);
			pen.Dispose();

		}


	}
}
