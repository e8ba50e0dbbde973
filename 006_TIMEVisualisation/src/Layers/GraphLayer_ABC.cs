/*
 * Chart layers that draw data series onto a GDI+ Graphics as lines, step curves and point symbols.
 * GraphLayer pairs an x series with a y series and subscribes to both. On Paint it maps
 * index-matched pairs through the axis transforms, draws line segments and then point symbols.
 * DataLayer plots one series against its item index. PointListDataLayer draws a point list either
 * as a thinned polyline or as a step curve, caching its North/South/East/West bounds;
 * DurationCurveLayer reuses that drawing on a DurationCurve's point list and mirrors its x range
 * about 0.5.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;

using TIME.Core;
using TIME.Core.Metadata;
using TIME.Visualisation.LegendItems;
using TIME.Visualisation.Decorators;
using TIME.DataTypes;

namespace TIME.Visualisation.Layers
{
    /// <summary>
    /// Plots y against x from two series matched by index. Axis bounds come from each series' Min
    /// and Max, widened when a series is flat.
    /// </summary>
    public class GraphLayer : GraphLayerBase
    {
        /// <summary>
        /// Series this layer observes; assign them through the xAxis and yAxis properties so the
        /// subscriptions follow the values.
        /// </summary>
        protected Data _xAxis;
        protected Data _yAxis;

        public GraphLayer(double[] x, double[] y)
        {
            // Arrays are wrapped in ArrayedData so that every constructor shares init.
            init(new ArrayedData(x), new ArrayedData(y));
        }

        public GraphLayer(Data x, Data y)
        {
            init(x, y);
        }

        public GraphLayer(Data x, Data y, Color color)
        {
            init(x, y);
            // The colour is set after init because init resets _lineColor to red.
            _lineColor = color;
        }

        public GraphLayer(double[] x, double[] y, Color color)
        {
            init(new ArrayedData(x), new ArrayedData(y));
            _lineColor = color;
        }

        //Public properties
        #region Public properties

        [Browsable(false)]
        public virtual Data xAxis
        {
            get { return _xAxis; }
            set
            {
                // Moves the subscription from the old series to the new one, so only the current
                // series reaches update. A notify is sent only when the new value is non-null, so
                // clearing an axis does not signal observers.
                if (_xAxis != null)
                {
                    _xAxis.unsubscribe(this);
                }
                _xAxis = value;
                if (_xAxis != null)
                {
                    _xAxis.subscribe(this);
                    notify();
                }
            }
        }

        [Browsable(false)]
        public virtual Data yAxis
        {
            get { return _yAxis; }
            set
            {
                if (_yAxis != null)
                {
                    _yAxis.unsubscribe(this);
                }
                _yAxis = value;
                if (_yAxis != null)
                {
                    _yAxis.subscribe(this);
                    notify();
                }
            }
        }

        public override double East
        {
            get
            {
                // Missing or empty x data gives the default range 0..1 together with West.
                if (_xAxis == null || _xAxis.itemCount() == 0)
                {
                    return 1;
                }
                // A flat series is padded by 5% of its magnitude, or by 1 at zero. All x equal to
                // 10 give West 9.5 and East 10.5; all zero give -1..1.
                if (_xAxis.Max == _xAxis.Min)
                {
                    return _xAxis.Max + (_xAxis.Max == 0.0 ? 1.0 : Math.Abs(_xAxis.Max)*0.05);
                }
                return _xAxis.Max;
            }
        }

        public override double West
        {
            get
            {
                if (_xAxis == null || _xAxis.itemCount() == 0)
                {
                    return 0;
                }
                if (_xAxis.Max == _xAxis.Min)
                {
                    return _xAxis.Min - (_xAxis.Min == 0.0 ? 1.0 : Math.Abs(_xAxis.Min)*0.05);
                }
                return _xAxis.Min;
            }
        }

        public override double North
        {
            get
            {
                // The y bounds follow the same pattern: all y equal to 10 give South 9.5 and North
                // 10.5, all zero give -1..1, and no data gives 0..1.
                if (_yAxis == null || _yAxis.itemCount() == 0)
                {
                    return 1;
                }
                if (_yAxis.Max == _yAxis.Min)
                {
                    return _yAxis.Max + (yAxis.Max == 0.0 ? 1.0 : yAxis.Max*0.05);
                }
                return _yAxis.Max;
            }
        }

        public override double South
        {
            get
            {
                if (_yAxis == null || _yAxis.itemCount() == 0)
                {
                    return 0;
                }
                if (_yAxis.Max == _yAxis.Min)
                {
                    return _yAxis.Min - (yAxis.Min == 0.0 ? 1.0 : yAxis.Min*0.05);
                }
                return _yAxis.Min;
            }
        }

        //Layer overrides
        public override Data data
        {
            get { return null; }
        }

        public override LegendItemGroup LegendItemGroup
        {
            get
            {
                // Builds a one-item legend; when points are shown, the icon also carries the point
                // symbol, fill, outline and size.
                var slci = new SingleLegendItem(ToString(), _lineColor);
                slci.numFormat = LegendFormatString;
                if (_showPoints)
                {
                    slci.legendIcon = new GraphLegendIcon(
                        1, _lineColor, Points.Symbol, pointFill, pointOutline, pointSize);
                }
                else
                {
                    slci.legendIcon = new GraphLegendIcon(1, _lineColor);
                }

                LegendItemGroup lig = new LegendItemGroup(new LegendItem[] { slci });
                lig.individualItems = true;
                return lig;
            }
        }

        public override bool visible
        {
            get
            {
                // Reports hidden whenever either series is missing or holds no data, whatever the
                // stored flag says; the setter writes straight to the base flag.
                if (_xAxis == null || !_xAxis.HasData || _yAxis == null || !_yAxis.HasData)
                {
                    return false;
                }
                return base.visible;
            }
            set
            {
                base.visible = value;
            }
        }

        #endregion

        protected void init(Data x, Data y)
        {
            // Assigning through the properties subscribes the layer to both series. The defaults
            // that follow overwrite colours, so a constructor must set its colour after this call.
            xAxis = x;
            yAxis = y;
            _lineColor = Color.Red;
            _showlines = true;
            _showPoints = true;
            _pointFill = Color.Red;
            _pointOutline = Color.Black;
            _pointSize = 3;
            _pointColorIsLineColor = true;
        }

        //Observer/Subject inmplementations
        public override void update(Subject s)
        {
            // Only changes from the two observed series are passed on to this layer's own
            // observers.
            if (s == _xAxis || s == _yAxis)
            {
                notify();
            }
        }

        public override void Paint(Graphics g, AxisTransform atX, AxisTransform atY)
        {
            // Lines need at least two points and symbols need at least one. drawLines must run
            // first: drawPoints transforms the pts array in place into device coordinates, while
            // drawLines reads it in world coordinates.
            PointF[] pts = getPoints(atX, atY);
            if (pts.Length > 1 && _showlines)
            {
                drawLines(g, pts, atX, atY);
            }
            if (showPoints && pts.Length > 0)
            {
                drawPoints(g, pts);
            }
        }

        /// <summary>
        /// Pairs x[i] with y[i] up to the shorter series and drops any pair in which either value
        /// is NaN or infinite. With 5 x values and 3 y values, at most 3 points result. Each kept
        /// value goes through its axis transform.
        /// </summary>
        protected virtual PointF[] getPoints(AxisTransform atX, AxisTransform atY)
        {
            int l;
            if (_xAxis == null || _yAxis == null)
            {
                l = 0;
            }
            else
            {
                l = Math.Min(_xAxis.itemCount(), _yAxis.itemCount());
            }

            List<PointF> pts = new List<PointF>();

            for (int i = 0; i < l; i++)
            {
                if (!isNaNOrInfinity(_xAxis[i]) && !isNaNOrInfinity(_yAxis[i]))
                {
                    pts.Add(new PointF((float) atX.Function(_xAxis[i]), (float) atY.Function(_yAxis[i])));
                }
            }

            return pts.ToArray();
        }

        /// <summary>
        /// Draws with the world transform removed, so the pen width applies in device units rather
        /// than being scaled. It maps the clip corners through the current transform to get a
        /// device origin and a scale for each axis, then converts each point by hand.
        /// </summary>
        private void drawLines(Graphics g, PointF[] pts, AxisTransform atX, AxisTransform atY)
        {
            g.SmoothingMode = smoothingMode;
            System.Drawing.Drawing2D.GraphicsState gs = g.Save();

            float right = g.ClipBounds.Right;
            float left = g.ClipBounds.Left;
            float top = g.ClipBounds.Top;
            float bottom = g.ClipBounds.Bottom;
            PointF[] points = new PointF[2];
            points[0] = new PointF(left, top);
            points[1] = new PointF(right, bottom);
            using (System.Drawing.Drawing2D.Matrix transform = g.Transform)
                transform.TransformPoints(points);

            // Corner offsets and the origin are truncated to whole device units.
            int deltaY = (int) (points[1].Y - points[0].Y);
            int deltaX = (int) (points[1].X - points[0].X);
            int base_x = (int) points[0].X;
            int base_y = (int) points[1].Y;

            double sx;
            // A zero-width or zero-height clip gives a zero scale instead of a division by zero,
            // which collapses that axis onto the origin.
            if (right == left)
            {
                sx = 0;
            }
            else
            {
                sx = (((double) deltaX)/(right - left));
            }
            double sy;
            if (top == bottom)
            {
                sy = 0;
            }
            else
            {
                sy = (((double) deltaY)/(top - bottom));
            }
            g.ResetTransform();

            Pen myPen = new Pen(_lineColor, (float) _penWidth);
            myPen.DashStyle = dashStyle;

            double last_x = pts[0].X;
            double last_y = pts[0].Y;
            PointF last = new PointF(0, 0);
            last.X = (float) (base_x + (last_x - left)*sx);
            last.Y = (float) (base_y - (last_y - bottom)*sy);
            for (int i = 1, l = pts.Length; i < l; i++)
            {
                last_x = pts[i].X;
                double llast_y = last_y;
                last_y = pts[i].Y;
                // A NaN or infinite y is turned into the y series' NullValue, so it breaks the
                // line like any null.
                if (double.IsNaN(last_y) || double.IsInfinity(last_y))
                {
                    last_y = _yAxis.NullValue;
                }

                PointF next = new PointF(0, 0);
                next.X = (float) (base_x + (last_x - left)*sx);
                next.Y = (float) (base_y - (last_y - bottom)*sy);

                // A segment is drawn only when neither end has a y equal to NullValue, leaving a
                // gap. last still advances, so the next segment starts from the skipped point.
                if (last_y != _yAxis.NullValue && llast_y != _yAxis.NullValue)
                {
                    try
                    {
                        g.DrawLine(myPen, last, next);
                    }
                    catch (Exception ex)
                    {
                        // A failed DrawLine is logged and the loop carries on with the remaining
                        // segments.
                        Management.Log.WriteError(this, ex.Message);
                    }
                }
                last = next;
            }
            myPen.Dispose();
            // Restoring the saved state brings back the transform that was reset above.
            g.Restore(gs);
        }

        protected Pen getLinePen(Graphics g)
        {
            // Width is the smaller of 1/DpiX and 1e-5. On a 96 dpi surface 1/96 is about 0.0104,
            // so the width comes out as 1e-5.
            return new Pen(_lineColor, Math.Min(1.0f/g.DpiX, 1e-5f));
        }

        /// <summary>
        /// Converts the visible clip corners and every point to device coordinates, then removes
        /// the transform and the clip. A symbol is drawn centred on each point lying between the
        /// two corners. The caller's pts array is overwritten with device coordinates.
        /// </summary>
        protected void drawPoints(Graphics g, PointF[] pts)
        {
            System.Drawing.Drawing2D.GraphicsState gs = g.Save();
            PointF[] bounds = new PointF[] {
		        new PointF(g.VisibleClipBounds.Left, g.VisibleClipBounds.Bottom), 
		        new PointF(g.VisibleClipBounds.Right, g.VisibleClipBounds.Top) };
            using (System.Drawing.Drawing2D.Matrix transform = g.Transform)
            {
                transform.TransformPoints(bounds);
                transform.TransformPoints(pts);
            }

            // The first corner moves back one device unit on both axes, which widens the accepted
            // range by one unit on that side.
            bounds[0].X -= 1;
            bounds[0].Y -= 1;

            g.ResetTransform();
            g.ResetClip();
            foreach (PointF p in pts)
            {
                if (p.X >= bounds[0].X && p.X <= bounds[1].X && p.Y >= bounds[0].Y && p.Y <= bounds[1].Y)
                {
                    // The symbol square is 2*pointSize wide and centred on the point; with the
                    // default size 3 it spans p-3 to p+3.
                    Points.Symbol.DrawInSquare(g, new RectangleF(p.X - pointSize, p.Y - pointSize,
                                                                    2*pointSize, 2*pointSize), pointFill, pointOutline);
                }
            }
            g.Restore(gs);
        }

        //Static helpers
        public static double[] DataToArray(Data x)
        {
            // Copies the first itemCount values, by index, into a new array.
            double[] x2 = new double[x.itemCount()];
            for (int i = 0; i < x2.Length; i++)
            {
                x2[i] = x[i];
            }
            return x2;
        }
    }

    /// <summary>
    /// Plots one series against its item index: x runs from 0 to count-1 and y spans the series'
    /// Min and Max. Both base axes are the same series.
    /// </summary>
    [WorksWith(typeof(ResizeableData))]
    [WorksWith(typeof(TIME.DataTypes.ArrayedData))]
    public class DataLayer : GraphLayer, Observer
    {
        public Data _data;

        public DataLayer(Data d, Color c)
            : base(d, d)
        {
            // The base constructor sets both axes to d and applies init's defaults, so the colour
            // is assigned afterwards.
            _lineColor = c;
            _data = d;
            if (d != null)
            {
                d.subscribe(this);
            }
        }

        public DataLayer(Data d) : base(d, d)
        {
            _data = d;
            if (d != null)
            {
                d.subscribe(this);
            }
        }

        public override double East
        {
            get
            {
                // With 5 items East is 4, giving an x range of 0..4. One item or none gives 0..1.
                if (_data == null)
                {
                    return 1;
                }
                int c = _data.itemCount();
                if (c <= 1)
                {
                    return 1;
                }
                return c - 1;
            }
        }

        public override double West
        {
            get { return 0; }
        }

        public override double North
        {
            get
            {
                if (_data == null)
                {
                    return 1;
                }
                int c = _data.itemCount();
                // Two or more items give the range Min..Max. With fewer, South is 0 and North is
                // South + 1 = 1; with no series, both report 1.
                if (c > 1)
                {
                    return _data.Max;
                }
                return South + 1;
            }
        }

        public override double South
        {
            get
            {
                if (_data == null)
                {
                    return 1;
                }
                int c = _data.itemCount();
                if (c > 1)
                {
                    return _data.Min;
                }
                return 0;
            }
        }

        public override Data data
        {
            get { return _data; }
        }

        public override LegendItemGroup LegendItemGroup
        {
            get
            {
                return
                    new LegendItemGroup(new LegendItem[]
                                            {new SingleLegendItem(ToString(), _lineColor)
                                                 {
                                                     legendIcon = new GraphLegendIcon(1, _lineColor)
                                                 }});
            }
        }

        public override bool visible
        {
            // A plain flag; unlike GraphLayer, it does not check that the series holds data.
            get { return _visible; }
            set { _visible = value; }
        }

        public override void update(Subject s)
        {
            // Null subjects are ignored, and only changes from _data are forwarded.
            if (s == null)
            {
                return;
            }

            if (s == _data)
            {
                notify();
            }
        }

        public override void Paint(Graphics g, AxisTransform atX, AxisTransform atY)
        {
            if (_data == null) return;
            int n = _data.itemCount();
            if (n == 0) return;

            double l, t, r;
            // x positions do not pass through atX. They step from West by (East - West)/(n - 1),
            // which is 1 for n > 1, while y goes through Transform with atY. A single item draws
            // nothing because the loop starts at 1.
            double delta = (East - West)/(n - 1);

            float w = adjustPensize(g);
            Pen p = new Pen(_lineColor, w);

            l = West;
            t = Transform(_data[0], atY);
            PointF last = new PointF((float) l, (float) t);
            for (int i = 1; i < n; i ++)
            {
                l += delta;
                r = t;
                t = Transform(_data[i], atY);
                // A NaN or infinite transformed y becomes NullValue. A segment is skipped when
                // either of its ends equals NullValue, leaving a gap.
                if (double.IsNaN(t) || double.IsInfinity(t)) t = _data.NullValue;

                PointF next = new PointF((float) l, (float) t);

                if (t != _data.NullValue && r != _data.NullValue)
                {
                    g.DrawLine(p, last, next);
                }
                last = next;
            }
            p.Dispose();
        }

        public void setData(Data d)
        {
            // Changes only the series used for bounds, painting and update; the base xAxis and
            // yAxis keep their earlier values.
            if (_data != null)
            {
                _data.unsubscribe(this);
            }
            _data = d;
            if (_data != null)
            {
                _data.subscribe(this);
            }
        }
    }

    /// <summary>
    /// Draws a PointListData either as a thinned polyline or as a step curve. The bounds live in
    /// fields and are refreshed by setNSWE on each Paint and on each change notification.
    /// </summary>
    [WorksWith(typeof(PointListData))]
    public class PointListDataLayer : GraphLayerBase
    {
        /// <summary>
        /// Fraction of each axis extent that a segment must reach on at least one axis before the
        /// thinned drawing emits it.
        /// </summary>
        public const float MIN_LENGTH_FRACTION_AVOID_DASHING = .001f;

        protected bool _avoidDashing = true;

        protected Color _colour;
        private PointListData _data;
        protected double _east;
        /// <summary>
        /// Set while update runs, so any notification that comes back to update during notify is
        /// ignored.
        /// </summary>
        protected bool currentlyNodified = false;
        protected double _north;
        protected double _south;
        protected double _west;

        public PointListDataLayer(PointListData data, Color colour)
        {
            init(data, colour);
        }

        public PointListDataLayer(PointListData data)
        {
            init(data, Color.Red);
        }

        protected PointListDataLayer()
        {
            // Leaves the data unset for subclasses that supply their own source and run their own
            // init.
            _colour = Color.Red;
        }

        [Description("Colour of the duration curve")]
        [Browsable(true)]
        public Color Colour
        {
            get { return _colour; }
            set
            {
                _colour = value;
                // Notifying lets observers repaint with the new setting; SmoothCurve does the
                // same.
                notify();
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Data data
        {
            get { return _data; }
        }

        public override double East
        {
            get { return _east; }
        }

        public override double West
        {
            get { return _west; }
        }

        public override double North
        {
            get { return _north; }
        }

        public override double South
        {
            get { return _south; }
        }

        [DefaultValue(true)]
        [Browsable(true)]
        [Description("Smoothen the curve (also prevents unwanted dashing of the curve for large data sets)")]
        public bool SmoothCurve
        {
            get { return _avoidDashing; }
            set
            {
                _avoidDashing = value;
                notify();
            }
        }


        public override LegendItemGroup LegendItemGroup
        {
            get
            {
                return new LegendItemGroup(new LegendItem[] {new SingleLegendItem(ToString(), _colour)});
            }
        }


        private void init(PointListData data, Color colour)
        {
            // Drops any earlier subscription before subscribing to the new data, then recomputes
            // the bounds and clears constrained.
            if (_data != null)
            {
                _data.unsubscribe(this);
            }
            _data = data;
            if (_data != null)
            {
                _data.subscribe(this);
            }
            _colour = colour;
            setNSWE();
            constrained = false;
        }

        protected void setNSWE(PointListData p)
        {
            // Null or empty data gives South 0, North 1, East 0 and West 1.
            if (p == null || p.count() == 0)
            {
                _south = 0;
                _north = 1;
                _east = 0;
                _west = 1;
                return;
            }

            _east = p.xMax;
            _west = p.xMin;
            // A flat range is widened by 1 upward: x values all equal to 2 give West 2 and East 3.
            if (_east == _west)
            {
                _east++;
            }

            _south = p.yMin;
            _north = p.yMax;
            if (_south == _north)
            {
                _north++;
            }

            // The hook runs only for non-empty data, after the flat-range widening.
            ensureMinBoundaries();
        }

        protected virtual void setNSWE()
        {
            setNSWE(_data);
        }

        /// <summary>
        /// Hook for subclasses to adjust the computed bounds; it does nothing here.
        /// </summary>
        protected virtual void ensureMinBoundaries()
        {
        }


        public override void Paint(Graphics g, AxisTransform atX, AxisTransform atY)
        {
            // Bounds are refreshed before the null check, so a missing source leaves the default
            // bounds in place.
            setNSWE();

            if (_data == null) return;

            float w = adjustXPensize(g);
            Pen xPen = new Pen(_colour, w);

            w = adjustYPensize(g);
            Pen yPen = new Pen(_colour, w);

            // The thinned path uses a pen as narrow as the thinner of the X and Y pens.
            Pen thinPen = new Pen(_colour, Math.Min(xPen.Width, yPen.Width));
            try
            {
                if (_avoidDashing) paintAvoidDashing(g, atX, atY, thinPen);
                else paintBasic(g, atX, atY, xPen, yPen);
            }
            catch (OverflowException e)
            {
                // An OverflowException during drawing is caught and dropped, ending the drawing
                // early. The finally block disposes all three pens in every case.
                string s = e.Message;
            }
            finally
            {
                xPen.Dispose();
                yPen.Dispose();
                thinPen.Dispose();
            }
        }

        /// <summary>
        /// Draws from the last emitted point to the current one only when farEnough holds, so short
        /// steps build up until one crosses a threshold. With North - South of 200, the y threshold
        /// is 0.2. Fewer than two points draw nothing.
        /// </summary>
        protected virtual void paintAvoidDashing(Graphics g, AxisTransform atX, AxisTransform atY, Pen q)
        {
            PointF last, next;

            PointListData _data = PointListData();

            int count = _data.count();
            if (count < 2) return;

            float x = 0, y = 0;
            float llx = 0, lly = 0;
            llx = x = (float) Transform(_data.xValue(1), atX);
            lly = y = (float) Transform(_data.yValue(1), atY);

            float diffY = (float) Math.Abs(North - South)*MIN_LENGTH_FRACTION_AVOID_DASHING;
            float diffX = (float) Math.Abs(East - West)*MIN_LENGTH_FRACTION_AVOID_DASHING;

            for (int i = 0; i < count; i ++)
            {
                x = (float) Transform(_data.xValue(i), atX);
                y = (float) Transform(_data.yValue(i), atY);

                if (farEnough(x, y, llx, lly, diffX, diffY))
                {
                    last = new PointF(llx, lly);
                    next = new PointF(x, y);
                    g.DrawLine(q, last, next);
                    llx = x;
                    lly = y;
                }
            }
        }

        /// <summary>
        /// Overridable source for both drawing paths, so a subclass can paint a different point
        /// list.
        /// </summary>
        protected virtual PointListData PointListData()
        {
            return _data;
        }


        protected bool farEnough(float x1, float y1, float x2, float y2, float minXExtent, float minYExtent)
        {
            // True when the points differ by at least the minimum on either axis; differences
            // below both minimums reject the segment.
            return (Math.Abs(x1 - x2) >= minXExtent || Math.Abs(y1 - y2) >= minYExtent);
        }


        /// <summary>
        /// Draws a step curve. For each point it draws a horizontal segment with q at the previous
        /// y, from the previous x to the current x, then a vertical segment with p at the current x
        /// to the current y. Points (0,5) and (1,8) give (0,5)-(1,5), then (1,5)-(1,8). Paint
        /// passes the Y pen as q and the X pen as p.
        /// </summary>
        protected virtual void paintBasic(Graphics g, AxisTransform atX, AxisTransform atY, Pen p, Pen q)
        {
            PointF last, next;

            PointListData _data = PointListData();
            int l = _data.count();
            // we are checking the index of the array, which start at 0, and goes up to count() -1
            for (int i = 1; i < l; i ++)
            {
                float x = (float) Transform(_data.xValue(i), atX);
                float y = (float) Transform(_data.yValue(i - 1), atY);

                last = new PointF((float) Transform(_data.xValue(i - 1), atX), y);
                next = new PointF(x, y);
                g.DrawLine(q, last, next);
                last = next;

                next = new PointF(x, (float) atY.Function(_data.yValue(i)));
                g.DrawLine(p, last, next);
            }
        }

        public override void update(Subject s)
        {
            // The flag blocks re-entry while notify runs, since notifications from the layer
            // itself are accepted below.
            if (currentlyNodified) return;
            currentlyNodified = true;

            // Changes from the data or from the layer itself recompute the bounds before observers
            // are told.
            if (s == _data || s == this)
            {
                setNSWE();
                notify();
            }

            currentlyNodified = false;
        }
    }

    #region DurationCurveLayerClass

    /// <summary>
    /// Draws the point list of a DurationCurve built from a Data series and can extend it to x = 1
    /// at its last y value.
    /// </summary>
    public class DurationCurveLayer : PointListDataLayer
    {
        /// <summary>
        /// Default for _minDistFromPercentBoundaries. ensureMinBoundaries uses it to keep East at
        /// least this value and West at most 1 minus it.
        /// </summary>
        public const double MIN_DIST_FROM_PERCENTAGE_BOUNDARIES = .0001;
        protected TIME.Science.Statistics.DurationCurve _dCurve;
        /// <summary>
        /// When true, both drawing paths add a closing segment out to x = 1.
        /// </summary>
        protected bool _doDrawHundredPercent = true;
        protected double _minDistFromPercentBoundaries;

        public DurationCurveLayer(Data data, Color colour)
        {
            init(data, colour);
        }

        public DurationCurveLayer(Data data)
        {
            init(data, Color.Red);
        }

        public DurationCurveLayer()
        {
            init(null, Color.Red);
        }

        public DurationCurveLayer(Color colour)
        {
            init(null, colour);
        }


        public TIME.Science.Statistics.DurationCurve dCurve
        {
            get { return _dCurve; }
        }

        public override Data data
        {
            // Reads through to the curve's data. Every constructor runs init, which creates
            // _dCurve.
            get { return _dCurve.data; }
        }

        [Browsable(false)]
        public double minDistFromPercentBoundaries
        {
            get { return _minDistFromPercentBoundaries; }
            set
            {
                // Only values strictly between 0 and 0.5 are stored. 0.2 is accepted; 0 or 0.5 are
                // ignored and the old value is kept.
                if (value > 0 && value < .5)
                    _minDistFromPercentBoundaries = value;
            }
        }

        public override LegendItemGroup LegendItemGroup
        {
            get
            {
                LegendItemGroup lig = new LegendItemGroup(new LegendItem[]
                                                              {
                                                                  new SingleLegendItem(ToString(), _colour)
                                                              });
                lig.individualItems = true;
                return lig;
            }
        }


        protected virtual void init(Data data, Color colour)
        {
            // The boundary distance returns to its default on every call, including setData.
            _minDistFromPercentBoundaries = MIN_DIST_FROM_PERCENTAGE_BOUNDARIES;
            if (_dCurve == null)
            {
                // The first call creates the curve through curveDescription and subscribes to it.
                // Later calls pass new data to the existing curve only when it differs, so there
                // is only one subscription.
                _dCurve = curveDescription(data);
                _dCurve.subscribe(this);
            }
            else
            {
                if (_dCurve.data != data)
                {
                    _dCurve.data = data;
                }
            }

            _colour = colour;
            setNSWE();
            constrained = false;
        }

        protected virtual TIME.Science.Statistics.DurationCurve curveDescription(Data data)
        {
            // Factory hook so that subclasses can supply a different DurationCurve.
            return new TIME.Science.Statistics.DurationCurve(data);
        }

        public virtual void setData(Data d)
        {
            // Reuses init with the current colour, which also recomputes the bounds.
            init(d, Colour);
        }


        /// <summary>
        /// Takes the bounds from the curve's point list, or the defaults when there is no curve,
        /// then mirrors the x range. With no curve, East 0 and West 1 come out unchanged after
        /// mirroring.
        /// </summary>
        protected override void setNSWE()
        {
            if (_dCurve == null)
            {
                setNSWE((PointListData) null);
            }
            else
            {
                setNSWE(_dCurve.curve);
            }
            makeXaxisSymetrical();
        }

        protected void makeXaxisSymetrical()
        {
            // Keeps the wider side to make the x range symmetric about 0.5. West 0.1 and East 0.8
            // give newWest 0.2; West stays 0.1 and East becomes 0.9.
            double newWest = 1 - _east;
            _west = Math.Min(newWest, _west);
            _east = 1 - _west;
        }


        protected override void ensureMinBoundaries()
        {
            // Runs inside setNSWE before the mirroring. With the default 0.0001, East is at least
            // 0.0001 and West at most 0.9999.
            _east = Math.Max(_east, _minDistFromPercentBoundaries);
            _west = Math.Min(_west, 1 - _minDistFromPercentBoundaries);
        }

        /// <summary>
        /// Same thinning as the base version, but it starts at the first point. The closing segment
        /// to x = 1 starts from the last emitted point and is drawn only when it also passes
        /// farEnough.
        /// </summary>
        protected override void paintAvoidDashing(Graphics g, AxisTransform atX, AxisTransform atY, Pen q)
        {
            PointF last, next;

            PointListData _data = _dCurve.curve;
            int count = _data.count();
            if (count < 2) return;

            float x = 0, y = 0;
            float llx = 0, lly = 0;
            llx = x = (float) Transform(_data.xValue(0), atX);
            lly = y = (float) Transform(_data.yValue(0), atY);

            float diffY = (float) Math.Abs(North - South)*MIN_LENGTH_FRACTION_AVOID_DASHING;
            float diffX = (float) Math.Abs(East - West)*MIN_LENGTH_FRACTION_AVOID_DASHING;

            for (int i = 1; i < count; i ++)
            {
                x = (float) Transform(_data.xValue(i), atX);
                y = (float) Transform(_data.yValue(i), atY);

                if (farEnough(x, y, llx, lly, diffX, diffY))
                {
                    last = new PointF(llx, lly);
                    next = new PointF(x, y);
                    g.DrawLine(q, last, next);
                    llx = x;
                    lly = y;
                }
            }

            //Always final 100%
            if (_doDrawHundredPercent)
            {
                x = (float) Transform(1, atX);
                y = (float) Transform(_data.yValue(_data.count() - 1), atY);
                if (farEnough(x, y, llx, lly, diffX, diffY))
                {
                    last = new PointF(llx, lly);
                    next = new PointF(x, y);
                    g.DrawLine(q, last, next);
                }
            }
        }

        protected override void paintBasic(Graphics g, AxisTransform atX, AxisTransform atY, Pen p, Pen q)
        {
            PointF last;
            PointF next = new PointF(0, 0);

            PointListData _data = _dCurve.curve;
            int l = _data.count();

            // we are checking the index of the array, which start at 0, and goes up to count() -1
            if (l == 0) return;

            float x = 0, y = 0;
            // next is seeded at the first point, so a single-point curve still gets its closing
            // segment: a point at (0.3, 5) gives a line from (0.3, 5) to (1, 5).
            next = new PointF((float) Transform(_data.xValue(0), atX), (float) atY.Function(_data.yValue(0)));
            for (int i = 1; i < l; i ++)
            {
                x = (float) Transform(_data.xValue(i), atX);
                y = (float) Transform(_data.yValue(i - 1), atY);

                last = new PointF((float) Transform(_data.xValue(i - 1), atX), y);
                next = new PointF(x, y);
                g.DrawLine(q, last, next);
                last = next;

                next = new PointF(x, (float) atY.Function(_data.yValue(i)));
                g.DrawLine(p, last, next);
            }

            //Always final 100%
            if (_doDrawHundredPercent)
            {
                // The closing segment continues from the last vertical end at the final y and is
                // drawn with the X pen.
                last = next;
                x = (float) Transform(1, atX);
                next = new PointF(x, (float) atY.Function(_data.yValue(_data.count() - 1)));
                g.DrawLine(p, last, next);
            }
        }

        public override void Paint(Graphics g, AxisTransform atX, AxisTransform atY)
        {
            setNSWE();

            // Checks _dCurve rather than the point-list field, which this class never sets.
            if (_dCurve == null) return;

            float w = adjustXPensize(g);
            Pen xPen = new Pen(_colour, w);

            w = adjustYPensize(g);
            Pen yPen = new Pen(_colour, w);

            Pen thinPen = new Pen(_colour, Math.Min(xPen.Width, yPen.Width));
            try
            {
                if (_avoidDashing) paintAvoidDashing(g, atX, atY, thinPen);
                else paintBasic(g, atX, atY, xPen, yPen);
            }
            catch (OverflowException e)
            {
                string s = e.Message;
            }
            finally
            {
                xPen.Dispose();
                yPen.Dispose();
                thinPen.Dispose();
            }
        }


        public override void update(Subject s)
        {
            if (currentlyNodified) return;
            currentlyNodified = true;

            // Reacts to notifications from the curve object itself, not from its data series.
            if (s == _dCurve ||
                s == this)
            {
                setNSWE();
                notify();
            }
            currentlyNodified = false;
        }
    }

    #endregion
}
