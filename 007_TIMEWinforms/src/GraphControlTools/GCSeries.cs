/*
 * Provides a chart editor panel that lists the series of a given chart, lets the user add, remove,
 * rename and reorder them, and hosts a per-series editor for the selected one. The caller sets
 * LocalChartSettings, GraphControlClass and SeriesDictionary before Chart, because the Chart
 * setter immediately fills the list from the chart and then rebuilds the hosted editor and title
 * styling. The list box holds the chart's Series objects in the chart's own order, so a list index
 * and a chart index refer to the same series. Every structural change (remove, move up or down)
 * re-applies colours by position through ChartControlCommonLibrary.SetSeriesColor so that colours
 * follow order rather than identity.
 */
namespace TIME.Winforms.GraphControlTools {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Windows.Forms.DataVisualization.Charting;
    using TIME.Core;
    using TIME.DataTypes;
    using TIME.Winforms.Utils;
    using TIME.Winforms.Properties;
    
    /// <summary>The gc series.</summary>
    public partial class GCSeries : UserControl, IGCEditor {
        /// <summary>The _chart.</summary>
        private Chart _chart;
        /// <summary>The _gcs.</summary>
        private GraphControlSettings _gcs;
        /// <summary>The _graph control editor.</summary>
        private GraphControlEditor _graphControlEditor;
        /// <summary>The _index.</summary>
        private int _index;
        /// <summary>The local chart settings.</summary>
        private LocalChartSettings localChartSettings;
        /// <summary>The handlers of ImportTimeSeries.</summary>
        private ReturnTimeSeries importTimeSeries;
        /// <summary>The series list tooltip.</summary>
        private readonly ToolTip seriesToolTip = new ToolTip();
        
        /// <summary>Initializes a new instance of the <see cref="GCSeries"/> class.</summary>
        public GCSeries() {
            this.InitializeComponent();
        }
        
        /// <summary>Gets or sets LocalChartSettings.</summary>
        public LocalChartSettings LocalChartSettings {
            get {
                return this.localChartSettings;
            }
            
            set {
                this.localChartSettings = value;
            }
        }
        
        /// <summary>Gets the TimeSeriesList.</summary>
        public List<TimeSeries> TimeSeriesList {
            // Rebuilt from the chart on every read, so callers get a fresh list each time; only
            // series whose Tag holds a TimeSeries are included, in chart order.
            get {
                List<TimeSeries> list = new List<TimeSeries>();
                
                foreach (Series series in this._chart.Series) {
                    if (series.Tag is TimeSeries)
                        list.Add((TimeSeries)series.Tag);
                }
                
                return list;
            }
        }
        
        /// <summary> local means the control only changes the chart. We still might want to change global settings, locally.</summary>
        public bool IsLocal {
            get {
                return true; // local means the control only changes the chart. We still might want to change global settings, locally.
            }
        }
        
        /// <summary>Sets GraphControlEditor.</summary>
        public GraphControlEditor GraphControlEditor {
            set {
                this._graphControlEditor = value;
            }
        }
        
        /// <summary>Gets or sets SeriesDictionary.</summary>
        public Dictionary<Series, GraphControlSeriesDataContainer> SeriesDictionary { get; set; }
        
        /// <summary>Sets GraphControlClass.</summary>
        public GraphControlSettings GraphControlClass {
            set {
                this._gcs = value;
            }
        }
        
        /// <summary>Gets Title.</summary>
        public string Title {
            get {
                return "Series";
            }
        }
        
        /// <summary>Sets Chart.</summary>
        public Chart Chart {
            set {
                this._chart = value;
                
                // LoadControl runs first so the list has a selection before UpdateControl reads
                // SelectedIndex and SelectedItem to build the editor.
                this.LoadControl();
                
                this.UpdateControl(); // call this last, so that It doesnt override initialisers
            }
        }
        
        /// <summary>Gets Icon.</summary>
        public Image Icon {
            get {
                return Resources.LayersIcon;
            }
        }
        
