/*
 * Plots a TimeSeries as a line graph on time and value axes. It can also draw a marker at each
 * point and show the series' uncertainty as shaded columns or percentile lines. The horizontal
 * axis is in days since DateTime's tick origin: setNSWE computes the west and east bounds from the
 * series' start and end, and the south and north bounds from its values and, when uncertainty is
 * shown, from its percentiles. Paint turns clip bounds into pixel ratios, resets the transform and
 * draws in device pixels, using the GraphicsInfo struct to hand those ratios to the uncertainty
 * painters. setData and update keep the subscription and extents current and notify observers.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using TIME.Core;
using TIME.Core.Uncertainty;
using TIME.DataTypes;
using TIME.Visualisation.Colors;
using TIME.Visualisation.Decorators;
using TIME.Visualisation.LegendItems;
using TIME.Visualisation.Symbols;
using TIME.Core.Metadata;

namespace TIME.Visualisation.Layers
{
    [WorksWith(typeof(TimeSeries))]
    public class TimeSeriesLayer : GraphLayerBase
    {
        /// <summary>
        /// The cached bounds are recomputed by setNSWE; the horizontal ones are in days and the
        /// vertical ones in data units.
        /// </summary>
        double _east = 0;
        protected LegendItem[] _legendItems;

        double _north = 0;

        double _south = 0;
        protected TimeSeries _timeSeries;
        protected UncertaintyInfo _unInfo;

        double _west = 0;

        public TimeSeriesLayer(TimeSeries ts, Color colour)
        {
            setData(ts);
            init(colour);
        }

        /// <summary>
        /// Uses the metadata's single color when the metadata provides one, and black otherwise.
        /// </summary>
        public TimeSeriesLayer(TimeSeries ts)
        {
            setData(ts);
            var color = Color.Black;
            if (ts != null && ts.metadata != null)
            {
                var p = ts.metadata as ISingleColorProvider;
                if( p != null )
                {
                    color = p.color;
                }
            }
            init(color);
        }

        public TimeSeriesLayer()
        {
            init(Color.Black);
        }

        [System.ComponentModel.Description("Properties pertaining to Uncertainty visualisation")]
        public UncertaintyInfo Uncertainty
        {
            // Created on first use and subscribed to, so changes to the uncertainty settings reach
            // this layer's update. setNSWE also reads it, so it exists once data is set.
            get
            {
                if (_unInfo == null)
                {
                    _unInfo = new UncertaintyInfo();
                    _unInfo.subscribe(this);
                }
                return _unInfo;
            }
        }

        public override Data data
        {
            get { return _timeSeries; }
        }

        public TimeSeries timeSeries
        {
            get { return _timeSeries; }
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
        public override bool visible
        {
            get
            {
                // A missing or empty series hides the layer whatever the stored setting is; the
                // setter still records that setting.
                if (data == null || !data.HasData)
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

        public override LegendItemGroup LegendItemGroup
        {
            get
            {
                // Without a series the legend is empty.
                if (_timeSeries == null)
                {
                    return new LegendItemGroup();
                }

                SingleLegendItem item = new SingleLegendItem(this.ToString(), _lineColor);
                item.numFormat = LegendFormatString;
                if (this.Points.DrawPoints)
                {
                    item.legendIcon = new GraphLegendIcon(_penWidth, _lineColor, this.Points.Symbol, this.Points.PointFill, this.Points.PointOutline, this.Points.PointSize);
                }
                else
                {
                    item.legendIcon = new GraphLegendIcon(_penWidth, _lineColor);
                }
                var legendItemGroup = new LegendItemGroup(new LegendItem[] { item });
                // The group is marked so its entry is listed on its own.
                legendItemGroup.individualItems = true;
                return legendItemGroup;
            }
        }
        protected virtual void setNSWE()
        {
            // An empty series gets a default vertical range of 0..1. Otherwise the bounds start
            // inverted so the first Min and Max calls replace them.
            if (_timeSeries.itemCount() == 0)
            {
                _south = 0;
                _north = 1;
            }
            else
            {
                _south = double.MaxValue;
                _north = double.MinValue;
                UpdateVerticalExtent(_timeSeries);
                // When uncertainty is shown, the lower and upper percentile series are folded in
                // so their bands fit vertically.
                if (Uncertainty.ShowUncertainty)
                {
                    DataUncertainty u = _timeSeries.uncertainty;
                    if (u != null)
                    {
                        Data percentile;
                        percentile = u.percentile(u.LowerPercentile);
                        UpdateVerticalExtent(percentile);
                        percentile = u.percentile(u.UpperPercentile);
                        UpdateVerticalExtent(percentile);
                    }
                }
            }

            DateTime start = _timeSeries.Start;
            long incPerDay;
            // The difference is the number of ticks in one day, so west and east become fractional
            // day counts since the tick origin. timeFor reverses this.
            incPerDay = start.AddDays(1).Ticks - start.Ticks;
            _west = (double)start.Ticks / (double)incPerDay;
            _east = (double)_timeSeries.End.Ticks / (double)incPerDay;
        }

        public DateTime timeFor(Coordinate coord)
        {
            long ticks;
            DateTime start = _timeSeries.Start;
            long incPerDay;
            incPerDay = start.AddDays(1).Ticks - _timeSeries.Start.Ticks;
            // Turns a horizontal coordinate in days back into ticks and then into a DateTime. For
            // example, E = 1.5 gives 1.5 days of ticks past DateTime.MinValue.
            ticks = (long)(coord.E * incPerDay);
            return new DateTime(ticks);
        }
        private void UpdateVerticalExtent(Data ts)
        {
            if (ts != null)
            {
                // Widens the running bounds by this data's range, then falls back to 0..1 when a
                // bound is NaN, equals the data's null marker, or was never lowered from its
                // starting value.
                _south = Math.Min(ts.Min, _south);
                _north = Math.Max(ts.Max, _north);
                if (double.IsNaN(_south) || double.IsNaN(_north) || double.IsNaN(_north - _south))
                {
                    _south = 0;
                    _north = 1;
                    return;
                }
                if (ts.hasNullValues)
                {
                    if (_south == ts.NullValue || _north == ts.NullValue)
                    {
                        _south = 0;
                        _north = 1;
                        return;
                    }
                }
                if (_south == double.MaxValue)
                {
                    _south = 0;
                    _north = 1;
                    return;
                }
                // A flat range is widened by 10 percent each way, with the factors swapped for
                // negative values so south stays below north. For example, 5..5 becomes 4.5..5.5
                // and -5..-5 becomes -5.5..-4.5. South and North read the fields just set.
                if (Math.Abs(_south - _north) < 1e-7)
                {
                    _south = South > 0 ? South * 0.9 : South * 1.1;
                    _north = North > 0 ? North * 1.1 : North * 0.9;
                }
            }
        }

        protected void init(Color c)
        {
            _dashStyle = DashStyle.Solid;
            lineColor = c;
            constrained = false;
        }

        public virtual void setData(TimeSeries t)
        {
            // Unsubscribes from the previous series so only the current one can trigger update,
            // then recomputes extents before notifying.
            if (_timeSeries != null)
            {
                _timeSeries.unsubscribe(this);
            }

            _timeSeries = t;
            if (_timeSeries != null)
            {
                _timeSeries.subscribe(this);
                setNSWE();
            }
            notify();
        }
        private double GetXAxisIncrement()
        {
            // Assumes evenly spaced items across the series span. For example, 10 days over 11
            // items gives 1 day per step. Paint returns early with fewer than two items, so the
            // divisor is never zero when this is called from there.
            return (_east - _west) / (_timeSeries.count() - 1);
        }
        private void PaintConfidenceInterval(GraphicsInfo g)
        {
            PaintConfidenceLevel(Uncertainty.LowerPercentile, g);
            PaintConfidenceLevel(Uncertainty.UpperPercentile, g);
        }
        /// <summary>
        /// Draws one polyline through the given percentile at each step, advancing x by the even
        /// increment. A segment is skipped when the series value (not the percentile) at either end
        /// is the null marker.
        /// </summary>
        private void PaintConfidenceLevel(double probability, GraphicsInfo g)
        {
            DataUncertainty uncertainty = _timeSeries.uncertainty;

            double xIncrement = GetXAxisIncrement();

            double xGraphStart = _west;
            double y; //Vertical position of the point in canvas coordinates

            double prevY, thisY; //Data values at the previous and current points
            PointF prevP, thisP; //Points, in pixels

            int numSteps = _timeSeries.count();
            double nullValue = _timeSeries.NullValue;

            var scaledLine = new Pen(Uncertainty.IntervalConfidenceColor, (float)_penWidth);

            //Plot the first point
            y = uncertainty.percentile(0, probability);
            prevP = new PointF(0, 0);
            // Pixel x is the left pixel plus the transformed value's offset from the canvas's west
            // edge times the x ratio; y is measured upward from the bottom pixel in the same way.
            prevP.X = (float)(g.leftPx + (Transform(xGraphStart, g.AtX) - g.CanvasWest) * g.ratioX);
            prevP.Y = (float)(g.botPx - (Transform(y, g.AtY) - g.CanvasSouth) * g.ratioY);
            thisY = _timeSeries[0];
            for (int x = 1; x < numSteps; x++)
            {
                xGraphStart += xIncrement;
                prevY = thisY;
                thisY = _timeSeries[x];
                y = uncertainty.percentile(x, probability);
                thisP = new PointF(0, 0);
                thisP.X = (float)(g.leftPx + (Transform(xGraphStart, g.AtX) - g.CanvasWest) * g.ratioX);
                thisP.Y = (float)(g.botPx - (Transform(y, g.AtY) - g.CanvasSouth) * g.ratioY);
                if (thisY != nullValue && prevY != nullValue)
                {
                    g.g.DrawLine(scaledLine, prevP, thisP);
                }
                prevP = thisP;
            }


        }
        /// <summary>
        /// Fuzzy-box display: each step gets a column one step wide, centered on the point's x and
        /// spanning its lower to upper percentile. The column is filled with a vertical gradient
        /// whose blend follows the distribution's density.
        /// </summary>
        private void PaintUncertainty(GraphicsInfo g)
        {
            double xIncrement = GetXAxisIncrement();

            double px = _west;

            double prevY = _timeSeries[0];

            if (isNaNOrInfinity(prevY))
                prevY = _timeSeries.NullValue;

            PointF prevP = new PointF(0, 0);
            prevP.X = (float)(g.leftPx + (Transform(px, g.AtX) - g.CanvasWest) * g.ratioX);
            prevP.Y = (float)(g.botPx - (Transform(prevY, g.AtY) - g.CanvasSouth) * g.ratioY);

            PointF thisP;
            float left;
            int numSteps = _timeSeries.count();
            double step;

            // Step is the pixel width of one x increment; later columns are placed at fixed
            // multiples of it from the first column's left edge.
            step = (g.leftPx + (Transform(px + xIncrement, g.AtX) - g.CanvasWest) * g.ratioX) - prevP.X;
            RectangleF rect;

            double lowerPercentile, upperPercentile, lowerBound, upperBound;
            lowerPercentile = _timeSeries.uncertainty.percentile(0, Uncertainty.LowerPercentile);
            upperPercentile = _timeSeries.uncertainty.percentile(0, Uncertainty.UpperPercentile);

            lowerBound = g.botPx - (Transform(lowerPercentile, g.AtY) - g.CanvasSouth) * g.ratioY;
            upperBound = g.botPx - (Transform(upperPercentile, g.AtY) - g.CanvasSouth) * g.ratioY;
            left = prevP.X - (float)step / 2;
            thisP = new PointF(left, (float)upperBound);

            // Each side is at least 1 pixel, so zero-width or inverted bands still draw.
            rect = new RectangleF(thisP, new SizeF(Math.Max((float)step, 1), Math.Max((float)lowerBound - (float)upperBound, 1)));
            var brush = new LinearGradientBrush(rect, Uncertainty.UncertaintyMin, Uncertainty.GetMaxColor(_lineColor), 270, false);
            Blend b = new Blend();
            b.Positions = new float[11];
            b.Factors = new float[b.Positions.Length];
            for (int p = 0; p < b.Positions.Length; p++)
            {
                b.Positions[p] = (float)p / (float)(b.Positions.Length - 1);
                // Each blend position maps linearly onto a probability between the two
                // percentiles, and its factor is the density at that percentile divided by the
                // step's maximum density. That makes the shading strongest where values are most
                // likely.
                double probability = Uncertainty.LowerPercentile + b.Positions[p] * (Uncertainty.UpperPercentile - Uncertainty.LowerPercentile);
                b.Factors[p] = (float)_timeSeries.uncertainty.probabilityDensity(0, _timeSeries.uncertainty.percentile(0, probability)) / (float)_timeSeries.uncertainty.max(0);
            }
            brush.Blend = b;
            g.g.FillRectangle(brush, rect);
            brush.Dispose();
            //Plot the rest of the datums
            for (int x = 1; x < numSteps; x++)
            {
                double new_val;
                new_val = _timeSeries[x];
                if (isNaNOrInfinity(new_val))
                    new_val = _timeSeries.NullValue;
                // NaN or infinite values count as null here, and their columns are skipped; the
                // first column is drawn without this check.
                if (new_val != _timeSeries.NullValue)
                {
                    lowerPercentile = _timeSeries.uncertainty.percentile(x, Uncertainty.LowerPercentile);
                    upperPercentile = _timeSeries.uncertainty.percentile(x, Uncertainty.UpperPercentile);

                    lowerBound = g.botPx - (Transform(lowerPercentile, g.AtY) - g.CanvasSouth) * g.ratioY;
                    upperBound = g.botPx - (Transform(upperPercentile, g.AtY) - g.CanvasSouth) * g.ratioY;
                    thisP = new PointF(left + x * (float)step, (float)upperBound);
                    rect = new RectangleF(thisP, new SizeF(Math.Max((float)step, 1), Math.Max((float)lowerBound - (float)upperBound, 1)));
                    brush = new LinearGradientBrush(rect, Uncertainty.UncertaintyMin, Uncertainty.GetMaxColor(_lineColor), 270, false);
                    b = new Blend();
                    // One blend stop per pixel of height, kept between 2 and 41. For example, a
                    // 25-pixel column gets 25 stops and a 100-pixel column gets 41.
                    b.Positions = new float[Math.Max(Math.Min((int)rect.Height, 41), 2)];
                    b.Factors = new float[b.Positions.Length];
                    if (b.Positions.Length > 1)
                    {
                        for (int p = 0; p < b.Positions.Length; p++)
                        {
                            b.Positions[p] = (float)p / (float)(b.Positions.Length - 1);
                            double probability = Uncertainty.LowerPercentile + b.Positions[p] * (Uncertainty.UpperPercentile - Uncertainty.LowerPercentile);
                            b.Factors[p] = (float)_timeSeries.uncertainty.probabilityDensity(x, _timeSeries.uncertainty.percentile(x, probability)) / (float)_timeSeries.uncertainty.max(x);
                        }
                    }
                    else
                    {
                        b.Factors[0] = (float)_timeSeries.uncertainty.probabilityDensity(x, _timeSeries.uncertainty.percentile(x, Uncertainty.LowerPercentile)) / (float)_timeSeries.uncertainty.max(x);
                    }
                    brush.Blend = b;
                    g.g.FillRectangle(brush, rect);
                    brush.Dispose();
                }
            }

        }

        /// <summary>
        /// Carries the per-paint pixel conversion so the uncertainty painters use the same mapping
        /// as the main line.
        /// </summary>
        private struct GraphicsInfo
        {
            public Graphics g;
            public AxisTransform AtX, AtY;
            public double botPx, leftPx, ratioX, ratioY;
            public float CanvasEast, CanvasWest, CanvasNorth, CanvasSouth;

            public GraphicsInfo(Graphics g, AxisTransform atX, AxisTransform atY, double botPx, double leftPx, double ratioX, double ratioY, float canvasEast, float canvasWest, float canvasNorth, float canvasSouth)
            {
                this.g = g;
                this.AtX = atX;
                this.AtY = atY;
                this.botPx = botPx;
                this.leftPx = leftPx;
                this.ratioX = ratioX;
                this.ratioY = ratioY;
                this.CanvasEast = canvasEast;
                this.CanvasWest = canvasWest;
                this.CanvasNorth = canvasNorth;
                this.CanvasSouth = canvasSouth;
            }
        }

        public override void Paint(Graphics g, AxisTransform atX, AxisTransform atY)
        {
            #region Handle needlessness
            // The state saved here is restored at the end of painting, undoing the transform reset
            // below.
            g.SmoothingMode = smoothingMode;
            GraphicsState state = g.Save();

            if (_timeSeries == null)
            {
                return;
            }

            int numSteps = _timeSeries.count();
            if (numSteps < 2)
            {
                return;
            }
            #endregion

            #region Obtain useful values

            float right = g.ClipBounds.Right;
            float left = g.ClipBounds.Left;
            // Taking the min and max keeps top above bottom even when the clip height comes back
            // negative.
            float top = Math.Min(g.ClipBounds.Top, g.ClipBounds.Bottom); // libgdiplus: negative height under a flipped y axis
            float bot = Math.Max(g.ClipBounds.Top, g.ClipBounds.Bottom);

            PointF[] pts = new PointF[2];
            pts[0] = new PointF(left, top);
            pts[1] = new PointF(right, bot);

            using (Matrix transform = g.Transform)
                transform.TransformPoints(pts);

            int fheight = (int)(pts[1].Y - pts[0].Y);
            int fwidth = (int)(pts[1].X - pts[0].X);

            int lpoint = (int)pts[0].X;
            int botpoint = (int)pts[1].Y;

            double ratioX;
            // A zero clip extent gives a zero ratio instead of a division by zero, which puts
            // every point on the origin pixel.
            if (right == left)
            {
                ratioX = 0;
            }
            else
            {
                ratioX = fwidth / (right - left);
            }

            double ratioY;
            if (top == bot)
            {
                ratioY = 0;
            }
            else
            {
                ratioY = fheight / (top - bot);
            }
            #endregion

            // From here on drawing is in device pixels, so pen widths and marker sizes are in
            // pixels.
            g.ResetTransform();
            var graphLine = new Pen(_lineColor, (float)_penWidth);
            graphLine.DashStyle = _dashStyle;
            double px = _west;

            double prevY = _timeSeries[0];

            if (isNaNOrInfinity(prevY))
                prevY = _timeSeries.NullValue;

            PointF prevP = new PointF(0, 0);

            prevP.X = (float)(lpoint + (Transform(px, atX) - left) * ratioX);
            prevP.Y = (float)(botpoint - (Transform(prevY, atY) - bot) * ratioY);

            #region handle uncertainty
            // Uncertainty is painted before the line so the line is drawn on top of it.
            if (Uncertainty.ShowUncertainty && _timeSeries.uncertainty != null)
            {
                var gInfo = new GraphicsInfo(g, atX, atY, botpoint, lpoint, ratioX, ratioY, right, left, top, bot);
                switch (Uncertainty.DisplayMethod)
                {
                    case UncertaintyDisplayMethod.FuzzyBox:
                        PaintUncertainty(gInfo);
                        break;
                    case UncertaintyDisplayMethod.ConfidenceInterval:
                        PaintConfidenceInterval(gInfo);
                        break;
                }
            }
            #endregion


            DateTime start = new DateTime(1);
            long incPerDay;
            // DateTime(1) is used only to measure one day in ticks; west and east are refreshed
            // from the series in the same units as setNSWE.
            incPerDay = start.AddDays(1).Ticks - start.Ticks;
            _west = (double)_timeSeries.Start.Ticks / (double)incPerDay;
            _east = (double)_timeSeries.End.Ticks / (double)incPerDay;

            for (int x = 1; x < numSteps; x++)
            {
                // The line uses each item's real time, unlike the uncertainty painters, which
                // assume even spacing.
                DateTime currentTime = _timeSeries.timeForItem(x);
                px = (double)currentTime.Ticks / (double)(incPerDay);

                double lastY = prevY;

                prevY = _timeSeries[x];

                if (isNaNOrInfinity(prevY))
                    prevY = _timeSeries.NullValue;

                PointF newPoint = new PointF(0, 0);

                newPoint.X = (float)(lpoint + (Transform(px, atX) - left) * ratioX);
                newPoint.Y = (float)(botpoint - (Transform(prevY, atY) - bot) * ratioY);

                // NaN and infinity were mapped to the null marker above, so a segment is drawn
                // only when both ends are real values, and gaps split the line.
                if (prevY != _timeSeries.NullValue && lastY != _timeSeries.NullValue)
                {
                    g.DrawLine(graphLine, prevP, newPoint);
                }

                prevP = newPoint;
            }

            #region Draw data set as points if requested
            if (this.Points.DrawPoints)
            {

                px = _west;
                prevY = _timeSeries[0];

                if (isNaNOrInfinity(prevY))
                    prevY = _timeSeries.NullValue;

                prevP = new PointF(0, 0);
                prevP.X = (float)(lpoint + (Transform(px, atX) - left) * ratioX);
                prevP.Y = (float)(botpoint - (Transform(prevY, atY) - bot) * ratioY);

                // A marker is drawn only when its center lies within the transformed clip corners.
                // The marker is a square of side twice PointSize centered on the point.
                if (!(prevP.X < pts[0].X) && !(prevP.X > pts[1].X) && !(prevP.Y < pts[1].Y) && !(prevP.Y > pts[0].Y))
                {
                    this.Points.Symbol.DrawInSquare(g, new RectangleF(prevP.X - this.Points.PointSize, prevP.Y - this.Points.PointSize, 2 * Points.PointSize, 2 * Points.PointSize), this.Points.PointFill, this.Points.PointOutline);
                }

                for (int x = 1; x < numSteps; x++)
                {
                    px = (double)_timeSeries.timeForItem(x).Ticks / (double)incPerDay;

                    prevY = _timeSeries[x];

                    if (isNaNOrInfinity(prevY))
                        prevY = _timeSeries.NullValue;

                    PointF newPoint = new PointF(0, 0);
                    newPoint.X = (float)(lpoint + (Transform(px, atX) - left) * ratioX);
                    newPoint.Y = (float)(botpoint - (Transform(prevY, atY) - bot) * ratioY);

                    // Null values get no marker, unlike the first point above.
                    if (prevY != _timeSeries.NullValue && !(newPoint.X < pts[0].X) && !(newPoint.X > pts[1].X) && !(newPoint.Y < pts[1].Y) && !(newPoint.Y > pts[0].Y))
                    {
                        this.Points.Symbol.DrawInSquare(g, new RectangleF(newPoint.X - this.Points.PointSize, newPoint.Y - this.Points.PointSize, 2 * Points.PointSize, 2 * Points.PointSize), this.Points.PointFill, this.Points.PointOutline);
                    }
                }
            }
            #endregion

            g.Restore(state);



        }

        public override void update(Subject s)
        {
            // Extents are recomputed only for the series or the layer itself, but observers are
            // notified for every subject, including uncertainty setting changes.
            if (s == _timeSeries || s == this)
            {
                setNSWE();
            }
            notify();
        }
    }
}
