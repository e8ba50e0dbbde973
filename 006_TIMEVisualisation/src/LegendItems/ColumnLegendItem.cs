using System.Drawing;
using TIME.Visualisation.Colors;

namespace TIME.Visualisation.LegendItems
{
    /// <summary>
    /// A legend row for a continuous colour scheme: a strip running through the scheme's colours
    /// from max (top) to min (bottom), and the range as text.
    /// </summary>
    public class ColumnLegendItem : LegendItem
    {
        private readonly ColorScheme _scheme;
        private readonly double _min;
        private readonly double _max;

        public ColumnLegendItem(ColorScheme scheme, double min, double max)
        {
            _scheme = scheme;
            _min = min;
            _max = max;
        }

        public override string TextToDisplay()
        {
            return _min.ToString(numFormat) + " - " + _max.ToString(numFormat);
        }

        public override void DrawIcon(Graphics g, float x, float y, float w, float h)
        {
            DrawColorStrip(g, _scheme, _min, _max, Rectangle.Round(new RectangleF(x, y, w, h)));
        }

        /// <summary>
        /// Fills r one pixel row at a time with the scheme's colour for the value at that height,
        /// max at the top row and min at the bottom one.
        /// </summary>
        public static void DrawColorStrip(Graphics g, ColorScheme cs, double min, double max, Rectangle r)
        {
            for (int row = 0; row < r.Height; row++)
            {
                double val = r.Height > 1 ? max - (max - min) * row / (r.Height - 1) : max;
                g.FillRectangle(new SolidBrush(cs.colorFor(val, min, max)), r.X, r.Y + row, r.Width, 1);
            }
        }
    }
}
