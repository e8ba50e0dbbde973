namespace TIME.Winforms.ViewEditing
{
    partial class ColorSchemePropertyControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button editBtn;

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
            this.editBtn = new System.Windows.Forms.Button();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.AddRange(new System.Windows.Forms.Control[] { this.editBtn });
            // 
            // editBtn
            // 
            this.editBtn.Dock = System.Windows.Forms.DockStyle.Left;
            this.editBtn.Name = "editBtn";
            this.editBtn.Size = new System.Drawing.Size(132, 21);
            this.editBtn.TabIndex = 2;
            this.editBtn.Text = "Edit Colour Scheme";
            this.editBtn.Click += new System.EventHandler(this.editBtn_Click);
            // 
            // ColorSchemePropertyControl
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.label, this.panel });
            this.Name = "ColorSchemePropertyControl";
            this.Size = new System.Drawing.Size(284, 28);
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
