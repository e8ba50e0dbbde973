/*
 * The chart editor behind a ViewControl's "New Properties" item: a dialog around the property
 * editor (VCProperties) of that control. Edits apply at once; Close only closes the dialog.
 */
using System;
using System.Windows.Forms;
using TIME.Winforms.ViewEditing;

namespace TIME.Winforms
{
    public class ViewControlEditor : Form
    {
        private VCProperties properties;
        private Button buttonClose;

        public ViewControlEditor(ViewControl vc)
        {
            InitializeComponent();
            properties.ViewControl = vc;
        }

        private void InitializeComponent()
        {
            this.properties = new VCProperties();
            this.buttonClose = new Button();
            this.SuspendLayout();
            // 
            // properties
            // 
            this.properties.Dock = DockStyle.Fill;
            this.properties.Name = "properties";
            this.properties.TabIndex = 0;
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = DialogResult.OK;
            this.buttonClose.Dock = DockStyle.Bottom;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.TabIndex = 1;
            this.buttonClose.Text = "Close";
            // 
            // ViewControlEditor
            // 
            this.AcceptButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(360, 520);
            this.Controls.Add(this.properties);
            this.Controls.Add(this.buttonClose);
            this.Name = "ViewControlEditor";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Chart Properties";
            this.ResumeLayout(false);
        }
    }
}
