using System;
using System.Drawing;
using TIME.Visualisation.Symbols;

namespace TIME.Visualisation.LegendItems
{
    /// <summary>
    /// A stretch of a graph's line across the middle of the icon, with one of its point symbols
    /// in the centre when the graph shows points.
    /// </summary>
    public class GraphLegendIcon : LegendIcon
    {
        private readonly int _lineWidth;
        private readonly Color _lineColor;
        private readonly SymbolGraphic _symbol;
        private readonly int _symbolSize;

        public GraphLegendIcon(int lineWidth, Color lineColor)
            : base(lineColor, lineColor)
        {
            _lineWidth = lineWidth;
            _lineColor = lineColor;
        }

        /// <param name="symbolSize">Half the symbol's side in pixels, as the graph layers draw it.</param>
        public GraphLegendIcon(int lineWidth, Color lineColor, SymbolGraphic symbol, Color fill, Color outline, int symbolSize)
            : base(outline, fill)
        {
            _lineWidth = lineWidth;
            _lineColor = lineColor;
            _symbol = symbol;
            _symbolSize = symbolSize;
        }

        public override void Draw(Graphics g, RectangleF r)
        {
            float middle = r.Y + r.Height / 2;
            g.DrawLine(new Pen(_lineColor, _lineWidth), r.Left, middle, r.Right, middle);
            if (_symbol != null)
            {
                float side = Math.Min(2 * _symbolSize, Math.Min(r.Width, r.Height));
                _symbol.DrawInSquare(g, new RectangleF(r.X + (r.Width - side) / 2, middle - side / 2, side, side),
                                     fillColor, outlineColor);
            }
        }
    }
}