        /// <summary>The load control.</summary>
        public void LoadControl() {
            //update series list
            this.cbSeries.Items.Clear();
            // Items are the Series objects themselves; DisplayMember makes the list show each
            // series' Name property instead of the type name.
            this.cbSeries.DisplayMember = "Name";
            
            foreach (Series series in this._chart.Series) {
                this.cbSeries.Items.Add(series);
            }
            
            if (this.cbSeries.Items.Count > 0) {
                // Keeps an existing selection if one survives; otherwise the first series is
                // selected, which fires SelectedIndexChanged and so UpdateControl.
                if (this.cbSeries.SelectedItem == null)
                    this.cbSeries.SelectedIndex = 0;
            }

            // The Y axis title is taken from the units of the first tagged series only;
            // LocalChartSettings must already be set here or this line throws a
            // NullReferenceException.
            if (this.TimeSeriesList.Count > 0)
            {
                TimeSeries timeSeries = this.TimeSeriesList[0];
                this.LocalChartSettings.YAxisTitle = ((Data)timeSeries).units.ShortName;
            }
        }

        public void ChartAppearanceChange() {}

        public event ReturnTimeSeries ImportTimeSeries {
            // The handlers are kept in a private delegate field so btnAdd_Click can invoke it
            // directly and use its return value; with several handlers attached only the last
            // one's result is returned.
            add {
                importTimeSeries += value;
            }
            remove {
                importTimeSeries -= value;
            }
        }

        /// <summary>The update control.</summary>
        public void UpdateControl() {
            // The previous editor is dropped and a new one built for each call, so the panel
            // always holds exactly one GCSeriesEditor for the current selection.
            this.panelSeries.Controls.Clear();
            this.UpdateChartTitleSettings();
            
            GCSeriesEditor o = new GCSeriesEditor();
            
            // SeriesIndex is -1 when nothing is selected; the editor receives that value
            // unchanged.
            var seriesIndex = cbSeries.SelectedIndex;

            o.SeriesIndex = seriesIndex;

            // With a non-empty dictionary, the selected series must be one of its keys, otherwise
            // the indexer throws KeyNotFoundException; btnAdd_Click and btnRemove_Click keep the
            // keys in step with the chart for that reason.
            if (this.SeriesDictionary != null && this.SeriesDictionary.Count >= 1) {
                var selectedSeries = (Series)cbSeries.SelectedItem;
                o.SeriesDataContainer = this.SeriesDictionary[selectedSeries];
            }

            o.GraphControlClass = this._gcs;
            o.Chart = this._chart;
            o.Dock = DockStyle.Fill;

            this.panelSeries.Controls.Add(o);
        }
        
