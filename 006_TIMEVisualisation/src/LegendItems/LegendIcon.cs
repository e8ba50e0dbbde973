using System.Drawing;

namespace TIME.Visualisation.LegendItems
{
    /// <summary>
    /// The picture drawn beside a legend item's text.
    /// </summary>
    public abstract class LegendIcon
    {
        protected LegendIcon(Color outline, Color fill)
        {
            outlineColor = outline;
            fillColor = fill;
        }

        public Color outlineColor { get; set; }

        public Color fillColor { get; set; }

        /// <summary>
        /// Draws the icon to fill r (pixels).
        /// </summary>
        public abstract void Draw(Graphics g, RectangleF r);
    }
}
