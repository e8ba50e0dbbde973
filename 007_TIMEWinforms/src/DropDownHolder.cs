/*
 * A borderless, topmost form that hosts any control as a drop-down for a property grid's editor
 * service. ShowDropDown swaps the panel's content for the given control and sizes the form to it.
 * It then waits by pumping messages until the form is hidden. When the form loses activation, it
 * asks the host service to close the drop-down.
 */
using System;
using System.Drawing;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace TIME.Winforms
{
	namespace GenericEditor
	{
		//Used to hold drop downs that called from within a propertygrid
		//the holder itself is designed to have anything slotted in
		//as a drop down
		public class DropDownHolder : System.Windows.Forms.Form
		{
			#region Class interface
			#endregion
			#region Class Methods
			/// <summary> 
			/// Clean up any resources being used.
			/// </summary>
			protected override void Dispose( bool disposing )
			{
				if( disposing )
				{
					if(components != null)
					{
						components.Dispose();
					}
				}
				base.Dispose( disposing );
			}

			private void InitializeComponent()
			{
				this.panelMain = new System.Windows.Forms.Panel();
				this.SuspendLayout();
				// 
				// panelMain
				// 
				this.panelMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
				this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
				this.panelMain.Location = new System.Drawing.Point(0, 0);
				this.panelMain.Name = "panelMain";
				this.panelMain.Size = new System.Drawing.Size(176, 170);
				this.panelMain.TabIndex = 0;
				// 
				// DropDownHolder
				// 
				this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
				this.ClientSize = new System.Drawing.Size(176, 170);
				this.Controls.Add(this.panelMain);
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
				this.Name = "DropDownHolder";
				this.ShowInTaskbar = false;
				this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
				this.Text = "DropDownHolder";
				this.TopMost = true;
				this.Deactivate += new System.EventHandler(this.DropDownHolder_Deactivate);
				this.ResumeLayout(false);

			}

			public DropDownHolder() 
			{
				//required stuff from designer
				InitializeComponent();
				//this constructor is only meant for the visual designer;
				//outside design mode the other constructor must be used.
				if (this.DesignMode == false) 
				{
					// Running outside the designer with this constructor always throws, because no
					// editor service would be held.
					throw new Exception("Please use the other constructor");
				}
			}

			public DropDownHolder(IWindowsFormsEditorService ahost)
			{
				//required stuff from designer
				InitializeComponent();
				//store the service thats holding this drop down
				host=ahost;
			}

			/// <summary>
			/// The form takes the control's size before the control is docked, so the control's own
			/// size sets the drop-down's size; the call does not return until the form is hidden.
			/// </summary>
			public void ShowDropDown(Control dropDownControl)
			{
				//used to keep a reference to the drop down
				control=dropDownControl;
				//remove any previous drop down
				panelMain.Controls.Clear();
				
				//make sure the drop down is the correct size
				Size=dropDownControl.Size;
				//make sure it fills the form
				dropDownControl.Dock=DockStyle.Fill;
				//add it yo the panel control to draw it on the form
				panelMain.Controls.Add(dropDownControl);
				//show the form modal
				ShowModal();
			}
			#endregion
			#region Class Methods
			//Shows the form and keeps processing messages until it is hidden
			private void ShowModal()
			{
				// Show is non-modal, so the loop keeps messages flowing, polling about every 50
				// ms, and returns only once something else hides the form.
				this.Show();
				while (this.Visible) 
				{
					Application.DoEvents();
					System.Threading.Thread.Sleep(50);
				}
			}
			private void dropDownControl_LostFocus(object sender, EventArgs e)
			{
			}

			private void DropDownHolder_Deactivate(object sender, System.EventArgs e)
			{
				// Clicking outside the drop-down deactivates the form, which is the only path here
				// that asks the host to close it.
				host.CloseDropDown();
			}
			#endregion
			#region Member Variables
			private System.ComponentModel.IContainer components = null;
			private System.Windows.Forms.Panel panelMain;
			/// <summary>
			/// Holds the most recent drop-down control; ShowDropDown replaces it on every call.
			/// </summary>
			private System.Windows.Forms.Control control;
			private IWindowsFormsEditorService host = null;
			#endregion
			#region Member Functions
			#endregion

		}

	}
}
