/*
 * Shows one series' settings object in a property grid and copies those settings onto one series
 * of a chart. The host sets Chart, SeriesIndex and SeriesDataContainer. After that, each value
 * edited in the grid rewrites the whole series from the container (type, colours, line, markers,
 * labels, tooltip and axes) and repaints the chart. Until the chart and container are set and the
 * index points at an existing series, nothing is applied.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace TIME.Winforms.GraphControlTools
{
    using AxisType = System.Windows.Forms.DataVisualization.Charting.AxisType;

    /// <summary>
    /// Edits the settings of one series of a chart (the GCSeries page shows one for the series
    /// picked in its list); each change is applied to the chart's series at once.
    /// </summary>
    public class GCSeriesEditor : UserControl
    {
        private readonly PropertyGrid grid = new PropertyGrid();
        private GraphControlSeriesDataContainer container;
        private Chart chart;

        public GCSeriesEditor()
        {
            grid.Dock = DockStyle.Fill;
            grid.ToolbarVisible = false;
            // Any single edit re-applies every setting, not just the one that changed, so the
            // series always matches the whole container.
            grid.PropertyValueChanged += delegate { ApplyToSeries(); };
            Controls.Add(grid);
        }

        /// <summary>The index of the edited series in the chart's Series.</summary>
        public int SeriesIndex { get; set; }

        public GraphControlSeriesDataContainer SeriesDataContainer
        {
            get { return container; }
            set
            {
                container = value;
                // The grid edits the container's own properties in place, so its values are the
                // ones ApplyToSeries reads.
                grid.SelectedObject = value;
            }
        }

        public GraphControlSettings GraphControlClass { get; set; }

        public Chart Chart
        {
            set { chart = value; }
        }

        /// <summary>
        /// Sets the edited series' look and axes from SeriesDataContainer.
        /// </summary>
        public void ApplyToSeries()
        {
            // A missing chart or container, or an index outside the series list (for example 3
            // when the chart has 3 series), makes this a silent no-op.
            if (chart == null || container == null || SeriesIndex < 0 || SeriesIndex >= chart.Series.Count)
                return;
            Series series = chart.Series[SeriesIndex];
            series.Enabled = container.ChartSeriesShowSeries;
            SeriesChartType chartType;
            // Names are matched ignoring case, so "line" gives SeriesChartType.Line. A name that
            // does not parse leaves the series' current type as it is; the line style and marker
            // shape below work the same way.
            if (Enum.TryParse(container.ChartSeriesDisplayType, true, out chartType))
                series.ChartType = chartType;
            series.Color = container.ChartSeriesLineColor;
            ChartDashStyle dash;
            if (Enum.TryParse(container.ChartSeriesLineStyle, true, out dash))
                series.BorderDashStyle = dash;
            series.BorderWidth = container.ChartSeriesLineSize;
            MarkerStyle marker;
            if (Enum.TryParse(container.ChartSeriesMarkerShape, true, out marker))
                series.MarkerStyle = marker;
            series.MarkerSize = container.ChartSeriesMarkerShapeSize;
            series.MarkerColor = container.ChartSeriesShapeFillColor;
            series.MarkerBorderColor = container.ChartSeriesShapeBorderColor;
            series.MarkerBorderWidth = container.ChartSeriesMarkerShapeBorderSize;
            series.IsValueShownAsLabel = container.ChartSeriesShowMarkerLabel;
            // The chart replaces the keywords #VALX and #VALY with each point's X and Y values. An
            // empty string shows no tooltip.
            series.ToolTip = container.ChartSeriesShowMarkerTooltip ? "#VALX, #VALY" : "";
            bool secondary = container.ChartSeriesShowSecondaryAxis;
            // An axis is secondary only when ShowSecondaryAxis is on and the axis text is exactly
            // "Secondary". Clearing the flag puts both axes back on primary.
            series.XAxisType = secondary && container.ChartSeriesXAxis == "Secondary" ? AxisType.Secondary : AxisType.Primary;
            series.YAxisType = secondary && container.ChartSeriesYAxis == "Secondary" ? AxisType.Secondary : AxisType.Primary;
            // Makes the chart repaint with the new series settings.
            chart.Invalidate();
        }
    }
}
