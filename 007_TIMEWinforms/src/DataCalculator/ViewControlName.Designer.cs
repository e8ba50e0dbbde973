namespace TIME.Winforms.DataCalculator
{
    partial class ViewControlName
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        private TIME.Winforms.ViewControl viewControl;
        private ViewControlDragTool viewControlDragTool;
        private ViewControlDropTool viewControlDropTool;
        private ViewControlPanTool viewControlPanTool;
        private ViewControlZoomTool viewControlZoomTool;

        private System.Windows.Forms.TextBox textBox;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            TIME.Visualisation.Canvas canvas1 = new TIME.Visualisation.Canvas();
            TIME.Visualisation.Decorators.AxisStyle axisStyle1 = new TIME.Visualisation.Decorators.AxisStyle();
            TIME.Visualisation.Decorators.AxisTickers.FixedTicks fixedTicks1 = new TIME.Visualisation.Decorators.AxisTickers.FixedTicks();
            TIME.Visualisation.Decorators.AxisTransforms.NoTransform noTransform1 = new TIME.Visualisation.Decorators.AxisTransforms.NoTransform();
            TIME.Visualisation.Decorators.AxisStyle axisStyle2 = new TIME.Visualisation.Decorators.AxisStyle();
            TIME.Visualisation.Decorators.AxisTickers.FixedTicks fixedTicks2 = new TIME.Visualisation.Decorators.AxisTickers.FixedTicks();
            TIME.Visualisation.Decorators.AxisTransforms.NoTransform noTransform2 = new TIME.Visualisation.Decorators.AxisTransforms.NoTransform();
            TIME.Visualisation.Decorators.Axis axis1 = new TIME.Visualisation.Decorators.Axis(canvas1);
            TIME.Visualisation.ViewContainer viewContainer1 = new TIME.Visualisation.ViewContainer();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewControlName));
            this.viewControl = new TIME.Winforms.ViewControl();
            this.textBox = new System.Windows.Forms.TextBox();
            this.viewControlDragTool = new TIME.Winforms.ViewControlDragTool();
            this.viewControlDropTool = new TIME.Winforms.ViewControlDropTool();
            this.viewControlPanTool = new TIME.Winforms.ViewControlPanTool();
            this.viewControlZoomTool = new TIME.Winforms.ViewControlZoomTool();
            this.SuspendLayout();
            // 
            // viewControl
            // 
            this.viewControl.AllowEditing = true;
            this.viewControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.viewControl.Cursor = System.Windows.Forms.Cursors.Default;
            this.viewControl.DragSource = false;
            this.viewControl.EnableFullScreenOption = false;
            this.viewControl.Location = new System.Drawing.Point(0, 32);
            this.viewControl.Name = "viewControl";
            this.viewControl.PanImageLocked = false;
            this.viewControl.PanOffset = new System.Drawing.Point(0, 0);
            this.viewControl.ShowSave = false;
            this.viewControl.Size = new System.Drawing.Size(128, 120);
            this.viewControl.TabIndex = 120;
            this.viewControl.Text = "viewControl1";
            canvas1.silence = false;
            canvas1.subjectState = TIME.Core.SubjectState.Normal;
            axisStyle1.DecimalPlaces = 2;
            axisStyle1.silence = false;
            axisStyle1.subjectState = TIME.Core.SubjectState.Normal;
            fixedTicks1.silence = false;
            fixedTicks1.subjectState = TIME.Core.SubjectState.Normal;
            fixedTicks1.TickCount = 5;
            axisStyle1.Ticker = fixedTicks1;
            noTransform1.silence = false;
            noTransform1.subjectState = TIME.Core.SubjectState.Normal;
            axisStyle1.Transform = noTransform1;
            canvas1.XAxisStyle = axisStyle1;
            axisStyle2.DecimalPlaces = 2;
            axisStyle2.silence = false;
            axisStyle2.subjectState = TIME.Core.SubjectState.Normal;
            fixedTicks2.silence = false;
            fixedTicks2.subjectState = TIME.Core.SubjectState.Normal;
            fixedTicks2.TickCount = 5;
            axisStyle2.Ticker = fixedTicks2;
            noTransform2.silence = false;
            noTransform2.subjectState = TIME.Core.SubjectState.Normal;
            axisStyle2.Transform = noTransform2;
            canvas1.YAxisStyle = axisStyle2;
            ((TIME.Visualisation.Decorators.RegionFiller)(axis1.Backwall)).BeginColor = System.Drawing.Color.LightGreen;
            ((TIME.Visualisation.Decorators.RegionFiller)(axis1.Backwall)).EndColor = System.Drawing.Color.WhiteSmoke;
            axis1.Backwall.Fill = false;
            ((TIME.Visualisation.Decorators.RegionFiller)(axis1.Backwall)).GradientAngle = 270F;
            axis1.Backwall.silence = false;
            axis1.Backwall.subjectState = TIME.Core.SubjectState.Normal;
            axis1.BorderColor = System.Drawing.Color.Black;
            axis1.DrawBorder = true;
            axis1.DrawGraticuleX = false;
            axis1.DrawGraticuleY = false;
            axis1.Font = new System.Drawing.Font("Times New Roman", 7F);
            axis1.GraticuleColor = System.Drawing.Color.Black;
            axis1.GraticuleDashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            axis1.Precision = null;
            axis1.ShowXTicks = false;
            axis1.ShowYTicks = false;
            axis1.silence = false;
            axis1.subjectState = TIME.Core.SubjectState.Normal;
            axis1.TickColor = System.Drawing.Color.Black;
            axis1.TickTextColor = System.Drawing.Color.Black;
            this.viewControl.View = axis1;
            viewContainer1.silence = false;
            viewContainer1.subjectState = TIME.Core.SubjectState.Normal;
            viewContainer1.View = axis1;
            this.viewControl.ViewContainer = viewContainer1;
            // 
            // textBox
            // 
            this.textBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox.Location = new System.Drawing.Point(0, 0);
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(128, 20);
            this.textBox.TabIndex = 121;
            this.textBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // viewControlDragTool
            // 
            this.viewControlDragTool.activeButton = System.Windows.Forms.MouseButtons.Left;
            this.viewControlDragTool.control = this.viewControl;
            this.viewControlDragTool.enabled = true;
            this.viewControlDragTool.Image = ((System.Drawing.Image)(resources.GetObject("viewControlDragTool.Image")));
            this.viewControlDragTool.menuName = "Draggable";
            this.viewControlDragTool.showInMenu = true;
            // 
            // viewControlDropTool
            // 
            this.viewControlDropTool.activeButton = System.Windows.Forms.MouseButtons.None;
            this.viewControlDropTool.control = this.viewControl;
            this.viewControlDropTool.enabled = true;
            this.viewControlDropTool.Image = ((System.Drawing.Image)(resources.GetObject("viewControlDropTool.Image")));
            this.viewControlDropTool.menuName = "Allow Drop";
            this.viewControlDropTool.showInMenu = true;
            this.viewControlDropTool.types = new string[] {
        "TIME.Core.Data, TIME",
        "TIME.Core.Data[], TIME",
        "TIME.DataTypes.IDataProvider, TIME",
        "System.Collections.ArrayList, mscorlib"};
            this.viewControlDropTool.SuccessfulDrop += new TIME.Winforms.ViewControlDropTool.DropHandler(this.viewControlDropTool_SuccessfulDrop);
            // 
            // viewControlPanTool
            // 
            this.viewControlPanTool.activeButton = System.Windows.Forms.MouseButtons.Left;
            this.viewControlPanTool.control = this.viewControl;
            this.viewControlPanTool.enabled = false;
            this.viewControlPanTool.Image = ((System.Drawing.Image)(resources.GetObject("viewControlPanTool.Image")));
            this.viewControlPanTool.menuName = "Pan";
            this.viewControlPanTool.showInMenu = true;
            // 
            // viewControlZoomTool
            // 
            this.viewControlZoomTool.activeButton = System.Windows.Forms.MouseButtons.Left;
            this.viewControlZoomTool.control = this.viewControl;
            this.viewControlZoomTool.enabled = false;
            this.viewControlZoomTool.Image = ((System.Drawing.Image)(resources.GetObject("viewControlZoomTool.Image")));
            this.viewControlZoomTool.menuName = "Zoom In";
            this.viewControlZoomTool.showInMenu = true;
            // 
            // ViewControlName
            // 
            this.Controls.Add(this.viewControl);
            this.Controls.Add(this.textBox);
            this.Name = "ViewControlName";
            this.Size = new System.Drawing.Size(128, 152);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
