namespace TIME.Winforms
{
    partial class LogListenerForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonOK;
        public LogReporter logReporter;
        private System.Windows.Forms.CheckBox checkBoxGroup;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.buttonOK = new System.Windows.Forms.Button();
            this.logReporter = new LogReporter();
            this.checkBoxGroup = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(332, 179);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // logReporter
            // 
            this.logReporter.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.logReporter.DebugColor = System.Drawing.Color.RoyalBlue;
            this.logReporter.ErrorColor = System.Drawing.Color.Red;
            this.logReporter.InfoColor = System.Drawing.SystemColors.WindowText;
            this.logReporter.Location = new System.Drawing.Point(6, 6);
            this.logReporter.Name = "logReporter";
            this.logReporter.Size = new System.Drawing.Size(402, 171);
            this.logReporter.TabIndex = 1;
            this.logReporter.TextBorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.logReporter.WarningColor = System.Drawing.Color.DarkOrange;
            // 
            // checkBoxGroup
            // 
            this.checkBoxGroup.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.checkBoxGroup.Location = new System.Drawing.Point(17, 178);
            this.checkBoxGroup.Name = "checkBoxGroup";
            this.checkBoxGroup.TabIndex = 2;
            this.checkBoxGroup.Text = "Sort Messages";
            this.checkBoxGroup.CheckedChanged += new System.EventHandler(this.checkBoxGroup_CheckedChanged);
            // 
            // LogListenerForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(413, 208);
            this.Controls.Add(this.checkBoxGroup);
            this.Controls.Add(this.logReporter);
            this.Controls.Add(this.buttonOK);
            this.Icon = TIME.Winforms.Properties.Resources.AppIcon;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LogListenerForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Log Listener Form";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.LogListenerForm_Load);
            this.Closed += new System.EventHandler(this.LogListenerForm_Closed);
            this.VisibleChanged += new System.EventHandler(this.LogListenerForm_VisibleChanged);
            this.ResumeLayout(false);
        }
    }
}
