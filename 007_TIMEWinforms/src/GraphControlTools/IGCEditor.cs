using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;
using TIME.Core;

namespace TIME.Winforms.GraphControlTools
{
    /// <summary>
    /// Supplies time series to a chart editor (a GCSeries page's Add button).
    /// </summary>
    public delegate Data[] ReturnTimeSeries();

    /// <summary>
    /// A page of the GraphControlEditor. The editor finds every implementing control, gives it the
    /// settings, chart and series, and lists it under its Title and Icon. A local page changes only
    /// the chart it is given, and gets the chart's LocalChartSettings.
    /// </summary>
    public interface IGCEditor
    {
        string Title { get; }
        Image Icon { get; }
        bool IsLocal { get; }
        LocalChartSettings LocalChartSettings { get; set; }
        GraphControlSettings GraphControlClass { set; }
        Chart Chart { set; }
        GraphControlEditor GraphControlEditor { set; }
        Dictionary<Series, GraphControlSeriesDataContainer> SeriesDictionary { get; set; }
    }
}
