using System;
using System.Drawing;

namespace TIME.Winforms
{
    /// <summary>
    /// Raised by ViewControlHintTool when it needs the text of the hint at a point; a handler
    /// sets text.
    /// </summary>
    public delegate void ObtainingHintTextDelegate(object sender, HintToolTextArgs args);

    /// <summary>
    /// The point (in control pixels) a hint is wanted for, and the hint's text (empty for none).
    /// </summary>
    public class HintToolTextArgs : EventArgs
    {
        public Point point;
        public string text = "";

        public HintToolTextArgs(Point point)
        {
            this.point = point;
        }
    }
}
