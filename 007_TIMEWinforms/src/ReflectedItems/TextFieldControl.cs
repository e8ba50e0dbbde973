/*
 * Binds a label and a text box to the reflected item's value held by the base class: valueChanged
 * copies itemValue into the box, and every edit of the box writes the text back.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TIME.Winforms.ReflectedItems {
	/// <summary>
	/// Labelled text field for editing a reflected item.
	/// </summary>
	public class TextFieldControl : ReflectedItemControl {
        public string Label
        {
            get
            {
                return lblLabel.Text;
            }
            set
            {
                lblLabel.Text = value;
            }
        }

		protected override void valueChanged() {
			// The cast expects itemValue to hold a string or null; any other type throws
			// InvalidCastException.
			txtFieldValue.Text = (string)itemValue;
		}

        private System.ComponentModel.Container components = null;
        internal System.Windows.Forms.TextBox txtFieldValue;
        internal System.Windows.Forms.Label lblLabel;

        public TextFieldControl() {
            // This call is required by the Windows.Forms Form Designer.
            InitializeComponent();
        }
		
		#region Member Tasks

		private void txtFieldValue_TextChanged(object sender, System.EventArgs e) {
			// Runs on every change to the text, so itemValue follows the box character by
			// character.
			itemValue = txtFieldValue.Text;
		}
		#endregion

		#region Clean resources Code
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
    /// Initializes the ReflectedItemControl.
    /// </summary>
    private void InitializeComponent() {
            this.txtFieldValue = new System.Windows.Forms.TextBox();
            this.lblLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtFieldValue
            // 
            this.txtFieldValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFieldValue.Location = new System.Drawing.Point(144, 0);
            this.txtFieldValue.Name = "txtFieldValue";
            this.txtFieldValue.Size = new System.Drawing.Size(192, 20);
            this.txtFieldValue.TabIndex = 3;
            this.txtFieldValue.Text = "txtFieldValue";
            this.txtFieldValue.TextChanged += new System.EventHandler(this.txtFieldValue_TextChanged);
            // 
            // lblLabel
            // 
            this.lblLabel.BackColor = System.Drawing.SystemColors.Control;
            this.lblLabel.Location = new System.Drawing.Point(0, 0);
            this.lblLabel.Name = "lblLabel";
            this.lblLabel.Size = new System.Drawing.Size(136, 24);
            this.lblLabel.TabIndex = 2;
            this.lblLabel.Text = "lblLabel";
            // 
            // TextFieldControl
            // 
            this.Controls.Add(this.txtFieldValue);
            this.Controls.Add(this.lblLabel);
            this.Name = "TextFieldControl";
            this.Size = new System.Drawing.Size(336, 24);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
