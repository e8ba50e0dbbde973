using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using TIME.Core;

namespace TIME.Visualisation.Decorators
{
   /// <summary>
   /// Represents a view decorator for an axis with value markings and/or ticks.
   /// </summary>
   public class Axis : ViewDecorator
   {
      #region Data members
      /// <summary>
      /// Default length for a tick mark.  Specified as a fraction of the canvas height.
      /// </summary> 
      public static float DefaultTickLength = 0.01f;     /// <summary>
                                                         /// Default margin on the x axis of the canvas.  Specified as a fraction of the canvas
                                                         /// width.
                                                         /// </summary> 
      public static float DefaultXMargin = 0.01f;        /// <summary>
                                                         /// Default number of x ticks to display on an axis.  If zero, no ticks will be drawn.
                                                         /// </summary> 
      public static int DefaultXTicks = 0;               /// <summary>
                                                         /// Default margin on the y axis of the canvas.  Specified as a fraction of the canvas
                                                         /// height.
                                                         /// </summary>
      public static float DefaultYMargin = 0.01f;        /// <summary>
                                                         /// Default number of y ticks to display on an axis.  If zero, no ticks will be drawn.
                                                         /// </summary>
      public static int DefaultYTicks = 0;
      private const float DEFAULT_TICKLENGTH = 0.01f;
      private const float DEFAULT_XMARGIN = 0.01f, DEFAULT_YMARGIN = 0.01f;
      private const int DEFAULT_XTICKS = 0, DEFAULT_YTICKS = 0;
      private const float ToleranceForTickDrawings = 0.00001f;

      protected bool _showXTicks = true;                  //Flags indicating if ticks should be drawn on the associated axis.
      protected bool _showYTicks = true;
      private List<LineMarkInfo> _horzLineInfos = new List<LineMarkInfo>();
      private List<LineMarkInfo> _vertLineInfos = new List<LineMarkInfo>();

      /// <summary>
      /// Color used to draw backwall
      /// </summary>
      protected BackwallInfo _backwallInfo;

      private Color _borderColor;
      private bool _drawBorder;
      protected bool _drawGraticuleX, _drawGraticuleY;
      protected Font _font;

      protected Pen _graticulePen;
      private float _height;
      protected NumberFormatInfo _precision;
      private Color _tickColor;        //Tick color shared across both axes.
      private float _tickLength;       //Length of tick marks.
      private Color _tickTextColor;    //labels on ticks
      private float _width;

      //Margins.
      private float _xMargin;
      private float _xOrigin;
      private float _yAxisTop;
      private float _yMargin;
      private float _yOrigin;

      //GraphicsState for saving the transform state which will also be used by part 2
      //of the rendering of the Axis.
      protected GraphicsState gState;
      #endregion
      #region Construction
      /// <summary>
      /// Constructor of an axis instance.
      /// </summary>
      /// <param name="v">The view this axis is to be added to.</param>
      public Axis(View v)
         : base(v)
      {
         _xMargin = DefaultXMargin;
         _yMargin = DefaultYMargin;

         //default appearance of ticks on axes
         _tickLength = DefaultTickLength;
         _tickTextColor = Color.Black;
         _tickColor = Color.Black;

         //default border settings for the Axis
         _borderColor = Color.Black;
         _drawBorder = true;

         //default graticule settings (i.e. lines drawn over the Canvas to align with tick marks.
         _graticulePen = new Pen(Color.Black, 1e-9F);
         _graticulePen.DashStyle = DashStyle.Dash;

         _font = new Font(DecoratorFontFamily, 7.0F);
      }
      #endregion

      #region Properties

      /// <summary>
      /// Gets or sets the color of the values on the axis
      /// </summary>
      /// <value>The color of the tick labels</value>
      [Description("Color of the values on the axis"), Browsable(true)]
      public Color TickTextColor
      {
         get { return _tickTextColor; }
         set { _tickTextColor = value; Redraw(); }
      }

      /// <summary>
      /// Gets or sets the color of the ticks on the axis
      /// </summary>
      /// <value>The color of the tick marks</value>
      [Browsable(true), Description("Color of the tick marks on the axis")]
      public Color TickColor
      {
         get { return _tickColor; }
         set { _tickColor = value; Redraw(); }
      }

