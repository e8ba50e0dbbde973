namespace TIME.Winforms.ViewEditing
{
    partial class PropertyControl
    {
        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.Label label;
        protected System.Windows.Forms.Panel panel;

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
            this.label = new System.Windows.Forms.Label();
            this.panel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // label
            // 
            this.label.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label.Location = new System.Drawing.Point(6, 5);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(121, 16);
            this.label.TabIndex = 0;
            this.label.Text = "label1";
            // 
            // panel
            // 
            this.panel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.panel.BackColor = System.Drawing.SystemColors.Control;
            this.panel.Location = new System.Drawing.Point(132, 3);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(143, 21);
            this.panel.TabIndex = 1;
            // 
            // PropertyControl
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.panel, this.label });
            this.Name = "PropertyControl";
            this.Size = new System.Drawing.Size(280, 27);
            this.ResumeLayout(false);
        }
    }
}
