/*
 * Dialog for editing chart settings: it finds every type implementing IGCEditor, lists one
 * instance per chosen type in an owner-drawn list, and docks the selected one into the main panel.
 * All editors share one GraphControlSettings object, which is loaded from and saved to an XML file
 * in the user app-data folder chosen by the global and recording flags. Callers set the flags,
 * local settings, series dictionary and import handlers first, then assign chart, which builds the
 * list. OK saves the shared settings; the reset button reloads defaults or the user file, pushes
 * them onto each series and rebuilds the list.
 */
using System.IO;

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using TIME.Winforms.GraphControlTools;


namespace TIME.Winforms
{
    public class GraphControlEditor : Form
    {
        /// <summary>
        /// Handlers added through ImportTimeSeries; ConstructForm copies this delegate as it stands
        /// into each new GCSeries editor, so handlers added afterwards are not forwarded until the
        /// list is rebuilt.
        /// </summary>
        private ReturnTimeSeries importTimeSeries;

        #region Private Fields

        private Chart _chart;
        /// <summary>
        /// Shared settings object handed to every editor; loads and resets pass this instance in,
        /// and the field itself is only replaced through GCS.
        /// </summary>
        private GraphControlSettings _gcs;
        private LocalChartSettings _localChartsettings;
        /// <summary>
        /// Per-series settings keyed by chart series; passed to editors only when non-null and
        /// rewritten by the reset button.
        /// </summary>
        private Dictionary<Series, GraphControlSeriesDataContainer> _seriesDictionary;
        private bool _isGlobalSettings;
        private bool _isRecordingSettings; 

        #endregion

        #region Constructor

        public GraphControlEditor()
        {
            InitializeComponent();
            _gcs = new GraphControlSettings();
            // Both flags are still false here, so this reads TempGraphSettings.xml; each flag
            // setter loads again afterwards.
            LoadGraphSettingsFromFile();
        }


        #endregion
        
        #region Public Properties

        public bool IsRecordingSettings
        {
            get
            {
                return _isRecordingSettings;
            }
            set
            {
                _isRecordingSettings = value;
                // The title is set only when the flag turns on; clearing it leaves the previous
                // title.
                if (_isRecordingSettings)
                {
                    this.Text = "Chart Recording settings";

                }
                // Reloading lets the recording file, if now flagged, be read last into the shared
                // settings.
                LoadGraphSettingsFromFile();
            }
        }

        public bool IsGlobalSettings
        {
            get
            {
                return _isGlobalSettings;
            }
            set
            {
                _isGlobalSettings = value;
                if(_isGlobalSettings)
                {
                    this.Text = "User Chart settings";
                }
                else
                    this.Text = "Graph Settings";
                // Reloading switches between GraphSettings.xml and TempGraphSettings.xml in the
                // same settings object.
                LoadGraphSettingsFromFile();
            }
        }

        public LocalChartSettings LocalChartSetting
        {
            get { return _localChartsettings; }
            set { _localChartsettings = value; }
        }

        public Dictionary<Series, GraphControlSeriesDataContainer> SeriesDictionary
        {
            get { return _seriesDictionary; }
            set { _seriesDictionary = value; }
        }

        public GraphControlSettings GCS
        {
            get
            {
                return _gcs;
            }
            set
            {
                _gcs = value;
            }
        }
        
        /// <summary>
        /// Assigning the chart builds the editor list, so flags, local settings, series dictionary
        /// and import handlers must be set before it; the reset button text follows the global flag
        /// as it is at this moment.
        /// </summary>
        public Chart chart
        {
            get
            {
                return _chart;
            }
            set
            {
                _chart = value;
                if(_isGlobalSettings)
                    btnDefault.Text = "Reset to Default";
                else
                    btnDefault.Text = "Reset to User Graph Settings";
                ConstructForm();                
                updateForm();
            }
        }

        #endregion

        #region Event Handlers and Private Methods

