namespace TIME.Winforms
{
    partial class LogReporter
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogReporter));
            this.panelCount = new System.Windows.Forms.Panel();
            this.labelDebugCount = new System.Windows.Forms.Label();
            this.chkbDebug = new System.Windows.Forms.CheckBox();
            this.labelInfoCount = new System.Windows.Forms.Label();
            this.chkbInfo = new System.Windows.Forms.CheckBox();
            this.labelWarningCount = new System.Windows.Forms.Label();
            this.chkbWarnings = new System.Windows.Forms.CheckBox();
            this.labelErrorCount = new System.Windows.Forms.Label();
            this.chkbError = new System.Windows.Forms.CheckBox();
            this.panelMain = new System.Windows.Forms.Panel();
            this.rtbMain = new ScrollableRichTextBox();
            this.LogReporterContextStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.clearLogMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timerFlash = new System.Windows.Forms.Timer(this.components);
            this.panelCount.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.LogReporterContextStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCount
            // 
            this.panelCount.Controls.Add(this.labelDebugCount);
            this.panelCount.Controls.Add(this.chkbDebug);
            this.panelCount.Controls.Add(this.labelInfoCount);
            this.panelCount.Controls.Add(this.chkbInfo);
            this.panelCount.Controls.Add(this.labelWarningCount);
            this.panelCount.Controls.Add(this.chkbWarnings);
            this.panelCount.Controls.Add(this.labelErrorCount);
            this.panelCount.Controls.Add(this.chkbError);
            this.panelCount.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelCount.Location = new System.Drawing.Point(0, 115);
            this.panelCount.Name = "panelCount";
            this.panelCount.Size = new System.Drawing.Size(465, 28);
            this.panelCount.TabIndex = 1;
            // 
            // labelDebugCount
            // 
            this.labelDebugCount.AutoSize = true;
            this.labelDebugCount.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelDebugCount.Location = new System.Drawing.Point(279, 0);
            this.labelDebugCount.Name = "labelDebugCount";
            this.labelDebugCount.Size = new System.Drawing.Size(10, 13);
            this.labelDebugCount.TabIndex = 10;
            this.labelDebugCount.Text = " ";
            // 
            // chkbDebug
            // 
            this.chkbDebug.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkbDebug.AutoSize = true;
            this.chkbDebug.Dock = System.Windows.Forms.DockStyle.Left;
            this.chkbDebug.FlatAppearance.BorderColor = System.Drawing.Color.RoyalBlue;
            this.chkbDebug.FlatAppearance.CheckedBackColor = System.Drawing.Color.DeepSkyBlue;
            this.chkbDebug.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightSkyBlue;
            this.chkbDebug.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkbDebug.Image = ((System.Drawing.Image)(resources.GetObject("chkbDebug.Image")));
            this.chkbDebug.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkbDebug.Location = new System.Drawing.Point(214, 0);
            this.chkbDebug.Name = "chkbDebug";
            this.chkbDebug.Size = new System.Drawing.Size(65, 28);
            this.chkbDebug.TabIndex = 9;
            this.chkbDebug.Text = "Debug";
            this.chkbDebug.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkbDebug.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkbDebug.CheckedChanged += new System.EventHandler(this.chkbDebug_CheckedChanged);
            // 
            // labelInfoCount
            // 
            this.labelInfoCount.AutoSize = true;
            this.labelInfoCount.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelInfoCount.Location = new System.Drawing.Point(204, 0);
            this.labelInfoCount.Name = "labelInfoCount";
            this.labelInfoCount.Size = new System.Drawing.Size(10, 13);
            this.labelInfoCount.TabIndex = 5;
            this.labelInfoCount.Text = " ";
            // 
            // chkbInfo
            // 
            this.chkbInfo.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkbInfo.AutoSize = true;
            this.chkbInfo.Dock = System.Windows.Forms.DockStyle.Left;
            this.chkbInfo.FlatAppearance.BorderColor = System.Drawing.Color.RoyalBlue;
            this.chkbInfo.FlatAppearance.CheckedBackColor = System.Drawing.Color.DeepSkyBlue;
            this.chkbInfo.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightSkyBlue;
            this.chkbInfo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkbInfo.Image = ((System.Drawing.Image)(resources.GetObject("chkbInfo.Image")));
            this.chkbInfo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkbInfo.Location = new System.Drawing.Point(153, 0);
            this.chkbInfo.Name = "chkbInfo";
            this.chkbInfo.Size = new System.Drawing.Size(51, 28);
            this.chkbInfo.TabIndex = 2;
            this.chkbInfo.Text = "Info";
            this.chkbInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkbInfo.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkbInfo.CheckedChanged += new System.EventHandler(this.chkbInfo_CheckedChanged);
            // 
            // labelWarningCount
            // 
            this.labelWarningCount.AutoSize = true;
            this.labelWarningCount.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelWarningCount.Location = new System.Drawing.Point(143, 0);
            this.labelWarningCount.Name = "labelWarningCount";
            this.labelWarningCount.Size = new System.Drawing.Size(10, 13);
            this.labelWarningCount.TabIndex = 3;
            this.labelWarningCount.Text = " ";
            // 
            // chkbWarnings
            // 
            this.chkbWarnings.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkbWarnings.AutoSize = true;
            this.chkbWarnings.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.chkbWarnings.Dock = System.Windows.Forms.DockStyle.Left;
            this.chkbWarnings.FlatAppearance.BorderColor = System.Drawing.Color.RoyalBlue;
            this.chkbWarnings.FlatAppearance.CheckedBackColor = System.Drawing.Color.DeepSkyBlue;
            this.chkbWarnings.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightSkyBlue;
            this.chkbWarnings.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkbWarnings.Image = ((System.Drawing.Image)(resources.GetObject("chkbWarnings.Image")));
            this.chkbWarnings.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkbWarnings.Location = new System.Drawing.Point(65, 0);
            this.chkbWarnings.Name = "chkbWarnings";
            this.chkbWarnings.Size = new System.Drawing.Size(78, 28);
            this.chkbWarnings.TabIndex = 3;
            this.chkbWarnings.Text = "Warnings";
            this.chkbWarnings.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkbWarnings.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkbWarnings.CheckedChanged += new System.EventHandler(this.chkbWarnings_CheckedChanged_1);
            // 
            // labelErrorCount
            // 
            this.labelErrorCount.AutoSize = true;
            this.labelErrorCount.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelErrorCount.Location = new System.Drawing.Point(55, 0);
            this.labelErrorCount.Name = "labelErrorCount";
            this.labelErrorCount.Size = new System.Drawing.Size(10, 13);
            this.labelErrorCount.TabIndex = 1;
            this.labelErrorCount.Text = " ";
            // 
            // chkbError
            // 
            this.chkbError.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkbError.AutoSize = true;
            this.chkbError.Dock = System.Windows.Forms.DockStyle.Left;
            this.chkbError.FlatAppearance.BorderColor = System.Drawing.Color.RoyalBlue;
            this.chkbError.FlatAppearance.CheckedBackColor = System.Drawing.Color.DeepSkyBlue;
            this.chkbError.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightSkyBlue;
            this.chkbError.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkbError.Image = ((System.Drawing.Image)(resources.GetObject("chkbError.Image")));
            this.chkbError.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkbError.Location = new System.Drawing.Point(0, 0);
            this.chkbError.Name = "chkbError";
            this.chkbError.Size = new System.Drawing.Size(55, 28);
            this.chkbError.TabIndex = 1;
            this.chkbError.Text = "Error";
            this.chkbError.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkbError.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkbError.CheckedChanged += new System.EventHandler(this.chkbError_CheckedChanged_1);
            // 
            // panelMain
            // 
            this.panelMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelMain.Controls.Add(this.rtbMain);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(465, 115);
            this.panelMain.TabIndex = 2;
            // 
            // rtbMain
            // 
            this.rtbMain.BackColor = System.Drawing.SystemColors.Window;
            this.rtbMain.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbMain.ContextMenuStrip = this.LogReporterContextStrip;
            this.rtbMain.DetectUrls = false;
            this.rtbMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbMain.HideSelection = false;
            this.rtbMain.Location = new System.Drawing.Point(0, 0);
            this.rtbMain.Name = "rtbMain";
            this.rtbMain.ReadOnly = true;
            this.rtbMain.Size = new System.Drawing.Size(461, 111);
            this.rtbMain.TabIndex = 0;
            this.rtbMain.Text = "";
            // 
            // LogReporterContextStrip
            // 
            this.LogReporterContextStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearLogMenuItem,
            this.copyLogToolStripMenuItem});
            this.LogReporterContextStrip.Name = "LogReporterContextStrip";
            this.LogReporterContextStrip.Size = new System.Drawing.Size(131, 48);
            // 
            // clearLogMenuItem
            // 
            this.clearLogMenuItem.Name = "clearLogMenuItem";
            this.clearLogMenuItem.Size = new System.Drawing.Size(130, 22);
            this.clearLogMenuItem.Text = "Clear Log";
            this.clearLogMenuItem.ToolTipText = "Selecting this will clear the log";
            this.clearLogMenuItem.Click += new System.EventHandler(this.clearLog_Click);
            // 
            // copyLogToolStripMenuItem
            // 
            this.copyLogToolStripMenuItem.Name = "copyLogToolStripMenuItem";
            this.copyLogToolStripMenuItem.Size = new System.Drawing.Size(130, 22);
            this.copyLogToolStripMenuItem.Text = "Copy Log";
            this.copyLogToolStripMenuItem.Click += new System.EventHandler(this.copyLog_Click);
            // 
            // timerFlash
            // 
            this.timerFlash.Interval = 750;
            this.timerFlash.Tick += new System.EventHandler(this.timerFlash_Tick);
            // 
            // LogReporter
            // 
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelCount);
            this.Name = "LogReporter";
            this.Size = new System.Drawing.Size(465, 143);
            this.Load += new System.EventHandler(this.LogReporter_Load);
            this.panelCount.ResumeLayout(false);
            this.panelCount.PerformLayout();
            this.panelMain.ResumeLayout(false);
            this.LogReporterContextStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private ScrollableRichTextBox rtbMain;
        private System.Windows.Forms.Panel panelCount;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Label labelInfoCount;
        private System.Windows.Forms.Label labelWarningCount;
        private System.Windows.Forms.Timer timerFlash;
        private System.Windows.Forms.CheckBox chkbError;
        private System.Windows.Forms.CheckBox chkbDebug;
        private System.Windows.Forms.CheckBox chkbInfo;
        private System.Windows.Forms.CheckBox chkbWarnings;
        private System.Windows.Forms.ContextMenuStrip LogReporterContextStrip;
        private System.Windows.Forms.ToolStripMenuItem clearLogMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyLogToolStripMenuItem;
        private System.Windows.Forms.Label labelErrorCount;
        private System.Windows.Forms.Label labelDebugCount;
    }
}
