// Stand-in for the MS Chart control library (System.Windows.Forms.DataVisualization), which Mono does not implement.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// A chart drawn plainly: the background, the titles, each chart area as a box over the whole plot
    /// with the ends of its enabled axes, each enabled series as a polyline and/or markers scaled to
    /// its axes' data range, the legend and the ellipse annotations.
    /// </summary>
    public class Chart : Control, ISupportInitialize
    {
        private static readonly ImageFormat[] formats = { ImageFormat.Jpeg, ImageFormat.Png, ImageFormat.Bmp, ImageFormat.Tiff, ImageFormat.Gif, ImageFormat.Emf, ImageFormat.Emf, ImageFormat.Emf };

        public Chart()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            BackColor = Color.White;
            ChartAreas = new ChartNamedElementCollection<ChartArea>(this);
            Series = new ChartNamedElementCollection<Series>(this);
            Legends = new ChartNamedElementCollection<Legend>(this);
            Titles = new TitleCollection(this);
            Annotations = new AnnotationCollection(this);
        }

        public ChartNamedElementCollection<ChartArea> ChartAreas { get; private set; }
        public ChartNamedElementCollection<Series> Series { get; private set; }
        public ChartNamedElementCollection<Legend> Legends { get; private set; }
        public TitleCollection Titles { get; private set; }
        public AnnotationCollection Annotations { get; private set; }
        public AntiAliasingStyles AntiAliasing { get; set; } = AntiAliasingStyles.All;

        public void BeginInit() { }
        public void EndInit() { Invalidate(); }

        public void SaveImage(string imageFileName, ChartImageFormat format)
        {
            using (Bitmap bitmap = new Bitmap(Math.Max(1, Width), Math.Max(1, Height)))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    Draw(g, bitmap.Size);
                }
                bitmap.Save(imageFileName, formats[(int)format]);
            }
        }

        /// <summary>The chart area (and the series near the point, if any) at a point of the control.</summary>
        public HitTestResult HitTest(int x, int y)
        {
            HitTestResult result = new HitTestResult();
            Rectangle plot = PlotRectangle(ClientSize);
            if (ChartAreas.Count == 0 || !plot.Contains(x, y))
                return result;
            result.ChartArea = ChartAreas[0];
            result.Object = result.ChartArea;
            foreach (Series s in Series)
                foreach (PointF p in Pixels(s, plot))
                    if (Math.Abs(p.X - x) <= 3 && Math.Abs(p.Y - y) <= 3)
                    {
                        result.Series = s;
                        result.Object = s;
                    }
            return result;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Draw(e.Graphics, ClientSize);
        }

        internal Rectangle PlotRectangle(Size size)
        {
            int top = 10;
            foreach (Title t in Titles)
                if (t.Visible)
                    top += t.Font.Height + 4;
            return new Rectangle(70, top + 10, Math.Max(1, size.Width - 140), Math.Max(1, size.Height - top - 60));
        }

        private static Axis AxisOf(ChartArea area, Series s, bool x)
        {
            if (x)
                return s.XAxisType == AxisType.Primary ? area.AxisX : area.AxisX2;
            return s.YAxisType == AxisType.Primary ? area.AxisY : area.AxisY2;
        }

        /// <summary>Each point of the series in pixels of the plot (NaN for an empty point).</summary>
        private PointF[] Pixels(Series s, Rectangle plot)
        {
            ChartArea area = s.ChartArea == "" ? (ChartAreas.Count > 0 ? ChartAreas[0] : null) : ChartAreas[s.ChartArea];
            PointF[] pixels = new PointF[s.Points.Count];
            if (area == null)
                return new PointF[0];
            double x0, x1, y0, y1;
            AxisOf(area, s, true).Range(out x0, out x1);
            AxisOf(area, s, false).Range(out y0, out y1);
            for (int i = 0; i < pixels.Length; i++)
            {
                DataPoint p = s.Points[i];
                pixels[i] = new PointF((float)(plot.Left + (p.XValue - x0) / (x1 - x0) * plot.Width),
                                       (float)(plot.Bottom - (p.YValues[0] - y0) / (y1 - y0) * plot.Height));
            }
            return pixels;
        }

        private void Draw(Graphics g, Size size)
        {
            // Only the Graphics flag is read here, so the Text flag never changes how text is
            // drawn, unlike the MS Chart control, which also smooths text when that flag is set.
            g.SmoothingMode = (AntiAliasing & AntiAliasingStyles.Graphics) != 0 ? SmoothingMode.AntiAlias : SmoothingMode.None;
            using (Brush back = new SolidBrush(BackColor))
                g.FillRectangle(back, 0, 0, size.Width, size.Height);
            int top = 10;
            foreach (Title t in Titles)
            {
                if (!t.Visible)
                    continue;
                int a = (int)t.Alignment;
                StringFormat format = new StringFormat { Alignment = (a & 0x111) != 0 ? StringAlignment.Near : (a & 0x444) != 0 ? StringAlignment.Far : StringAlignment.Center };
                using (Brush brush = new SolidBrush(t.ForeColor))
                    g.DrawString(t.Text, t.Font, brush, new RectangleF(0, top, size.Width, t.Font.Height + 4), format);
                top += t.Font.Height + 4;
            }
            Rectangle plot = PlotRectangle(size);
            foreach (ChartArea area in ChartAreas)
            {
                using (Brush brush = new SolidBrush(area.BackColor))
                    g.FillRectangle(brush, plot);
                g.DrawRectangle(Pens.Black, plot);
                DrawAxis(g, area.AxisX, plot, plot.Bottom + 4);
                DrawAxis(g, area.AxisX2, plot, plot.Top - 16);
                DrawAxis(g, area.AxisY, plot, plot.Left - 4);
                DrawAxis(g, area.AxisY2, plot, plot.Right + 4);
            }
            foreach (Series s in Series)
                if (s.Enabled)
                    DrawSeries(g, s, Pixels(s, plot));
            DrawLegend(g, plot);
            foreach (Annotation an in Annotations)
            {
                // Only visible ellipse annotations anchored to a data point of a series are drawn;
                // every other annotation is skipped, where the MS Chart control draws the other
                // kinds too.
                if (!an.Visible || !(an is EllipseAnnotation) || an.AnchorDataPoint == null || an.AnchorDataPoint.Series == null)
                    continue;
                PointF c = Pixels(an.AnchorDataPoint.Series, plot)[an.AnchorDataPoint.Series.Points.IndexOf(an.AnchorDataPoint)];
                float w = Math.Max(6, (float)an.Width * size.Width / 100), h = Math.Max(6, (float)an.Height * size.Height / 100);
                using (Brush brush = new SolidBrush(an.BackColor))
                    g.FillEllipse(brush, c.X - w / 2, c.Y - h / 2, w, h);
                using (Pen pen = new Pen(an.LineColor, an.LineWidth))
                    g.DrawEllipse(pen, c.X - w / 2, c.Y - h / 2, w, h);
            }
        }

        /// <summary>The labels of the axis's two ends and its title, on the axis's side of the plot.</summary>
        private void DrawAxis(Graphics g, Axis axis, Rectangle plot, int at)
        {
            if (axis.Enabled == AxisEnabled.False || (axis.Type == AxisType.Secondary && axis.Enabled != AxisEnabled.True))
                return;
            double min, max;
            axis.Range(out min, out max);
            Font font = Font;
            using (Brush title = new SolidBrush(axis.TitleForeColor))
            {
                if (axis.IsX)
                {
                    g.DrawString(axis.Label(min), font, Brushes.Black, plot.Left, at);
                    StringFormat far = new StringFormat { Alignment = StringAlignment.Far };
                    g.DrawString(axis.Label(max), font, Brushes.Black, plot.Right, at, far);
                    int y = axis.Type == AxisType.Primary ? at + 2 * font.Height : at - axis.TitleFont.Height - 2;
                    g.DrawString(axis.Title, axis.TitleFont, title, new RectangleF(plot.Left, y, plot.Width, axis.TitleFont.Height + 2),
                                 new StringFormat { Alignment = axis.TitleAlignment });
                    return;
                }
                StringFormat side = new StringFormat { Alignment = axis.Type == AxisType.Primary ? StringAlignment.Far : StringAlignment.Near };
                g.DrawString(axis.Label(max), font, Brushes.Black, at, plot.Top, side);
                g.DrawString(axis.Label(min), font, Brushes.Black, at, plot.Bottom - font.Height, side);
                GraphicsState state = g.Save();
                g.TranslateTransform(axis.Type == AxisType.Primary ? 4 : at + 40, plot.Bottom);
                g.RotateTransform(-90);
                g.DrawString(axis.Title, axis.TitleFont, title, new RectangleF(0, 0, plot.Height, axis.TitleFont.Height + 2),
                             new StringFormat { Alignment = axis.TitleAlignment });
                g.Restore(state);
            }
        }

        private static void DrawSeries(Graphics g, Series s, PointF[] pixels)
        {
            Color color = s.Color.IsEmpty ? Color.Black : s.Color;
            bool points = s.ChartType == SeriesChartType.Point || s.ChartType == SeriesChartType.FastPoint;
            using (Pen pen = new Pen(color, s.BorderWidth))
            {
                pen.DashStyle = s.BorderDashStyle == ChartDashStyle.NotSet ? DashStyle.Solid : (DashStyle)s.BorderDashStyle;
                List<PointF> run = new List<PointF>();
                for (int i = 0; i <= pixels.Length; i++)
                {
                    if (i < pixels.Length && !float.IsNaN(pixels[i].Y))
                    {
                        run.Add(pixels[i]);
                        continue;
                    }
                    // Line, FastLine, Spline and StepLine series all draw as straight segments
                    // between neighbouring points in this stub, unlike the MS Chart control, which
                    // curves splines and draws step lines as steps.
                    if (!points && run.Count > 1)
                        g.DrawLines(pen, run.ToArray());
                    run.Clear();
                }
            }
            MarkerStyle marker = points && s.MarkerStyle == MarkerStyle.None ? MarkerStyle.Circle : s.MarkerStyle;
            float m = s.MarkerSize;
            using (Brush fill = new SolidBrush(s.MarkerColor.IsEmpty ? color : s.MarkerColor))
            using (Pen border = new Pen(s.MarkerBorderColor.IsEmpty ? color : s.MarkerBorderColor, s.MarkerBorderWidth))
                for (int i = 0; i < pixels.Length; i++)
                {
                    PointF p = pixels[i];
                    if (float.IsNaN(p.Y))
                        continue;
                    if (marker == MarkerStyle.Circle)
                    {
                        g.FillEllipse(fill, p.X - m / 2, p.Y - m / 2, m, m);
                        g.DrawEllipse(border, p.X - m / 2, p.Y - m / 2, m, m);
                    }
                    else if (marker != MarkerStyle.None)
                    {
                        g.FillRectangle(fill, p.X - m / 2, p.Y - m / 2, m, m);
                        g.DrawRectangle(border, p.X - m / 2, p.Y - m / 2, m, m);
                    }
                    if (s.IsValueShownAsLabel)
                        g.DrawString(s.Points[i].YValues[0].ToString(s.LabelFormat == "" ? "G4" : s.LabelFormat), Control.DefaultFont, Brushes.Black, p.X, p.Y - 14);
                }
        }

        /// <summary>The enabled legend lists the enabled series, each with its colour, at the plot's top right.</summary>
        private void DrawLegend(Graphics g, Rectangle plot)
        {
            foreach (Legend legend in Legends)
            {
                if (!legend.Enabled)
                    continue;
                int y = plot.Top + 4;
                foreach (Series s in Series)
                {
                    if (!s.Enabled || (s.Legend != "" && s.Legend != legend.Name))
                        continue;
                    using (Pen pen = new Pen(s.Color.IsEmpty ? Color.Black : s.Color, 2))
                        g.DrawLine(pen, plot.Right - 120, y + 7, plot.Right - 100, y + 7);
                    g.DrawString(s.Name, Font, Brushes.Black, plot.Right - 96, y);
                    y += Font.Height + 2;
                }
                // Only the first enabled legend is drawn, because the loop returns after it, where
                // the MS Chart control draws each enabled legend.
                return;
            }
        }
    }
}
