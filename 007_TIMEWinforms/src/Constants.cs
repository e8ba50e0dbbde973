using System.Drawing;

namespace TIME.Winforms
{
    /// <summary>
    /// Colours shared by the grid column styles
    /// </summary>
    public static class Constants
    {
        public static readonly Color SELECTED_CELL_BACK_COLOR = SystemColors.Highlight;
        public static readonly Color SELECTED_CELL_TEXT_COLOR = SystemColors.HighlightText;
    }
}