        private void panelTitleBar_Paint(object sender, PaintEventArgs e)
        {
            // The gradient covers the whole bar, then the hidden icon and title controls are drawn
            // by hand at their own positions so they appear on top of it.
            if (e.ClipRectangle.Height > 0)
            {
                Rectangle rect = panelTitleBar.ClientRectangle;
                using (LinearGradientBrush brush = new LinearGradientBrush(rect,
                    SystemColors.ActiveCaption,
                    Color.White,
                    LinearGradientMode.Horizontal))
                    e.Graphics.FillRectangle(brush, rect);
                e.Graphics.DrawImage(pictureBox1.Image, pictureBox1.Location);
                using (SolidBrush textBrush = new SolidBrush(label1.ForeColor))
                    e.Graphics.DrawString(label1.Text, label1.Font, textBrush, label1.Location);
            }
        }

        /// <summary>
        /// Global mode reads GraphSettings.xml, otherwise TempGraphSettings.xml; with the recording
        /// flag, RecordingGraphSettings.xml is then read into the same object, so it is applied
        /// last.
        /// </summary>
        void LoadGraphSettingsFromFile()
        {
            if(_isGlobalSettings)
                GraphControlSettingsIO.LoadGraphSetting(Path.Combine(System.Windows.Forms.Application.UserAppDataPath,"GraphSettings.xml" ), _gcs);
            else
                GraphControlSettingsIO.LoadGraphSetting(Path.Combine(System.Windows.Forms.Application.UserAppDataPath, "TempGraphSettings.xml"), _gcs);
            if (_isRecordingSettings)
                GraphControlSettingsIO.LoadGraphSetting(Path.Combine(Application.UserAppDataPath, "RecordingGraphSettings.xml"), _gcs);
        }

        /// <summary>
        /// Editors flagged local all get the same LocalChartSettings reference, which may be null.
        /// </summary>
        public void PassLocalSettingsClass(IGCEditor editor)
        {
            editor.LocalChartSettings = _localChartsettings;
        }
        
        #endregion
        
        #region Form Construction

        public event ReturnTimeSeries ImportTimeSeries
        {
            add { importTimeSeries += value; }
            remove { importTimeSeries -= value; }
        }

        public void ConstructForm()
        {
            var list = new ArrayList();
            // Each type is checked against instances already in list; a type met twice rewires the
            // first instance instead of creating another.
            Type[] t = TIME.Management.Finder.typesInherting(typeof(IGCEditor));
            foreach (Type type in t)
            {
                bool found = false;
                foreach (IGCEditor editor in list)
                {
                    if (type.Equals(editor.GetType()))
                    {
                        found = true;
                        editor.GraphControlClass = _gcs;
                        if (editor.IsLocal == true)
                            PassLocalSettingsClass(editor);
                        editor.Chart = _chart;
                        editor.GraphControlEditor = this;
                        if (_seriesDictionary != null) editor.SeriesDictionary = _seriesDictionary;
                        break;
                    }
                }
                if (!found)
                {
                    // Each editor type needs a public parameterless constructor for this to
                    // succeed.
                    var ed = (IGCEditor)Activator.CreateInstance(type);
                    ed.GraphControlClass = _gcs;
                    if (ed.IsLocal == true)
                        PassLocalSettingsClass(ed);
                    ed.Chart = _chart;
                    ed.GraphControlEditor = this;
                    if (_seriesDictionary != null) ed.SeriesDictionary = _seriesDictionary;
                    if (_isGlobalSettings && !(ed is GCSeries)) //This is to avoid the option to configure series settings at a global level
                        list.Add(ed);
                    // Local editors appear only when local chart settings were supplied; GCSeries
                    // goes first so it becomes the initial selection and receives the import
                    // handlers.
                    if (ed.IsLocal == true && _localChartsettings != null)
                    {
                        if (ed is GCSeries)
                        {
                            list.Insert(0, ed);
                            GCSeries series = (GCSeries)ed;
                            series.ImportTimeSeries += importTimeSeries;
                        }
                        else
                        {
                            list.Add(ed);
                        }
                    }
                }
            }
            listBoxOptions.DataSource = list;
            listBoxOptions.DisplayMember = "Title";
            // Selecting the first entry shows that editor through
            // listBoxOptions_SelectedIndexChanged.
            listBoxOptions.SelectedIndex = 0;
        }

