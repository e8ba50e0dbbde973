/*
 * Wraps a chart in a user control that adds a right-click menu for zoom, a value readout on mouse
 * move, a legend toggle, a properties dialog, saving as an image or data, and dragging the series
 * out. The constructor makes the backgrounds nearly transparent, turns on all four axes, and loads
 * graph settings from the user's app data folder, writing defaults on first run; it also copies
 * the settings to a temp file that LoadLocalChartSettings reads after each properties edit.
 * ApplyHintTools builds one label and one ellipse annotation for each series that has points, in
 * the same order, and showHint relies on that shared index. MouseDown arms a drag and the next
 * MouseMove starts it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.IO;

using TIME;
using TIME.DataTypes;
using TIME.Core;
using TIME.Winforms.Utils;



namespace TIME.Winforms.GraphControlTools
{
    using AxisType = System.Windows.Forms.DataVisualization.Charting.AxisType;
    public partial class ChartControl : UserControl
    {

        #region Private Variables

        /// <summary>
        /// Chooses the date-based or the numeric branch in showHint. It is recomputed only in
        /// HintToolStripMenuItem_Click: true when every series has a non-null Tag, false otherwise,
        /// and true when there are no series at all.
        /// </summary>
        private bool _isTimeSeriesLine = false;
        /// <summary>
        /// Set by a left press while Draggable is checked. Cleared by any other press or once
        /// dragDrop has run, so one press starts at most one drag.
        /// </summary>
        private bool isDragging = false;
        /// <summary>
        /// Axis titles shared by reference with GraphControlEditor, so edits made in the dialog
        /// land here directly.
        /// </summary>
        private LocalChartSettings localChartSettings = null;
        /// <summary>
        /// Per-series options keyed by chart series. Passed to the editor by reference and read by
        /// isSecondaryXAxisEnable and isSecondaryYAxisEnable.
        /// </summary>
        private Dictionary<Series, GraphControlSeriesDataContainer> seriesDictionary = null;
        /// <summary>
        /// Each DrawHintCircleOnSeries call replaces this with a new annotation, so it only ever
        /// refers to the last circle created.
        /// </summary>
        private EllipseAnnotation ellipseAnnotation = new EllipseAnnotation();

        #endregion

        #region Properties

        /// <summary>
        /// Rebuilds a new list on every get, in chart series order, holding only series whose Tag
        /// is a TimeSeries; callers that read it inside a loop rebuild it each time.
        /// </summary>
        public List<TimeSeries> TimeSeriesList
        {
            get 
            { 
                List<TimeSeries> timeseriesList = new List<TimeSeries>();
                foreach (Series s in chart1.Series)
                {
                    if (s.Tag is TimeSeries)
                        timeseriesList.Add((TimeSeries)s.Tag);
                }
                return timeseriesList; 
            }
        }

        /// <summary>
        /// Exposes the inner chart so callers can add series and change areas directly.
        /// </summary>
        public Chart GetChart
        {
            get { return this.chart1; }
        }

        /// <summary>
        /// Hidden from the property grid and kept out of designer-generated code, so a runtime
        /// settings object is never serialized into a form.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public LocalChartSettings LocalChartSetting
        {
            get { return localChartSettings; }
            set { localChartSettings = value; }
        }
        
        /// <summary>
        /// Replacing the dictionary also changes what the editor and the secondary-axis checks see,
        /// because both read this field.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<Series, GraphControlSeriesDataContainer> SeriesDictionary
        {
            get { return seriesDictionary; }
            set { seriesDictionary = value; }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// InitializeComponent must run first, because the lines after it index the "Default" chart
        /// area and legend that it creates.
        /// </summary>
        public ChartControl()
        {
            InitializeComponent();

            localChartSettings = new LocalChartSettings();
            seriesDictionary = new Dictionary<Series, GraphControlSeriesDataContainer>();

            // Lets the chart accept drops.
            chart1.AllowDrop = true;
            // The legend starts hidden, which matches the unchecked Show Legend item.
            chart1.Legends["Default"].Enabled = false;
            // An alpha of 1 gives white that is almost fully transparent, so whatever is behind
            // the control shows through.
            chart1.BackColor = Color.FromArgb(1, Color.White);
            panelHint.BackColor = Color.FromArgb(1, Color.White);
            chart1.ChartAreas["Default"].BackColor = Color.FromArgb(1, Color.White);
            // All four axes start enabled; LoadLocalChartSettings later turns X2 and Y2 off when
            // no series asks for a secondary axis.
            chart1.ChartAreas["Default"].AxisX.Enabled = AxisEnabled.True;
            chart1.ChartAreas["Default"].AxisX2.Enabled = AxisEnabled.True;
            chart1.ChartAreas["Default"].AxisY.Enabled = AxisEnabled.True;
            chart1.ChartAreas["Default"].AxisY2.Enabled = AxisEnabled.True;

            // load graph setting
            GraphControlSettings graphSettings = new GraphControlSettings();
            // On the first run the default settings are written to this file; on later runs it is
            // read. Either way the result is copied to TempGraphSettings.xml, which
            // LoadLocalChartSettings reads.
            string graphSettingsFile = Path.Combine(Application.UserAppDataPath, "GraphSettings.xml");
            if (!File.Exists(graphSettingsFile))
            {
                GraphControlSettingsIO.LoadGraphSettingDefaults(graphSettings);
                GraphControlSettingsIO.SaveGraphSettings(graphSettingsFile, graphSettings);
            }
            else
                GraphControlSettingsIO.LoadGraphSetting(graphSettingsFile, graphSettings);

            // save setting to temp file
            GraphControlSettingsIO.SaveGraphSettings(Path.Combine(Application.UserAppDataPath, "TempGraphSettings.xml"), graphSettings);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Backing delegate for the MouseUp event below.
        /// </summary>
        private event MouseEventHandler mouseUpHandler;

        /// <summary>
        /// Hides UserControl.MouseUp with custom accessors, so subscribers receive the inner
        /// chart's mouse-up. The chart fills the control and would otherwise take those clicks.
        /// </summary>
        public event MouseEventHandler MouseUp
        {
            add { mouseUpHandler += value; }
            remove { mouseUpHandler -= value; }
        }

        /// <summary>
        /// Forwards the event with the chart as sender, so coordinates are relative to the chart.
        /// </summary>
        private void chart1_MouseUp(object sender, MouseEventArgs e)
        {
            // Call the event
            if (mouseUpHandler != null)
                mouseUpHandler(sender, e);
        }

        /// <summary>
        /// ZoomReset(0) removes every stored zoom level, but only on the primary axes; the Reset
        /// Zoom menu item also resets X2 and Y2.
        /// </summary>
        private void chart1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            chart1.ChartAreas["Default"].AxisX.ScaleView.ZoomReset(0);
            chart1.ChartAreas["Default"].AxisY.ScaleView.ZoomReset(0);
        }

        /// <summary>
        /// Recomputes axis titles from the units of the plotted series, but only when a Y title is
        /// already set. If primary series use "m" and "m" the Y title becomes "m"; with "m" and "s"
        /// it becomes "Inconsistent". Secondary-axis series set the Y2 title the same way and stop
        /// at the first mismatch. With no time series, the X axis is switched to plain numbers
        /// instead.
        /// </summary>
        private void LoadLocalChartSettings()
        {
            GraphControlSettings graphSettings = new GraphControlSettings();
            // Reads the temp copy written by the constructor, not the main settings file.
            GraphControlSettingsIO.LoadGraphSetting(Path.Combine(Application.UserAppDataPath, "TempGraphSettings.xml"), graphSettings);

            if (localChartSettings.YAxisTitle != string.Empty)
            {
                if (TimeSeriesList.Count > 0)
                {
                    TimeSeries timeSeries = ChartControlCommonLibrary.GetFirstTimeSeries(chart1, AxisType.Primary);
                    if (timeSeries != null)
                    {
                        // An empty short name keeps the previous title instead of blanking it.
                        if (timeSeries.units.ShortName != "")
                            localChartSettings.YAxisTitle = timeSeries.units.ShortName;
                        foreach (Series series in chart1.Series)
                        {
                            if (series.YAxisType == AxisType.Secondary)
                                continue;
                            if (!(series.Tag is TimeSeries))
                                continue;
                            // Compares each series with the first primary series, which is also in
                            // this loop and matches itself. Any mismatch marks the title
                            // inconsistent, and the loop keeps going.
                            if (!(timeSeries.units).Equals((((TimeSeries)series.Tag).units)))
                                localChartSettings.YAxisTitle = "Inconsistent";
                        }
                    }

                    TimeSeries Y2timeSeries = ChartControlCommonLibrary.GetFirstTimeSeries(chart1, AxisType.Secondary);
                    if (Y2timeSeries != null)
                    {
                        foreach (Series series in chart1.Series)
                        {
                            if (series.YAxisType == AxisType.Primary)
                                continue;
                            if (!(series.Tag is TimeSeries))
                                continue;
                            if (Y2timeSeries.units.Equals(((TimeSeries)series.Tag).units))
                            {
                                chart1.ChartAreas["Default"].AxisY2.Title = Y2timeSeries.units.ShortName;
                                // Copies font, colour and alignment from the Y title so both
                                // vertical axes look the same.
                                chart1.ChartAreas["Default"].AxisY2.TitleFont = chart1.ChartAreas["Default"].AxisY.TitleFont;
                                chart1.ChartAreas["Default"].AxisY2.TitleForeColor = chart1.ChartAreas["Default"].AxisY.TitleForeColor;
                                chart1.ChartAreas["Default"].AxisY2.TitleAlignment = chart1.ChartAreas["Default"].AxisY.TitleAlignment;
                                

                            }
                            else
                            {
                                chart1.ChartAreas["Default"].AxisY2.Title = "Inconsistent";
                                break;
                            }
                        }
                    }

                }
                else
                {
                    chart1.ChartAreas["Default"].AxisX.IntervalType = DateTimeIntervalType.Number;
                }

                // The title is computed either way but only shown when the settings allow Y axis
                // titles.
                chart1.ChartAreas["Default"].AxisY.Title = graphSettings.YaxisTitleVisible ? localChartSettings.YAxisTitle : string.Empty;
                chart1.ChartAreas["Default"].AxisX2.Enabled = isSecondaryXAxisEnable() ? AxisEnabled.True : AxisEnabled.False;
                chart1.ChartAreas["Default"].AxisY2.Enabled = isSecondaryYAxisEnable() ? AxisEnabled.True : AxisEnabled.False;
            }
        }

        /// <summary>
        /// Returns true if any series entry both allows a secondary axis and names "Secondary" as
        /// its X axis; an empty dictionary gives false.
        /// </summary>
        private bool isSecondaryXAxisEnable()
        {
            foreach (KeyValuePair<Series, GraphControlSeriesDataContainer> pair in seriesDictionary)
            {
                if (pair.Value.ChartSeriesShowSecondaryAxis)
                {
                    if (pair.Value.ChartSeriesXAxis == "Secondary")
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same test as isSecondaryXAxisEnable, applied to the Y axis choice.
        /// </summary>
        private bool isSecondaryYAxisEnable()
        {
            foreach (KeyValuePair<Series, GraphControlSeriesDataContainer> pair in seriesDictionary)
            {
                if (pair.Value.ChartSeriesShowSecondaryAxis)
                {
                    if (pair.Value.ChartSeriesYAxis == "Secondary")
                    {
                        return true;
                    }
                }
            }


            return false;
        }

        /// <summary>
        /// Opens the editor on the shared settings, dictionary and chart, then tidies up after the
        /// dialog closes.
        /// </summary>
        private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GraphControlEditor graphControlEditor = new GraphControlEditor();
            graphControlEditor.LocalChartSetting = localChartSettings;
            graphControlEditor.SeriesDictionary = seriesDictionary;
            graphControlEditor.chart = this.chart1;

            // Seeds the settings with the titles currently shown, so the editor starts from what
            // the user sees; empty titles leave the stored ones unchanged.
            if (chart1.ChartAreas["Default"].AxisX.Title != string.Empty)
                localChartSettings.XAxisTitle = chart1.ChartAreas["Default"].AxisX.Title;
            if (chart1.ChartAreas["Default"].AxisY.Title != string.Empty)
                localChartSettings.YAxisTitle = chart1.ChartAreas["Default"].AxisY.Title;

            graphControlEditor.ShowDialog();
            graphControlEditor.Dispose();
            // Puts back the nearly transparent backgrounds in case the dialog changed them.
            chart1.BackColor = Color.FromArgb(1, Color.White);
            chart1.ChartAreas["Default"].BackColor = Color.FromArgb(1, Color.White);
            chart1.Legends["Default"].BackColor = Color.FromArgb(1, Color.White);


            // Keeps the menu check in step with a legend toggled inside the dialog.
            showLegendToolStripMenuItem.Checked = chart1.Legends["Default"].Enabled;

            LoadLocalChartSettings();

            // Rebuilds or clears the hint labels and circles so they match series colours or
            // series changed in the dialog.
            HintToolStripMenuItem_Click(sender, e);
        }

        #region Zoom

        /// <summary>
        /// CheckOnClick has already flipped Checked by the time Click fires, so this reads the new
        /// state. Only the primary axes allow selection zoom.
        /// </summary>
        private void allowZoomToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (allowZoomToolStripMenuItem.Checked)
            {
                chart1.ChartAreas["Default"].CursorX.IsUserSelectionEnabled = true;
                chart1.ChartAreas["Default"].AxisX.ScaleView.Zoomable = true;
                chart1.ChartAreas["Default"].CursorY.IsUserSelectionEnabled = true;
                chart1.ChartAreas["Default"].AxisY.ScaleView.Zoomable = true;
            }
            else
            {
                chart1.ChartAreas["Default"].CursorX.IsUserSelectionEnabled = false;
                chart1.ChartAreas["Default"].AxisX.ScaleView.Zoomable = false;
                chart1.ChartAreas["Default"].CursorY.IsUserSelectionEnabled = false;
                chart1.ChartAreas["Default"].AxisY.ScaleView.Zoomable = false;
            }
        }

        /// <summary>
        /// Clears zoom on all four axes, unlike the double-click handler, which clears only the
        /// primary ones.
        /// </summary>
        private void ResetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            chart1.ChartAreas["Default"].AxisX.ScaleView.ZoomReset(0);
            chart1.ChartAreas["Default"].AxisY.ScaleView.ZoomReset(0);
            chart1.ChartAreas["Default"].AxisX2.ScaleView.ZoomReset(0);
            chart1.ChartAreas["Default"].AxisY2.ScaleView.ZoomReset(0);
        }
        #endregion

        private void showLegendToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The background is set again so a newly shown legend is also nearly transparent.
            chart1.Legends["Default"].Enabled = showLegendToolStripMenuItem.Checked;
            chart1.Legends["Default"].BackColor = Color.FromArgb(1, Color.White);
        }
        
        private void saveAsImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ChartControlCommonLibrary.SaveAsImage(chart1);
        }

        /// <summary>
        /// Only series tagged with a TimeSeries are saved; if there are none an error box is shown.
        /// One series goes straight to the interactive save, and several open a form to choose
        /// from.
        /// </summary>
        private void saveAsDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (TimeSeriesList.Count == 0)
            {
                MessageBox.Show("Only TimeSeries data can be saved!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Each TimeSeries is cast to Data so the save routines can accept the whole array.
            Data[] timeSeriesData = new Data[TimeSeriesList.Count];
            for (int count = 0; count < TimeSeriesList.Count; count++)
            {
                timeSeriesData[count] = (Data)TimeSeriesList[count];
            }
            
            if (timeSeriesData.Length == 1)
                InteractiveIO.interactiveSave(new Data[] { timeSeriesData[0] });
            else
                using (SaveChartDataForm saveChartDataForm = new SaveChartDataForm(timeSeriesData))
                    saveChartDataForm.ShowDialog();
        }
        #endregion

        #region Hint

        /// <summary>
        /// Shows or hides the readout panel. Off hides every circle and draws series as FastLine;
        /// on draws them as Line and rebuilds the labels and circles. It also sets
        /// _isTimeSeriesLine.
        /// </summary>
        private void HintToolStripMenuItem_Click(object sender, EventArgs e)
        {
            panelHint.Visible = HintToolStripMenuItem.Checked;
            if (chart1 == null)
                return;
            if (!HintToolStripMenuItem.Checked)
            {
                // Hides every annotation on the chart, including any not created by
                // ApplyHintTools.
                for (int i = 0; i < chart1.Annotations.Count; i++)
                {
                    HideCirclesOnSeries(i);
                }
                foreach (Series s in chart1.Series)
                {
                    s.ChartType = SeriesChartType.FastLine;
                }
            }
            else
            {
                foreach (Series s in chart1.Series)
                {
                    s.ChartType = SeriesChartType.Line;
                }

                ApplyHintTools();
            }


            _isTimeSeriesLine = true;
            foreach (Series s in chart1.Series)
            {
                if (s.Tag == null)
                {
                    _isTimeSeriesLine = false;
                }
            }
        }

        /// <summary>
        /// The index must be below Annotations.Count; the guard only handles an empty collection.
        /// </summary>
        private void HideCirclesOnSeries(int index)
        {
            if (chart1 == null)
                return;
            if (!(chart1.Annotations.Count > 0))
                return;
            chart1.Annotations[index].Visible = false;
        }
        
        /// <summary>
        /// Same index rule as HideCirclesOnSeries.
        /// </summary>
        private void ShowCirclesOnSeries(int index)
        {
            if (chart1 == null)
                return;
            if (!(chart1.Annotations.Count > 0))
                return;
            chart1.Annotations[index].Visible = true;
        }

        /// <summary>
        /// In drag mode neither the readout nor the zoom cursor runs. A drag starts on the first
        /// move after an armed left press.
        /// </summary>
        private void chart1_MouseMove(object sender, MouseEventArgs e)
        {
            if (!draggableToolStripMenuItem.Checked && HintToolStripMenuItem.Checked)
                showHint(e);
            if (!draggableToolStripMenuItem.Checked && allowZoomToolStripMenuItem.Checked)
                Zoom(sender, e);

            if (isDragging && chart1.Series.Count > 0)
                dragDrop(sender, e);
        }

        /// <summary>
        /// Packs every series into one drag object. DoDragDrop returns only when the drop finishes,
        /// after which the flag is cleared so no second drag starts until the next press.
        /// </summary>
        private void dragDrop(object sender, MouseEventArgs e)
        {
            if (chart1.Series.Count > 0)
            {
                DragDropObjectClass pv = new DragDropObjectClass();
                pv.SeriesList.AddRange(chart1.Series);
                chart1.DoDragDrop(pv, DragDropEffects.Copy | DragDropEffects.Link);
            }
            isDragging = false;
        }

        /// <summary>
        /// Only changes the cursor: a cross over the plot area, the default arrow over scroll bars,
        /// the primary axes, any series, or outside the area. The zoom selection itself comes from
        /// the cursor settings turned on in allowZoomToolStripMenuItem_Click.
        /// </summary>
        private void Zoom(object sender, MouseEventArgs e)
        {
            HitTestResult htr = chart1.HitTest(e.X, e.Y);
            if (htr.ChartArea == chart1.ChartAreas["Default"])
            {
                chart1.Cursor = Cursors.Cross;
                if (htr.Object == chart1.ChartAreas["Default"].AxisX.ScrollBar || htr.Object == chart1.ChartAreas["Default"].AxisY.ScrollBar || htr.Object == chart1.ChartAreas["Default"].AxisX || htr.Object == chart1.ChartAreas["Default"].AxisY)
                {
                    chart1.Cursor = Cursors.Default;
                }
                foreach (Series s in chart1.Series)
                {
                    if (htr.Series == s)
                    {
                        chart1.Cursor = Cursors.Default;
                    }
                }
            }
            else
            {
                chart1.Cursor = Cursors.Default;
            }
        }

        #region Hint Function

        /// <summary>
        /// For each label, converts the mouse X pixel to a value on that series' X axis and finds
        /// the nearest point. If the point is inside the current view, it shows the point's X and Y
        /// rounded to 3 places and moves the matching circle there; otherwise it hides both. For
        /// example, 12.34567 is shown as 12.346.
        /// </summary>
        private void showHint(MouseEventArgs e)
        {  
            Series series;
            int indexOfSeries = 0;
            if (_isTimeSeriesLine)
            {
                indexOfSeries = 0;
                // Label order matches annotation order, because ApplyHintTools creates them
                // together, so indexOfSeries addresses the right circle.
                foreach(Label label in panelHint.Controls)
                {
                    series = (Series)label.Tag;

                    DateTime dt = new DateTime();
                    double pointer;

                    if (series.XAxisType == AxisType.Primary)
                        pointer = chart1.ChartAreas["Default"].AxisX.PixelPositionToValue(e.X);
                    else
                        pointer = chart1.ChartAreas["Default"].AxisX2.PixelPositionToValue(e.X);


                    DataPoint datapoint;
                    try 
                    { 
                        // FromOADate throws ArgumentException for values outside the OLE date
                        // range, which is treated as no point under the cursor.
                        dt = DateTime.FromOADate(pointer);
                        datapoint = GetCloestDataPoint(series, dt, 0, true);
                    }
                    catch (ArgumentException) 
                    {
                        datapoint = null;
                        DataPoint fake = new DataPoint(dt.ToOADate(), -9999.0);
                    }

                    double value;
                    if (datapoint != null && series.Enabled)
                    {
                        value = Math.Round(datapoint.YValues[0], 3);

                        label.Visible = true;

                        // A series with a non-TimeSeries Tag keeps its old label text but still
                        // moves its circle.
                        if (series.Tag is TimeSeries)
                            label.Text = String.Format("{0}\n{1}", ChartControlCommonLibrary.GetDateTimeFormattedString((TimeSeries)series.Tag, DateTime.FromOADate(datapoint.XValue)), value);
                        label.Refresh();

                        ShowCirclesOnSeries(indexOfSeries);
                        MoveCirclesOnSeries(indexOfSeries, datapoint);
                    }
                    else
                    {
                        label.Text = dt + "\nN/A";

                        HideCirclesOnSeries(indexOfSeries);
                        label.Visible = false;
                        label.Refresh();
                    }

                    indexOfSeries++;
                }
            }
            else
            {
                indexOfSeries = 0;
                foreach(Label label in panelHint.Controls)
                {
                    series = (Series)label.Tag;

                    // If the pixel conversion throws, the pointer stays 0 and the search runs
                    // against X = 0.
                    double pointer = 0;
                    double value = 0;

                    DataPoint datapoint;
                    if (series.XAxisType == AxisType.Primary)
                    {
                        try { pointer = chart1.ChartAreas["Default"].AxisX.PixelPositionToValue(e.X); }
                        catch (Exception ex) {}
                        datapoint = GetCloestDataPoint(series, new DateTime(), pointer, false);
                    }
                    else
                    {
                        try { pointer = chart1.ChartAreas["Default"].AxisX2.PixelPositionToValue(e.X); }
                        catch (Exception ex) { Console.WriteLine(e.X); }
                        datapoint = GetCloestDataPoint(series, new DateTime(), pointer, false);
              
                    }
                    if (datapoint != null && series.Enabled)
                    {
                        ShowCirclesOnSeries(indexOfSeries);
                        MoveCirclesOnSeries(indexOfSeries, datapoint);

                        label.Visible = true;

                        pointer = Math.Round(datapoint.XValue, 3);
                        value = Math.Round(datapoint.YValues[0], 3);

                        label.Text = pointer + "\n" + value;

                        label.Refresh();
                    }
                    else
                    {
                        label.Visible = false;
                        HideCirclesOnSeries(indexOfSeries);
                    }
  
                    indexOfSeries++;
                }              
            }
        }

        /// <summary>
        /// Re-anchors the circle at the given index to the point; the same index rule as
        /// HideCirclesOnSeries applies.
        /// </summary>
        private void MoveCirclesOnSeries(int index, DataPoint dataPoint)
        {
            if (chart1 == null)
                return;
            if (!(chart1.Annotations.Count > 0))
                return;
            chart1.Annotations[index].AnchorDataPoint = dataPoint;
        }

        /// <summary>
        /// Does a linear scan for the point nearest the cursor, by seconds for dates or by raw X
        /// otherwise. It returns null if the cursor lies before the first or after the last point,
        /// which assumes points are in ascending X order. It also returns null if the found point's
        /// X is on or beyond the view edges, or its Y is outside the Y view. With points at 1, 2
        /// and 3, a cursor at 2.4 gives the point at 2, and 3.5 gives null.
        /// </summary>
        private DataPoint GetCloestDataPoint(Series series, DateTime time,double xValue,bool isTimeSeries)
        {
            if (series==null || series.Points.Count == 0)
                return null;

            var returnValue = new DataPoint();

            #region[TimeSeries]

            // Starting threshold of 10,000,000 days in seconds, so the first real point always
            // becomes the current best; the strict comparison keeps the earliest point of a tie.
            TimeSpan biggestTime = new TimeSpan(10000000, 0, 0, 0);
            double diffOfSeconds = biggestTime.TotalSeconds;
            if (isTimeSeries)
            {
                foreach (DataPoint dp in series.Points)
                {
                    DateTime dpTime = DateTime.FromOADate(dp.XValue);
                    TimeSpan timeDiff = dpTime - time;
                    double timeDiffInSeconds = Math.Abs(timeDiff.TotalSeconds);

                    if (timeDiffInSeconds < diffOfSeconds)
                    {
                        diffOfSeconds = timeDiffInSeconds;
                        returnValue = dp;
                    }
                }
                if (time.ToOADate() < series.Points[0].XValue || time.ToOADate() > series.Points[series.Points.Count - 1].XValue)
                    return null;
            }

            #endregion

            #region[Numeric]

            else
            {
                double smallesetDiff = Math.Abs(series.Points[0].XValue - xValue);
                foreach (DataPoint dp in series.Points)
                {
                    double diff = Math.Abs(dp.XValue - xValue);
                    // Uses <=, so on a tie the later point wins, unlike the date branch.
                    if (diff <= smallesetDiff)
                    {
                        smallesetDiff = diff;
                        returnValue = dp;
                    }
                }
                if (xValue < series.Points[0].XValue || xValue > series.Points[series.Points.Count - 1].XValue)
                    return null;
            }

            #endregion
            if (series.XAxisType == AxisType.Primary)
            {
                if (returnValue.XValue <= chart1.ChartAreas["Default"].AxisX.ScaleView.ViewMinimum || returnValue.XValue >= chart1.ChartAreas["Default"].AxisX.ScaleView.ViewMaximum)
                    return null;
            }
            if (series.XAxisType == AxisType.Secondary)
            {
                if (returnValue.XValue <= chart1.ChartAreas["Default"].AxisX2.ScaleView.ViewMinimum ||
                    returnValue.XValue >= chart1.ChartAreas["Default"].AxisX2.ScaleView.ViewMaximum)
                    return null;
            }
            if (series.YAxisType == AxisType.Primary)
            {
                if (returnValue.YValues[0] < chart1.ChartAreas["Default"].AxisY.ScaleView.ViewMinimum || returnValue.YValues[0] > chart1.ChartAreas["Default"].AxisY.ScaleView.ViewMaximum)
                    return null;
            }
            if (series.YAxisType == AxisType.Secondary)
            {
                if (returnValue.YValues[0] < chart1.ChartAreas["Default"].AxisY2.ScaleView.ViewMinimum || returnValue.YValues[0] > chart1.ChartAreas["Default"].AxisY2.ScaleView.ViewMaximum)
                    return null;
            }

            return returnValue;
        }

        /// <summary>
        /// Adds a hidden, filled ellipse in the series colour anchored to the point. It goes at the
        /// end of the annotation list, so it shares its index with the label added just before it.
        /// With a border width of 2, the circle is 0.7 wide and 1.4 high in the chart's relative
        /// units.
        /// </summary>
        public void DrawHintCircleOnSeries(Color color, DataPoint dataPoint,int width,int height)
        {
            ellipseAnnotation = new EllipseAnnotation();
            ellipseAnnotation.LineColor = color;
            ellipseAnnotation.LineWidth = 1;
            ellipseAnnotation.AllowPathEditing = true;
            ellipseAnnotation.AllowSelecting = false;
            ellipseAnnotation.AllowMoving = true;

            ellipseAnnotation.Width = width * 0.35;
            ellipseAnnotation.Height = height * 0.7;


            ellipseAnnotation.BackColor = color;
            ellipseAnnotation.BringToFront();
            ellipseAnnotation.SetAnchor(dataPoint);
            ellipseAnnotation.Visible = false;
            chart1.Annotations.Add(ellipseAnnotation);
        }

        /// <summary>
        /// Throws away the old labels and circles and adds one of each for every series that has
        /// points, so empty series get neither. With no series at all, nothing is cleared.
        /// </summary>
        public void ApplyHintTools()
        {
            if (chart1 == null)
                return;

            if (chart1.Series.Count > 0)
            {
                // Runs backwards because disposing a control removes it from its parent's
                // Controls, which would shift forward indexes. Label images are disposed too,
                // since each holds a bitmap made here.
                for (int c = panelHint.Controls.Count - 1; c >= 0; c--)
                {
                    Control oldControl = panelHint.Controls[c];
                    if (oldControl is Label && ((Label)oldControl).Image != null)
                        ((Label)oldControl).Image.Dispose();
                    oldControl.Dispose();
                }
                panelHint.Controls.Clear();
                chart1.Annotations.Clear();
                for (int i = 0; i < chart1.Series.Count; i++)
                {
                    if (chart1.Series[i].Points.Count == 0)
                        continue;

                    Label lbl = new Label();
                    lbl.Tag = chart1.Series[i];
                    lbl.ForeColor = chart1.Series[i].Color;
                    lbl.Dock = DockStyle.Right;

                    // Draws a 10 by 10 filled circle in the series colour as the label's swatch.
                    Bitmap B = new Bitmap(10, 10);
                    SolidBrush sb = new SolidBrush(lbl.ForeColor);
                    Graphics g = Graphics.FromImage(B);
                    g.FillEllipse(sb, 0, 0, 10, 10);
                    lbl.ImageAlign = ContentAlignment.MiddleLeft;
                    lbl.TextAlign = ContentAlignment.MiddleCenter;
                    lbl.Image = B;
                    sb.Dispose();
                    g.Dispose();

                    panelHint.Controls.Add(lbl);
                    // The circle starts on the first point and stays hidden until showHint moves
                    // it.
                    DrawHintCircleOnSeries(lbl.ForeColor, chart1.Series[i].Points[0], chart1.Series[i].BorderWidth, chart1.Series[i].BorderWidth);
                }
            }
        }
        #endregion

        #region Draggable
        /// <summary>
        /// Takes keyboard focus on any press. Only a left press with Draggable checked arms a drag;
        /// any other press disarms it.
        /// </summary>
        private void chart1_MouseDown(object sender, MouseEventArgs e)
        {
            if (!this.Focused)
                this.Focus();
            if (draggableToolStripMenuItem.Checked && e.Button == MouseButtons.Left)
            {
                chart1.Cursor = Cursors.Hand;
                isDragging = true;
            }
            else
            {
                chart1.Cursor = Cursors.Default;
                isDragging = false;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Wired to the chart's Disposed event in the designer, but it does nothing.
        /// </summary>
        private void chart1_Disposed(object sender, EventArgs e)
        {
        }
    }
}
