using System.Drawing;

namespace TIME.Visualisation.LegendItems
{
    /// <summary>
    /// A short zig-zag line in the outline colour, standing for a line (arc) feature.
    /// </summary>
    public class ArcLegendIcon : LegendIcon
    {
        public ArcLegendIcon(Color outline, Color fill)
            : base(outline, fill)
        {
        }

        public override void Draw(Graphics g, RectangleF r)
        {
            RectangleF box = RectangleF.Inflate(r, -r.Width / 8, -r.Height / 4);
            PointF[] line = new PointF[]
            {
                new PointF(box.Left, box.Bottom),
                new PointF(box.Left + box.Width / 3, box.Top),
                new PointF(box.Left + 2 * box.Width / 3, box.Bottom),
                new PointF(box.Right, box.Top)
            };
            g.DrawLines(new Pen(outlineColor, 2), line);
        }
    }
}