        /// <summary>The update chart title settings.</summary>
        public void UpdateChartTitleSettings() {
            // Without any title there is nothing to style, and the axis styling below is skipped
            // as well.
            if (this._chart.Titles.Count == 0)
                return;
            
            //Update fonts, colors, dock style etc.
            this._chart.Titles[0].Alignment = ContentAlignment.MiddleCenter; // Using MiddleCenter to force title center
            // Pins the main title to the chart area named "Default", above it and outside it; the
            // same area name is used for the axis fonts below, so the chart must have an area with
            // that name.
            this._chart.Titles[0].DockedToChartArea = "Default";
            this._chart.Titles[0].Docking = Docking.Top; // Just Top is good for now. Otherwise center title with long text will effect y axes themselves!
            this._chart.Titles[0].IsDockedInsideChartArea = false;
            this._chart.Titles[0].Visible = this._gcs.ChartTitleVisible;
            
            FontStyle fstyle = FontStyle.Regular;
            string fontName;
            float scale;
            
            if (this._chart.Titles[0].Visible) {
                this._chart.Titles[0].ForeColor = this._gcs.ChartTitleFontColor;
                // A size of zero or less keeps the title's current font, so a settings object
                // without a size does not reset it.
                if (this._gcs.ChartTitleFontSize > 0) {
                    fontName = this._gcs.ChartTitleFont;
                    scale = (float)this._gcs.ChartTitleFontSize;
                    this._chart.Titles[0].Font = new Font(fontName, scale, fstyle);
                }
                
                this._chart.Titles[0].ToolTip = this._gcs.ChartTitleTooltip;
                
                this._chart.Titles[0].BackColor = this._gcs.ChartTitleBackColor;
                this._chart.Titles[0].BorderColor = this._gcs.ChartTitleBorderColor;
            }
            
            
            //Secondary ChartTitle
            if (this._chart.Titles.Count > 1)
                this._chart.Titles[1].Visible = this._gcs.ChartTitleSecVisible;
            
            // The secondary title is styled only when it exists and has just been made visible by
            // the settings.
            if (this._chart.Titles.Count > 1 && this._chart.Titles[1].Visible) {
                this._chart.Titles[1].ForeColor = this._gcs.ChartTitleSecFontColor;
                if (this._gcs.ChartTitleSecFontSize > 0) {
                    fontName = this._gcs.ChartTitleSecFont;
                    scale = (float)this._gcs.ChartTitleSecFontSize;
                    this._chart.Titles[1].Font = new Font(fontName, scale, fstyle);
                }
                
                // Alignment strings map as "Near" to left and "Far" to right; any other value,
                // including null, centres the title.
                if (this._gcs.ChartTitleSecAlignment == "Near") {
                    this._chart.Titles[1].Alignment = ContentAlignment.MiddleLeft;
                } else if (this._gcs.ChartTitleSecAlignment == "Far") {
                    this._chart.Titles[1].Alignment = ContentAlignment.MiddleRight;
                } else {
                    this._chart.Titles[1].Alignment = ContentAlignment.MiddleCenter;
                }
                
                var dock = this._gcs.ChartTitleSecDocking;
                // Enum.Parse throws ArgumentException unless the stored string names a Docking
                // member such as "Top" or "Bottom", so the setting must hold one of those names.
                this._chart.Titles[1].Docking = (Docking)Enum.Parse(typeof(Docking), dock);
                this._chart.Titles[1].IsDockedInsideChartArea = this._gcs.ChartTitleSecDockInside;
                this._chart.Titles[1].DockedToChartArea = "Default";
            }

            //----------------------     title colors --------------------------------------
            if (this._gcs.ChartAreaBackColor != Color.White || this._gcs.ChartAreaSecBackColor != Color.White) {
                //set colors!
                var main = Color.FromArgb(1, this._gcs.ChartTitleBackColor.R,
                                    this._gcs.ChartTitleBackColor.G,
                                    this._gcs.ChartTitleBackColor.B);
                this._chart.Titles[0].BackColor = main;
                var border = Color.FromArgb(1, this._gcs.ChartTitleBorderColor.R,
                                    this._gcs.ChartTitleBorderColor.G,
                                    this._gcs.ChartTitleBorderColor.B);
                this._chart.Titles[0].BorderColor = border;
            } else {
                this._chart.Titles[0].BackColor = this._gcs.ChartTitleBackColor;
                
                this._chart.Titles[0].BorderColor = this._gcs.ChartTitleBorderColor;
            }
            
            //----------------------     axis titles --------------------------------------
            FontStyle xStyle = FontStyle.Regular;
            // Flags combine: italic plus bold yields Italic | Bold, and underline adds to either;
            // starting from Regular (zero) keeps the value valid when no flag is set.
            if (this._gcs.XaxisTitleFontItalic)
                xStyle = FontStyle.Italic;
            if (this._gcs.XaxisTitleFontBold)
                xStyle = xStyle | FontStyle.Bold;
            if (this._gcs.XaxisTitleFontUnderline)
                xStyle = xStyle | FontStyle.Underline;
            
            // As with the titles, a non-positive size leaves both the axis font and its colour as
            // they are.
            if (this._gcs.XaxisTitleFontSize > 0) {
                fontName = this._gcs.XaxisTitleFont;
                scale = (float)this._gcs.XaxisTitleFontSize;
                this._chart.ChartAreas["Default"].AxisX.TitleFont = new Font(fontName, scale, xStyle);
                this._chart.ChartAreas["Default"].AxisX.TitleForeColor = this._gcs.XaxisTitleFontColor;
            }
            
            FontStyle yStyle = FontStyle.Regular;
            if (this._gcs.YaxisTitleFontItalic)
                yStyle = FontStyle.Italic;
            if (this._gcs.YaxisTitleFontBold)
                yStyle = yStyle | FontStyle.Bold;
            if (this._gcs.YaxisTitleFontUnderline)
                yStyle = yStyle | FontStyle.Underline;
            
            if (this._gcs.YaxisTitleFontSize > 0) {
                fontName = this._gcs.YaxisTitleFont;
                scale = (float)this._gcs.YaxisTitleFontSize;
                this._chart.ChartAreas["Default"].AxisY.TitleFont = new Font(fontName, scale, yStyle);
                this._chart.ChartAreas["Default"].AxisY.TitleForeColor = this._gcs.YaxisTitleFontColor;
            }
        }
        
