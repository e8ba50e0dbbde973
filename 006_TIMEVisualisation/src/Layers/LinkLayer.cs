/*
 * Draws network links as straight lines between node locations, optionally with arrows and
 * optionally coloured by per-link values. The layer is built from LinkData, whose geometry
 * supplies the LinkSet and whose values drive colouring, or from a bare LinkSet that carries no
 * values. Both constructors run init for defaults and subscription. Paint converts the pixel line
 * width into world units and passes the pen to DrawLinks, which sets up arrow caps and draws each
 * link whose two ends have locations. The extents come from the network that owns the links.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using TIME.Core;
using TIME.Core.Metadata;
using TIME.DataTypes.NodeLinkNetwork;
using TIME.Visualisation.Colors;
using TIME.Visualisation.Decorators;
using TIME.Visualisation.LegendItems;


namespace TIME.Visualisation.Layers
{
    [Summary("Visualisations of links")]
    	public class LinkLayer : SpatialLayer, Observer, ISmoothingMode
    {

    #region variables

    protected ArrowHeadPosition _arrowHeadPosition;
    protected bool _colorByData;
    protected Color _lineColor;
    protected LineStyles _lineStyle;
    protected int _lineWidth;
    private LinkData _linkData;
    private LinkSet _links;
    private float arrowHeadHeight = 4F;
    private float arrowHeadWidth = 5F;
    
    #endregion

    #region constructor

    public LinkLayer(LinkData ld)
    {
        _linkData = ld;
        // The cast throws an InvalidCastException when the geometry is not a LinkSet.
        _links = (LinkSet) ld.geometry;
        init();
    }

    public LinkLayer(LinkSet ls)
    {
        _links = ls;
        // Without LinkData there is nothing to subscribe to, and DrawLinks uses lineColor for
        // every link.
        _linkData = null;
        init();
    }

    #endregion

    #region properties

    public bool colorByData
    {
        get { return _colorByData; }
        set
        {
            _colorByData = value;
            notify();
        }
    }

    public Color lineColor
    {
        get { return _lineColor; }
        set
        {
            _lineColor = value;
            notify();
        }
    }

    public int lineWidth
    {
        get { return _lineWidth; }
        set
        {
            _lineWidth = value;
            notify();
        }
    }

    /// <summary>
    /// Exposes the layer's colour scheme, which init sets to a continuous black-to-red scheme.
    /// </summary>
    public ColorScheme linkColorScheme
    {
        get { return colorScheme; }
        set
        {
            _colorScheme = value;
            notify();
        }
    }

    #endregion

    #region style properties

    public LineStyles lineStyle
    {
        get { return _lineStyle; }
        set
        {
            _lineStyle = value;
            notify();
        }
    }

    public ArrowHeadPosition arrowHeadPosition
    {
        get { return _arrowHeadPosition; }
        set
        {
            _arrowHeadPosition = value;
            notify();
        }
    }

    public override LegendItemGroup LegendItemGroup
    {
        get { return null; }
    }

    #endregion

    #region accessors

    public override double East
    {
        get { return _links.network.East; }
    }

    public override double West
    {
        get { return _links.network.West; }
    }

    public override double North
    {
        get { return _links.network.North; }
    }

    public override double South
    {
        get { return _links.network.South; }
    }

    public override Data data
    {
        get { return _linkData; }
    }

    #endregion

    #region views to link properties

    public enum ArrowHeadPosition
    {
        EndOfLink,
        MidLink
    }

    public enum LineStyles
    {
        normal,
        arrow
    }

    /// <summary>
    /// Nothing in this class assigns it, so Paint applies the enum's default value unless a caller
    /// sets one.
    /// </summary>
    public SmoothingMode smoothingMode { get; set; }

    #endregion

    public void init()
    {
        if (_linkData != null)
            _linkData.subscribe(this);

        _lineStyle = LineStyles.normal;
        _lineWidth = 1;
        _colorByData = true;
        _lineColor = Color.Black;
        _arrowHeadPosition = ArrowHeadPosition.EndOfLink;
        colorScheme = new ContinuousColorScheme(Color.Black, Color.Red);
    }

    /// <summary>
    /// Only changes from the subscribed LinkData are passed on to observers.
    /// </summary>
    public void update(Subject s)
    {
        if (s == _linkData)
            notify();
    }

    public override void Paint(Graphics g)
    {
        g.SmoothingMode = smoothingMode;

        // Work out the scale factor of the worldspace to scaled units.
        PointF[] t = new PointF[2];
        t[0] = new PointF((float) West, (float) North);
        t[1] = new PointF((float) East, (float) South);
        using (Matrix transform = g.Transform)
            transform.TransformPoints(t);
        // h and w are the pixel height and width of the network extent under the current
        // transform, so scaleFactor is world units per pixel. For example, a 1000-unit tall extent
        // drawn 500 pixels high gives 2, and a lineWidth of 1 becomes a pen 2 units wide, which is
        // one pixel on screen. If neither size is positive, the factor stays 1.
        int h = ((int) t[1].Y) - ((int) t[0].Y);
        int w = ((int) t[1].X) - ((int) t[0].X);
        double scaleFactor = 1;
        if (h > 0)
            scaleFactor = (North - South)/h;
        else if (w > 0)
            scaleFactor = (East - West)/w;
        using (var p = new Pen(lineColor, _lineWidth*(float) scaleFactor))
            DrawLinks(g, p, _links, _linkData);
    }

    /// <summary>
    /// Works like DrawLinks but does not check endpoints, and it colours by link index through
    /// linkColorScheme whenever one is set, passing 0 for both bounds. Data values or lineColor are
    /// used only when there is no scheme.
    /// </summary>
    protected void DrawLinksUrban(Graphics g, Pen p, LinkSet ls, LinkData ld)
    {
        Link cur;
        Pen arrowHeadPen = null;

        if (lineStyle == LineStyles.arrow) 
        {
            arrowHeadPen = (Pen) p.Clone();
            arrowHeadPen.EndCap = LineCap.Custom;
            arrowHeadPen.CustomEndCap = new AdjustableArrowCap(arrowHeadWidth, arrowHeadHeight, true);
            arrowHeadPen.Color = _lineColor;
        }
        p.EndCap = LineCap.NoAnchor;
        
        for (int i = 0; i < ls.count(); i++)
        {
            cur = ls.link(i);
            if (lineStyle == LineStyles.arrow) {
                float hX = (float)(cur.to.location.E + cur.from.location.E)/2;
                float hY = (float)(cur.to.location.N + cur.from.location.N)/2;
                g.DrawLine(arrowHeadPen, (float)cur.from.location.E, (float)cur.from.location.N, hX, hY);
            }
            if (linkColorScheme != null)
                p.Color = linkColorScheme.colorFor(i,0,0);
            else
                if (_colorByData && ld != null)
                    p.Color = _colorScheme.colorFor(ld[i], ld.Min, ld.Max);
                else
                    p.Color = _lineColor;
            g.DrawLine(p, (float) cur.from.location.E, 
                (float) cur.from.location.N, (float) cur.to.location.E, (float) cur.to.location.N);
        }
    }

    protected void DrawLinks(Graphics g, Pen p, LinkSet ls, LinkData ld)
    {
        Link cur;
        Pen arrowHeadPen = null;

        if (lineStyle == LineStyles.arrow)
        {
            // MidLink uses a cloned pen whose arrow cap ends at each link's midpoint, drawn before
            // the full line. EndOfLink instead puts the arrow cap on the main pen, so the arrow
            // lands on the end node.
            if (arrowHeadPosition == ArrowHeadPosition.MidLink)
            {
                arrowHeadPen = (Pen)p.Clone();
                arrowHeadPen.EndCap = LineCap.Custom;
                using (var cap = new AdjustableArrowCap(arrowHeadWidth, arrowHeadHeight, true))
                    arrowHeadPen.CustomEndCap = cap;
                arrowHeadPen.Color = _lineColor;
            }
            else
            {
                // simple line to arrow
                p.EndCap = LineCap.Custom;
                p.CustomEndCap = new AdjustableArrowCap(6f, 6f, true);
            }
        }
        else
            p.EndCap = LineCap.NoAnchor;

        for (int i = 0; i < ls.count(); i++)
        {
            cur = ls.link(i);
            // Links with a missing node, or with a node located at NO_COORDIMATE, are skipped
            // entirely.
            if (cur.to != null && cur.from != null && !cur.to.location.Equals(NO_COORDIMATE) && !cur.from.location.Equals(NO_COORDIMATE))
            {
                // draw the arrow head for a mid link 
                if (arrowHeadPen != null)
                {
                    var hX = (float) (cur.to.location.E + cur.from.location.E)/2;
                    var hY = (float) (cur.to.location.N + cur.from.location.N)/2;
                    g.DrawLine(arrowHeadPen, (float) cur.from.location.E, (float) cur.from.location.N, hX, hY);
                }
                
                // draw the lines
                if (_colorByData && ld != null)
                    p.Color = _colorScheme.colorFor(ld[i], ld.Min, ld.Max);
                else
                    p.Color = _lineColor;
                // Data colouring reads ld[i] with the link's own index, so LinkData must hold one
                // value per link in LinkSet order, and the scheme maps that value between ld.Min
                // and ld.Max. Mid-link arrow segments keep _lineColor regardless of the data.
                g.DrawLine(p, (float) cur.from.location.E,
                           (float) cur.from.location.N, (float) cur.to.location.E, (float) cur.to.location.N);
            }
        }
        // Only the cloned arrow pen is released here; the main pen belongs to the using block in
        // Paint.
        if (arrowHeadPen != null)
            arrowHeadPen.Dispose();
    }
}
}
