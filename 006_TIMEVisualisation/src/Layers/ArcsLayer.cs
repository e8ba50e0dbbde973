using TIME.DataTypes.Polygons;
using TIME.Core;
using System.Drawing;
using TIME.DataTypes;
using TIME.Visualisation.LegendItems;
using System.Windows.Forms;
using TIME.Visualisation.Colors;
using TIME.Tools.Utils;
using TIME.Core.Metadata;
namespace TIME.Visualisation.Layers
{
	[WorksWith(typeof(ArcData))]
	[WorksWith(typeof(Arcs))]
	public class ArcsLayer : SpatialLayer, Observer
	{
		
		protected ArcData _arcData;
		protected Arcs _arcs;
		public static int DefaultLineWidth = 1;
		public static bool DefaultColorByData = false;

	
		protected bool _colorByData;
		protected Color _lineColor;
		public int lineWidth;
		
		public ArcsLayer(ArcData data)
			: base()
		{
			_arcData = data;
			_arcs = (Arcs)data.geometry;
			init();
		}
		
		public ArcsLayer(Arcs arcs)
			: base()
		{
			_arcData = null;
			_arcs = arcs;
			init();			
		}
		public override Data data
		{
			get
			{
				return _arcData;
			}
		}
		

		public int LineWidth
		{
			get
			{
				return lineWidth;
			}
			
			set
			{
				lineWidth = value;
				notify();
			}
		}
		
		public Color LineColor
		{
			get
			{
				return _lineColor;
			}
			
			set
			{
				_lineColor = value;
				notify();
			}
		}
		public bool ColorByData
		{
			get
			{
				return _colorByData;
			}

			set
			{
				if (_arcData == null)
				{
					_colorByData = false;
				}
				else
				{
					_colorByData = value;
				}
				notify();
			}
		}
		
		public override double East
		{
			get
			{
				return _arcs.east;
			}
		}

		public override double West
		{
			get
			{
				return _arcs.west;
			}
		}

		public override double North
		{
			get
			{
				return _arcs.north;
			}
		}

		public override double South
		{
			get
			{
				return _arcs.south;
			}
		}
		
		public override LegendItemGroup LegendItemGroup
		{
			get
			{
				if (ColorByData)
				{
					LegendItem[] a = _colorScheme.getLegendItems(data.Min, data.Max);
					
					//set the legendIcon type to an ArcLegendIcon, instead of a SquareLegendIcon
					//that is the default for a ColumnLegendItem.
					for (int i = 0; i < a.Length; i++)
					{
						if (a[i] is SingleLegendItem)
						{
							SingleLegendItem t = (SingleLegendItem)a[i];
							t.legendIcon = new ArcLegendIcon(t.legendIcon.outlineColor, t.legendIcon.fillColor);
						}
						a[i].numFormat = LegendFormatString;
					}
					LegendItemGroup group = new LegendItemGroup(a);
					group.label = ToString();
					return group;
				}
				else
				{
					SingleLegendItem item = new SingleLegendItem(this.ToString(), _lineColor);
					item.numFormat = this.LegendFormatString;

					item.legendIcon = new ArcLegendIcon(_lineColor, Color.Black);
					LegendItem[] items = new LegendItem[] { item };

					return new LegendItemGroup(items);
				}
			}
		}
		

		/// <summary>
		/// Run when Layer removed from View.
		/// </summary>
		/// <param name="c">Canvas</param>
		public override void removedFromView(Canvas c)
		{
			if (_arcData != null && _arcData.IsSubscribed(this))
			{
				_arcData.unsubscribe(this);
			}

			if (_arcs != null && _arcs.IsSubscribed(this))
			{
				_arcs.unsubscribe(this);
			}
		}
		
		public override void addedToView(Canvas c)
		{
			if (_arcData != null && !_arcData.IsSubscribed(this))
			{
				_arcData.subscribe(this);
			}
			
			if (_arcs != null && !_arcs.IsSubscribed(this))
			{
				_arcs.subscribe(this);
			}
		}
		
				
		/// <summary>
		/// Sets the arc data to draw.
		/// </summary>
		/// <param name="data">The data.</param>
		
