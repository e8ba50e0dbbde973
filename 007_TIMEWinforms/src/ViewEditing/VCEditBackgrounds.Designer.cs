namespace TIME.Winforms.ViewEditing
{
    partial class VCEditBackgrounds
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
            this.gradientEditorAxis = new TIME.Winforms.ViewEditing.GradientEditor();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbVisibleAxis = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbVisibleChart = new System.Windows.Forms.CheckBox();
            this.gradientEditorChart = new TIME.Winforms.ViewEditing.GradientEditor();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // gradientEditorAxis
            // 
            this.gradientEditorAxis.Location = new System.Drawing.Point(17, 30);
            this.gradientEditorAxis.Name = "gradientEditorAxis";
            this.gradientEditorAxis.RegionFiller = null;
            this.gradientEditorAxis.Size = new System.Drawing.Size(150, 66);
            this.gradientEditorAxis.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbVisibleAxis);
            this.groupBox1.Controls.Add(this.gradientEditorAxis);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(183, 114);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Axis Background";
            // 
            // cbVisibleAxis
            // 
            this.cbVisibleAxis.AutoSize = true;
            this.cbVisibleAxis.Location = new System.Drawing.Point(17, 19);
            this.cbVisibleAxis.Name = "cbVisibleAxis";
            this.cbVisibleAxis.Size = new System.Drawing.Size(56, 17);
            this.cbVisibleAxis.TabIndex = 1;
            this.cbVisibleAxis.Text = "Visible";
            this.cbVisibleAxis.UseVisualStyleBackColor = true;
            this.cbVisibleAxis.CheckedChanged += new System.EventHandler(this.cbVisibleAxis_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbVisibleChart);
            this.groupBox2.Controls.Add(this.gradientEditorChart);
            this.groupBox2.Location = new System.Drawing.Point(168, 120);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(183, 114);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Chart Background";
            // 
            // cbVisibleChart
            // 
            this.cbVisibleChart.AutoSize = true;
            this.cbVisibleChart.Location = new System.Drawing.Point(17, 19);
            this.cbVisibleChart.Name = "cbVisibleChart";
            this.cbVisibleChart.Size = new System.Drawing.Size(56, 17);
            this.cbVisibleChart.TabIndex = 1;
            this.cbVisibleChart.Text = "Visible";
            this.cbVisibleChart.UseVisualStyleBackColor = true;
            this.cbVisibleChart.CheckedChanged += new System.EventHandler(this.cbVisibleChart_CheckedChanged);
            // 
            // gradientEditorChart
            // 
            this.gradientEditorChart.Location = new System.Drawing.Point(17, 30);
            this.gradientEditorChart.Name = "gradientEditorChart";
            this.gradientEditorChart.RegionFiller = null;
            this.gradientEditorChart.Size = new System.Drawing.Size(150, 66);
            this.gradientEditorChart.TabIndex = 0;
            // 
            // VCEditBackgrounds
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "VCEditBackgrounds";
            this.Size = new System.Drawing.Size(354, 237);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private GradientEditor gradientEditorAxis;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox cbVisibleAxis;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox cbVisibleChart;
        private GradientEditor gradientEditorChart;
    }
}
