namespace TIME.Winforms.ViewEditing
{
    partial class DoublePropertyControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox textBox;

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
            this.textBox = new System.Windows.Forms.TextBox();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.Add(this.textBox);
            // 
            // textBox
            // 
            this.textBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox.Location = new System.Drawing.Point(0, 0);
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(143, 20);
            this.textBox.TabIndex = 0;
            this.textBox.Text = "textBox1";
            this.textBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // DoublePropertyControl
            // 
            this.Name = "DoublePropertyControl";
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
