namespace TIME.Winforms.ViewEditing
{
    partial class FontPropertyControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button fontBtn;
        private System.Windows.Forms.FontDialog fontDialog;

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
            this.fontBtn = new System.Windows.Forms.Button();
            this.fontDialog = new System.Windows.Forms.FontDialog();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.AddRange(new System.Windows.Forms.Control[] { this.fontBtn });
            // 
            // fontBtn
            // 
            this.fontBtn.Dock = System.Windows.Forms.DockStyle.Left;
            this.fontBtn.Name = "fontBtn";
            this.fontBtn.Size = new System.Drawing.Size(75, 21);
            this.fontBtn.TabIndex = 2;
            this.fontBtn.Text = "Edit Font";
            this.fontBtn.Click += new System.EventHandler(this.fontBtn_Click);
            // 
            // FontPropertyControl
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.panel, this.label });
            this.Name = "FontPropertyControl";
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
