/*
 * Holds one chart series' settings as plain properties, with the defaults a new series starts
 * from: shown, a solid blue line one pixel wide, no markers, and primary axes. Display type, line
 * style and marker shape are held as enum names in text, and GCSeriesEditor parses them into the
 * chart's own enums.
 */
using System.Drawing;

namespace TIME.Winforms.GraphControlTools
{
    /// <summary>
    /// The settings of one series of a ChartControl (the series settings of GraphControlSettings,
    /// held per series), as GCSeriesEditor edits them.
    /// </summary>
    public class GraphControlSeriesDataContainer
    {
        public bool ChartSeriesShowSeries { get; set; } = true;
        /// <summary>
        /// This must be a SeriesChartType name, such as "Line" or "Column", for GCSeriesEditor to
        /// apply it.
        /// </summary>
        public string ChartSeriesDisplayType { get; set; } = "Line";
        public Color ChartSeriesLineColor { get; set; } = Color.Blue;
        public string ChartSeriesLineStyle { get; set; } = "Solid";
        public int ChartSeriesLineSize { get; set; } = 1;
        public bool ChartSeriesShowMarkerLabel { get; set; }
        public bool ChartSeriesShowMarkerTooltip { get; set; }
        public string ChartSeriesMarkerShape { get; set; } = "None";
        public int ChartSeriesMarkerShapeSize { get; set; } = 5;
        public Color ChartSeriesShapeFillColor { get; set; } = Color.White;
        public Color ChartSeriesShapeBorderColor { get; set; } = Color.Black;
        public int ChartSeriesMarkerShapeBorderSize { get; set; } = 1;
        public bool ChartSeriesAntiAliasing { get; set; } = true;
        /// <summary>
        /// ChartSeriesXAxis and ChartSeriesYAxis take effect only while this is true. While it is
        /// false, GCSeriesEditor puts the series on the primary axes whatever they say.
        /// </summary>
        public bool ChartSeriesShowSecondaryAxis { get; set; }
        public string ChartSeriesXAxis { get; set; } = "Primary";
        public string ChartSeriesYAxis { get; set; } = "Primary";
        public bool ChartSeriesXAxisNumberCheck { get; set; }
        public bool ChartSeriesXAxisDateCheck { get; set; } = true;
        public bool ChartSeriesYAxisNumberCheck { get; set; } = true;
        public bool ChartSeriesYAxisLogCheck { get; set; }
        public string ChartSeriesYLogBase { get; set; } = "10";
    }
}
