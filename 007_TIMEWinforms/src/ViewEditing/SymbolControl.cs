using System.Drawing;
using TIME.Visualisation.Symbols;

namespace TIME.Winforms.ViewEditing
{
    /// <summary>
    /// Drawing of point symbols in lists (the shape combo of the layer editors).
    /// </summary>
    public static class SymbolControl
    {
        /// <summary>
        /// Draws one list item: the symbol in a square at the left of bounds, filled with fill,
        /// and the symbol's type name beside it (the item's background as the list state says
        /// is left to the caller).
        /// </summary>
        public static void DrawSymbolGraphicListItem(Graphics g, SymbolGraphic symbol, Rectangle bounds, Color fill, Font font)
        {
            if (symbol == null)
                return;
            RectangleF square = new RectangleF(bounds.Left + 2, bounds.Top + 2, bounds.Height - 4, bounds.Height - 4);
            symbol.DrawInSquare(g, square, fill, Color.Black);
            g.DrawString(symbol.GetType().Name, font, Brushes.Black, bounds.Left + bounds.Height + 2, bounds.Top + 1);
        }
    }
}
