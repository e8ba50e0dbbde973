/*
 * Builds rounded-rectangle paths and fills or outlines them with the caller's brush or pen. Each
 * public method builds a fresh path through RoundRectangle and disposes of it once drawn.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TIME.Visualisation
{
    /// <summary>
    /// Drawing of shapes that Graphics lacks.
    /// </summary>
    public static class SpecialDrawing
    {
        /// <summary>
        /// The outline of a rectangle whose corners are quarter circles of the given radius.
        /// </summary>
        private static GraphicsPath RoundRectangle(float left, float top, float width, float height, float radius)
        {
            // d is the corner diameter, capped by the shorter side so opposite arcs never overlap;
            // e.g. radius 10 on a 100 by 12 box gives d = 12, making the short ends half circles.
            float d = System.Math.Min(2 * radius, System.Math.Min(width, height));
            GraphicsPath p = new GraphicsPath();
            // A zero or negative radius, or a box with no width or height, gives a plain
            // square-cornered rectangle.
            if (d <= 0)
            {
                p.AddRectangle(new RectangleF(left, top, width, height));
                return p;
            }
            // Arcs run clockwise from the top-left corner, with angles measured in y-down
            // coordinates; AddArc joins each arc to the previous one with a straight edge, and
            // CloseFigure adds the last edge on the left.
            p.AddArc(left, top, d, d, 180, 90);
            p.AddArc(left + width - d, top, d, d, 270, 90);
            p.AddArc(left + width - d, top + height - d, d, d, 0, 90);
            p.AddArc(left, top + height - d, d, d, 90, 90);
            p.CloseFigure();
            return p;
        }

        public static void FillRoundRectangle(Graphics g, Brush b, float left, float top, float width, float height, float radius)
        {
            using (GraphicsPath p = RoundRectangle(left, top, width, height, radius))
                g.FillPath(b, p);
        }

        public static void DrawRoundRectangle(Graphics g, Pen pen, float left, float top, float width, float height, float radius)
        {
            using (GraphicsPath p = RoundRectangle(left, top, width, height, radius))
                g.DrawPath(pen, p);
        }
    }
}
