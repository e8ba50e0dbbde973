/*
 * A label, a path text box and a browse button for choosing a directory. The browse button uses an
 * open-file dialog that accepts names that don't exist. The text box is set to the folder that
 * holds the returned path. The Directory property reads and writes the text box directly. Because
 * of that, typed edits are not checked and raise no DirectoryChange event.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace TIME.Winforms
{
	namespace Filesystem
	{
		/// <summary>
		/// A UserControl that is made up from a label, text editor and a browse button, allowing
		/// selection of a directory.
		/// </summary>
		public class DirectorySelectionControl : System.Windows.Forms.UserControl
		{
			#region Collection Members
			#endregion

			#region Class interface

			/// <summary>
			/// Constructor: Initializes this control with an empty directory path.
			/// </summary>
			public DirectorySelectionControl()
			{
				InitializeComponent();
			}

			/// <summary>
			/// Gets or sets the Label to display
			/// </summary>
			public string Label
			{
				get {return lblLabel.Text;}
				set {lblLabel.Text = value;}
			}

			/// <summary>
			/// Gets or sets the directory to browse.
			/// </summary>
			public string Directory
			{
				// Returns whatever is in the text box, typed or browsed, with no check that the
				// directory exists.
				get {return txtInputPath.Text;}
				set {txtInputPath.Text = value;}
			}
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

			#region Designer generated code
			/// <summary> 
			/// Required method for Designer support - do not modify 
			/// the contents of this method with the code editor.
			/// </summary>
			private void InitializeComponent()
			{
				this.cmdBrowse = new System.Windows.Forms.Button();
				this.txtInputPath = new System.Windows.Forms.TextBox();
				this.lblLabel = new System.Windows.Forms.Label();
				this.dlgOpen = new System.Windows.Forms.OpenFileDialog();
				this.SuspendLayout();
				// 
				// cmdBrowse
				// 
				this.cmdBrowse.Location = new System.Drawing.Point(344, 8);
				this.cmdBrowse.Name = "cmdBrowse";
				this.cmdBrowse.Size = new System.Drawing.Size(40, 24);
				this.cmdBrowse.TabIndex = 4;
				this.cmdBrowse.Text = "...";
				this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
				// 
				// txtInputPath
				// 
				this.txtInputPath.Location = new System.Drawing.Point(88, 8);
				this.txtInputPath.Name = "txtInputPath";
				this.txtInputPath.Size = new System.Drawing.Size(248, 20);
				this.txtInputPath.TabIndex = 3;
				this.txtInputPath.Text = "";
				// 
				// lblLabel
				// 
				this.lblLabel.Location = new System.Drawing.Point(8, 8);
				this.lblLabel.Name = "lblLabel";
				this.lblLabel.Size = new System.Drawing.Size(72, 24);
				this.lblLabel.TabIndex = 5;
				this.lblLabel.Text = "label1";
				// 
				// dlgOpen
				// 
				this.dlgOpen.AddExtension = false;
				this.dlgOpen.CheckFileExists = false;
				this.dlgOpen.FileName = "_";
				this.dlgOpen.ValidateNames = false;
				// 
				// DirectorySelectionControl
				// 
				this.Controls.Add(this.lblLabel);
				this.Controls.Add(this.cmdBrowse);
				this.Controls.Add(this.txtInputPath);
				this.Name = "DirectorySelectionControl";
				this.Size = new System.Drawing.Size(392, 40);
				this.ResumeLayout(false);
 
 			}
			#endregion

			#region Event handlers

			/// <summary>
			/// Shows a file open dialog and updates <see cref="Directory"/> to the directory
			/// of the chosen file, if one is chosen.
			/// </summary>
			private void cmdBrowse_Click(object sender, System.EventArgs e)
			{

				// CheckFileExists and ValidateNames are off and FileName starts as "_", so the
				// user can open a folder and accept the placeholder; choosing C:\maps\a.asc or
				// accepting "_" inside C:\maps both set the path to C:\maps.
				DialogResult dr = dlgOpen.ShowDialog();
				if (DialogResult.OK == dr)
				{
					txtInputPath.Text = new FileInfo(dlgOpen.FileName).Directory.FullName;
					OnDirectoryChange(new EventArgs());
				}
			}

			/// <summary>
			/// Raises the <see cref="DirectoryChange"/> event.
			/// </summary>
			protected virtual void OnDirectoryChange(EventArgs e)
			{
				// DirectoryChange is raised only after a successful browse, never when Directory
				// is set in code.
				if (DirectoryChange != null)
					DirectoryChange(this,e);
			}

			/// <summary>
			/// Raised when a directory has been chosen with the browse button.
			/// </summary>
			public event System.EventHandler DirectoryChange;



			#endregion



			#endregion

			#region Member Variables

			private System.ComponentModel.IContainer components;
			private System.Windows.Forms.Button cmdBrowse;
			private System.Windows.Forms.TextBox txtInputPath;
			private System.Windows.Forms.Label lblLabel;
			private System.Windows.Forms.OpenFileDialog dlgOpen;
			#endregion

			#region Member Functions
			#endregion
		}
	}
}
