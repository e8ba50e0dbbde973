// Stand-in for the MS Chart control library (System.Windows.Forms.DataVisualization), which Mono does not implement.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public abstract class ChartNamedElement
    {
        public string Name { get; set; } = "";
        internal Chart Chart;
    }

    /// <summary>A chart's areas, series, legends or titles: reached by index or by name.</summary>
    public class ChartNamedElementCollection<T> : Collection<T> where T : ChartNamedElement
    {
        private readonly Chart chart;

        internal ChartNamedElementCollection(Chart chart) { this.chart = chart; }

        public T this[string name]
        {
            get
            {
                int index = IndexOf(name);
                if (index >= 0)
                    return this[index];
                throw new ArgumentException("The collection holds no element named '" + name + "'.");
            }
        }

        public int IndexOf(string name)
        {
            for (int i = 0; i < Count; i++)
                if (this[i].Name == name)
                    return i;
            return -1;
        }

        /// <summary>
        /// Unlike the library, which throws an ArgumentException when an element's name is already
        /// used in the collection, this stub accepts any name, duplicates and empty names included.
        /// It only links the element to the chart and redraws it, and SetItem below does the same.
        /// By-name lookups then return the first element that matches.
        /// </summary>
        protected override void InsertItem(int index, T item) { item.Chart = chart; base.InsertItem(index, item); chart.Invalidate(); }
        protected override void SetItem(int index, T item) { item.Chart = chart; base.SetItem(index, item); chart.Invalidate(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); chart.Invalidate(); }
        protected override void ClearItems() { base.ClearItems(); chart.Invalidate(); }
    }

    public class TitleCollection : ChartNamedElementCollection<Title>
    {
        internal TitleCollection(Chart chart) : base(chart) { }

        public Title Add(string text)
        {
            Title title = new Title(text);
            Add(title);
            return title;
        }
    }

    public class ChartArea : ChartNamedElement
    {
        public ChartArea()
        {
            AxisX = new Axis(this, true, AxisType.Primary);
            AxisY = new Axis(this, false, AxisType.Primary);
            AxisX2 = new Axis(this, true, AxisType.Secondary);
            AxisY2 = new Axis(this, false, AxisType.Secondary);
        }

        public Color BackColor { get; set; } = Color.Empty;
        public Axis AxisX { get; private set; }
        public Axis AxisY { get; private set; }
        public Axis AxisX2 { get; private set; }
        public Axis AxisY2 { get; private set; }
        public Cursor CursorX { get; } = new Cursor();
        public Cursor CursorY { get; } = new Cursor();

        /// <summary>The axes take their scale from the series each time they are drawn or asked, so there is nothing to recalculate.</summary>
        public void RecalculateAxesScale() { }
    }

    public class Cursor
    {
        public bool IsUserSelectionEnabled { get; set; }
    }

    /// <summary>One of a chart area's four axes; its scale is the range of the enabled series on it, widened by 5% each side.</summary>
    public class Axis
    {
        private readonly ChartArea area;
        internal readonly bool IsX;
        internal readonly AxisType Type;

        internal Axis(ChartArea area, bool isX, AxisType type)
        {
            this.area = area;
            IsX = isX;
            Type = type;
            ScaleView = new AxisScaleView(this);
        }

        public AxisEnabled Enabled { get; set; }
        public string Title { get; set; } = "";
        public Font TitleFont { get; set; } = Control.DefaultFont;
        public Color TitleForeColor { get; set; } = Color.Black;
        public StringAlignment TitleAlignment { get; set; } = StringAlignment.Center;
        public DateTimeIntervalType IntervalType { get; set; }
        public IntervalAutoMode IntervalAutoMode { get; set; }
        public AxisScaleView ScaleView { get; private set; }
        public AxisScrollBar ScrollBar { get; } = new AxisScrollBar();
        public Grid MajorGrid { get; } = new Grid();
        public Grid MinorGrid { get; } = new Grid();
        public LabelStyle LabelStyle { get; } = new LabelStyle();

        internal bool Shows(Series s)
        {
            return s.Enabled && (s.ChartArea == "" || s.ChartArea == area.Name) && (IsX ? s.XAxisType : s.YAxisType) == Type;
        }

        internal void Range(out double min, out double max)
        {
            min = double.MaxValue;
            max = double.MinValue;
            if (area.Chart != null)
                foreach (Series s in area.Chart.Series)
                    if (Shows(s))
                        foreach (DataPoint p in s.Points)
                        {
                            double v = IsX ? p.XValue : p.YValues[0];
                            if (double.IsNaN(v)) continue;
                            min = Math.Min(min, v);
                            max = Math.Max(max, v);
                        }
            if (min > max) { min = 0; max = 1; }
            double pad = max > min ? (max - min) * 0.05 : 1;
            min -= pad;
            max += pad;
        }

        internal string Label(double value)
        {
            bool dates = false;
            if (IsX && area.Chart != null)
                foreach (Series s in area.Chart.Series)
                    dates |= Shows(s) && s.XValueType == ChartValueType.DateTime;
            string format = LabelStyle.Format ?? "";
            return dates ? DateTime.FromOADate(value).ToString(format == "" ? "d" : format) : value.ToString(format == "" ? "G4" : format);
        }

        public double PixelPositionToValue(double position)
        {
            double min, max;
            Range(out min, out max);
            Rectangle plot = area.Chart.PlotRectangle(area.Chart.ClientSize);
            return IsX ? min + (position - plot.Left) / plot.Width * (max - min)
                       : max - (position - plot.Top) / plot.Height * (max - min);
        }
    }

    /// <summary>The shown part of an axis: the stand-in does not zoom, so it is always the whole scale.</summary>
    public class AxisScaleView
    {
        private readonly Axis axis;
        internal AxisScaleView(Axis axis) { this.axis = axis; }

        public bool Zoomable { get; set; } = true;
        public double ViewMinimum { get { double min, max; axis.Range(out min, out max); return min; } }
        public double ViewMaximum { get { double min, max; axis.Range(out min, out max); return max; } }
        /// <summary>
        /// In the library, ZoomReset restores earlier zoom views. Here it does nothing, since the
        /// view always spans the whole scale and the Zoomable flag is only stored.
        /// </summary>
        public void ZoomReset(int numberOfViews) { }
    }

    public class AxisScrollBar { }

    public class Grid
    {
        public bool Enabled { get; set; } = true;
    }

    public class LabelStyle
    {
        public string Format { get; set; } = "";
    }

    public class Legend : ChartNamedElement
    {
        private bool enabled = true;

        /// <summary>Showing or hiding the legend redraws its chart.</summary>
        public bool Enabled { get { return enabled; } set { enabled = value; Chart?.Invalidate(); } }
        public Color BackColor { get; set; } = Color.Empty;
    }

    public class Title : ChartNamedElement
    {
        public Title(string text) { Text = text; }

        public string Text { get; set; } = "";
        public ContentAlignment Alignment { get; set; } = ContentAlignment.MiddleCenter;
        public string DockedToChartArea { get; set; } = "";
        public Docking Docking { get; set; }
        public bool IsDockedInsideChartArea { get; set; } = true;
        public bool Visible { get; set; } = true;
        public Color ForeColor { get; set; } = Color.Black;
        public Font Font { get; set; } = Control.DefaultFont;
        public string ToolTip { get; set; } = "";
        public Color BackColor { get; set; } = Color.Empty;
        public Color BorderColor { get; set; } = Color.Empty;
    }

    public class DataPointCustomProperties
    {
        public int BorderWidth { get; set; } = 1;
        public MarkerStyle MarkerStyle { get; set; }
    }

    public class Series : ChartNamedElement
    {
        private readonly Dictionary<string, string> custom = new Dictionary<string, string>();

        public Series(string name)
        {
            Name = name;
            Points = new DataPointCollection(this);
        }

        public DataPointCollection Points { get; private set; }
        public object Tag { get; set; }
        public bool Enabled { get; set; } = true;
        /// <summary>
        /// New series default to Line here, whereas the library's default chart type is Column.
        /// </summary>
        public SeriesChartType ChartType { get; set; } = SeriesChartType.Line;
        public string ChartArea { get; set; } = "";
        public string Legend { get; set; } = "";
        public Color Color { get; set; } = Color.Empty;
        public int BorderWidth { get; set; } = 1;
        public ChartDashStyle BorderDashStyle { get; set; }
        public MarkerStyle MarkerStyle { get; set; }
        public int MarkerSize { get; set; } = 5;
        public Color MarkerColor { get; set; } = Color.Empty;
        public Color MarkerBorderColor { get; set; } = Color.Empty;
        public int MarkerBorderWidth { get; set; } = 1;
        public bool IsValueShownAsLabel { get; set; }
        public string LabelFormat { get; set; } = "";
        public string ToolTip { get; set; } = "";
        public AxisType XAxisType { get; set; }
        public AxisType YAxisType { get; set; }
        public ChartValueType XValueType { get; set; }
        public ChartValueType YValueType { get; set; }
        public DataPointCustomProperties EmptyPointStyle { get; } = new DataPointCustomProperties();

        /// <summary>The series' custom properties by name (e.g. "EmptyPointValue").</summary>
        public string this[string name]
        {
            get { string value; return custom.TryGetValue(name, out value) ? value : null; }
            set { custom[name] = value; }
        }
    }

    public class DataPoint
    {
        internal Series Series;

        public DataPoint() { YValues = new double[1]; }
        public DataPoint(double xValue, double yValue) { XValue = xValue; YValues = new double[] { yValue }; }

        public double XValue { get; set; }
        public double[] YValues { get; set; }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        private readonly Series series;
        internal DataPointCollection(Series series) { this.series = series; }

        protected override void InsertItem(int index, DataPoint item) { item.Series = series; base.InsertItem(index, item); }
        protected override void SetItem(int index, DataPoint item) { item.Series = series; base.SetItem(index, item); }

        /// <summary>Adds a point; a DateTime x is kept as its OLE automation date, as the chart's axes take it.</summary>
        public int AddXY(object xValue, object yValue)
        {
            double x = xValue is DateTime ? ((DateTime)xValue).ToOADate() : Convert.ToDouble(xValue);
            Add(new DataPoint(x, Convert.ToDouble(yValue)));
            return Count - 1;
        }

        public DataPoint FindMaxByValue() { return Find(1); }
        public DataPoint FindMinByValue() { return Find(-1); }

        private DataPoint Find(int sign)
        {
            DataPoint found = null;
            foreach (DataPoint p in this)
                if (!double.IsNaN(p.YValues[0]) && (found == null || sign * p.YValues[0] > sign * found.YValues[0]))
                    found = p;
            return found;
        }
    }

    public class AnnotationCollection : Collection<Annotation>
    {
        private readonly Chart chart;
        internal AnnotationCollection(Chart chart) { this.chart = chart; }

        protected override void InsertItem(int index, Annotation item) { item.Chart = chart; base.InsertItem(index, item); chart.Invalidate(); }
        protected override void ClearItems() { base.ClearItems(); chart.Invalidate(); }
    }

    /// <summary>Showing, hiding or moving an annotation redraws its chart.</summary>
    public abstract class Annotation
    {
        internal Chart Chart;
        private bool visible = true;
        private DataPoint anchor;

        public bool Visible { get { return visible; } set { visible = value; Chart?.Invalidate(); } }
        /// <summary>Width and height in percent of the chart's size.</summary>
        public double Width { get; set; }
        public double Height { get; set; }
        public Color LineColor { get; set; } = Color.Black;
        public int LineWidth { get; set; } = 1;
        public Color BackColor { get; set; } = Color.Empty;
        public bool AllowPathEditing { get; set; }
        public bool AllowSelecting { get; set; }
        public bool AllowMoving { get; set; }
        public DataPoint AnchorDataPoint { get { return anchor; } set { anchor = value; Chart?.Invalidate(); } }

        public void SetAnchor(DataPoint point) { AnchorDataPoint = point; }

        /// <summary>Annotations are drawn in the order of the chart's Annotations, the last on top.</summary>
        public void BringToFront() { }
    }

    /// <summary>An ellipse centred on its anchor point.</summary>
    public class EllipseAnnotation : Annotation { }

    public class HitTestResult
    {
        public ChartArea ChartArea { get; internal set; }
        public object Object { get; internal set; }
        public Series Series { get; internal set; }
    }
}