      /// <summary>
      /// Gets or sets the tick length.
      /// </summary>
      /// <value>The tick length.</value>
      [DefaultValue(DEFAULT_TICKLENGTH)]
      public float TickLength
      {
         get { return _tickLength; }
         set
         {
            if (value >= 0.0f)
            {
               _tickLength = value;
            }
            Redraw();
         }
      }

      /// <summary>
      /// Gets or sets the axis margin in the x direction.
      /// </summary>
      /// <value>The axis margin in the x direction.</value>
      [Browsable(false), DefaultValue(DEFAULT_XMARGIN)]
      public float XMargin
      {
         get { return _xMargin; }
         set
         {
            if (value >= 0.0f)
            {
               _xMargin = value;
            }
            Redraw();
         }
      }

      /// <summary>
      /// Gets or sets the axis margin in the y direction.
      /// </summary>
      /// <value>The axis margin in the y direction.</value>
      [Browsable(false), DefaultValue(DEFAULT_YMARGIN)]
      public float YMargin
      {
         get { return _yMargin; }
         set
         {
            if (value >= 0.0f)
            {
               _yMargin = value;
            }
            Redraw();
         }
      }

      /// <summary>
      /// The font used for all its text.
      /// </summary>
      public Font Font
      {
         get { return _font; }
         set
         {
            _font = value;
            Redraw();
         }
      }

      /// <summary>
      /// Get or set the color for the border of this axis
      /// </summary>
      [Description("The color of this Axis")]
      public Color BorderColor
      {
         get { return _borderColor; }
         set { _borderColor = value; Redraw(); }
      }

      /// <summary>
      /// Toggles whether or not to draw a black border around the axes.
      /// </summary>
      [Description("True if the axis border is to be visible")]
      public bool DrawBorder
      {
         get { return _drawBorder; }
         set { _drawBorder = value; Redraw(); }
      }

      [DefaultValue(true), Browsable(true), Description("Show the tick marks on the x-axis")]
      public bool ShowXTicks
      {
         get { return _showXTicks; }
         set { _showXTicks = value; Redraw(); }
      }

      [DefaultValue(true), Browsable(true), Description("Show the tick marks on the x-axis")]
      public bool ShowYTicks
      {
         get { return _showYTicks; }
         set { _showYTicks = value; Redraw(); }
      }

