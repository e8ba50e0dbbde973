namespace TIME.Winforms.ViewEditing
{
    partial class VCEditAxis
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
            this.cbVisible = new System.Windows.Forms.CheckBox();
            this.cbShowBorder = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboBoxAxis = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.numericUpDownPrecision = new System.Windows.Forms.NumericUpDown();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.colorEdit1 = new TIME.Visualisation.Colors.ColorEdit();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxStyles = new System.Windows.Forms.ComboBox();
            this.cbGraticuleVisible = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rbCustom = new System.Windows.Forms.RadioButton();
            this.rbDates = new System.Windows.Forms.RadioButton();
            this.rbLabelList = new System.Windows.Forms.RadioButton();
            this.rbLog = new System.Windows.Forms.RadioButton();
            this.rbNormal = new System.Windows.Forms.RadioButton();
            this.btnAxisStyleCustom = new System.Windows.Forms.Button();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPrecision)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbVisible
            // 
            this.cbVisible.AutoSize = true;
            this.cbVisible.Location = new System.Drawing.Point(9, 11);
            this.cbVisible.Name = "cbVisible";
            this.cbVisible.Size = new System.Drawing.Size(56, 17);
            this.cbVisible.TabIndex = 0;
            this.cbVisible.Text = "Visible";
            this.cbVisible.UseVisualStyleBackColor = true;
            this.cbVisible.CheckedChanged += new System.EventHandler(this.cbVisible_CheckedChanged);
            // 
            // cbShowBorder
            // 
            this.cbShowBorder.AutoSize = true;
            this.cbShowBorder.Location = new System.Drawing.Point(71, 11);
            this.cbShowBorder.Name = "cbShowBorder";
            this.cbShowBorder.Size = new System.Drawing.Size(87, 17);
            this.cbShowBorder.TabIndex = 1;
            this.cbShowBorder.Text = "Show Border";
            this.cbShowBorder.UseVisualStyleBackColor = true;
            this.cbShowBorder.CheckedChanged += new System.EventHandler(this.cbShowBorder_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.comboBoxAxis);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.numericUpDownPrecision);
            this.groupBox1.Controls.Add(this.groupBox3);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Location = new System.Drawing.Point(3, 35);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(348, 191);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            // 
            // comboBoxAxis
            // 
            this.comboBoxAxis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAxis.FormattingEnabled = true;
            this.comboBoxAxis.Items.AddRange(new object[] {
            "X-Axis",
            "Y-Axis"});
            this.comboBoxAxis.Location = new System.Drawing.Point(12, 0);
            this.comboBoxAxis.Name = "comboBoxAxis";
            this.comboBoxAxis.Size = new System.Drawing.Size(94, 21);
            this.comboBoxAxis.TabIndex = 3;
            this.comboBoxAxis.SelectedIndexChanged += new System.EventHandler(this.comboBoxAxis_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 54);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Decimal Points";
            // 
            // numericUpDownPrecision
            // 
            this.numericUpDownPrecision.Location = new System.Drawing.Point(86, 52);
            this.numericUpDownPrecision.Name = "numericUpDownPrecision";
            this.numericUpDownPrecision.Size = new System.Drawing.Size(47, 20);
            this.numericUpDownPrecision.TabIndex = 5;
            this.numericUpDownPrecision.ValueChanged += new System.EventHandler(this.numericUpDownPrecision_ValueChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Controls.Add(this.colorEdit1);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.comboBoxStyles);
            this.groupBox3.Controls.Add(this.cbGraticuleVisible);
            this.groupBox3.Location = new System.Drawing.Point(155, 19);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(187, 88);
            this.groupBox3.TabIndex = 4;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Graticules (Lines)";
            // 
            // colorEdit1
            // 
            this.colorEdit1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.colorEdit1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.colorEdit1.Location = new System.Drawing.Point(130, 19);
            this.colorEdit1.Name = "colorEdit1";
            this.colorEdit1.Size = new System.Drawing.Size(33, 18);
            this.colorEdit1.TabIndex = 6;
            this.colorEdit1.ColorChanged += new System.EventHandler(this.colorEdit1_ColorChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 57);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Line Style";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(87, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(37, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Colour";
            // 
            // comboBoxStyles
            // 
            this.comboBoxStyles.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxStyles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStyles.FormattingEnabled = true;
            this.comboBoxStyles.Location = new System.Drawing.Point(68, 54);
            this.comboBoxStyles.Name = "comboBoxStyles";
            this.comboBoxStyles.Size = new System.Drawing.Size(104, 21);
            this.comboBoxStyles.TabIndex = 3;
            this.comboBoxStyles.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBoxStyles_DrawItem);
            this.comboBoxStyles.SelectedIndexChanged += new System.EventHandler(this.comboBoxStyles_SelectedIndexChanged);
            // 
            // cbGraticuleVisible
            // 
            this.cbGraticuleVisible.AutoSize = true;
            this.cbGraticuleVisible.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbGraticuleVisible.Location = new System.Drawing.Point(6, 20);
            this.cbGraticuleVisible.Name = "cbGraticuleVisible";
            this.cbGraticuleVisible.Size = new System.Drawing.Size(56, 17);
            this.cbGraticuleVisible.TabIndex = 1;
            this.cbGraticuleVisible.Text = "Visible";
            this.cbGraticuleVisible.UseVisualStyleBackColor = true;
            this.cbGraticuleVisible.CheckedChanged += new System.EventHandler(this.cbGraticuleVisible_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.rbCustom);
            this.groupBox2.Controls.Add(this.rbDates);
            this.groupBox2.Controls.Add(this.rbLabelList);
            this.groupBox2.Controls.Add(this.rbLog);
            this.groupBox2.Controls.Add(this.rbNormal);
            this.groupBox2.Controls.Add(this.btnAxisStyleCustom);
            this.groupBox2.Location = new System.Drawing.Point(6, 113);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(336, 72);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Axis Style";
            // 
            // rbCustom
            // 
            this.rbCustom.AutoSize = true;
            this.rbCustom.Location = new System.Drawing.Point(203, 46);
            this.rbCustom.Name = "rbCustom";
            this.rbCustom.Size = new System.Drawing.Size(60, 17);
            this.rbCustom.TabIndex = 5;
            this.rbCustom.TabStop = true;
            this.rbCustom.Text = "Custom";
            this.rbCustom.UseVisualStyleBackColor = true;
            this.rbCustom.CheckedChanged += new System.EventHandler(this.rbCustom_CheckedChanged);
            // 
            // rbDates
            // 
            this.rbDates.AutoSize = true;
            this.rbDates.Location = new System.Drawing.Point(111, 19);
            this.rbDates.Name = "rbDates";
            this.rbDates.Size = new System.Drawing.Size(53, 17);
            this.rbDates.TabIndex = 4;
            this.rbDates.TabStop = true;
            this.rbDates.Text = "Dates";
            this.rbDates.UseVisualStyleBackColor = true;
            this.rbDates.CheckedChanged += new System.EventHandler(this.rbDates_CheckedChanged);
            // 
            // rbLabelList
            // 
            this.rbLabelList.AutoSize = true;
            this.rbLabelList.Enabled = false;
            this.rbLabelList.Location = new System.Drawing.Point(111, 46);
            this.rbLabelList.Name = "rbLabelList";
            this.rbLabelList.Size = new System.Drawing.Size(70, 17);
            this.rbLabelList.TabIndex = 3;
            this.rbLabelList.TabStop = true;
            this.rbLabelList.Text = "Label List";
            this.rbLabelList.UseVisualStyleBackColor = true;
            // 
            // rbLog
            // 
            this.rbLog.AutoSize = true;
            this.rbLog.Location = new System.Drawing.Point(16, 46);
            this.rbLog.Name = "rbLog";
            this.rbLog.Size = new System.Drawing.Size(43, 17);
            this.rbLog.TabIndex = 2;
            this.rbLog.TabStop = true;
            this.rbLog.Text = "Log";
            this.rbLog.UseVisualStyleBackColor = true;
            this.rbLog.CheckedChanged += new System.EventHandler(this.rbLog_CheckedChanged);
            // 
            // rbNormal
            // 
            this.rbNormal.AutoSize = true;
            this.rbNormal.Location = new System.Drawing.Point(16, 19);
            this.rbNormal.Name = "rbNormal";
            this.rbNormal.Size = new System.Drawing.Size(58, 17);
            this.rbNormal.TabIndex = 1;
            this.rbNormal.TabStop = true;
            this.rbNormal.Text = "Normal";
            this.rbNormal.UseVisualStyleBackColor = true;
            this.rbNormal.CheckedChanged += new System.EventHandler(this.rbNormal_CheckedChanged);
            // 
            // btnAxisStyleCustom
            // 
            this.btnAxisStyleCustom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAxisStyleCustom.Location = new System.Drawing.Point(295, 44);
            this.btnAxisStyleCustom.Name = "btnAxisStyleCustom";
            this.btnAxisStyleCustom.Size = new System.Drawing.Size(26, 23);
            this.btnAxisStyleCustom.TabIndex = 0;
            this.btnAxisStyleCustom.Text = "...";
            this.btnAxisStyleCustom.UseVisualStyleBackColor = true;
            // 
            // VCEditAxis
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cbShowBorder);
            this.Controls.Add(this.cbVisible);
            this.Name = "VCEditAxis";
            this.Size = new System.Drawing.Size(354, 237);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPrecision)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox cbVisible;
        private System.Windows.Forms.CheckBox cbShowBorder;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rbDates;
        private System.Windows.Forms.RadioButton rbLabelList;
        private System.Windows.Forms.RadioButton rbLog;
        private System.Windows.Forms.RadioButton rbNormal;
        private System.Windows.Forms.Button btnAxisStyleCustom;        
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numericUpDownPrecision;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxStyles;
        private System.Windows.Forms.CheckBox cbGraticuleVisible;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.ComboBox comboBoxAxis;
        private System.Windows.Forms.RadioButton rbCustom;
        private TIME.Visualisation.Colors.ColorEdit colorEdit1;


    }
}
