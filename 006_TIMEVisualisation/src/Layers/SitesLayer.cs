/*
 * Draws one symbol per point of a Sites geometry and can color each symbol by that site's value in
 * a SiteData set through the layer's color scheme. The constructors store the geometry (and the
 * data, when given) and then call init, which subscribes the layer to them and copies the static
 * defaults into the instance settings. Every setter calls notify, and update passes on changes
 * from the sites or data, so observers redraw. Paint builds a pen and hands off to drawSites,
 * which works out the symbol size from the clip bounds and their pixel size. LegendItemGroup gives
 * either the color scheme's items or one fixed-color item.
 */
using System.Drawing;
using TIME.Core;
using TIME.Core.Metadata;
using TIME.DataTypes.Polygons;
using TIME.Visualisation.Colors;
using TIME.Visualisation.Decorators;
using TIME.Visualisation.LegendItems;
using TIME.Visualisation.Symbols;
using System.Drawing.Drawing2D;
using TIME.DataTypes;

namespace TIME.Visualisation.Layers
{
    [WorksWith(typeof(SiteData))]
    [WorksWith(typeof(Sites))]
    public class SitesLayer : SpatialLayer, Observer, ISmoothingMode
    {
        #region Properties

        [DisplayPath("Layers", "Sites")]
        [UserOption]
        [Summary("The default color to fill the symbol when not coloring by data.")]
        [Aka("Fill Color")]
        public static Color DefaultFillColor = Color.Coral;

        [DisplayPath("Layers", "Sites")]
        [UserOption]
        [Summary("The default outline color of the symbol")]
        [Aka("Outline Color")]
        public static Color DefaultOutlineColor = Color.Black;

        [DisplayPath("Layers", "Sites")]
        [UserOption]
        [Summary("The default outline width of the site")]
        [Aka("Outline Width")]
        public static int DefaultOutlineWidth = 1;

        [DisplayPath("Layers", "Sites")]
        [UserOption]
        [Summary("The default radius in witch to draw the symbol representing the site")]
        [Aka("Symbol Radius")]
        public static int DefaultSiteRadius = 6;

        [DisplayPath("Layers", "Sites")]
        [UserOption]
        [Summary("The default shape of the points in site's layer")]
        [Aka("Default Site Symbol")]
        public static SymbolGraphic DefaultSymbol = new Circle();

        protected const string SITES_DP = "Sites";

        [UserOption]
        [DisplayPath("Layers", "Sites")]
        [Aka("Scale Sites")]
        [Summary("A value indicating wether the sites should be scaled " +
            "when zooming, or remain fixed in size.")]
        public static bool DefaultScaleSites;

        [DisplayPath("Layers", "Sites")]
        [UserOption]
        [Summary("The default size to use when scaling the symbols in a site's layer")]
        [Aka("Symbol Scale")]
        public static int DefaultSiteScale = 4;
        /// <summary>
        /// Can only be true while _siteData is set, because drawing and the legend then read values
        /// from it; the ColorByData setter enforces this.
        /// </summary>
        protected bool _colorByData;

        protected Color _outlineColor;

        protected int _outlineWidth;
        protected bool _scaleSites;

        protected Brush _siteBrush;

        protected SiteData _siteData;

        protected int _siteRadius;

        protected Sites _sites;
        protected double _siteScale;

        protected SymbolGraphic _symbol;

        /// <summary>
        /// The geometry is taken from the data, so the data's values and the sites share an index
        /// order, which drawSites relies on.
        /// </summary>
        public SitesLayer(SiteData data)
        {
            _siteData = data;
            _sites = (Sites)data.geometry;
            init();
        }

        public SitesLayer(Sites sites)
        {
            _siteData = null;
            _sites = sites;
            init();
        }

        public override Data data
        {
            get { return _siteData; }
        }

        public Sites sites
        {
            get { return _sites; }
            // Moves this layer's subscription from the old geometry to the new one before
            // notifying, so only the current sites can trigger update.
            set
            {
                if (_sites != null)
                {
                    _sites.unsubscribe(this);
                }
                _sites = value;
                if (_sites != null)
                {
                    _sites.subscribe(this);
                }
                notify();
            }
        }

