using System.Windows.Forms;

namespace TIME.Winforms.Designers
{
    /// <summary>
    /// A TextBox that keeps the Tab key, so that its owner gets Tab in KeyUp instead of focus
    /// moving on to the next control.
    /// </summary>
    public class TabTextBox : TextBox
    {
        protected override bool IsInputKey(Keys keyData)
        {
            return keyData == Keys.Tab || base.IsInputKey(keyData);
        }
    }
}
