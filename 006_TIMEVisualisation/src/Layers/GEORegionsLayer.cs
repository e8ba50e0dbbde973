/*
 * Paints each region of a GEORegionData as a filled, outlined path, taking its fill colour from
 * the colour scheme by value, and reports the value under a coordinate. The constructor subscribes
 * to both the data and its region geometry so changes in either reach update, which passes them to
 * this layer's own observers. Extent comes from the region geometry.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using TIME.Core;
using TIME.Core.Metadata;
using TIME.DataTypes;
using TIME.DataTypes.Polygons;
using TIME.Visualisation.LegendItems;

namespace TIME.Visualisation.Layers
{
    /// <summary>
    /// Draws the regions of a GEORegionData, each filled with the colour its value takes in the
    /// colour scheme (hatched when hatchStyle is set) and outlined lineWidth pixels wide. Regions
    /// holding the null value are skipped unless drawNulls is on.
    /// </summary>
    [WorksWith(typeof(GEORegionData))]
    public class GEORegionsLayer : SpatialLayer, Observer
    {
        protected GEORegionData _regions;

        /// <summary>
        /// Null means a solid fill; a value gives a hatch over a transparent background.
        /// </summary>
        public HatchStyle? hatchStyle;
        public int lineWidth = 1;
        public bool drawNulls = true;

        public GEORegionsLayer(GEORegionData data)
        {
            _regions = data;
            _regions.subscribe(this);
            _regions.regions.subscribe(this);
            configureColorScheme();
        }

        public override Data data
        {
            get { return _regions; }
        }

        public GEORegionData regions
        {
            get { return _regions; }
        }

        public override double East { get { return _regions.regions.east; } }
        public override double West { get { return _regions.regions.west; } }
        public override double North { get { return _regions.regions.north; } }
        public override double South { get { return _regions.regions.south; } }

        public override LegendItemGroup LegendItemGroup
        {
            get
            {
                // Legend items span the data's full Min to Max range.
                LegendItemGroup group = new LegendItemGroup(colorScheme.getLegendItems(data.Min, data.Max));
                group.label = ToString();
                return group;
            }
        }

        public void update(Subject s)
        {
            notify();
        }

        /// <summary>
        /// Two clip corners are mapped to device space to find world units per pixel; e.g. a clip
        /// 50 units high spanning -200 pixels gives ratio 0.25, so lineWidth 1 becomes a 0.25-unit
        /// pen, one pixel on screen. Abs absorbs a flipped y axis, and a zero pixel span falls back
        /// to ratio 1.
        /// </summary>
        public override void Paint(Graphics g)
        {
            GEORegions rs = _regions.regions;
            // Line width is given in pixels, so it is scaled into world units like ArcsLayer does.
            PointF[] p = { new PointF(g.ClipBounds.Left, g.ClipBounds.Top), new PointF(g.ClipBounds.Right, g.ClipBounds.Bottom) };
            using (Matrix transform = g.Transform)
                transform.TransformPoints(p);
            float pixels = p[1].Y - p[0].Y;
            float ratio = pixels == 0 ? 1 : (g.ClipBounds.Top - g.ClipBounds.Bottom) / pixels;
            using (Pen pen = new Pen(Color.Black, System.Math.Abs(lineWidth * ratio)))
            {
                for (int i = 0; i < rs.count(); i++)
                {
                    // Regions holding the missing value are skipped only when drawNulls is false.
                    if (!drawNulls && _regions.isMissingValue(i))
                        continue;
                    Color c = colorScheme.colorFor(_regions[i], _regions.Min, _regions.Max);
                    // Alternate fill leaves areas covered by an even number of rings unfilled, so
                    // inner rings show as holes.
                    using (GraphicsPath path = new GraphicsPath(FillMode.Alternate))
                    {
                        GEORegion r = rs.item(i);
                        for (int j = 0; j < r.count(); j++)
                        {
                            PointF[] pts = r.item(j).copyPoints();
                            // Rings with fewer than three points enclose no area and are left out.
                            if (pts.Length > 2)
                                path.AddPolygon(pts);
                        }
                        using (Brush b = hatchStyle.HasValue ? (Brush)new HatchBrush(hatchStyle.Value, c, Color.Transparent) : new SolidBrush(c))
                            g.FillPath(b, path);
                        // The outline is drawn after the fill so it lies on top.
                        g.DrawPath(pen, path);
                    }
                }
            }
        }

        public override string valueFor(Coordinate c)
        {
            GEORegion r = _regions.regions.regionContaining(c);
            // "-" when no region contains the coordinate.
            return r == null ? "-" : _regions.itemForGEORegion(r).ToString();
        }
    }
}
