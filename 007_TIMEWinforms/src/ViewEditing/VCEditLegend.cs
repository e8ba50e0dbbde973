/*
 * Lets the user edit the chart's legend. Setting ViewControl finds the Legend decorator through
 * VCEditorHelper, adds one when none exists and copies its settings into the controls. From then
 * on, each control's change handler writes its value straight back to that same legend object. The
 * background editor has no change handler here; only its RegionFiller is set from the legend. The
 * handlers use the legend field without a null check, so ViewControl must be set before the
 * controls change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TIME.Visualisation;
using TIME.Visualisation.Colors;
using TIME.Visualisation.Decorators;

namespace TIME.Winforms.ViewEditing
{
    public class VCEditLegend : UserControl, IVCEditor
    {
        protected ViewControl _viewControl;
        /// <summary>
        /// Legend that every handler edits; assigned by extractLegend.
        /// </summary>
        protected Legend legend;

        private IContainer components;
        private CheckBox cbVisible;
        private CheckBox cbTitles;
        private FontEditor fontEditor1;
        private Label label1;
        private GroupBox groupBox1;
        private CheckBox cbShadow;
        private Label label2;
        private PositionControl positionControl1;
        private ColorEdit colorEdit1;
        private Label label3;
        private GroupBox groupBox2;
        private GradientEditor gradientEditor1;
        private GroupBox groupBox3;

        public VCEditLegend()
        {
            InitializeComponent();
        }

        #region IVCEditor Members

        public ViewControl ViewControl
        {
            set
            {
                _viewControl = value;
                extractLegend();
                updateControl();
            }
        }

        public Image Icon
        {
            get { return Properties.Resources.LegendIcon; }
        }

        public string Title
        {
            get { return "Legend"; }
        }
        #endregion

        private void extractLegend()
        {
            legend = VCEditorHelper.FindLegend(_viewControl);
            if (legend == null)
            {
                legend = VCEditorHelper.AddLegend(_viewControl);
            }
        }

        private void updateControl()
        {
            // Disables the whole panel and leaves the controls unfilled when no legend was found
            // or added.
            Enabled = (legend != null);
            if (Enabled)
            {
                cbVisible.Checked = legend.Visible;
                cbTitles.Checked = legend.ShowGroupLabel;
                cbShadow.Checked = legend.ShowShadow;
                colorEdit1.Color = legend.TextColor;
                positionControl1.Position = legend.Position;
                fontEditor1.Font = legend.Font;
                // Hands the legend's background filler to the gradient editor; no event in this
                // class copies it back.
                gradientEditor1.RegionFiller = legend.BackGroundFiller;
            }
            
        }

        private void cbTitles_CheckedChanged(object sender, EventArgs e)
        {
            // updateControl sets these controls and can raise their events, so the handler writes
            // only when the value really differs.
            if (legend.ShowGroupLabel != cbTitles.Checked)
            {
                legend.ShowGroupLabel = cbTitles.Checked;
            }
        }

        private void cbVisible_CheckedChanged(object sender, EventArgs e)
        {
            if (legend.Visible != cbVisible.Checked)
            {
                legend.Visible = cbVisible.Checked;
            }
        }

        private void cbShadow_CheckedChanged(object sender, EventArgs e)
        {
            if (legend.ShowShadow != cbShadow.Checked)
            {
                legend.ShowShadow = cbShadow.Checked;
            }
        }

        private void colorEdit1_ColorChanged(object sender, EventArgs e)
        {
            // Unlike the checkbox and position handlers, this one assigns even when the colour is
            // unchanged.
            legend.TextColor = colorEdit1.Color;
        }

        private void positionControl1_PositionChanged(object sender, EventArgs e)
        {
            if (legend.Position != positionControl1.Position)
            {
                legend.Position = positionControl1.Position;
            }
        }

        private void fontEditor1_FontChanged(object sender, EventArgs e)
        {
            // Also assigns without comparing first, so an unchanged font is written back too.
            legend.Font = fontEditor1.Font;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the layout: groupBox1 holds the text settings, groupBox2 the position picker and
        /// groupBox3 the background editor. Each editor's change event is wired to its handler
        /// above.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbVisible = new CheckBox();
            this.cbTitles = new CheckBox();
            this.label1 = new Label();
            this.groupBox1 = new GroupBox();
            this.colorEdit1 = new ColorEdit();
            this.label3 = new Label();
            this.fontEditor1 = new FontEditor();
            this.label2 = new Label();
            this.cbShadow = new CheckBox();
            this.groupBox2 = new GroupBox();
            this.positionControl1 = new PositionControl();
            this.groupBox3 = new GroupBox();
            this.gradientEditor1 = new GradientEditor();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbVisible
            // 
            this.cbVisible.AutoSize = true;
            this.cbVisible.Location = new Point(10, 10);
            this.cbVisible.Name = "cbVisible";
            this.cbVisible.Size = new Size(56, 17);
            this.cbVisible.TabIndex = 0;
            this.cbVisible.Text = "Visible";
            this.cbVisible.UseVisualStyleBackColor = true;
            this.cbVisible.CheckedChanged += new EventHandler(this.cbVisible_CheckedChanged);
            // 
            // cbTitles
            // 
            this.cbTitles.AutoSize = true;
            this.cbTitles.CheckAlign = ContentAlignment.MiddleRight;
            this.cbTitles.Location = new Point(9, 19);
            this.cbTitles.Name = "cbTitles";
            this.cbTitles.Size = new Size(81, 17);
            this.cbTitles.TabIndex = 1;
            this.cbTitles.Text = "Show Titles";
            this.cbTitles.UseVisualStyleBackColor = true;
            this.cbTitles.CheckedChanged += new EventHandler(this.cbTitles_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(10, 48);
            this.label1.Name = "label1";
            this.label1.Size = new Size(28, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Font";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.colorEdit1);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.fontEditor1);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.cbTitles);
            this.groupBox1.Location = new Point(125, 34);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(210, 106);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Text";
            // 
            // colorEdit1
            // 
            this.colorEdit1.BorderStyle = BorderStyle.FixedSingle;
            this.colorEdit1.Color = SystemColors.ControlDark;
            this.colorEdit1.Location = new Point(55, 75);
            this.colorEdit1.Name = "colorEdit1";
            this.colorEdit1.Size = new Size(33, 18);
            this.colorEdit1.TabIndex = 8;
            this.colorEdit1.ColorChanged += new EventHandler(this.colorEdit1_ColorChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(10, 77);
            this.label3.Name = "label3";
            this.label3.Size = new Size(37, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Colour";
            // 
            // fontEditor1
            // 
            this.fontEditor1.Location = new Point(55, 42);
            this.fontEditor1.Name = "fontEditor1";
            this.fontEditor1.PreviewText = "Sample";
            this.fontEditor1.Size = new Size(122, 24);
            this.fontEditor1.TabIndex = 2;
            this.fontEditor1.FontChanged += new EventHandler(this.fontEditor1_FontChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(281, -3);
            this.label2.Name = "label2";
            this.label2.Size = new Size(44, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Position";
            // 
            // cbShadow
            // 
            this.cbShadow.AutoSize = true;
            this.cbShadow.CheckAlign = ContentAlignment.MiddleRight;
            this.cbShadow.Location = new Point(240, 207);
            this.cbShadow.Name = "cbShadow";
            this.cbShadow.Size = new Size(95, 17);
            this.cbShadow.TabIndex = 5;
            this.cbShadow.Text = "Show Shadow";
            this.cbShadow.UseVisualStyleBackColor = true;
            this.cbShadow.CheckedChanged += new EventHandler(this.cbShadow_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.positionControl1);
            this.groupBox2.Location = new Point(10, 34);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(109, 106);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Position";
            // 
            // positionControl1
            // 
            this.positionControl1.Location = new Point(21, 25);
            this.positionControl1.Name = "positionControl1";
            this.positionControl1.Position = Position.Top;
            this.positionControl1.SelectedColor = Color.Red;
            this.positionControl1.Size = new Size(64, 64);
            this.positionControl1.TabIndex = 6;
            this.positionControl1.PositionChanged += new EventHandler(this.positionControl1_PositionChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.gradientEditor1);
            this.groupBox3.Location = new Point(10, 145);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(210, 89);
            this.groupBox3.TabIndex = 10;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Background ";
            // 
            // gradientEditor1
            // 
            this.gradientEditor1.Location = new Point(6, 13);
            this.gradientEditor1.Name = "gradientEditor1";
            this.gradientEditor1.RegionFiller = null;
            this.gradientEditor1.Size = new Size(154, 66);
            this.gradientEditor1.TabIndex = 9;
            // 
            // VCEditLegend
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cbShadow);
            this.Controls.Add(this.cbVisible);
            this.Name = "VCEditLegend";
            this.Size = new Size(354, 237);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