      [Browsable(true), Description("The style (i.e. scale and tick generation) to use for the x-axis"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public AxisStyle XAxisStyle
      {
         get { return GetCanvas().XAxisStyle; }
         set { GetCanvas().XAxisStyle = value; Redraw(); }
      }

      [Browsable(true), Description("The style (i.e. scale and tick generation) to use for the y-axis"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public AxisStyle YAxisStyle
      {
         get { return GetCanvas().YAxisStyle; }
         set { GetCanvas().YAxisStyle = value; Redraw(); }
      }

      /// <summary>
      /// Set to True to turn on graticule for x-axis.
      /// </summary>
      [Description("Draw the graticule for the x-axis")]
      public bool DrawGraticuleX
      {
         get { return _drawGraticuleX; }
         set { _drawGraticuleX = value; Redraw(); }
      }

      /// <summary>
      /// Set to True to turn on graticule for y-axis.
      /// </summary>
      [Description("Draw the graticule for the y-axis")]
      public bool DrawGraticuleY
      {
         get { return _drawGraticuleY; }
         set { _drawGraticuleY = value; Redraw(); }
      }

      /// <summary>
      /// Gets or sets the color of the graticule lines.
      /// </summary>
      [Description("Color for the x- and y-axis")]
      public Color GraticuleColor
      {
         get { return _graticulePen.Color; }
         set { _graticulePen.Color = value; Redraw(); }
      }

      /// <summary>
      /// Gets/sets the graticule style
      /// </summary>
      public DashStyle GraticuleDashStyle
      {
         get { return _graticulePen.DashStyle; }
         set { _graticulePen.DashStyle = value; Redraw(); }
      }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Description("The properties of the backwall")]
      public BackwallInfo Backwall
      {
         get
         {
            if (_backwallInfo == null)
            {
               _backwallInfo = new BackwallInfo();
               _backwallInfo.subscribe(this);
            }

            return _backwallInfo;
         }
         set
         {
            if (_backwallInfo != null)
               _backwallInfo.unsubscribe(this);
            _backwallInfo = value;
            if (_backwallInfo != null)
               _backwallInfo.subscribe(this);
            notify();
         }
      }

      /// <summary>
      /// Number of significant decimals
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Description("Number of significant decimals")]
      public int XDecimalPlaces
      {
         get { return XAxisStyle.DecimalPlaces; }
         set { XAxisStyle.DecimalPlaces = value; }
      }

      /// <summary>
      /// Number of significant decimals, applies to the y-axis.
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Description("Number of significant decimals")]
      public int YDecimalPlaces
      {
         get { return YAxisStyle.DecimalPlaces; }
         set { YAxisStyle.DecimalPlaces = value; }
      }

      /// <summary>
      /// Gets or sets the axis precision.
      /// </summary>
      /// <value>The axis precision.</value>
      [Browsable(false)]
      public NumberFormatInfo Precision
      {
         get { return _precision; }
         set { _precision = value; }
      }

      /// <summary>
      /// Gets the closest axis from the view decorator 'vd' (inclusive).
      /// </summary>
      /// <param name="vd">Some view decorator</param>
      /// <returns>The axis hiding in 'vd' or its underlings</returns>
      public static Axis FindAxis(ViewDecorator vd)
      {
         while ((vd != null) && !(vd is Axis))
         {
            vd = vd.View as ViewDecorator;
         }

         if (vd is Axis)
         {
            return (Axis) vd;
         }

         return null;
      }

      #endregion

      #region Public Methods

      ////////////////////////////////////////////////

      /// <summary>
      /// Adds a new marking to the x- or y-axis, where the mark is a line perpendicular to the
      /// axis direction, at a location along the axis as defined by the line marking info object.
      /// </summary>
      /// <param name="lmi">The LineMarkInfo instance defining the marking to be added.</param>
      /// <param name="direction">The orientation of the line markings to add.</param>
      public void AddLineMarking(LineMarkInfo lmi, Orientation direction)
      {
         if (direction == Orientation.Vertical)
            _vertLineInfos.Add(lmi);
         else
            _horzLineInfos.Add(lmi);

         notify();
      }

      /// <summary>
      /// Clears any line markings from the x- or y-axis of the canvas for this view.
      /// </summary>
      /// <param name="direction">The orientation of the line markings to clear.</param>
      public void ClearLineMarkings(Orientation direction)
      {
         if (direction == Orientation.Vertical)
            _vertLineInfos.Clear();
         else
            _horzLineInfos.Clear();

         notify();
      }
      #endregion

      #region ViewDecorator Implementation

      /// <summary>
      /// This is the part where we draw our backwall and graticules only
      /// as we don't know yet where the other decorator has drawn its labels and
      /// ticks this has to be drawn in the other part we call DrawAxis(Graphics g)
      /// later.
      /// </summary>
      /// <param name="g">Graphics context</param>
      public override void DrawDecoration(Graphics g)
      {
         double axisBottom = SouthWest.N;
         double axisTop = NorthEast.N;
         double axisLeft = SouthWest.E;
         double axisRight = NorthEast.E;

         //get rid of the decorations margins first
         double[] yTickValues = YAxisStyle.GenerateTickValues(axisBottom, axisTop);
         string[] yTickLabels = YAxisStyle.GenerateLabels(yTickValues);

         double[] xTickValues = XAxisStyle.GenerateTickValues(axisLeft, axisRight);
         string[] xTickLabels = XAxisStyle.GenerateLabels(xTickValues);

         _xOrigin = _xMargin + (_showYTicks ? TickLength + MaxLabelLength(g, yTickLabels) : 0.0f);

         SizeF unitSize = StringSizeInWorldCoordinates(g, _font, "blah");

         _yOrigin = 1.0f - (_yMargin + (_showXTicks ? TickLength + unitSize.Height: 0.0f));
         _yAxisTop = YMargin + (_showYTicks ? unitSize.Height/2.0f : 0.0f);

         _height = _yOrigin - _yAxisTop;
         _width = 1.0f - _xOrigin - _xMargin - (_showXTicks ? MaxLabelLength(g, xTickLabels) / 2.0f : 0.0f);


         //Draw backwall first -- always on the bottom.
         if (Backwall.Fill)
            FillBackWall(g);

         Canvas c = Canvas.FindCanvas(this);
         c.AxisToFinishDrawing = this;

         //save the transforms since we will need this for the axis part and will have to replay it
         //before we continue that.
         gState = g.Save();
      }

      protected void border(Graphics g)
      {
         if (_drawBorder)
            using (Pen borderPen = new Pen(_borderColor, .1f / g.DpiX))
               g.DrawRectangle(borderPen, _xOrigin, _yAxisTop, _width, _height);
      }

      /// <summary>
      /// This even-later part is drawing the ticks and labels and also border if it has to
      /// be there.
      /// </summary>
      /// <param name="g">Graphics context</param>
      public void DrawAxisPart2(Graphics g)
      {
         //We want to preserve our own graphics transform/current graphics state, so we
         //save it here to restore at the end of this method.
         GraphicsState state = g.Save();
         //And restore the part0 state before we continue doing part2.
         g.Restore(gState);

         double axisBottom = SouthWest.N;
         double axisTop = NorthEast.N;
         double axisLeft = SouthWest.E;
         double axisRight = NorthEast.E;

         double[] yTickValues = YAxisStyle.GenerateTickValues(axisBottom, axisTop);
         string[] yTickLabels = YAxisStyle.GenerateLabels(yTickValues);

         double[] xTickValues = XAxisStyle.GenerateTickValues(axisLeft, axisRight);
         string[] xTickLabels = XAxisStyle.GenerateLabels(xTickValues);

         //Draw ticks, if desired, and tick labels.
         if (_showXTicks)
         {
            double[] tickPositions = XAxisStyle.ValuesToPositions(xTickValues, axisLeft, axisRight, _width);

            DrawXTicks(g, Font, tickPositions, xTickLabels);
         }

         if (_showYTicks)
         {
            double[] tickPositions = YAxisStyle.ValuesToPositions(yTickValues, axisBottom, axisTop, _height);
            DrawYTicks(g, Font, tickPositions, yTickLabels);
         }

         if (_showYTicks && _xOrigin - MaxLabelLength(g, yTickLabels) - _tickLength < 0)
         {
            Canvas dc = Canvas.FindCanvas(this);
            dc.NeedRedraw = true;
         }

         //Draw vertical line markings, if any
         if (_vertLineInfos.Count > 0)
            DrawVerticalLineMarkings(g);

         //Draw horizontal line markings, if any
         if (_horzLineInfos.Count > 0)
            DrawHorizontalLineMarkings(g);

         //Draw the Axis border.
         border(g);

         g.Restore(state);
      }


    private void DrawVerticalLineMarkings(Graphics g)
    {
        double[] data = new double[_vertLineInfos.Count];

        for (int i = 0; i < _vertLineInfos.Count; i++)
            data[i] = _vertLineInfos[i].Value;

        double[] tickPos = XAxisStyle.ValuesToPositions(data, SouthWest.E, NorthEast.E, _width);


        float right = _xOrigin + _width,
          left = _xOrigin,
          tickTop = _yAxisTop,
          tickBottom = _yAxisTop + _height;

        PointF[] pts = new PointF[2];

        pts[0] = new PointF(left, tickTop);
        pts[1] = new PointF(right, tickBottom);

        using (Matrix transform = g.Transform)
            transform.TransformPoints(pts);

        float bottom = pts[1].Y,
          top = pts[0].Y,
          length = (int)(pts[1].X - pts[0].X);

        Pen p = new Pen(Color.Black);

        for (int i = 0; i < _vertLineInfos.Count; i++)
        {
            LineMarkInfo lmi = _vertLineInfos[i];

            p.Color = lmi.LineColor;
            p.Width = (float)lmi.LineWidth / length * _width;
            p.DashStyle = lmi.DashStyle;

            float x = (float)tickPos[i] + _xOrigin;
            if (x > _xOrigin && x < _xOrigin + _width)
                g.DrawLine(p, x, _yAxisTop, x, _yOrigin);
        }

        p.Dispose();
    }

    private void DrawHorizontalLineMarkings(Graphics g)
    {
        double[] data = new double[_horzLineInfos.Count];

        for (int i = 0; i < _horzLineInfos.Count; i++)
            data[i] = _horzLineInfos[i].Value;

        double[] tickPos = YAxisStyle.ValuesToPositions(data, SouthWest.N, NorthEast.N, _height);

        float right = _xOrigin + _width,
          left = _xOrigin,
          tickTop = _yAxisTop,
          tickBottom = _yAxisTop + _height;

        PointF[] pts = new PointF[2];

        pts[0] = new PointF(left, tickTop);
        pts[1] = new PointF(right, tickBottom);

        using (Matrix transform = g.Transform)
            transform.TransformPoints(pts);

        float bottom = pts[1].Y,
          top = pts[0].Y,
          length = (int)(pts[1].Y - pts[0].Y);

        Pen p = new Pen(Color.Black);

        for (int i = 0; i < _horzLineInfos.Count; i++)
        {
            LineMarkInfo lmi = _horzLineInfos[i];

            p.Color = lmi.LineColor;
            p.Width = (float)lmi.LineWidth / length * _height;
            p.DashStyle = lmi.DashStyle;

            float y = _yOrigin - (float)tickPos[i];
            if (y < _yOrigin && y > _yAxisTop)
                g.DrawLine(p, _xOrigin, y, _xOrigin + _width, y);
        }

        p.Dispose();
    }

      /// <summary>
      /// This method draws the backwall for the axis (that we are looking at from the
      /// top in our canvas).  THIS METHOD IS MADE PUBLIC FOR LEGACY PURPOSES ONLY, i.e. so the 
      /// software that stitches together .PDFs containing colormap info for the axis for
      /// contact maps will still work.
      /// </summary>
      /// <param name="g">The rendering area for the graph.</param>
      public void FillBackWall(Graphics g)
      {
         RectangleF backwallBox = new RectangleF(_xOrigin, _yOrigin - _height, _width, _height);
         Backwall.DrawBackWall(g, backwallBox);
      }

      /// <summary>
      /// Gets the longest label length.
      /// </summary>
      /// <param name="g">The g.</param>
      /// <param name="labels">The labels.</param>
      /// <returns></returns>
      public float MaxLabelLength(Graphics g, string[] labels)
      {
         int maxLength = -1;
         string longestString = string.Empty;

         foreach (string label in labels)
         {
            if (maxLength < label.Length)
            {
               maxLength = label.Length;
               longestString = (string)label.Clone();
            }
         }
         if (longestString != string.Empty)
            return StringSizeInWorldCoordinates(g, _font, longestString).Width;
         else
            return 0.0f;
      }

      /// <summary>
      /// Handles the transform for the AxisView.
      /// </summary>
      /// <param name="g">A Graphics instance.</param>
      public override void ConstrainRegion(Graphics g)
      {
         g.TranslateTransform(_xOrigin, _yAxisTop);
         g.ScaleTransform(_width, _height);
      }
      #endregion

      #region Observer

      /// <summary>
      /// Update function as aprt of observer-subject relationship.
      /// </summary>
      /// <param name="s"></param>
      public override void update(Subject s)
      {
         notify();
      }
      #endregion

      #region Drawing functions
      /// <summary>
      /// Draws the x ticks.
      /// </summary>
      /// <param name="g">The g.</param>
      /// <param name="f">The f.</param>
      /// <param name="tickPos">The tick pos.</param>
      /// <param name="ticks">The ticks.</param>
      protected void DrawXTicks(Graphics g, Font f, double[] tickPos, string[] ticks)
      {
         Pen tickPen = new Pen(_tickColor, 0.1f / g.DpiX);
         SolidBrush tickBrush = new SolidBrush(TickTextColor);
         double x;
         for (int i = 0; i < tickPos.Length; i++)
         {
            x = tickPos[i] + _xOrigin;			// calc ticks from origin!
            DrawXTick(g, f, tickPen, tickBrush, (float)x, ticks[i]);
         }
         tickPen.Dispose();
         tickBrush.Dispose();
      }

      /// <summary>
      /// Draws the y ticks.
      /// </summary>
      /// <param name="g">The g.</param>
      /// <param name="f">The f.</param>
      /// <param name="tickPos">The tick pos.</param>
      /// <param name="ticks">The ticks.</param>
      protected void DrawYTicks(Graphics g, Font f, double[] tickPos, string[] ticks)
      {
         Pen tickPen = new Pen(_tickColor, .1f / g.DpiY);
         SolidBrush tickBrush = new SolidBrush(TickTextColor);
         double y;
         for (int i = 0; i < tickPos.Length; i++)
         {
            y = _yAxisTop + tickPos[i];			// calc ticks from origin!
            DrawYTick(g, f, tickPen, tickBrush, (float)y, ticks[i]);
         }
         tickPen.Dispose();
         tickBrush.Dispose();
      }

      /// <summary>
      /// Draws an x tick.
      /// </summary>
      /// <param name="g">The drawing area for the tick mark.</param>
      /// <param name="f">The font to use for the tick label.</param>
      /// <param name="pen">The pen to use for drawing the tick.</param>
      /// <param name="solidBrush">The brush to draw the tick label value with.</param>
      /// <param name="x">The absolute position for the tick mark on the x-axis.</param>
      /// <param name="str">The string value to display as the tick's coordinate value.</param>
      public void DrawXTick(Graphics g, Font f, Pen pen, SolidBrush solidBrush, float x, string str)
      {
         if (float.IsNaN(x) || ((x - _xOrigin) < -ToleranceForTickDrawings && Math.Abs(x - _xOrigin) > ToleranceForTickDrawings) || ((x - _xOrigin) > (_width + ToleranceForTickDrawings) && Math.Abs(x - _xOrigin - _width) > ToleranceForTickDrawings))
            return;

         g.DrawLine(pen, x, _yOrigin, x, _yOrigin + TickLength);

         if (_drawGraticuleX)
            g.DrawLine(_graticulePen, x, _yAxisTop, x, _yOrigin);

         float w = StringSizeInWorldCoordinates(g, f, str).Width;
         float tickX = x - w/2f;
         RectangleF r = new RectangleF(tickX, _yOrigin+TickLength, 1, 1);

         r = DrawUnscaledText(g, str, f, solidBrush, r, LengthWiseTextPosition.Left, HeightWiseTextPosition.Top, 0.0f, false);
      }

      /// <summary>
      /// Draws the y tick.
      /// </summary>
      /// <param name="g">The g.</param>
      /// <param name="f">The f.</param>
      /// <param name="pen">The pen.</param>
      /// <param name="solidBrush">The solid brush.</param>
      /// <param name="y">The _y.</param>
      /// <param name="str">The STR.</param>
      public void DrawYTick(Graphics g, Font f, Pen pen, SolidBrush solidBrush, float y, string str)
      {
         if (float.IsNaN(y) || y > _yOrigin || ToleranceForTickDrawings < _yOrigin - _height - y)
            return;

         g.DrawLine(pen, _xOrigin, _yOrigin - y + _yAxisTop, _xOrigin - TickLength,
                           _yOrigin - y + _yAxisTop);

         if (_drawGraticuleY)
            g.DrawLine(_graticulePen, _xOrigin, _yOrigin - y + _yAxisTop, _xOrigin + _width, _yOrigin - y + _yAxisTop);

         float h = _yOrigin - y + _yAxisTop - StringSizeInWorldCoordinates(g, f, str).Height / 2.0f;

         RectangleF r = new RectangleF(XMargin, h, _xOrigin - XMargin - TickLength, 1);
         r = DrawUnscaledText(g, str, f, solidBrush, r, LengthWiseTextPosition.Right, HeightWiseTextPosition.Top, 0.0f, false);
      }
      #endregion

      #region Deprecated terms
      /// <summary>
      /// Color used to draw backwall
      /// </summary>
      [Obsolete("Replace with .Backwall.BeginColor", true), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public Color backWallBeginColor
      {
         get { return Backwall.BeginColor; }
         set { Backwall.BeginColor = value; }
      }

      /// <summary>
      /// Angle of the gradient used for backwall
      /// </summary>
      [Obsolete("Replace with .Backwall.GradientAngle", true), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public float backWallGradientAngle
      {
         get { return Backwall.GradientAngle; }
         set { Backwall.GradientAngle = value; }
      }

      /// <summary>
      /// Gradient color to use to fill the backwall
      /// </summary>
      [Obsolete("Replace with .Backwall.EndColor", true), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public Color backWallEndColor
      {
         get { return Backwall.EndColor; }
         set { Backwall.EndColor = value; }
      }

      [Obsolete("Replace with .Backwall.Fill", true), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public bool backWallFilled
      {
         get { return Backwall.Fill; }
         set { Backwall.Fill = value; }
      }
      #endregion
   }
}
