using System;
using System.Drawing;
using System.Windows.Forms;

namespace TIME.Winforms
{
    /// <summary>
    /// A dialog that tells the user about an exception: its message on top and the full details
    /// (type, inner exceptions, stack trace) below.
    /// </summary>
    public class ErrorForm : Form
    {
        private Label lblMessage;
        private TextBox txtDetails;
        private Button btnOK;

        public ErrorForm(string title, Exception e)
        {
            Text = title;
            Size = new Size(500, 320);
            StartPosition = FormStartPosition.CenterParent;

            lblMessage = new Label();
            lblMessage.Dock = DockStyle.Top;
            lblMessage.Height = 40;
            lblMessage.Text = e.Message;

            txtDetails = new TextBox();
            txtDetails.Dock = DockStyle.Fill;
            txtDetails.Multiline = true;
            txtDetails.ReadOnly = true;
            txtDetails.ScrollBars = ScrollBars.Both;
            txtDetails.Text = e.ToString();

            btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.Dock = DockStyle.Bottom;
            btnOK.DialogResult = DialogResult.OK;
            AcceptButton = btnOK;

            Controls.Add(txtDetails);
            Controls.Add(lblMessage);
            Controls.Add(btnOK);
        }

        /// <summary>
        /// The details shown for the exception
        /// </summary>
        public string Details { get { return txtDetails.Text; } }

        /// <summary>
        /// Shows the exception in a modal ErrorForm titled title
        /// </summary>
        public static void PopupErrorForm(string title, Exception e)
        {
            using (ErrorForm f = new ErrorForm(title, e))
                f.ShowDialog();
        }
    }
}