        private void updateForm()
        {            
            // Only the title bar needs repainting, since its icon and title are drawn in
            // panelTitleBar_Paint rather than by the hidden controls.
            panelTitleBar.Invalidate();
        }

        private void listBoxOptions_SelectedIndexChanged(object sender, EventArgs e)
        {
            Control c = listBoxOptions.SelectedItem as Control;
            // Skips re-adding an editor already showing in the main panel.
            if (c != null && !panelMain.Controls.Contains(c))
            {                
                useEditor((IGCEditor)c);
            }
            updateForm();
        }
        
        private void useEditor(IGCEditor editor)
        {
            // Copied first because Clear empties the collection; editors still in the list are
            // kept for reuse, while instances left over from an earlier ConstructForm are
            // disposed.
            Control[] removed = new Control[panelMain.Controls.Count];
            panelMain.Controls.CopyTo(removed, 0);
            panelMain.Controls.Clear();
            foreach (Control old in removed)
                if (!listBoxOptions.Items.Contains(old))
                    old.Dispose();
            // Rewired on every show so the editor sees the current settings object, chart and
            // series even if they changed since the list was built.
            editor.GraphControlClass = _gcs;
            if (editor.IsLocal == true)
                PassLocalSettingsClass(editor);
            editor.Chart = _chart;
            editor.GraphControlEditor = this;
            if (_seriesDictionary != null) editor.SeriesDictionary = _seriesDictionary;
            ((Control)editor).Dock = DockStyle.Fill;
            ((Control)editor).BackColor = Color.Transparent;
            panelMain.Controls.Add((Control)editor);
            // Feeds the title bar painter, which draws these hidden controls' image and text.
            pictureBox1.Image = editor.Icon;
            label1.Text = editor.Title;
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            Rectangle rect = panel1.ClientRectangle;
            // Shrinking by one pixel keeps the border's right and bottom edges inside the panel,
            // since DrawRectangle draws one pixel past width and height.
            rect.Width -= 1;
            rect.Height -= 1;
            using (LinearGradientBrush brush = new LinearGradientBrush(rect,
                Color.White,
                Color.FromArgb(235, 235, 235),
                LinearGradientMode.Vertical))
                e.Graphics.FillRectangle(brush, rect);
            e.Graphics.DrawRectangle(SystemPens.ActiveCaption, rect);
        }

        private void listBoxOptions_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            // DrawItem can arrive with an index outside the items, so only the background is drawn
            // then.
            if (e.Index < 0 || e.Index >= listBoxOptions.Items.Count)
                return;
            IGCEditor editor = (IGCEditor)listBoxOptions.Items[e.Index];
            // The icon is centred vertically: with the 20 pixel item height and a 16 pixel icon
            // the offset is (20 - 16) / 2 = 2.
            e.Graphics.DrawImage(editor.Icon,
                e.Bounds.Location.X,
                e.Bounds.Location.Y + (e.Bounds.Height - editor.Icon.Height) / 2);
            Color color = e.ForeColor;
            // Selected rows get white text to stand out against the highlight background.
            if ((e.State & DrawItemState.Selected) > 0)
                color = Color.White;
            // Text starts 3 pixels right of the icon and 4 pixels below the row top.
            using (SolidBrush textBrush = new SolidBrush(color))
                e.Graphics.DrawString(editor.Title,
                    e.Font,
                    textBrush,
                    e.Bounds.Location.X + editor.Icon.Width + 3, e.Bounds.Y + 4);
        }
        #endregion

        public void SaveChartToGraphControlSettingsClass()
        {
            
        }

