using System.Drawing;

namespace TIME.Visualisation.Symbols
{
    /// <summary>
    /// A point symbol (marker) that draws itself into a given square.
    /// </summary>
    public abstract class SymbolGraphic
    {
        /// <summary>
        /// Draws the symbol to fill the square r, filled with fill and outlined with outline.
        /// The outline is one pixel wide whatever the transform of g.
        /// </summary>
        public abstract void DrawInSquare(Graphics g, RectangleF r, Color fill, Color outline);

        /// <summary>
        /// As DrawInSquare, with the symbol turned by angle degrees (clockwise) about the square's
        /// centre; e.g. 180 keeps a symbol upright in a view whose y axis points up.
        /// </summary>
        public virtual void DrawInSquareRotated(Graphics g, RectangleF r, Color fill, Color outline, float angle)
        {
            System.Drawing.Drawing2D.Matrix store = g.Transform;
            float cx = r.X + r.Width / 2, cy = r.Y + r.Height / 2;
            g.TranslateTransform(cx, cy);
            g.RotateTransform(angle);
            g.TranslateTransform(-cx, -cy);
            DrawInSquare(g, r, fill, outline);
            g.Transform = store;
        }
    }
}
