namespace TIME.Winforms.ViewEditing
{
    partial class ColorPropertyControl
    {
        private System.ComponentModel.IContainer components;
        private TIME.Visualisation.Colors.ColorEdit colorEdit;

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
            this.colorEdit = new TIME.Visualisation.Colors.ColorEdit();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.AddRange(new System.Windows.Forms.Control[] { this.colorEdit });
            // 
            // colorEdit
            // 
            this.colorEdit.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.colorEdit.Color = System.Drawing.Color.FromArgb(192, 255, 192);
            ((System.Windows.Forms.Control)this.colorEdit).Dock = System.Windows.Forms.DockStyle.Left;
            ((System.Windows.Forms.Control)this.colorEdit).Name = "colorEdit";
            ((System.Windows.Forms.Control)this.colorEdit).Size = new System.Drawing.Size(33, 21);
            ((System.Windows.Forms.Control)this.colorEdit).TabIndex = 0;
            // 
            // ColorPropertyControl
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.panel, this.label });
            this.Name = "ColorPropertyControl";
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