        public SiteData siteData
        {
            get { return _siteData; }
            // Swaps the data subscription and routes the geometry through the sites setter, so the
            // drawn points always follow the data; clearing the data also clears the sites.
            set
            {
                if (_siteData != null)
                {
                    _siteData.unsubscribe(this);
                }

                _siteData = value;
                if (_siteData != null)
                {
                    _siteData.subscribe(this);
                    sites = (Sites)_siteData.geometry;
                }
                else
                {
                    sites = null;
                }
                notify();
            }
        }

        public SymbolGraphic symbol
        {
            get { return _symbol; }
            set
            {
                _symbol = value;
                notify();
            }
        }

        public int outlineWidth
        {
            set
            {
                _outlineWidth = value;
                notify();
            }
            get { return _outlineWidth; }
        }

        public Color outlineColor
        {
            set
            {
                _outlineColor = value;
                notify();
            }
            get { return _outlineColor; }
        }

        /// <summary>
        /// The legend and drawSites cast this to SolidBrush, so any other brush type will throw an
        /// InvalidCastException there.
        /// </summary>
        public Brush siteBrush
        {
            set
            {
                _siteBrush = value;
                notify();
            }
            get { return _siteBrush; }
        }

        public int siteRadius
        {
            set
            {
                _siteRadius = value;
                notify();
            }
            get { return _siteRadius; }
        }

        public bool scaleSites
        {
            set
            {
                _scaleSites = value;
                notify();
            }
            get { return _scaleSites; }
        }

        public double siteScale
        {
            set
            {
                _siteScale = value;
                notify();
            }
            get { return _siteScale; }
        }

        public bool ColorByData
        {
            get { return _colorByData; }
            set
            {
                // Without data there is nothing to color by, so any request is stored as false.
                if (_siteData != null)
                {
                    _colorByData = value;
                }
                else
                {
                    _colorByData = false;
                }

                notify();
            }
        }

        /// <summary>
        /// The extents come straight from the geometry, so these bounds need a non-null sites
        /// object.
        /// </summary>
        public override double East
        {
            get { return _sites.east; }
        }

        public override double West
        {
            get { return _sites.west; }
        }

        public override double North
        {
            get { return _sites.north; }
        }

        public override double South
        {
            get { return _sites.south; }
        }

        public override LegendItemGroup LegendItemGroup
        {
            get
            {
                if (_colorByData)
                {
                    // Builds the scale legend over the data's min..max range and gives each single
                    // entry an icon in the site symbol's shape, keeping that entry's colors.
                    LegendItem[] items = _colorScheme.getLegendItems(data.Min, data.Max);
                    for (int i = 0; i < items.Length; i++)
                    {
                        if (items[i] is SingleLegendItem)
                        {
                            var item = (SingleLegendItem)items[i];
                            item.legendIcon = new SymbolLegendIcon(_symbol, item.legendIcon.outlineColor, item.legendIcon.fillColor);
                        }
                        items[i].numFormat = LegendFormatString;
                    }
                    LegendItemGroup group = new LegendItemGroup(items);
                    group.label = ToString();
                    return group;
                }
                else
                {
                    // Uncolored mode has one entry that shows the symbol in the outline color and
                    // the brush's fill color.
                    SingleLegendItem item = new SingleLegendItem(this.ToString(), _outlineColor);
                    item.legendIcon = new SymbolLegendIcon(_symbol,_outlineColor, ((SolidBrush)_siteBrush).Color);
                    item.numFormat = LegendFormatString;
                    return new LegendItemGroup(new LegendItem[] { item });
                }
            }
        }

        public System.Drawing.Drawing2D.SmoothingMode smoothingMode { get; set; }
        #endregion

        #region Methods
        public override string valueFor(Coordinate c)
        {
            // Reports the value of the site nearest the coordinate. With no site or no data it
            // returns "-". Classified data uses the site's value as an index into Categories to
            // get a label.
            Coordinate closest = _sites.closest(c);
            if (closest == null || _siteData == null)
            {
                return "-";
            }
            else if (_siteData.classified)
            {
                return _siteData.Categories[_siteData.itemForSite(closest)].ToString();
            }
            else
            {
                return _siteData.itemForSite(closest).ToString();
            }
        }

