/*
 * Shows RTF content in a resizable dialog with a single Done button that closes it, and opens
 * links in the text through the shell when they are clicked.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace TIME.Winforms {
	/// <summary>
	/// Form showing rich text content.
	/// </summary>
	public class RichTextForm : System.Windows.Forms.Form {
		private System.ComponentModel.IContainer components;
		#region Protected Instance

		protected System.Windows.Forms.RichTextBox richTextBox;
		protected System.Windows.Forms.Button doneBtn;
		#endregion

		#region Construct and Destruct

		public RichTextForm() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the read-only state.
		/// </summary>
		public bool ReadOnly {
			get { 
				return richTextBox.ReadOnly; 
			}
			set { 
				richTextBox.ReadOnly = value; 
			}
		}
		
		/// <summary>
		/// Gets or sets the <see cref="RichTextForm"> rich text content.</see>
		/// </summary>
		public string RichText {
			get { 
				return richTextBox.Rtf; 
			}
			set { 
				// The RichTextBox parses the string as RTF and throws ArgumentException if it is
				// not valid RTF.
				richTextBox.Rtf = value; 
			}
		}

		#endregion

		#region Button Handlers

		/// <summary>
		/// Done is both AcceptButton and CancelButton with DialogResult Cancel, so Enter or Escape
		/// also closes the form, and ShowDialog reports Cancel.
		/// </summary>
		private void doneBtn_Click(object sender, System.EventArgs e) {
			this.Close();
		}

		#endregion

		#region RichTextBox Handlers

		private void richTextBox_LinkClicked(object sender, System.Windows.Forms.LinkClickedEventArgs e) {
			String linkText = e.LinkText;

			try {
				// Passes the link text to Process.Start, which on .NET Framework lets the shell
				// open it with the associated program; any failure is swallowed, so a bad link
				// leaves the dialog open and shows nothing.
				System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo(linkText);
				System.Diagnostics.Process process = System.Diagnostics.Process.Start(info);
			} catch (Exception) {
				// Explorer not running???
			}
		}


		#endregion

		#region Code to handle opening and closing thr RichTextForm

		#region Clean resources generate code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Forms Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.richTextBox = new System.Windows.Forms.RichTextBox();
			this.doneBtn = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// richTextBox
			// 
			this.richTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.richTextBox.BackColor = System.Drawing.Color.White;
			this.richTextBox.Location = new System.Drawing.Point(0, 0);
			this.richTextBox.Name = "richTextBox";
			this.richTextBox.ReadOnly = true;
			this.richTextBox.Size = new System.Drawing.Size(540, 352);
			this.richTextBox.TabIndex = 0;
			this.richTextBox.Text = "";
			this.richTextBox.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.richTextBox_LinkClicked);
			// 
			// doneBtn
			// 
			this.doneBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.doneBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.doneBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.doneBtn.Location = new System.Drawing.Point(232, 356);
			this.doneBtn.Name = "doneBtn";
			this.doneBtn.Size = new System.Drawing.Size(75, 23);
			this.doneBtn.TabIndex = 1;
			this.doneBtn.Text = "Done";
			this.doneBtn.Click += new System.EventHandler(this.doneBtn_Click);
			// 
			// RichTextForm
			// 
			this.AcceptButton = this.doneBtn;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.doneBtn;
			this.ClientSize = new System.Drawing.Size(540, 382);
			this.Controls.Add(this.doneBtn);
			this.Controls.Add(this.richTextBox);
			this.Icon = global::TIME.Winforms.Properties.Resources.AppIcon;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RichTextForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
