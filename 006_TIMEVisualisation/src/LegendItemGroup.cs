/*
 * The legend entries of one layer: an optional label line above a list of items (icon + text).
 * Legends on the left or right list the items one under the other; legends at the top or bottom
 * put them side by side. Sizes are worked out in world coordinates of the graphics handed in,
 * from the pixel size of the text, so the legend keeps its pixel size whatever the scaling.
 */
using System;
using System.Drawing;
using TIME.Visualisation.Decorators;

namespace TIME.Visualisation
{
    public class LegendItemGroup
    {
        /// <summary>
        /// Pixels the shadow is offset to the right and down.
        /// </summary>
        private const int ShadowOffset = 3;

        public LegendItemGroup()
            : this(new LegendItem[0])
        {
        }

        public LegendItemGroup(LegendItem[] items)
        {
            this.items = items;
            label = "";
            textColor = Color.Black;
            showLabel = true;
        }

        /// <summary>
        /// Heading shown above the items; "" shows none.
        /// </summary>
        public string label { get; set; }

        public LegendItem[] items { get; set; }

        /// <summary>
        /// True when the items may be merged with those of other layers into one group.
        /// </summary>
        public bool individualItems { get; set; }

        public Color textColor { get; set; }

        /// <summary>
        /// Fills the group's box before drawing; null draws no background.
        /// </summary>
        public RegionFiller backGround { get; set; }

        public bool showShadow { get; set; }

        public bool showLabel { get; set; }

        private bool labelShown
        {
            get { return showLabel && !string.IsNullOrEmpty(label); }
        }

        private static bool vertical(Position position)
        {
            return position == Position.Left || position == Position.Right;
        }

        /// <summary>
        /// Size (world coordinates) of all groups: stacked for a left or right legend, side by
        /// side for a top or bottom one, groupSpacing pixels apart.
        /// </summary>
        public static SizeF GetRequiredSize(Graphics g, LegendItemGroup[] groups, Font f, int itemSpacing, int groupSpacing, Position position)
        {
            float w = 0, h = 0;
            for (int i = 0; i < groups.Length; i++)
            {
                SizeF s = GetRequiredSize(g, groups[i], f, itemSpacing, position);
                if (vertical(position))
                {
                    w = Math.Max(w, s.Width);
                    h += s.Height + (i > 0 ? (float)ViewDecorator.PixelHeight2WorldHeight(g, groupSpacing) : 0);
                }
                else
                {
                    w += s.Width + (i > 0 ? (float)ViewDecorator.PixelWidth2WorldWidth(g, groupSpacing) : 0);
                    h = Math.Max(h, s.Height);
                }
            }
            return new SizeF(w, h);
        }

        /// <summary>
        /// Size (world coordinates) of one group, items itemSpacing pixels apart.
        /// </summary>
        public static SizeF GetRequiredSize(Graphics g, LegendItemGroup group, Font f, int itemSpacing, Position position)
        {
            float spaceX = (float)ViewDecorator.PixelWidth2WorldWidth(g, itemSpacing);
            float spaceY = (float)ViewDecorator.PixelHeight2WorldHeight(g, itemSpacing);
            float w = 0, h = 0;
            for (int i = 0; i < group.items.Length; i++)
            {
                SizeF row = rowSize(g, group.items[i], f, spaceX);
                if (vertical(position))
                {
                    w = Math.Max(w, row.Width);
                    h += row.Height + (i > 0 ? spaceY : 0);
                }
                else
                {
                    w += row.Width + (i > 0 ? spaceX : 0);
                    h = Math.Max(h, row.Height);
                }
            }
            if (group.labelShown)
            {
                SizeF l = ViewDecorator.StringSizeInWorldCoordinates(g, f, group.label);
                w = Math.Max(w, l.Width);
                h += l.Height + (group.items.Length > 0 ? spaceY : 0);
            }
            return new SizeF(w, h);
        }

        /// <summary>
        /// An item's row: a square icon as high as the text, a gap, and the text.
        /// </summary>
        private static SizeF rowSize(Graphics g, LegendItem item, Font f, float gap)
        {
            SizeF text = ViewDecorator.StringSizeInWorldCoordinates(g, f, item.TextToDisplay());
            return new SizeF(iconWidth(g, text.Height) + gap + text.Width, text.Height);
        }

        /// <summary>
        /// The world width that looks as long on screen as the world height h.
        /// </summary>
        private static float iconWidth(Graphics g, float h)
        {
            return h * (float)(ViewDecorator.PixelWidth2WorldWidth(g, 1) / ViewDecorator.PixelHeight2WorldHeight(g, 1));
        }

        /// <summary>
        /// Draws the group into b (world coordinates): shadow, background, label, then the items.
        /// </summary>
        public void DrawGroup(Graphics g, Font f, RectangleF b, int itemSpacing, Position position)
        {
            float spaceX = (float)ViewDecorator.PixelWidth2WorldWidth(g, itemSpacing);
            float spaceY = (float)ViewDecorator.PixelHeight2WorldHeight(g, itemSpacing);
            if (showShadow)
            {
                RectangleF shadow = b;
                shadow.Offset((float)ViewDecorator.PixelWidth2WorldWidth(g, ShadowOffset),
                              (float)ViewDecorator.PixelHeight2WorldHeight(g, ShadowOffset));
                g.FillRectangle(new SolidBrush(Color.FromArgb(128, Color.Gray)), shadow);
            }
            if (backGround != null)
                backGround.DrawBackWall(g, b);

            Brush brush = new SolidBrush(textColor);
            float x = b.X, y = b.Y;
            if (labelShown)
            {
                RectangleF r = ViewDecorator.DrawUnscaledText(g, label, f, brush, new RectangleF(x, y, b.Width, 1),
                    ViewDecorator.LengthWiseTextPosition.Left, ViewDecorator.HeightWiseTextPosition.Top, 0, false);
                y = r.Bottom + spaceY;
            }
            foreach (LegendItem item in items)
            {
                SizeF row = rowSize(g, item, f, spaceX);
                drawIcon(g, item, new RectangleF(x, y, iconWidth(g, row.Height), row.Height));
                float textX = x + iconWidth(g, row.Height) + spaceX;
                ViewDecorator.DrawUnscaledText(g, item.TextToDisplay(), f, brush, new RectangleF(textX, y, row.Width, row.Height),
                    ViewDecorator.LengthWiseTextPosition.Left, ViewDecorator.HeightWiseTextPosition.Top, 0, false);
                if (vertical(position))
                    y += row.Height + spaceY;
                else
                    x += row.Width + spaceX;
            }
        }

        /// <summary>
        /// Icons draw in pixels, so the world rectangle is turned into its pixel box first.
        /// </summary>
        private static void drawIcon(Graphics g, LegendItem item, RectangleF world)
        {
            PointF[] p = { world.Location, new PointF(world.Right, world.Bottom) };
            using (System.Drawing.Drawing2D.Matrix transform = g.Transform)
                transform.TransformPoints(p);
            System.Drawing.Drawing2D.Matrix store = g.Transform;
            g.ResetTransform();
            item.DrawIcon(g, Math.Min(p[0].X, p[1].X), Math.Min(p[0].Y, p[1].Y),
                          Math.Abs(p[1].X - p[0].X), Math.Abs(p[1].Y - p[0].Y));
            g.Transform = store;
        }
    }
}