		public void SetArcData(ArcData data)
		{
			//remove subscription from previous data
			if (_arcData != null)
			{
				_arcData.unsubscribe(this);
			}
			
			_arcData = data;
			_arcData.subscribe(this);

			//remove subscription from previous arcs
			if (_arcs != null)
			{
				_arcs.unsubscribe(this);
			}
			
			_arcs = (Arcs)_arcData.geometry;
			_arcs.subscribe(this);
			
			notify();
		}
		
		protected void init()
		{
			_arcs.subscribe(this);
			
			if (_arcData != null) _arcData.subscribe(this);
		
			lineWidth = DefaultLineWidth;
			_lineColor = Color.Black;			
	
			configureColorScheme();
			_colorByData = DefaultColorByData;
		}
		
		public void update(Subject s)
		{
			if (s == _arcs || s == _arcData)
			{
				notify();
			}
		}
		
		public override void Paint(Graphics g)
		{
	
			// Get the current clip bounds.
			float right = g.ClipBounds.Right;
			float left = g.ClipBounds.Left;
			float top = g.ClipBounds.Top;
			float bottom = g.ClipBounds.Bottom;
			
			//transform back to output points
			//so we can work out the line widths then.
			PointF[] p = new PointF[2];
			p[0] = new PointF(left,top);
			p[1] = new PointF(right,bottom);
			using (System.Drawing.Drawing2D.Matrix m = g.Transform)
				m.TransformPoints(p);

			//calculating scalings of one dimension to another.
			int yAxisPixelRange = (int)(p[1].Y - p[0].Y);
			double axisRatio = ((top-bottom)/yAxisPixelRange);
			
			
			// Create a pen for drawing our lines
			// The linewidth is multiplied by the axis ratio to look right.
			using (Pen pen = new Pen(_lineColor, lineWidth*(float)axisRatio))
			{

			// Draw them here.
			drawArcs(g, pen, _arcs);
			}
		}
		
		/// <summary>
		/// Draws the arcs.
		/// </summary>
		/// <param name="g">The g.</param>
		/// <param name="pen">The pen.</param>
		/// <param name="arcs">The arcs.</param>
		public void drawArcs(Graphics g, Pen pen, Arcs arcs)
		{
			
			int n = arcs.count();
			
			// iterate through and draw.
			for (int i = 0; i < n; i++)
			{
				Arc arc = arcs.item(i);
				
				if (ColorByData)
				{
					pen.Color = _colorScheme.colorFor(_arcData[i], _arcData.Min, _arcData.Max);
				}
				
				// pass to Draw(g,pen,arc).
				drawArc(g, pen, arc);
			}
		}
		
		/// <summary>
		/// Draws the arc.
		/// </summary>
		/// <param name="g">The g.</param>
		/// <param name="pen">The pen.</param>
		/// <param name="arc">The arc.</param>
		
		public void drawArc(Graphics g, Pen pen, Arc arc)
		{
			int n = arc.count();
			
			// iterate through
			for (int i = 0; i < n; i++)
			{
				// pass on to drawPolyLine.
				drawPolyLine(g, pen, arc.item(i));
			}
		}
		
		public void drawPolyLine(Graphics g, Pen pen, PolyLine line)
		{
			// get points
			PointF[] points = line.copyPoints();
			
			// check there are more than 1 points
			if (points.Length > 1)
			{
				// draw using g.DrawLines()
				g.DrawLines(pen, points);
			}
		}
		
	
		
		
		/// <summary>
		/// Gets the value at world coordinate.
		/// </summary>
		/// <param name="wc">The wc.</param>
		/// <returns></returns>
		public override string valueFor(Coordinate wc)
		{
			//get the nearest arc for the coordinate.
			Arc arc = _arcs.getNearestArcForCoordinate(wc, 500);

			//if one is found, return its value.
			if (arc == null || _arcData == null)
			{
				return "-";
			}
			else
			{
				return _arcData.itemForArc(arc).ToString();
			}
			
		}

		public override string layerSpecialText(Coordinate wc)
		{
			//get the nearest arc for the coordinate.
			Arc arc = _arcs.getNearestArcForCoordinate(wc, 500);

			//if one is found, return its value.
			if (arc == null)
			{
				return "-";
			}
			else
			{
				return "Link: " + _arcs.indexOf(arc);
			}
		}
	}
	
}
