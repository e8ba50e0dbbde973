/*
 * Shows a titled form whose panel holds a PropertyGrid bound to the given object, so the user
 * edits that object's properties in place.
 */
using System.Windows.Forms;

namespace TIME.Winforms
{
	/// <summary>
	/// Form showing the properties of an object in a property grid.
	/// </summary>
	public class PropertiesForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public PropertiesForm(string title, object o)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Set the title
			this.Text = title;

			// With a null object the form shows only the empty panel.
			if (o != null)
			{
				PropertyGrid pg = new PropertyGrid();
                pg.Location = new System.Drawing.Point(10, 20);
                // Dock Fill overrides the Location set above, so the grid fills the whole panel.
                pg.Dock = DockStyle.Fill;
                panel.Controls.Add(pg);

                // Edits in the grid go through the object's own property setters.
                pg.SelectedObject = o;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// panel
			// 
			this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel.Location = new System.Drawing.Point(0, 0);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(288, 314);
			this.panel.TabIndex = 0;
			// 
			// PropertiesForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(288, 314);
			this.Controls.Add(this.panel);
            this.Icon = Winforms.Properties.Resources.AppIcon;
			this.Name = "PropertiesForm";
			this.ShowInTaskbar = false;
			this.Text = "Options";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
