namespace TIME.Winforms.ViewEditing.LayerEditors
{
    partial class TimeSeriesLayerEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageLine = new System.Windows.Forms.TabPage();
            this.cbAntiAlias = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.comboBoxStyles = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.nudLineWidth = new System.Windows.Forms.NumericUpDown();
            this.colorEditLine = new TIME.Visualisation.Colors.ColorEdit();
            this.label6 = new System.Windows.Forms.Label();
            this.tabPagePoints = new System.Windows.Forms.TabPage();
            this.label9 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBoxPointShape = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.colorEditPointFill = new TIME.Visualisation.Colors.ColorEdit();
            this.label2 = new System.Windows.Forms.Label();
            this.nudPointSize = new System.Windows.Forms.NumericUpDown();
            this.colorEditPointOutline = new TIME.Visualisation.Colors.ColorEdit();
            this.cbShowPoints = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPageUncertainty = new System.Windows.Forms.TabPage();
            this.label8 = new System.Windows.Forms.Label();
            this.tabControl.SuspendLayout();
            this.tabPageLine.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLineWidth)).BeginInit();
            this.tabPagePoints.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPointSize)).BeginInit();
            this.tabPageUncertainty.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageLine);
            this.tabControl.Controls.Add(this.tabPagePoints);
            this.tabControl.Controls.Add(this.tabPageUncertainty);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Multiline = true;
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(220, 200);
            this.tabControl.TabIndex = 0;
            // 
            // tabPageLine
            // 
            this.tabPageLine.Controls.Add(this.cbAntiAlias);
            this.tabPageLine.Controls.Add(this.label7);
            this.tabPageLine.Controls.Add(this.comboBoxStyles);
            this.tabPageLine.Controls.Add(this.label5);
            this.tabPageLine.Controls.Add(this.nudLineWidth);
            this.tabPageLine.Controls.Add(this.colorEditLine);
            this.tabPageLine.Controls.Add(this.label6);
            this.tabPageLine.Location = new System.Drawing.Point(4, 22);
            this.tabPageLine.Name = "tabPageLine";
            this.tabPageLine.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageLine.Size = new System.Drawing.Size(212, 174);
            this.tabPageLine.TabIndex = 0;
            this.tabPageLine.Text = "Line";
            this.tabPageLine.UseVisualStyleBackColor = true;
            // 
            // cbAntiAlias
            // 
            this.cbAntiAlias.AutoSize = true;
            this.cbAntiAlias.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbAntiAlias.Location = new System.Drawing.Point(10, 96);
            this.cbAntiAlias.Name = "cbAntiAlias";
            this.cbAntiAlias.Size = new System.Drawing.Size(69, 17);
            this.cbAntiAlias.TabIndex = 13;
            this.cbAntiAlias.Text = "Anti-Alias";
            this.cbAntiAlias.UseVisualStyleBackColor = true;
            this.cbAntiAlias.CheckedChanged += new System.EventHandler(this.cbAntiAlias_CheckedChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(11, 71);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(30, 13);
            this.label7.TabIndex = 12;
            this.label7.Text = "Style";
            // 
            // comboBoxStyles
            // 
            this.comboBoxStyles.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxStyles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStyles.FormattingEnabled = true;
            this.comboBoxStyles.Location = new System.Drawing.Point(65, 68);
            this.comboBoxStyles.Name = "comboBoxStyles";
            this.comboBoxStyles.Size = new System.Drawing.Size(104, 21);
            this.comboBoxStyles.TabIndex = 11;
            this.comboBoxStyles.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBoxStyles_DrawItem);
            this.comboBoxStyles.SelectedIndexChanged += new System.EventHandler(this.comboBoxStyles_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(11, 44);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(35, 13);
            this.label5.TabIndex = 10;
            this.label5.Text = "Width";
            // 
            // nudLineWidth
            // 
            this.nudLineWidth.Location = new System.Drawing.Point(65, 42);
            this.nudLineWidth.Name = "nudLineWidth";
            this.nudLineWidth.Size = new System.Drawing.Size(51, 20);
            this.nudLineWidth.TabIndex = 9;
            this.nudLineWidth.ValueChanged += new System.EventHandler(this.nudLineWidth_ValueChanged);
            // 
            // colorEditLine
            // 
            this.colorEditLine.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.colorEditLine.Color = System.Drawing.SystemColors.ControlDark;
            this.colorEditLine.Location = new System.Drawing.Point(65, 13);
            this.colorEditLine.Name = "colorEditLine";
            this.colorEditLine.Size = new System.Drawing.Size(33, 18);
            this.colorEditLine.TabIndex = 8;
            this.colorEditLine.ColorChanged += new System.EventHandler(this.colorEditLine_ColorChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(11, 16);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(37, 13);
            this.label6.TabIndex = 7;
            this.label6.Text = "Colour";
            // 
            // tabPagePoints
            // 
            this.tabPagePoints.Controls.Add(this.label9);
            this.tabPagePoints.Controls.Add(this.label4);
            this.tabPagePoints.Controls.Add(this.comboBoxPointShape);
            this.tabPagePoints.Controls.Add(this.label3);
            this.tabPagePoints.Controls.Add(this.colorEditPointFill);
            this.tabPagePoints.Controls.Add(this.label2);
            this.tabPagePoints.Controls.Add(this.nudPointSize);
            this.tabPagePoints.Controls.Add(this.colorEditPointOutline);
            this.tabPagePoints.Controls.Add(this.cbShowPoints);
            this.tabPagePoints.Controls.Add(this.label1);
            this.tabPagePoints.Location = new System.Drawing.Point(4, 22);
            this.tabPagePoints.Name = "tabPagePoints";
            this.tabPagePoints.Padding = new System.Windows.Forms.Padding(3);
            this.tabPagePoints.Size = new System.Drawing.Size(212, 174);
            this.tabPagePoints.TabIndex = 1;
            this.tabPagePoints.Text = "Points";
            this.tabPagePoints.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(16, 40);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(38, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Shape";
            // 
            // comboBoxPointShape
            // 
            this.comboBoxPointShape.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxPointShape.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPointShape.FormattingEnabled = true;
            this.comboBoxPointShape.Location = new System.Drawing.Point(103, 37);
            this.comboBoxPointShape.Name = "comboBoxPointShape";
            this.comboBoxPointShape.Size = new System.Drawing.Size(97, 21);
            this.comboBoxPointShape.TabIndex = 7;
            this.comboBoxPointShape.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBoxPointShape_DrawItem);
            this.comboBoxPointShape.SelectedIndexChanged += new System.EventHandler(this.comboBoxPointShape_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(16, 66);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(27, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Size";
            // 
            // colorEditPointFill
            // 
            this.colorEditPointFill.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.colorEditPointFill.Color = System.Drawing.SystemColors.ControlDark;
            this.colorEditPointFill.Location = new System.Drawing.Point(103, 115);
            this.colorEditPointFill.Name = "colorEditPointFill";
            this.colorEditPointFill.Size = new System.Drawing.Size(33, 18);
            this.colorEditPointFill.TabIndex = 5;
            this.colorEditPointFill.ColorChanged += new System.EventHandler(this.colorEditPointFill_ColorChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 117);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Fill Colour";
            // 
            // nudPointSize
            // 
            this.nudPointSize.Location = new System.Drawing.Point(103, 64);
            this.nudPointSize.Name = "nudPointSize";
            this.nudPointSize.Size = new System.Drawing.Size(51, 20);
            this.nudPointSize.TabIndex = 3;
            this.nudPointSize.ValueChanged += new System.EventHandler(this.nudPointSize_ValueChanged);
            // 
            // colorEditPointOutline
            // 
            this.colorEditPointOutline.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.colorEditPointOutline.Color = System.Drawing.SystemColors.ControlDark;
            this.colorEditPointOutline.Location = new System.Drawing.Point(103, 90);
            this.colorEditPointOutline.Name = "colorEditPointOutline";
            this.colorEditPointOutline.Size = new System.Drawing.Size(33, 18);
            this.colorEditPointOutline.TabIndex = 2;
            this.colorEditPointOutline.ColorChanged += new System.EventHandler(this.colorEditPointOutline_ColorChanged);
            // 
            // cbShowPoints
            // 
            this.cbShowPoints.AutoSize = true;
            this.cbShowPoints.Location = new System.Drawing.Point(103, 14);
            this.cbShowPoints.Name = "cbShowPoints";
            this.cbShowPoints.Size = new System.Drawing.Size(15, 14);
            this.cbShowPoints.TabIndex = 1;
            this.cbShowPoints.UseVisualStyleBackColor = true;
            this.cbShowPoints.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 92);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(73, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Outline Colour";
            // 
            // tabPageUncertainty
            // 
            this.tabPageUncertainty.Controls.Add(this.label8);
            this.tabPageUncertainty.Location = new System.Drawing.Point(4, 22);
            this.tabPageUncertainty.Name = "tabPageUncertainty";
            this.tabPageUncertainty.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageUncertainty.Size = new System.Drawing.Size(212, 174);
            this.tabPageUncertainty.TabIndex = 2;
            this.tabPageUncertainty.Text = "Uncertainty";
            this.tabPageUncertainty.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(72, 77);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(63, 13);
            this.label8.TabIndex = 0;
            this.label8.Text = "In-Complete";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(16, 15);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(66, 13);
            this.label9.TabIndex = 9;
            this.label9.Text = "Show Points";
            // 
            // TimeSeriesLayerEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Name = "TimeSeriesLayerEditor";
            this.Size = new System.Drawing.Size(220, 200);
            this.tabControl.ResumeLayout(false);
            this.tabPageLine.ResumeLayout(false);
            this.tabPageLine.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLineWidth)).EndInit();
            this.tabPagePoints.ResumeLayout(false);
            this.tabPagePoints.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPointSize)).EndInit();
            this.tabPageUncertainty.ResumeLayout(false);
            this.tabPageUncertainty.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageLine;
        private System.Windows.Forms.TabPage tabPagePoints;
        private System.Windows.Forms.TabPage tabPageUncertainty;
        private System.Windows.Forms.Label label3;
        private TIME.Visualisation.Colors.ColorEdit colorEditPointFill;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown nudPointSize;
        private TIME.Visualisation.Colors.ColorEdit colorEditPointOutline;
        private System.Windows.Forms.CheckBox cbShowPoints;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox comboBoxPointShape;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown nudLineWidth;
        private TIME.Visualisation.Colors.ColorEdit colorEditLine;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox comboBoxStyles;
        private System.Windows.Forms.CheckBox cbAntiAlias;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;

    }
}