        protected void init()
        {
            // Subscribes before the settings are applied so this layer follows the geometry and
            // data from the start.
            _sites.subscribe(this);

            if (_siteData != null)
            {
                _siteData.subscribe(this);
            }

            configureColorScheme();
            // Starts uncolored whether or not data was supplied; ColorByData must be set to use
            // the scheme.
            _colorByData = false;

            this.outlineWidth = DefaultOutlineWidth;
            this.outlineColor = DefaultOutlineColor;
            this.siteBrush = new SolidBrush(DefaultFillColor);
            this.siteRadius = DefaultSiteRadius;
            this.siteScale = DefaultSiteScale;
            this.scaleSites = DefaultScaleSites;
            // The symbol goes straight into the field, so unlike the settings above this line
            // sends no notification.
            this._symbol = DefaultSymbol;
        }

        public void update(Subject s)
        {
            // Notifications from other subjects are ignored.
            if (s == _sites || s == _siteData)
            {
                notify();
            }
        }

        public override void Paint(Graphics g)
        {
            g.SmoothingMode = smoothingMode;
            // Only the pen's color reaches the symbol drawing call below.
            using (Pen pen = new Pen(this.outlineColor, this.outlineWidth / g.DpiX))
            {
                drawSites(g, _sites, pen, this.siteBrush);
            }
        }

        protected void drawSites(Graphics g, Sites sites, Pen pen, Brush brush)
        {
            float dx, dy;
            // The clip bounds are in world units; transforming their corners gives the same area
            // in device pixels, and the ratio between the two converts pixel sizes to world sizes.
            float right = g.ClipBounds.Right;
            float left = g.ClipBounds.Left;
            float top = g.ClipBounds.Top;
            float bot = g.ClipBounds.Bottom;

            PointF[] pts = new PointF[2];
            pts[0] = new PointF(left, top);
            pts[1] = new PointF(right, bot);

            using (Matrix transform = g.Transform)
                transform.TransformPoints(pts);

            int fheight = (int)(pts[1].Y - pts[0].Y);
            int fwidth = (int)(pts[1].X - pts[0].X);
            // A zero pixel width or height would be used as a divisor below.
            if (fheight != 0 && fwidth != 0) //Don't attempt to draw sites if the canvas is degenerate
            {
                // Scaled symbols are a siteScale percent of the view along the data's shorter
                // extent, and the other axis is derived to keep the symbol the same pixel size in
                // both directions. For example, 4 percent of a view 200 units tall gives dy of 8
                // units in magnitude.
                if (this.scaleSites)
                {
                    float ratioY = (top - bot) / fheight;
                    float ratioX = (right - left) / fwidth;

                    if (North - South < East - West)
                    {
                        dy = (top - bot) * (float)(siteScale / 100.0);
                        dx = dy / ratioY * ratioX;
                    }
                    else
                    {
                        dx = (right - left) * (float)(siteScale / 100.0);
                        dy = dx / ratioX * ratioY;
                    }
                }
                else
                {
                    // Fixed symbols are siteRadius pixels turned into world units. For example,
                    // radius 6 with 1000 units across 500 pixels gives dx = 6 * 2 = 12 units.
                    dx = this.siteRadius * ((right - left) / fwidth);
                    dy = this.siteRadius * ((top - bot) / fheight);
                }

                float radiusX = dx * 2;
                float radiusY = dy * 2;

                int numSites = sites.count();
                for (int i = 0; i < numSites; i++)
                {
                    Coordinate p = sites.item(i);
                    Color c;
                    if (_colorByData)
                    {
                        // Sites whose value is the data's null marker are not drawn at all in
                        // colored mode.
                        if (_siteData[i] == _siteData.NullValue)
                        {
                            continue;
                        }
                        c = _colorScheme.colorFor(_siteData[i], _siteData.Min, _siteData.Max);
                    }
                    else
                    {
                        c = ((SolidBrush)brush).Color;
                    }
                    // The square is centered on the site and is twice the half-sizes dx and dy
                    // across.
                    RectangleF rect = new RectangleF(
                        (float)p.E - dx,
                        (float)p.N - dy,
                        radiusX,
                        radiusY);
                    _symbol.DrawInSquareRotated(g, rect, c, pen.Color, 180);
                }
            }
        }
        #endregion
    }
}
