using System.Drawing;
using TIME.Visualisation.Symbols;

namespace TIME.Visualisation.LegendItems
{
    /// <summary>
    /// A point symbol in the icon box, as the layer draws its points.
    /// </summary>
    public class SymbolLegendIcon : LegendIcon
    {
        private readonly SymbolGraphic _symbol;

        public SymbolLegendIcon(SymbolGraphic symbol, Color outline, Color fill)
            : base(outline, fill)
        {
            _symbol = symbol;
        }

        public override void Draw(Graphics g, RectangleF r)
        {
            _symbol.DrawInSquare(g, RectangleF.Inflate(r, -r.Width / 8, -r.Height / 8), fillColor, outlineColor);
        }
    }
}
