namespace GUITool {
    partial class MainForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing ) {
            if( disposing && (components != null) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            TIME.Visualisation.Canvas canvas1 = new TIME.Visualisation.Canvas();
            TIME.Visualisation.Decorators.AxisStyle axisStyle1 = new TIME.Visualisation.Decorators.AxisStyle();
            TIME.Visualisation.Decorators.AxisTickers.FixedTicks fixedTicks1 = new TIME.Visualisation.Decorators.AxisTickers.FixedTicks();
            TIME.Visualisation.Decorators.AxisTransforms.NoTransform noTransform1 = new TIME.Visualisation.Decorators.AxisTransforms.NoTransform();
            TIME.Visualisation.Decorators.AxisStyle axisStyle2 = new TIME.Visualisation.Decorators.AxisStyle();
            TIME.Visualisation.Decorators.AxisTickers.FixedTicks fixedTicks2 = new TIME.Visualisation.Decorators.AxisTickers.FixedTicks();
            TIME.Visualisation.Decorators.AxisTransforms.NoTransform noTransform2 = new TIME.Visualisation.Decorators.AxisTransforms.NoTransform();
            TIME.Visualisation.Decorators.Axis axis1 = new TIME.Visualisation.Decorators.Axis( canvas1 );
            TIME.Visualisation.ViewContainer viewContainer1 = new TIME.Visualisation.ViewContainer();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( MainForm ) );
            this.btnImport = new System.Windows.Forms.Button();
            this.listBoxInput = new System.Windows.Forms.ListBox();
            this.profileBindingSource = new System.Windows.Forms.BindingSource( this.components );
            this.viewControl1 = new TIME.Winforms.ViewControl();
            this.viewControlPanTool1 = new TIME.Winforms.ViewControlPanTool();
            this.viewControlZoomTool1 = new TIME.Winforms.ViewControlZoomTool();
            this.label1 = new System.Windows.Forms.Label();
            this.cbLambda = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.nudS2 = new System.Windows.Forms.NumericUpDown();
            this.layerLegendControl051 = new TIME.Winforms.LayerLegendControl05();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnOpenFile = new System.Windows.Forms.Button();
            this.tbFilename = new System.Windows.Forms.TextBox();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.profileBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudS2)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnImport
            // 
            this.btnImport.Location = new System.Drawing.Point(46, 58);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(75, 23);
            this.btnImport.TabIndex = 2;
            this.btnImport.Text = "Import";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler( this.btnImport_Click );
            // 
            // listBoxInput
            // 
            this.listBoxInput.DataSource = this.profileBindingSource;
            this.listBoxInput.DisplayMember = "ID";
            this.listBoxInput.FormattingEnabled = true;
            this.listBoxInput.Location = new System.Drawing.Point( 12, 87 );
            this.listBoxInput.Name = "listBoxInput";
            this.listBoxInput.Size = new System.Drawing.Size( 145, 277 );
            this.listBoxInput.TabIndex = 3;
            this.listBoxInput.ValueMember = "ID";
            this.listBoxInput.SelectedIndexChanged += new System.EventHandler( this.listBoxInput_SelectedIndexChanged );
            // 
            // profileBindingSource
            // 
            this.profileBindingSource.DataSource = typeof( ProfileSplineLib.Profile );
            // 
            // viewControl1
            // 
            this.viewControl1.AllowEditing = true;
            this.viewControl1.Cursor = System.Windows.Forms.Cursors.SizeAll;
            this.viewControl1.DragSource = false;
            this.viewControl1.EnableFullScreenOption = false;
            this.viewControl1.Location = new System.Drawing.Point( 163, 87 );
            this.viewControl1.Name = "viewControl1";
            this.viewControl1.PanImageLocked = false;
            this.viewControl1.PanOffset = new System.Drawing.Point( 0, 0 );
            this.viewControl1.ShowSave = false;
            this.viewControl1.Size = new System.Drawing.Size( 628, 420 );
            this.viewControl1.TabIndex = 5;
            this.viewControl1.Text = "viewControl1";
            canvas1.Overlay = null;
            canvas1.silence = false;
            canvas1.subjectState = default( TIME.Core.SubjectState );
            axisStyle1.DecimalPlaces = 3;
            axisStyle1.silence = false;
            axisStyle1.subjectState = default( TIME.Core.SubjectState );
            fixedTicks1.silence = false;
            fixedTicks1.subjectState = default( TIME.Core.SubjectState );
            fixedTicks1.TickCount = 5;
            axisStyle1.Ticker = fixedTicks1;
            noTransform1.silence = false;
            noTransform1.subjectState = default( TIME.Core.SubjectState );
            axisStyle1.Transform = noTransform1;
            canvas1.XAxisStyle = axisStyle1;
            axisStyle2.DecimalPlaces = 3;
            axisStyle2.silence = false;
            axisStyle2.subjectState = default( TIME.Core.SubjectState );
            fixedTicks2.silence = false;
            fixedTicks2.subjectState = default( TIME.Core.SubjectState );
            fixedTicks2.TickCount = 5;
            axisStyle2.Ticker = fixedTicks2;
            noTransform2.silence = false;
            noTransform2.subjectState = default( TIME.Core.SubjectState );
            axisStyle2.Transform = noTransform2;
            canvas1.YAxisStyle = axisStyle2;
            axis1.Backwall.BeginColor = System.Drawing.Color.PaleGoldenrod;
            axis1.Backwall.EndColor = System.Drawing.Color.WhiteSmoke;
            axis1.Backwall.Fill = false;
            axis1.Backwall.GradientAngle = 270F;
            axis1.Backwall.silence = false;
            axis1.Backwall.subjectState = default( TIME.Core.SubjectState );
            axis1.BorderColor = System.Drawing.Color.Black;
            axis1.DrawBorder = true;
            axis1.DrawGraticuleX = false;
            axis1.DrawGraticuleY = false;
            axis1.Font = new System.Drawing.Font( "Times New Roman", 7F );
            axis1.GraticuleColor = System.Drawing.Color.Black;
            axis1.GraticuleDashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            axis1.Precision = null;
            axis1.ShowXTicks = false;
            axis1.ShowYTicks = false;
            axis1.silence = false;
            axis1.subjectState = default( TIME.Core.SubjectState );
            axis1.TickColor = System.Drawing.Color.Black;
            axis1.TickTextColor = System.Drawing.Color.Black;
            this.viewControl1.View = axis1;
            viewContainer1.silence = false;
            viewContainer1.subjectState = default( TIME.Core.SubjectState );
            viewContainer1.View = axis1;
            this.viewControl1.ViewContainer = viewContainer1;
            // 
            // viewControlPanTool1
            // 
            this.viewControlPanTool1.activeButton = System.Windows.Forms.MouseButtons.Left;
            this.viewControlPanTool1.control = this.viewControl1;
            this.viewControlPanTool1.enabled = true;
            this.viewControlPanTool1.Image = ((System.Drawing.Image)(resources.GetObject( "viewControlPanTool1.Image" )));
            this.viewControlPanTool1.menuName = "Pan";
            this.viewControlPanTool1.showInMenu = true;
            // 
            // viewControlZoomTool1
            // 
            this.viewControlZoomTool1.activeButton = System.Windows.Forms.MouseButtons.Left;
            this.viewControlZoomTool1.control = this.viewControl1;
            this.viewControlZoomTool1.enabled = false;
            this.viewControlZoomTool1.Image = ((System.Drawing.Image)(resources.GetObject( "viewControlZoomTool1.Image" )));
            this.viewControlZoomTool1.menuName = "Zoom";
            this.viewControlZoomTool1.showInMenu = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point( 158, 63 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 45, 13 );
            this.label1.TabIndex = 6;
            this.label1.Text = "Lambda";
            // 
            // cbLambda
            // 
            this.cbLambda.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLambda.FormattingEnabled = true;
            this.cbLambda.Items.AddRange( new object[] {
            "10",
            "1",
            "0.1",
            "0.01",
            "0.001",
            "0.0001",
            "0.00001"} );
            this.cbLambda.Location = new System.Drawing.Point( 209, 60 );
            this.cbLambda.Name = "cbLambda";
            this.cbLambda.Size = new System.Drawing.Size( 96, 21 );
            this.cbLambda.TabIndex = 7;
            this.cbLambda.SelectedIndexChanged += new System.EventHandler( this.cbLambda_SelectedIndexChanged );
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point( 334, 63 );
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size( 20, 13 );
            this.label2.TabIndex = 8;
            this.label2.Text = "S2";
            // 
            // nudS2
            // 
            this.nudS2.DecimalPlaces = 5;
            this.nudS2.Increment = new decimal( new int[] {
            1,
            0,
            0,
            196608});
            this.nudS2.Location = new System.Drawing.Point( 360, 61 );
            this.nudS2.Name = "nudS2";
            this.nudS2.Size = new System.Drawing.Size( 84, 20 );
            this.nudS2.TabIndex = 9;
            this.nudS2.Value = new decimal( new int[] {
            25,
            0,
            0,
            262144});
            this.nudS2.ValueChanged += new System.EventHandler( this.nudS2_ValueChanged );
            // 
            // layerLegendControl051
            // 
            this.layerLegendControl051.AddButtonEnabled = false;
            this.layerLegendControl051.AddButtonIcon = ((System.Drawing.Image)(resources.GetObject( "layerLegendControl051.AddButtonIcon" )));
            this.layerLegendControl051.DeleteButtonIcon = ((System.Drawing.Image)(resources.GetObject( "layerLegendControl051.DeleteButtonIcon" )));
            this.layerLegendControl051.DownButtonIcon = ((System.Drawing.Image)(resources.GetObject( "layerLegendControl051.DownButtonIcon" )));
            this.layerLegendControl051.Location = new System.Drawing.Point( 12, 370 );
            this.layerLegendControl051.Name = "layerLegendControl051";
            this.layerLegendControl051.SelectedItem = null;
            this.layerLegendControl051.Size = new System.Drawing.Size( 145, 138 );
            this.layerLegendControl051.TabIndex = 10;
            this.layerLegendControl051.ToolStripText = "Layer Manager";
            this.layerLegendControl051.UpButtonIcon = ((System.Drawing.Image)(resources.GetObject( "layerLegendControl051.UpButtonIcon" )));
            this.layerLegendControl051.ViewControl = this.viewControl1;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add( this.btnOpenFile );
            this.groupBox1.Controls.Add( this.tbFilename );
            this.groupBox1.Location = new System.Drawing.Point( 12, 12 );
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size( 779, 40 );
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Input";
            // 
            // btnOpenFile
            // 
            this.btnOpenFile.Location = new System.Drawing.Point( 747, 12 );
            this.btnOpenFile.Name = "btnOpenFile";
            this.btnOpenFile.Size = new System.Drawing.Size( 26, 23 );
            this.btnOpenFile.TabIndex = 1;
            this.btnOpenFile.Text = "...";
            this.btnOpenFile.UseVisualStyleBackColor = true;
            this.btnOpenFile.Click += new System.EventHandler( this.btnOpenFile_Click );
            // 
            // tbFilename
            // 
            this.tbFilename.Location = new System.Drawing.Point( 9, 14 );
            this.tbFilename.Name = "tbFilename";
            this.tbFilename.Size = new System.Drawing.Size( 732, 20 );
            this.tbFilename.TabIndex = 0;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 803, 520 );
            this.Controls.Add( this.groupBox1 );
            this.Controls.Add( this.layerLegendControl051 );
            this.Controls.Add( this.nudS2 );
            this.Controls.Add( this.label2 );
            this.Controls.Add( this.cbLambda );
            this.Controls.Add( this.label1 );
            this.Controls.Add( this.viewControl1 );
            this.Controls.Add( this.listBoxInput );
            this.Controls.Add( this.btnImport );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "MainForm";
            this.Text = "Soil Profile Generator";
            ((System.ComponentModel.ISupportInitialize)(this.profileBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudS2)).EndInit();
            this.groupBox1.ResumeLayout( false );
            this.groupBox1.PerformLayout();
            this.ResumeLayout( false );
            this.PerformLayout();
        }

        #endregion
        private TIME.Visualisation.Layers.GraphLayer cmsLayer;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.ListBox listBoxInput;
        private TIME.Winforms.ViewControl viewControl1;
        private System.Windows.Forms.BindingSource profileBindingSource;
        private VariableWidthBarsLayer original;
        private VariableWidthBarsLayer stdDepths;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbLambda;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown nudS2;
        private TIME.Winforms.LayerLegendControl05 layerLegendControl051;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnOpenFile;
        private System.Windows.Forms.TextBox tbFilename;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private TIME.Winforms.ViewControlPanTool viewControlPanTool1;
        private TIME.Winforms.ViewControlZoomTool viewControlZoomTool1;
    }
}
