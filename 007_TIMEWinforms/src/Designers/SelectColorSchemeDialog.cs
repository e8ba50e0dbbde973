/*
 * Lets the user pick one of the controller's colour schemes from an owner-drawn list and apply it
 * either as one stretched gradient or as a set of value classes. Setting data hands it to the
 * controller and starts a worker thread that runs DataDistributionCalculator, which calls back
 * through delegateUpdateProgress and delegateFinished. Finished puts the resulting chart layer in
 * the view and draws one boundary tag per class. The classes list is shared by the colorScheme
 * setter, the class-generating buttons, displayClasses and okButton_Click, which turns the list
 * into the returned scheme. Set colorScheme before data, so that classes taken from a hybrid
 * scheme receive the data and are shown instead of the default classes.
 */
namespace TIME.Winforms.Designers
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Threading;
    using System.Windows.Forms;
    using TIME.Core;
    using TIME.Visualisation;
    using TIME.Visualisation.Colors;
    using TIME.Visualisation.Decorators;
    using TIME.Visualisation.Decorators.AxisTickers;
    using TIME.Visualisation.Decorators.AxisTransforms;
    using TIME.Visualisation.Layers;
    
    public class SelectColorSchemeDialog : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox colorSchemeComboBox;
        private System.Windows.Forms.GroupBox colorSchemeModeGroupBox;
        private System.Windows.Forms.RadioButton smoothGradientRadioButton;
        private System.Windows.Forms.RadioButton classifyRadioButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.ProgressBar pdfCalculationProgressBar;
        private ViewControl dataDistributionViewControl;
        private System.Windows.Forms.GroupBox classifyDataGroupBox;
        private System.Windows.Forms.Button evenSamplesButton;
        private System.Windows.Forms.Label binsLabel;
        private System.Windows.Forms.Label progressLabel;
        private System.Windows.Forms.Button equalIntervalsButton;
        private System.Windows.Forms.NumericUpDown numberOfBinsNumUpDown;
        private System.Windows.Forms.CheckBox gradientCB;
        private System.Windows.Forms.ToolTip toolTip1;
        
        /// <summary>
        /// Result of the dialog; okButton_Click overwrites it, so callers read colorScheme after
        /// OK.
        /// </summary>
        private TIME.Visualisation.Colors.ColorScheme _colorScheme;
        public TIME.Visualisation.Colors.ColorScheme colorScheme {
            get {
                return _colorScheme;
            }
            set {
                _colorScheme = value;
                controller.SelectedColorScheme = _colorScheme;
                
                // A continuous scheme is matched by value against the controller's list, since the
                // instance passed in need not be one of the list's own objects.
                if (_colorScheme is ContinuousColorScheme) {
                    // colour scheme is continuous, so need to find its index
                    // brute force and search.
                    foreach (ColorScheme colorScheme in controller.ColorSchemes) {
                        if (colorScheme is ContinuousColorScheme) {
                            ContinuousColorScheme cs = (ContinuousColorScheme) colorScheme;
                            ContinuousColorScheme myScheme = (ContinuousColorScheme) _colorScheme;
                            if (cs.Minimum == myScheme.Minimum && cs.Maximum == myScheme.Maximum &&
                                cs.MaxColor == myScheme.MaxColor && cs.MinColor == myScheme.MinColor) {
                                    // Storing the match on the controller matters because the
                                    // combo box is filled only in Load, which then selects
                                    // controller.SelectedColorScheme.
                                    controller.SelectedColorScheme = cs;
                                    colorSchemeComboBox.SelectedItem = controller.SelectedColorScheme;
                            }
                        }
                    }
                } else if (_colorScheme is HybridColorScheme) {
                    // colour scheme is hybrid colour scheme - code needed to extract the 'Classes'
                    // that make this up.
                    HybridColorScheme hybrid = (HybridColorScheme) _colorScheme;
                    // Any earlier classes are discarded: each sub-scheme becomes one class that
                    // keeps the sub-scheme's range and takes its MaxColor as the class colour.
                    classes = new ArrayList();
                    foreach (ContinuousColorScheme scheme in hybrid.getSchemes()) {
                        DataClass dataClass = new DataClass();
                        dataClass.Max = scheme.Maximum;
                        dataClass.Min = scheme.Minimum;
                        dataClass.Color = scheme.MaxColor;
                        classes.Add(dataClass);
                        // set the classify button as checked...
                        classifyRadioButton.Checked = true;
                    }
                }
            }
        }
        
        private TIME.Core.Data _data;
        public TIME.Core.Data data {
            get {
                return _data;
            }
            set {
                _data = value;
                controller.Data = _data;
                // Classes that already exist, such as those taken from a hybrid scheme, get the
                // data here; classes made later come from the controller, which already holds it.
                if (classes != null) {
                    foreach (DataClass dataClass in classes) {
                         dataClass.Data = _data;
                    }
                }   
                // Every assignment starts another calculation thread, whose result arrives through
                // Finished.
                startCalculatingDataDistribution();
            }
        }
        
        /// <summary>
        /// Tag controls now shown in the group box, kept so that displayClasses can remove them;
        /// selectNextBoundaryTag reorders this list.
        /// </summary>
        ArrayList boundaryTags;
        /// <summary>
        /// Null until a hybrid scheme is assigned or Finished makes the default classes.
        /// </summary>
        IList classes;
        
        SelectColorSchemeController controller;
        
        public SelectColorSchemeDialog()
        {
            InitializeComponent();
            
            controller = new SelectColorSchemeController();
            boundaryTags = new ArrayList();
            lines = new ArrayList();
            // The calculator reaches the form through these callbacks, so they must exist before
            // data is set.
            delegateUpdateProgress = new DelegateUpdateProgress(this.UpdateProgress);
            delegateFinished = new DelegateFinished(this.Finished);
            
            // Starts disabled to match the gradient radio button, which the designer checks by
            // default; the progress widgets stay hidden until classify mode is chosen.
            classifyDataGroupBox.Enabled = false;
            foreach (Control control in classifyDataGroupBox.Controls) {
                control.Enabled = false;
            }
            progressLabel.Visible = false;
            pdfCalculationProgressBar.Visible = false;
        }
        
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows.Forms designer code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.colorSchemeComboBox = new System.Windows.Forms.ComboBox();
            this.colorSchemeModeGroupBox = new System.Windows.Forms.GroupBox();
            this.classifyRadioButton = new System.Windows.Forms.RadioButton();
            this.smoothGradientRadioButton = new System.Windows.Forms.RadioButton();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.pdfCalculationProgressBar = new System.Windows.Forms.ProgressBar();
            this.dataDistributionViewControl = new ViewControl();
            this.classifyDataGroupBox = new System.Windows.Forms.GroupBox();
            this.gradientCB = new System.Windows.Forms.CheckBox();
            this.numberOfBinsNumUpDown = new System.Windows.Forms.NumericUpDown();
            this.equalIntervalsButton = new System.Windows.Forms.Button();
            this.progressLabel = new System.Windows.Forms.Label();
            this.binsLabel = new System.Windows.Forms.Label();
            this.evenSamplesButton = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.colorSchemeModeGroupBox.SuspendLayout();
            this.classifyDataGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numberOfBinsNumUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // colorSchemeComboBox
            // 
            this.colorSchemeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.colorSchemeComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.colorSchemeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.colorSchemeComboBox.ItemHeight = 30;
            this.colorSchemeComboBox.Location = new System.Drawing.Point(24, 32);
            this.colorSchemeComboBox.Name = "colorSchemeComboBox";
            this.colorSchemeComboBox.Size = new System.Drawing.Size(448, 36);
            this.colorSchemeComboBox.TabIndex = 0;
            this.colorSchemeComboBox.SelectedIndexChanged += new System.EventHandler(this.colorSchemeComboBox_SelectedIndexChanged);
            this.colorSchemeComboBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.colorSchemeComboBox_DrawItem);
            // 
            // colorSchemeModeGroupBox
            // 
            this.colorSchemeModeGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.colorSchemeModeGroupBox.Controls.Add(this.classifyRadioButton);
            this.colorSchemeModeGroupBox.Controls.Add(this.smoothGradientRadioButton);
            this.colorSchemeModeGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.colorSchemeModeGroupBox.Location = new System.Drawing.Point(24, 88);
            this.colorSchemeModeGroupBox.Name = "colorSchemeModeGroupBox";
            this.colorSchemeModeGroupBox.Size = new System.Drawing.Size(448, 80);
            this.colorSchemeModeGroupBox.TabIndex = 1;
            this.colorSchemeModeGroupBox.TabStop = false;
            this.colorSchemeModeGroupBox.Text = "How do you want to apply the colour scheme?";
            this.colorSchemeModeGroupBox.Enter += new System.EventHandler(this.groupBox1_Enter);
            // 
            // classifyRadioButton
            // 
            this.classifyRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.classifyRadioButton.Location = new System.Drawing.Point(16, 40);
            this.classifyRadioButton.Name = "classifyRadioButton";
            this.classifyRadioButton.Size = new System.Drawing.Size(264, 24);
            this.classifyRadioButton.TabIndex = 2;
            this.classifyRadioButton.Text = "Classify my data into discrete \'bins\'";
            this.classifyRadioButton.CheckedChanged += new System.EventHandler(this.classifyRadioButton_CheckedChanged);
            // 
            // smoothGradientRadioButton
            // 
            this.smoothGradientRadioButton.Checked = true;
            this.smoothGradientRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.smoothGradientRadioButton.Location = new System.Drawing.Point(16, 16);
            this.smoothGradientRadioButton.Name = "smoothGradientRadioButton";
            this.smoothGradientRadioButton.Size = new System.Drawing.Size(264, 24);
            this.smoothGradientRadioButton.TabIndex = 1;
            this.smoothGradientRadioButton.TabStop = true;
            this.smoothGradientRadioButton.Text = "Stretched from minimum to maximum";
            this.smoothGradientRadioButton.CheckedChanged += new System.EventHandler(this.smoothGradientRadioButton_CheckedChanged);
            // 
            // okButton
            // 
            this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.okButton.Location = new System.Drawing.Point(153, 508);
            this.okButton.Name = "okButton";
            this.okButton.TabIndex = 6;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cancelButton.Location = new System.Drawing.Point(265, 508);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // pdfCalculationProgressBar
            // 
            this.pdfCalculationProgressBar.Location = new System.Drawing.Point(56, 120);
            this.pdfCalculationProgressBar.Name = "pdfCalculationProgressBar";
            this.pdfCalculationProgressBar.Size = new System.Drawing.Size(224, 24);
            this.pdfCalculationProgressBar.TabIndex = 5;
            // 
            // dataDistributionViewControl
            // 
            this.dataDistributionViewControl.AllowEditing = true;
            this.dataDistributionViewControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataDistributionViewControl.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataDistributionViewControl.DragSource = false;
            this.dataDistributionViewControl.EnableFullScreenOption = false;
            this.dataDistributionViewControl.Location = new System.Drawing.Point(16, 40);
            this.dataDistributionViewControl.Name = "dataDistributionViewControl";
            this.dataDistributionViewControl.PanImageLocked = false;
            this.dataDistributionViewControl.PanOffset = new System.Drawing.Point(0, 0);
            this.dataDistributionViewControl.Size = new System.Drawing.Size(304, 224);
            this.dataDistributionViewControl.TabIndex = 6;
            this.dataDistributionViewControl.Text = "viewControl1";
            Canvas canvas3_1 = new Canvas();
            AxisStyle axisStyle9_1 = new AxisStyle();
            FixedTicks fixedTicks9_1 = new FixedTicks();
            NoTransform noTransform3_1 = new NoTransform();
            AxisStyle axisStyle10_1 = new AxisStyle();
            FixedTicks fixedTicks10_1 = new FixedTicks();
            TIME.Visualisation.Decorators.AxisTransforms.NoTransform noTransform3_2 = new TIME.Visualisation.Decorators.AxisTransforms.NoTransform();
            Axis axis1_1 = new Axis(canvas3_1);
            AxisLabel axisLabel3_1 = new AxisLabel(axis1_1);
            AxisLabel axisLabel3_2 = new AxisLabel(axisLabel3_1);
            canvas3_1.silence = false;
            axisStyle9_1.DecimalPlaces = 2;
            axisStyle9_1.silence = false;
            fixedTicks9_1.silence = false;
            fixedTicks9_1.TickCount = 5;
            axisStyle9_1.Ticker = fixedTicks9_1;
            noTransform3_1.silence = false;
            axisStyle9_1.Transform = noTransform3_1;
            canvas3_1.XAxisStyle = axisStyle9_1;
            axisStyle10_1.DecimalPlaces = 2;
            axisStyle10_1.silence = false;
            fixedTicks10_1.silence = false;
            fixedTicks10_1.TickCount = 5;
            axisStyle10_1.Ticker = fixedTicks10_1;
            noTransform3_2.silence = false;
            axisStyle10_1.Transform = noTransform3_2;
            canvas3_1.YAxisStyle = axisStyle10_1;
            axis1_1.Backwall.BeginColor = System.Drawing.Color.LightSteelBlue;
            axis1_1.Backwall.EndColor = System.Drawing.Color.WhiteSmoke;
            axis1_1.Backwall.Fill = true;
            axis1_1.Backwall.GradientAngle = 90F;
            axis1_1.Backwall.silence = false;
            axis1_1.BorderColor = System.Drawing.Color.Black;
            axis1_1.DrawBorder = true;
            axis1_1.DrawGraticuleX = false;
            axis1_1.DrawGraticuleY = true;
            axis1_1.Font = new System.Drawing.Font("Century Gothic", 9.75F);
            axis1_1.GraticuleColor = System.Drawing.Color.DarkGray;
            axis1_1.GraticuleDashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            axis1_1.Precision = null;
            axis1_1.ShowYTicks = false;
            axis1_1.silence = false;
            axis1_1.TickColor = System.Drawing.Color.Black;
            axis1_1.TickTextColor = System.Drawing.Color.Black;
            axisLabel3_1.Font = new System.Drawing.Font("Century Gothic", 9.75F, System.Drawing.FontStyle.Bold);
            axisLabel3_1.Position = TIME.Visualisation.Decorators.Position.BottomCenter;
            axisLabel3_1.silence = false;
            axisLabel3_1.Text = "Range of Values in Data";
            axisLabel3_1.TextColor = System.Drawing.Color.Black;
            axisLabel3_1.XMargin = 0F;
            axisLabel3_1.YMargin = 0F;
            axisLabel3_2.Font = new System.Drawing.Font("Century Gothic", 9.75F, System.Drawing.FontStyle.Bold);
            axisLabel3_2.Position = TIME.Visualisation.Decorators.Position.LeftCenter;
            axisLabel3_2.silence = false;
            axisLabel3_2.Text = "Relative Frequency";
            axisLabel3_2.TextColor = System.Drawing.Color.Black;
            axisLabel3_2.XMargin = 0F;
            axisLabel3_2.YMargin = 0F;
            this.dataDistributionViewControl.View = axisLabel3_2;
            this.dataDistributionViewControl.Click += new System.EventHandler(this.dataDistributionViewControl_Click);
            // 
            // classifyDataGroupBox
            // 
            this.classifyDataGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.classifyDataGroupBox.BackColor = System.Drawing.SystemColors.Control;
            this.classifyDataGroupBox.Controls.Add(this.gradientCB);
            this.classifyDataGroupBox.Controls.Add(this.numberOfBinsNumUpDown);
            this.classifyDataGroupBox.Controls.Add(this.equalIntervalsButton);
            this.classifyDataGroupBox.Controls.Add(this.progressLabel);
            this.classifyDataGroupBox.Controls.Add(this.binsLabel);
            this.classifyDataGroupBox.Controls.Add(this.evenSamplesButton);
            this.classifyDataGroupBox.Controls.Add(this.pdfCalculationProgressBar);
            this.classifyDataGroupBox.Controls.Add(this.dataDistributionViewControl);
            this.classifyDataGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.classifyDataGroupBox.Location = new System.Drawing.Point(24, 192);
            this.classifyDataGroupBox.Name = "classifyDataGroupBox";
            this.classifyDataGroupBox.Size = new System.Drawing.Size(448, 308);
            this.classifyDataGroupBox.TabIndex = 7;
            this.classifyDataGroupBox.TabStop = false;
            this.classifyDataGroupBox.Text = "How do you want to classify your data?";
            this.classifyDataGroupBox.Enter += new System.EventHandler(this.groupBox1_Enter_1);
            // 
            // gradientCB
            // 
            this.gradientCB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.gradientCB.Location = new System.Drawing.Point(352, 248);
            this.gradientCB.Name = "gradientCB";
            this.gradientCB.Size = new System.Drawing.Size(72, 24);
            this.gradientCB.TabIndex = 14;
            this.gradientCB.Text = "Gradient";
            // 
            // numberOfBinsNumUpDown
            // 
            this.numberOfBinsNumUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numberOfBinsNumUpDown.Location = new System.Drawing.Point(344, 48);
            this.numberOfBinsNumUpDown.Maximum = new decimal(new int[] {
            40,
            0,
            0,
            0});
            this.numberOfBinsNumUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numberOfBinsNumUpDown.Name = "numberOfBinsNumUpDown";
            this.numberOfBinsNumUpDown.Size = new System.Drawing.Size(88, 20);
            this.numberOfBinsNumUpDown.TabIndex = 13;
            this.numberOfBinsNumUpDown.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // equalIntervalsButton
            // 
            this.equalIntervalsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.equalIntervalsButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.equalIntervalsButton.Location = new System.Drawing.Point(344, 88);
            this.equalIntervalsButton.Name = "equalIntervalsButton";
            this.equalIntervalsButton.Size = new System.Drawing.Size(88, 23);
            this.equalIntervalsButton.TabIndex = 12;
            this.equalIntervalsButton.Text = "Equal Intervals";
            this.toolTip1.SetToolTip(this.equalIntervalsButton, "Classify the data into \'bins\' that have boundaries which are an equal distance apa" +
                    "rt");
            this.equalIntervalsButton.Click += new System.EventHandler(this.equalIntervalsButton_Click);
            // 
            // progressLabel
            // 
            this.progressLabel.BackColor = System.Drawing.Color.Transparent;
            this.progressLabel.Location = new System.Drawing.Point(64, 80);
            this.progressLabel.Name = "progressLabel";
            this.progressLabel.Size = new System.Drawing.Size(208, 24);
            this.progressLabel.TabIndex = 11;
            this.progressLabel.Text = "Calculating the distribution of data...";
            // 
            // binsLabel
            // 
            this.binsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.binsLabel.Location = new System.Drawing.Point(344, 16);
            this.binsLabel.Name = "binsLabel";
            this.binsLabel.Size = new System.Drawing.Size(88, 16);
            this.binsLabel.TabIndex = 10;
            this.binsLabel.Text = "Number of Bins:";
            // 
            // evenSamplesButton
            // 
            this.evenSamplesButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.evenSamplesButton.BackColor = System.Drawing.SystemColors.Control;
            this.evenSamplesButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.evenSamplesButton.Location = new System.Drawing.Point(344, 144);
            this.evenSamplesButton.Name = "evenSamplesButton";
            this.evenSamplesButton.Size = new System.Drawing.Size(88, 23);
            this.evenSamplesButton.TabIndex = 4;
            this.evenSamplesButton.Text = "Quantiles";
            this.toolTip1.SetToolTip(this.evenSamplesButton, "Classify the data into \'bins\' so that each \'bin\' has the same number of values i" +
                    "n it");
            this.evenSamplesButton.Click += new System.EventHandler(this.evenSamplesButton_Click);
            // 
            // SelectColorSchemeDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(492, 550);
            this.Controls.Add(this.classifyDataGroupBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.colorSchemeModeGroupBox);
            this.Controls.Add(this.colorSchemeComboBox);
            this.Icon = TIME.Winforms.Properties.Resources.AppIcon;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(500, 500);
            this.Name = "SelectColorSchemeDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select a Colour Scheme ";
            this.Load += new System.EventHandler(this.SelectColorSchemeDialog_Load);
            this.colorSchemeModeGroupBox.ResumeLayout(false);
            this.classifyDataGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numberOfBinsNumUpDown)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The combo box is owner-drawn: each row gets a background, is highlighted when focused,
        /// and shows a preview drawn by the controller in an inset rectangle.
        /// </summary>
        private void colorSchemeComboBox_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle myRect = e.Bounds;
            Rectangle previewRect = myRect;
            
            // White background
            g.FillRectangle(SystemBrushes.Window, myRect);

            // Hightlight if needs be
            if ((e.State & DrawItemState.Focus) != 0) {
                    g.FillRectangle(SystemBrushes.Highlight, myRect);
            }

            // Set up a little inset rectable to render into
            previewRect.Width = myRect.Width - 20;
            // The preview is inset 10 pixels left and right and 5 pixels top and bottom; a 448 by
            // 30 row gives a 428 by 20 preview at (10, 5) from the row corner.
            previewRect.Height = myRect.Height - 10;
            previewRect.Offset(10,5);
            
            // If we actually have a colour scheme here, render something
            if (e.Index != -1) {
                // Index -1 is the row drawn when no item is selected, so nothing is previewed
                // then; otherwise the index matches the controller's list, because Load adds items
                // in that list's order.
                controller.renderPreview(e.Index,g,previewRect);
            }
        }

        /// <summary>
        /// Fills the list in the controller's order, then selects any scheme the colorScheme setter
        /// left on the controller.
        /// </summary>
        private void SelectColorSchemeDialog_Load(object sender, System.EventArgs e)
        {
            foreach (ColorScheme cs in controller.ColorSchemes) {
                this.colorSchemeComboBox.Items.Add(cs);
            }
            if (controller.SelectedColorScheme != null) {
                this.colorSchemeComboBox.SelectedItem = controller.SelectedColorScheme;
            }
        }

        private void groupBox1_Enter(object sender, System.EventArgs e)
        {
        }
        

        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        private void okButton_Click(object sender, System.EventArgs e)
        {
            // Gradient mode returns the selected scheme unchanged; binned mode builds a new scheme
            // from the current classes, including boundaries moved with the tags.
            if (controller.schemeMode == SelectColorSchemeController.ColorSchemeMode.Gradient) {
                this._colorScheme = controller.SelectedColorScheme;
            } else {
                this._colorScheme = controller.generateColorSchemeFromClasses(classes,gradientCB.Checked);
            }
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void smoothGradientRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            // Both radio handlers fire when the choice changes, so each acts only for the button
            // that becomes checked.
            if (smoothGradientRadioButton.Checked) {
                controller.schemeMode = SelectColorSchemeController.ColorSchemeMode.Gradient;
                classifyDataGroupBox.Enabled = false;
                foreach (Control control in classifyDataGroupBox.Controls) {
                    control.Enabled = false;
                }
            }
        }

        private void classifyRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            if (classifyRadioButton.Checked) {
                controller.schemeMode = SelectColorSchemeController.ColorSchemeMode.Binned;
                classifyDataGroupBox.Enabled = true;
                foreach (Control control in classifyDataGroupBox.Controls) {
                    control.Enabled = true;
                }
                // The progress label and bar show only while the distribution is still being
                // calculated.
                if (pdfCalculated) {
                    progressLabel.Visible = false;
                    pdfCalculationProgressBar.Visible = false;
                } else {
                    progressLabel.Visible = true;
                    pdfCalculationProgressBar.Visible = true;
                }
            }
        }

        private void colorSchemeComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (colorSchemeComboBox.SelectedIndex != -1) {
                controller.SelectedColorScheme = (ColorScheme) colorSchemeComboBox.SelectedItem;
            }
        }
        
        // Delegates for (possibly) asynchronous update of the pdf 'preview'
        public delegate void DelegateUpdateProgress(double i);
        public DelegateUpdateProgress delegateUpdateProgress;        

        public delegate void DelegateFinished(PDFLayer result);
        public DelegateFinished delegateFinished;        

        private Thread distributionCalculatorThread;
        /// <summary>
        /// Set only by Finished and never cleared, so a later data assignment does not show the
        /// progress widgets again.
        /// </summary>
        private bool pdfCalculated;
        
        private ArrayList lines;
        
        /// <summary>
        /// The value is truncated to an int and must lie inside the bar's range, 0 to 100 by
        /// default, or ProgressBar throws.
        /// </summary>
        private void UpdateProgress(double i) {
            pdfCalculationProgressBar.Value = (int) i;
        }
        
        private void Finished(PDFLayer layer) {
            dataDistributionViewControl.AddLayer(layer);
            dataDistributionViewControl.Refresh();
            progressLabel.Visible = false;
            pdfCalculationProgressBar.Visible = false;
            pdfCalculated = true;
            
            // With no classes yet, three equal-interval classes are made, matching the bins box's
            // default of 3.
            if (classes == null) {
                classes = controller.generateClassesUsingEqualIntervals(3);
            }
            displayClasses(classes);
        }
        
        public void startCalculatingDataDistribution() {
             // start the distribution calculating on its own thread.
            distributionCalculatorThread = new Thread(new ThreadStart(CalculateDataDistribution));
            distributionCalculatorThread.Start();
        }

        /// <summary>
        /// Runs on the worker thread; the calculator gets this form so it can reach the callback
        /// delegates.
        /// </summary>
        private void CalculateDataDistribution() {
            DataDistributionCalculator calculator = new DataDistributionCalculator(this);
            calculator.calculateDistribution();
        }
        

        private void groupBox1_Enter_1(object sender, System.EventArgs e)
        {
        }

        private void jenksButton_Click(object sender, System.EventArgs e)
        {
            // Always makes three classes, whatever the bins box holds.
            classes = controller.generateClassesUsingJenksMethod(3);
            displayClasses(classes);
        }

        /// <summary>
        /// Rebuilds the chart overlay: old tags and lines are removed, and old tags stop listening
        /// for resizes before one line panel and one tag are made per class.
        /// </summary>
        private void displayClasses (IList classes) {
            foreach (Control control in boundaryTags) {
                classifyDataGroupBox.Controls.Remove(control);
                if (control is ClassBoundaryTagControl) {
                    ((ClassBoundaryTagControl) control).unregisterFromResize();
                }
                control.Dispose();
            }
            foreach (Control control in lines) {
                classifyDataGroupBox.Controls.Remove(control);
                control.Dispose();
            }
            // Clearing after the loops means the next call never removes controls twice.
            boundaryTags.Clear();
            lines.Clear();
            
            for (int i = 0; i < classes.Count; i++) {
                DataClass dataClass = (DataClass) classes[i];
                
                Panel line = new Panel();
                classifyDataGroupBox.Controls.Add(line);
                lines.Add(line);
                // Bringing the line and tag to the front keeps them above the chart, which is a
                // sibling in the same group box.
                line.BringToFront();
                
                Color colour = Color.Black;
                if (dataClass.Color.IsEmpty) {
                    // A class with no colour takes its colour from the selected scheme by
                    // position: for 3 classes, i = 0, 1 and 2 across the range 0 to 2.
                    colour = controller.SelectedColorScheme.colorFor(i,0,classes.Count - 1);
                } else {
                    colour = dataClass.Color;
                }
                ClassBoundaryTagControl tag = new ClassBoundaryTagControl(dataClass,line,colour);
                tag.parentForm = this;
                tag.ViewControl = dataDistributionViewControl;
                classifyDataGroupBox.Controls.Add(tag);
                boundaryTags.Add(tag);
                tag.BringToFront();
                // update places the tag and its line for the class's current values.
                tag.update();
            }
        }
        
        private void dataDistributionViewControl_Click(object sender, System.EventArgs e)
        {
        }

        private void evenSamplesButton_Click(object sender, System.EventArgs e)
        {
            // The bins box limits the count to between 1 and 40.
            classes = controller.generateClassesUsingEvenSamples((int) numberOfBinsNumUpDown.Value);
            displayClasses(classes);
        }

        private void equalIntervalsButton_Click(object sender, System.EventArgs e)
        {
            classes = controller.generateClassesUsingEqualIntervals((int) numberOfBinsNumUpDown.Value);
            displayClasses(classes);
        }

        public void selectNextBoundaryTag(ClassBoundaryTagControl currentTag) {
            // Sorting with CompareClassBoundaryTagControls makes next follow that comparer's order
            // rather than creation order.
            boundaryTags.Sort(new CompareClassBoundaryTagControls());
            // A tag missing from the list gives index -1, so editing moves to the first tag; after
            // the last tag, focus goes back to the bins box.
            if (boundaryTags.IndexOf(currentTag) != boundaryTags.Count - 1) {
                ClassBoundaryTagControl nextTag = (ClassBoundaryTagControl) boundaryTags[(boundaryTags.IndexOf(currentTag) + 1)];
                nextTag.editUpperBound();
            } else {
                this.numberOfBinsNumUpDown.Focus();
            }
        }
    }
}
