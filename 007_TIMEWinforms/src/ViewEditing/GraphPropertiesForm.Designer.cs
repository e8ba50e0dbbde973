namespace TIME.Winforms.ViewEditing
{
    partial class GraphPropertiesForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TabControl propertyPages;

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
            this.propertyPages = new System.Windows.Forms.TabControl();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // propertyPages
            // 
            this.propertyPages.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.propertyPages.Name = "propertyPages";
            this.propertyPages.SelectedIndex = 0;
            this.propertyPages.Size = new System.Drawing.Size(267, 331);
            this.propertyPages.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button1.Location = new System.Drawing.Point(96, 338);
            this.button1.Name = "button1";
            this.button1.TabIndex = 1;
            this.button1.Text = "Done";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // GraphPropertiesForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(267, 366);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.button1, this.propertyPages });
            this.Name = "GraphPropertiesForm";
            this.Text = "Graph Properties";
            this.ResumeLayout(false);
        }
    }
}
