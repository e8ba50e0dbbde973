/*
 * Shows the inherited rich text box as an editable dialog, hides the inherited done button, and
 * adds OK and Cancel buttons that each set DialogResult and close the form. A caller shows the
 * dialog modally, sets and reads plainText, and checks the result. The resize handler centres both
 * buttons and keeps the form at a minimum size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TIME.Winforms
{
	/// <summary>
	/// This class provides a graphical editor for text. Use the plainText property from code
	/// to read/write plain text to the editor.
	/// </summary>
	public class RichTextEditor : RichTextForm
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button OkBtn;
		private System.Windows.Forms.Button cancelBtn;

		/// <summary>
		/// Half the form's outer width. The resize handler places OK to its left and Cancel to its
		/// right, each 10 pixels away from it.
		/// </summary>
		int formCenter {get {return Width / 2;}}

		public RichTextEditor()
		{
			InitializeComponent();
			this.ReadOnly = false;
		}

		public string plainText
		{
			get {return richTextBox.Text;}
			set {richTextBox.Text = value;}
		}
		
		private void OkBtn_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			Close();
		}

		private void cancelBtn_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			Close();
		}

		private void RichTextEditor_Resize(object sender, System.EventArgs e)
		{
			int spacingMargin = 10;
			// Example: with formCenter 270 and a 75-wide OK button, OK lands at x = 270 - 10 - 75
			// = 185 and Cancel lands at 280, both 60 pixels above the bottom edge.
			OkBtn.Location = new Point(formCenter - spacingMargin - OkBtn.Width, Size.Height - 60);
			cancelBtn.Location = new Point(formCenter + spacingMargin, Size.Height - 60);

			//scale to fit the size of the buttons.
			int minWidth = cancelBtn.Width + OkBtn.Width + spacingMargin*4;
			// Setting Width here raises Resize again, and that second pass finds the width
			// acceptable, so it goes no further.
			if(Width < minWidth)
				Width = minWidth;
			
			//scale to fit the size of the buttons.
			if(Height < 100)
				Height = 100;

		}

		#region Dispose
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
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.OkBtn = new System.Windows.Forms.Button();
			this.cancelBtn = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// richTextBox
			// 
			this.richTextBox.Name = "richTextBox";
			this.doneBtn.Name = "doneBtn";
			this.doneBtn.Visible = false;
			// 
			// OkBtn
			// 
			this.OkBtn.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.OkBtn.Location = new System.Drawing.Point(192, 356);
			this.OkBtn.Name = "OkBtn";
			this.OkBtn.TabIndex = 2;
			this.OkBtn.Text = "OK";
			this.OkBtn.Click += new System.EventHandler(this.OkBtn_Click);
			// 
			// cancelBtn
			// 
			this.cancelBtn.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.cancelBtn.Location = new System.Drawing.Point(280, 356);
			this.cancelBtn.Name = "cancelBtn";
			this.cancelBtn.TabIndex = 3;
			this.cancelBtn.Text = "Cancel";
			this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
			// 
			// RichTextEditor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(540, 382);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.OkBtn,
																		  this.cancelBtn});
			this.Name = "RichTextEditor";
			this.RichText = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1033{\\fonttbl{\\f0\\fnil\\fcharset0 Microso" +
				"ft Sans Serif;}}\r\n{\\*\\generator Riched20 5.40.11.2210;}\\viewkind4\\uc1\\pard\\f0" +
				"\\fs17\\par\r\n}\r\n\0";
			this.Resize += new System.EventHandler(this.RichTextEditor_Resize);
			this.Controls.SetChildIndex(this.richTextBox, 0);
			this.Controls.SetChildIndex(this.doneBtn, 0);
			this.Controls.SetChildIndex(this.cancelBtn, 0);
			this.Controls.SetChildIndex(this.OkBtn, 0);
			this.ResumeLayout(false);
		}
		#endregion

	}
}
