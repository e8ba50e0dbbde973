using System;
using System.Windows.Forms;

namespace TIME.Winforms.Utils
{
    /// <summary>
    /// Telling the user about problems
    /// </summary>
    public static class MsgTools
    {
        public static void ShowError(string message, string caption)
        {
            MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Shows the message followed by the exception's own message
        /// </summary>
        public static void ShowError(string message, string caption, Exception e)
        {
            ShowError(message + Environment.NewLine + e.Message, caption);
        }
    }
}