        /// <summary>The cb series_ mouse down.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void cbSeries_MouseDown(object sender, MouseEventArgs e) {
            // Records the selection at mouse-down so a later Enter in the rename box knows which
            // chart series to rename.
            this._index = this.cbSeries.SelectedIndex;
        }
        
        /// <summary>The tb chart_ text changed.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void tbChart_TextChanged(object sender, EventArgs e) {
            if (this._chart == null)
                return;
            
            if (this._chart.Titles.Count > 0) {
            }
        }
        
        /// <summary>The tb secondary_ text changed.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void tbSecondary_TextChanged(object sender, EventArgs e) {
            if (this._chart == null)
                return;
            
            if (this._chart.Titles.Count > 1) {
            }
        }
        
        /// <summary>The tb x axis title_ text changed.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void tbXAxisTitle_TextChanged(object sender, EventArgs e) {
            if (this._chart == null)
                return;
        }
        
        /// <summary>The tb y axis title_ text changed.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void tbYAxisTitle_TextChanged(object sender, EventArgs e) {
            if (this._chart == null)
                return;
        }
        
        /// <summary>The cb series_ selected index changed.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void cbSeries_SelectedIndexChanged(object sender, EventArgs e) {
            // The same tooltip instance is reused across selections, so its delays are reset here
            // rather than a new tooltip being created each time.
            ToolTip toolTip = this.seriesToolTip;
            toolTip.AutoPopDelay = 0;
            toolTip.InitialDelay = 0;
            toolTip.ReshowDelay = 0;
            toolTip.ShowAlways = true;

            // A selection of -1 (for example while the list is being cleared) leaves buttons and
            // editor untouched.
            if (this.cbSeries.SelectedIndex < 0)
                return;
            
            toolTip.SetToolTip(this.cbSeries, "Double Click to edit, Press enter key to finish");
            this._index = this.cbSeries.SelectedIndex;
            
            // Up is disabled while the first row is selected and Down while the last row is
            // selected, which keeps the move handlers from shifting a series past either end.
            this.btnUp.Enabled = !this.cbSeries.GetSelected(0);
            this.btnDown.Enabled = !this.cbSeries.GetSelected(this._chart.Series.Count - 1);
            
            this.UpdateControl();
        }
        
        /// <summary>Handles the MouseDoubleClick event of the cbSeries control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void cbSeries_MouseDoubleClick(object sender, MouseEventArgs e) {
            // display an editable text box
            var seriese = (Series)this.cbSeries.SelectedItem;
            // The hidden text box sits over the list at the same position; sizing it to the list
            // makes it cover the list while the name is edited.
            this.textBox.Text = seriese.Name;
            this.textBox.Size = this.cbSeries.Size;
            this.textBox.Visible = true;
            this.textBox.Focus();
        }
        
        /// <summary>The text box_ key down.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void textBox_KeyDown(object sender, KeyEventArgs e) {
            // Only a plain Enter commits; KeyData includes modifiers, so Shift+Enter inserts a new
            // line in the multiline box instead.
            if (e.KeyData == Keys.Return) {
                if (this._index < 0)
                    return;
                
                // The box is hidden and focus returned before the checks, so Enter always closes
                // the editor even when the new name is rejected.
                this.textBox.Visible = false;
                this.cbSeries.Focus();
                
                if (this._chart == null || this._chart.Series.Count <= 0)
                    return;
                
                // Empty names and names already used by a chart series are ignored, leaving the
                // old name; renaming a series to its own name is ignored the same way.
                if (string.IsNullOrEmpty(this.textBox.Text) || this._chart.Series.IndexOf(this.textBox.Text) >= 0)
                    return;
                
                this._chart.Series[this._index].Name = this.textBox.Text;
                // The list is rebuilt because changing Name on a Series does not refresh the text
                // a ListBox already shows; reselecting _index then rebuilds the editor.
                this.reloadCBSeries();
                this.cbSeries.SelectedIndex = this._index;
            }
        }
        
        /// <summary>The reload cb series.</summary>
        private void reloadCBSeries() {
            //update series list
            this.cbSeries.Items.Clear();
            this.cbSeries.DisplayMember = "Name";
            
            foreach (Series series in this._chart.Series) {
                this.cbSeries.Items.Add(series);
            }
        }
        
        /// <summary>The remove.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void btnRemove_Click(object sender, EventArgs e) {
            if (this.cbSeries.Items.Count == 0)
                return;
            
            // At least one series must remain on the chart; the user is told and nothing changes.
            if (this.cbSeries.Items.Count == 1) {
                MessageBox.Show("Can not remove only remained series!", "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            
            var ind = this.cbSeries.SelectedIndex;
            // Chart and list share indices, so removing the same position from both keeps them
            // aligned.
            this._chart.Series.RemoveAt(ind);
            this.cbSeries.Items.RemoveAt(ind);
            
            //remove chart<-->dictionary
            var temp = new Dictionary<Series, GraphControlSeriesDataContainer>();
            
            // Rebuilds the dictionary with only the keys still on the chart, dropping the entry of
            // the removed series while keeping the same dictionary instance that other code may
            // hold.
            foreach (Series ser in this.SeriesDictionary.Keys) {
                Series series = ser;
                if (this._chart.Series.Contains(series))
                    temp.Add(series, this.SeriesDictionary[series]);
            }
            
            this.SeriesDictionary.Clear();
            
            foreach (Series ser in temp.Keys) {
                Series series = ser;
                this.SeriesDictionary.Add(series, temp[series]);
            }

            if (this._chart.Series.Count == 0)
                return;
            
            // Selecting the first series rebuilds the editor for a series that still exists.
            this.cbSeries.SelectedIndex = 0;
            
            //SET COLORS
            for (int i = 0; i < this._chart.Series.Count; i++) {
                // Colours are reassigned by position, so the series after the removed one takes
                // its predecessor's colour slot.
                ChartControlCommonLibrary.SetSeriesColor(this._chart.Series[i], i, this._gcs);
            }
            
            this.UpdateControl();
        }
        
        
        /// <summary>The add.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void btnAdd_Click(object sender, EventArgs e) {
            // Series come from the ImportTimeSeries handler when one is attached; otherwise the
            // user picks a file through the interactive loader.
            Data[] ser = null;
            if (importTimeSeries != null)
            {
                ser = importTimeSeries();
            }
            else
                ser = interactiveloadFromDisk();
            
            // A null or empty result means the import was cancelled or found nothing, so the chart
            // is left unchanged.
            if (ser != null && ser.Length > 0) {
                for (int i = 0; i < ser.Length; i++) {
                    // Each returned item must actually be a TimeSeries, otherwise the cast throws
                    // InvalidCastException.
                    TimeSeries timeSeries = (TimeSeries)ser[i];
                    ((Data)timeSeries).units = ser[i].units;
                    
                    // Series with no points are skipped and never reach the chart, the list or the
                    // dictionary.
                    if (timeSeries.count() > 0) {
                        var s = ChartControlCommonLibrary.AddTimeSeriesToChart(timeSeries, this._chart);
                        // The colour slot is the index of the chart's last series, so with three
                        // series already present the new one gets slot 3.
                        ChartControlCommonLibrary.SetSeriesColor(s, this._chart.Series.Count - 1, this._gcs);
                        
                        // The Tag links the chart series back to its data; TimeSeriesList and
                        // LoadControl find added series through it.
                        s.Tag = timeSeries;
                        this.cbSeries.Items.Add(s);
                        
                        var gcsdc = new GraphControlSeriesDataContainer();
                        gcsdc.ChartSeriesLineColor = s.Color;
                        // Each added series gets a dictionary entry seeded with its line colour,
                        // so UpdateControl can find it when it is selected; SeriesDictionary must
                        // be non-null here.
                        this.SeriesDictionary.Add(s, gcsdc);
                    }
                }
            }
        }
        
        /// <summary>The interactive load from disk.</summary>
        /// <returns>The <see cref="T:Data[]"/>.</returns>
        private Data[] interactiveloadFromDisk() {
            // load data
            if (this._chart == null)
                return null;
            else {
                string filename;
                // The chosen file name is not used further; only the loaded data is returned, and
                // a null result is handled by btnAdd_Click as nothing to add.
                Data[] series = InteractiveIO.interactiveLoad(typeof(TimeSeries), out filename, false);
                return series;
            }
        }
        
        /// <summary>The btn up_ click.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void btnUp_Click(object sender, EventArgs e) {
            //move series up!
            
            //read selected items from list
            System.Windows.Forms.ListBox.SelectedIndexCollection items = this.cbSeries.SelectedIndices;
            
            // Collects the new indices so the same series can be reselected after the list is
            // rebuilt.
            int[] arr = new int[items.Count];
            
            //reset index in listbox to
            for (int i = 0; i < items.Count; i++) {
                int item = items[i];
                
                // Rows are handled from the first selected index onwards, so with rows 1 and 2
                // selected, row 1 moves to 0 and then row 2 moves to 1, keeping their relative
                // order; row 0 is not moved.
                if ((item > 0) && (item < this._chart.Series.Count)) {
                    //remove and reinsert series at new position
                    Series s = this._chart.Series[item];
                    this._chart.Series.RemoveAt(item);
                    this._chart.Series.Insert(item - 1, s);
                }
                
                arr[i] = item - 1;
            }
            
            //reset new selections and colors
            this.reloadCBSeries();
            
            // Rebuilding the list loses the selection, so it is cleared and set again from the new
            // positions.
            this.cbSeries.ClearSelected();
            
            foreach (int i in arr) {
                this.cbSeries.SetSelected(i, true);
            }
            
            // Colours follow position, so the two swapped series exchange colours.
            for (int i = 0; i < this._chart.Series.Count; i++) {
                ChartControlCommonLibrary.SetSeriesColor(this._chart.Series[i], i, this._gcs);
            }
        }
        
        /// <summary>The btn down_ click.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void btnDown_Click(object sender, EventArgs e) {
            //move series down!
            
            //read selected items from list
            System.Windows.Forms.ListBox.SelectedIndexCollection items = this.cbSeries.SelectedIndices;
            
            int[] arr = new int[items.Count];
            
            //reset index in listbox to
            for (int i = items.Count - 1; i >= 0; i--) {
                int item = items[i];
                
                // The last row is not moved because there is no position below it.
                if ((item >= 0) && (item < this._chart.Series.Count - 1)) {
                    //remove and reinsert series at new position
                    Series s = this._chart.Series[item];
                    this._chart.Series.RemoveAt(item);
                    this._chart.Series.Insert(item + 1, s);
                }
                
                arr[i] = item + 1;
            }
            
            //reset new selections and colors
            this.reloadCBSeries();
            
            this.cbSeries.ClearSelected();
            
            foreach (int i in arr) {
                // Reselects the series at their new positions after the list has been rebuilt from
                // the reordered chart.
                this.cbSeries.SetSelected(i, true);
            }
            
            for (int i = 0; i < this._chart.Series.Count; i++) {
                // Recolouring by position keeps the colour sequence fixed while the series change
                // places.
                ChartControlCommonLibrary.SetSeriesColor(this._chart.Series[i], i, this._gcs);
            }
        }
    }
}
