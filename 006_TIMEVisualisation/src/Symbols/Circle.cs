using System.Drawing;

namespace TIME.Visualisation.Symbols
{
    /// <summary>
    /// A round point symbol; the default symbol of graphs and sites.
    /// </summary>
    public class Circle : SymbolGraphic
    {
        public override void DrawInSquare(Graphics g, RectangleF r, Color fill, Color outline)
        {
            g.FillEllipse(new SolidBrush(fill), r);
            g.DrawEllipse(new Pen(outline, 0), r);
        }
    }
}
