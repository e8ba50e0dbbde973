using System.Drawing;

namespace TIME.Visualisation.LegendItems
{
    /// <summary>
    /// A filled, outlined square a little smaller than the icon box.
    /// </summary>
    public class SquareLegendIcon : LegendIcon
    {
        public SquareLegendIcon(Color outline, Color fill)
            : base(outline, fill)
        {
        }

        public override void Draw(Graphics g, RectangleF r)
        {
            RectangleF square = RectangleF.Inflate(r, -r.Width / 8, -r.Height / 8);
            g.FillRectangle(new SolidBrush(fillColor), square);
            g.DrawRectangle(new Pen(outlineColor), square.X, square.Y, square.Width, square.Height);
        }
    }
}
