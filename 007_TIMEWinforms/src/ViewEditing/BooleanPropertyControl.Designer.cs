namespace TIME.Winforms.ViewEditing
{
    partial class BooleanPropertyControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox checkBox;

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
            this.checkBox = new System.Windows.Forms.CheckBox();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.AddRange(new System.Windows.Forms.Control[] { this.checkBox });
            // 
            // checkBox
            // 
            this.checkBox.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.checkBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.checkBox.Name = "checkBox";
            this.checkBox.Size = new System.Drawing.Size(59, 21);
            this.checkBox.TabIndex = 0;
            // 
            // BooleanPropertyControl
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.panel, this.label });
            this.Name = "BooleanPropertyControl";
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