        /// <summary>
        /// Priority is recording, then global, then the temporary file; the button's DialogResult
        /// closes the dialog after this runs.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            
            if (_isRecordingSettings)
            {
                GraphControlSettingsIO.SaveGraphSettings(Path.Combine(System.Windows.Forms.Application.UserAppDataPath, "RecordingGraphSettings.xml"), _gcs);
            }
            else if (_isGlobalSettings)
            {
                GraphControlSettingsIO.SaveGraphSettings(Path.Combine(System.Windows.Forms.Application.UserAppDataPath, "GraphSettings.xml"), _gcs);
            }
            else
                GraphControlSettingsIO.SaveGraphSettings(Path.Combine(System.Windows.Forms.Application.UserAppDataPath, "TempGraphSettings.xml"), _gcs);
                
        }

        /// <summary>
        /// Global mode restores built-in defaults; otherwise the user's GraphSettings.xml is
        /// loaded, written at once to the recording or temporary file, and copied onto each series.
        /// ConstructForm then rebuilds the editors so they show the new values.
        /// </summary>
        private void btnDefault_Click(object sender, EventArgs e)
        {
            
            if (_isGlobalSettings)
                GraphControlSettingsIO.LoadGraphSettingDefaults(_gcs);
            else
            {
                GraphControlSettingsIO.LoadGraphSetting(Path.Combine(System.Windows.Forms.Application.UserAppDataPath, "GraphSettings.xml"), _gcs);
                if (_isRecordingSettings)
                {
                    GraphControlSettingsIO.SaveGraphSettings(Path.Combine(System.Windows.Forms.Application.UserAppDataPath, "RecordingGraphSettings.xml"), _gcs);
                }
                else
                    GraphControlSettingsIO.SaveGraphSettings(Path.Combine(System.Windows.Forms.Application.UserAppDataPath, "TempGraphSettings.xml"), _gcs);
                reloadSeriesDictionarySettings();
            }
            ConstructForm();
        }
        /// <summary>
        /// Colours come from GetColorFromGCS by position, so the first series enumerated gets index
        /// 0, the next 1, and so on in dictionary order; axes reset to primary with a date X axis
        /// and a linear numeric Y axis, while other fields copy the shared settings.
        /// </summary>
        private void reloadSeriesDictionarySettings()
        {
            if (SeriesDictionary == null || SeriesDictionary.Count == 0)            
                return;            
            int i = 0;
            foreach (KeyValuePair<Series, GraphControlSeriesDataContainer> kv in SeriesDictionary)
            {
                kv.Value.ChartSeriesShowSeries = _gcs.ChartSeriesShowSeries;
                kv.Value.ChartSeriesDisplayType = _gcs.ChartSeriesDisplayType;
                kv.Value.ChartSeriesLineColor = ChartControlCommonLibrary.GetColorFromGCS(i++, _gcs);
                kv.Value.ChartSeriesLineStyle = _gcs.ChartSeriesLineStyle;
                kv.Value.ChartSeriesLineSize = _gcs.ChartSeriesLineSize;
                kv.Value.ChartSeriesShowMarkerLabel = _gcs.ChartSeriesShowMarkerLabel;
                kv.Value.ChartSeriesShowMarkerTooltip = _gcs.ChartSeriesShowmarkerTooltip;
                kv.Value.ChartSeriesMarkerShape = _gcs.ChartSeriesMarkerShape;
                kv.Value.ChartSeriesMarkerShapeSize = _gcs.ChartSeriesMarkerShapeSize;
                kv.Value.ChartSeriesShapeFillColor = _gcs.ChartSeriesShapeFillColor;
                kv.Value.ChartSeriesShapeBorderColor = _gcs.ChartSeriesShapeBorderColor;
                kv.Value.ChartSeriesMarkerShapeBorderSize = _gcs.ChartSeriesMarkerShapeBorderSize;
                kv.Value.ChartSeriesAntiAliasing = _gcs.ChartSeriesAntiAliasing;
                kv.Value.ChartSeriesShowSecondaryAxis = false;
                kv.Value.ChartSeriesXAxis = "Primary";
                kv.Value.ChartSeriesYAxis = "Primary";
                kv.Value.ChartSeriesXAxisNumberCheck = false;
                kv.Value.ChartSeriesXAxisDateCheck = true;
                kv.Value.ChartSeriesYAxisNumberCheck = true;
                kv.Value.ChartSeriesYAxisLogCheck = false;
                kv.Value.ChartSeriesYLogBase = _gcs.YaxisLogBaseItem;
            }
        }

        #region Windows Form Designer generated code

        private ListBox listBoxOptions;
        private Panel panel1;
        private Panel panelTitleBar;
        private Button buttonOK;
        private Label label1;
        private PictureBox pictureBox1;
        private Panel panelMain;
        private Button btnDefault;
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// label1 and pictureBox1 are hidden here because panelTitleBar_Paint draws their content;
        /// buttonOK's DialogResult closes the form.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GraphControlEditor));
            this.listBoxOptions = new ListBox();
            this.panel1 = new Panel();
            this.panelMain = new Panel();
            this.panelTitleBar = new Panel();
            this.label1 = new Label();
            this.pictureBox1 = new PictureBox();
            this.buttonOK = new Button();
            this.btnDefault = new Button();
            this.panel1.SuspendLayout();
            this.panelTitleBar.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // listBoxOptions
            // 
            this.listBoxOptions.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.listBoxOptions.DrawMode = DrawMode.OwnerDrawFixed;
            this.listBoxOptions.FormattingEnabled = true;
            this.listBoxOptions.IntegralHeight = false;
            this.listBoxOptions.ItemHeight = 20;
            this.listBoxOptions.Location = new Point(16, 15);
            this.listBoxOptions.Margin = new Padding(4);
            this.listBoxOptions.Name = "listBoxOptions";
            this.listBoxOptions.Size = new Size(159, 616);
            this.listBoxOptions.TabIndex = 0;
            this.listBoxOptions.DrawItem += new DrawItemEventHandler(this.listBoxOptions_DrawItem);
            this.listBoxOptions.SelectedIndexChanged += new EventHandler(this.listBoxOptions_SelectedIndexChanged);
            // 
            // panel1
            // 
            this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel1.Controls.Add(this.panelMain);
            this.panel1.Controls.Add(this.panelTitleBar);
            this.panel1.Location = new Point(184, 15);
            this.panel1.Margin = new Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(819, 617);
            this.panel1.TabIndex = 1;
            this.panel1.Paint += new PaintEventHandler(this.panel1_Paint);
            // 
            // panelMain
            // 
            this.panelMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelMain.BackColor = Color.Transparent;
            this.panelMain.Location = new Point(1, 28);
            this.panelMain.Margin = new Padding(4);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new Size(816, 585);
            this.panelMain.TabIndex = 0;
            // 
            // panelTitleBar
            // 
            this.panelTitleBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.panelTitleBar.Controls.Add(this.label1);
            this.panelTitleBar.Controls.Add(this.pictureBox1);
            this.panelTitleBar.Location = new Point(3, 2);
            this.panelTitleBar.Margin = new Padding(4);
            this.panelTitleBar.Name = "panelTitleBar";
            this.panelTitleBar.Size = new Size(813, 25);
            this.panelTitleBar.TabIndex = 0;
            this.panelTitleBar.Paint += new PaintEventHandler(this.panelTitleBar_Paint);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = SystemColors.HighlightText;
            this.label1.ImageAlign = ContentAlignment.MiddleLeft;
            this.label1.Location = new Point(33, 4);
            this.label1.Margin = new Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(97, 17);
            this.label1.TabIndex = 1;
            this.label1.Text = "Control Title";
            this.label1.Visible = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new Point(1, 1);
            this.pictureBox1.Margin = new Padding(4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(27, 25);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Visible = false;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.FlatStyle = FlatStyle.System;
            this.buttonOK.Location = new Point(903, 639);
            this.buttonOK.Margin = new Padding(4);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(100, 28);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // btnDefault
            // 
            this.btnDefault.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnDefault.FlatStyle = FlatStyle.System;
            this.btnDefault.Location = new Point(16, 639);
            this.btnDefault.Margin = new Padding(4);
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.Size = new Size(199, 28);
            this.btnDefault.TabIndex = 3;
            this.btnDefault.Text = "Reset to User Graph Settings";
            this.btnDefault.UseVisualStyleBackColor = true;
            this.btnDefault.Click += new EventHandler(this.btnDefault_Click);
            // 
            // GraphControlEditor
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1019, 673);
            this.Controls.Add(this.btnDefault);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.listBoxOptions);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = TIME.Winforms.Properties.Resources.AppIcon;
            this.Margin = new Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GraphControlEditor";
            this.ShowInTaskbar = false;
            this.Text = "Graph Settings";
            this.panel1.ResumeLayout(false);
            this.panelTitleBar.ResumeLayout(false);
            this.panelTitleBar.PerformLayout();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
