using System.Windows.Forms;

namespace TIME.Winforms
{
    /// <summary>
    /// A RichTextBox that can keep its last line in view as text is appended
    /// </summary>
    public class ScrollableRichTextBox : RichTextBox
    {
        /// <summary>
        /// Appends text at the end; when scrollToEnd is set, the caret moves to the end and the
        /// box scrolls to show it.
        /// </summary>
        public void AppendText(string text, bool scrollToEnd)
        {
            AppendText(text);
            if (scrollToEnd)
            {
                Select(TextLength, 0);
                ScrollToCaret();
            }
        }
    }
}
