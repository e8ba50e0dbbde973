/*
 * Draws a legend for the layers of the decorated view and shrinks the rest of the plot to leave
 * room for it. getLegendGroups collects the groups of visible layers and stamps the legend's
 * colours on them. DrawDecoration measures and places the groups along the chosen edge and records
 * the rectangle they occupy, and ConstrainRegion reads that rectangle to translate and scale the
 * view, so drawing must come first in each paint. Sizes are in world units where 1 spans the whole
 * region. With AutoFit on, the font is resized in one-point steps to fit MaxScreenSpace.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using TIME.Core;

namespace TIME.Visualisation.Decorators
{
    public class Legend: ViewDecorator
    {
        #region Constructors
        public Legend(View v) : base(v)
        {
            _position = Position.Right;               //the standard position of the legend
            _font = new Font(DecoratorFontFamily, 9);
            _textColor = Color.Black;
            // This setter goes through BackGroundFiller, which creates and subscribes the filler,
            // so _backGroundFiller is not null after construction.
            GroupBackColor = Color.White;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The getter returns the font last passed to the setter, and it stays null until the
        /// setter has run.
        /// </summary>
        public Font Font
        {
            get
            {
                return _specifiedfont;
            }
            set
            {
                // Constrain all values for certain properties
                _specifiedfont = value ?? new Font(DecoratorFontFamily,9);
                // A null value produces two separate default fonts, so replaceFont may later
                // dispose _font; a non-null value is shared by both fields and is kept.
                _font = value ?? new Font(DecoratorFontFamily, 9);
                Redraw();
            }
        }

        [System.ComponentModel.Description("The position of the legend")]
        public Position Position
        {
            get
            {
                return _position;
            }
            set
            {
                // Constrain all values for certain properties
                _position = value;       //all values
                Redraw();
            }
        }

        [System.ComponentModel.Description("Should the font scale to fit the legend")]
        public bool AutoFit
        {
            get
            {
                return _autoFit;
            }
            set
            {
                _autoFit = value;              //all values
                Redraw();
            }
        }

        public Color TextColor
        {
            get
            {
                return _textColor;
            }
            set
            {
                _textColor = value;         //all values
                Redraw();
            }
        }

        public int GroupSpacing
        {
            get
            {
                return _groupSpacing;
            }
            set
            {
                _groupSpacing = value;              //all values
                Redraw();
            }
        }

        public int ItemSpacing
        {
            get
            {
                return _itemSpacing;
            }
            set
            {
                _itemSpacing = value;          //all values
                Redraw();
            }
        }

        /// <summary>
        /// Only used by AutoFit. It limits the legend's extent across its edge: height for Top and
        /// Bottom, width for Left and Right. The other direction may use the full region.
        /// </summary>
        [System.ComponentModel.Description("Maximum fraction of the control that the legend can occupy")]
        public double MaxScreenSpace
        {
            get
            {
                return _maxScreenSpace;
            }
            set
            {
                _maxScreenSpace = value;           //all values
                Redraw();
            }
        }

        [System.ComponentModel.Description("Should the label of the group be shown as part of the legend?")]
        public bool ShowGroupLabel
        {
            get { return _showGroupLabel; }
            set
            {
                _showGroupLabel = value;
                notify();
            }
        }

        public int Margin
        {
            get
            {
                return _margin;
            }
            set
            {
                _margin = value;             //all values
                Redraw();
            }
        }

        public bool ShowShadow
        {
            get
            {
                return _showShadow;
            }
            set
            {
                _showShadow = value;             //all values
                Redraw();
            }
        }

        [System.ComponentModel.Description("The background color of the legend")]
        public Color GroupBackColor
        {
            get { return BackGroundFiller.BeginColor; }
            // Both gradient ends get the same colour, which gives a flat fill; the getter reports
            // only the begin colour.
            set { BackGroundFiller.BeginColor = value; BackGroundFiller.EndColor = value; Redraw(); }
        }

        [System.ComponentModel.Description("The background gradient of the legend")]
        public RegionFiller BackGroundFiller
        {
            get
            {
                if (_backGroundFiller == null)
                {
                    _backGroundFiller = new BackwallInfo();
                    _backGroundFiller.subscribe(this);
                }
                return _backGroundFiller;
            }
            set
            {
                // Moving the subscription to the new filler keeps filler changes flowing into
                // update, which passes them on to this legend's observers.
                if (_backGroundFiller != null)
                    _backGroundFiller.unsubscribe(this);
                _backGroundFiller = value;
                if (_backGroundFiller != null)
                    _backGroundFiller.subscribe(this);
                notify();
            }
        }
        #endregion

        public static Legend FindLegend(ViewDecorator vd)
        {
            // Walks inward through decorators, each wrapping the next View, and stops at the first
            // Legend. If it reaches a view that is not a decorator, the result is null.
            while (vd != null && !(vd is Legend))
                vd = vd.View as ViewDecorator;
            if (vd is Legend)
                return vd as Legend;
            return null;
        }

        #region Observer Members
        public override void update(Subject s)
        {
            base.update(s);
            // A change to the background filler is passed on as a change to this legend.
            if (s == BackGroundFiller)
                notify();
        }
        #endregion
        #region Methods
        public void add(string label, Color colour)
        {
            throw new System.Exception("Function \"Legend::add\" not implemented yet");
        }
        /// <summary>
        /// Builds the groups to draw from visible layers that opt into the legend, in layer order.
        /// Groups marked for individual items are merged into one shared default group, with a
        /// later layer's items placed first: layer A [a1] followed by layer B [b1] gives [b1, a1].
        /// The Contains check stops that shared group, or any group returned by several layers,
        /// from being listed twice.
        /// </summary>
        public LegendItemGroup[] getLegendGroups()
        {
            Canvas c = GetCanvas();
            List<LegendItemGroup> groups = new List<LegendItemGroup>();
            LegendItemGroup defaultGroup = new LegendItemGroup();
            for (int i = 0; i < c.Layers.Count; i++)
            {
                Layer l = c.Layers[i];
                if(l.visible && l.showInLegend)
                {
                    LegendItemGroup group =  l.LegendItemGroup;
                    if (group != null)
                    {
                        if (group.individualItems)
                        {
                            List<LegendItem> gi = new List<LegendItem>();
                            gi.AddRange(group.items);
                            gi.AddRange(defaultGroup.items);
                            defaultGroup.items = gi.ToArray();
                            group = defaultGroup;
                        }
                        // These settings are written onto the layer's own group object, not onto a
                        // copy.
                        group.textColor = _textColor;
                        group.backGround = _backGroundFiller;
                        group.showShadow = _showShadow;
                        if (!groups.Contains(group))
                            groups.Add(group);
                    }
                }
            }
            return groups.ToArray();
        }
        #endregion

        #region Member variables

        #region static methods
        /// <summary>
        /// Rebuilds the font at a whole-number size and keeps its family, style, unit, character
        /// set and vertical flag.
        /// </summary>
        protected static Font copyFont(Font f, int size)
        {
            return new Font(f.FontFamily, size, f.Style, f.Unit, f.GdiCharSet, f.GdiVerticalFont);
        }
        #endregion

        protected SolidBrush _brush;
        protected bool _autoFit;
        protected Font _font;
        protected Font _specifiedfont;
        protected int _groupSpacing = 5;
        protected int _itemSpacing = 5;
        protected int _margin = 3;
        protected RectangleF _legendBounds;
        protected Position _position;
        protected double _maxScreenSpace = 0.5;
        protected Color _textColor;
        private RegionFiller _backGroundFiller;
        protected bool _showGroupLabel = true;
        protected bool _showShadow;

        #endregion
        #region ViewDecorator Members

        /// <summary>
        /// The old font is disposed unless it is the object supplied through Font.
        /// </summary>
        private void replaceFont(int size)
        {
            Font old = _font;
            _font = copyFont(old, size);
            if (old != _specifiedfont)
                old.Dispose();
        }

        /// <summary>
        /// Finds the largest whole-point font at which the legend fits. It first steps up one
        /// point, so the shrinking loop begins by testing the current size. It then shrinks until
        /// the legend fits or the font reaches 1 point, grows until the legend overflows, and backs
        /// off one point. Example from 9 points: step to 10, shrink to 9, which fits; grow to 10,
        /// which overflows; keep 9. The result is capped at the size of a font set through Font,
        /// and no cap applies while that font is null.
        /// </summary>
        protected SizeF calcAutoFit(Graphics g, LegendItemGroup[] groups)
        {
            replaceFont((int)_font.SizeInPoints + 1);
            SizeF requiredSpace;
            bool sizeAcceptable; 
            do
            {
                if (_font.SizeInPoints != 1) {
                    replaceFont((int)_font.SizeInPoints - 1);
                }
                requiredSpace = LegendItemGroup.GetRequiredSize(g, groups, _font, _itemSpacing, GroupSpacing, _position);
                if (_position == Position.Bottom || _position == Position.Top)
                {
                    // Top and Bottom legends may take up to MaxScreenSpace of the height and all
                    // of the width; the Left and Right branch swaps the two limits.
                    sizeAcceptable = requiredSpace.Height <= _maxScreenSpace && requiredSpace.Width <= 1;
                }
                else
                {
                    sizeAcceptable = requiredSpace.Height <= 1 && requiredSpace.Width <= _maxScreenSpace;
                }
            }
            while ( _font.SizeInPoints != 1 && !sizeAcceptable );
            do
            {
                replaceFont((int)_font.SizeInPoints + 1);
                requiredSpace = LegendItemGroup.GetRequiredSize(g, groups, _font, _itemSpacing, GroupSpacing, _position);
                if (_position == Position.Bottom || _position == Position.Top)
                {
                    // In this loop the flag is true when the legend is too large, so growing stops
                    // at the first size that overflows.
                    sizeAcceptable = requiredSpace.Height > _maxScreenSpace || requiredSpace.Width > 1;
                }
                else
                {
                    sizeAcceptable = requiredSpace.Height > 1 || requiredSpace.Width > _maxScreenSpace;
                }
            }
            while (!sizeAcceptable);
            // Steps back to the last size that fitted, then measures again at the final font.
            replaceFont((int)_font.SizeInPoints - 1);
            if(_specifiedfont != null && _font.SizeInPoints > _specifiedfont.SizeInPoints)
                replaceFont((int)_specifiedfont.SizeInPoints);
            requiredSpace = LegendItemGroup.GetRequiredSize(g, groups, _font, _itemSpacing, GroupSpacing, _position);
            return requiredSpace;
        }

        public override void DrawDecoration(System.Drawing.Graphics g)
        {
            LegendItemGroup[] lig = getLegendGroups();
            // With no groups the bounds become empty, so ConstrainRegion reserves little or no
            // room: Right and Bottom keep scale 1, while Left and Top shrink the view to 0.99.
            if (lig == null || lig.Length == 0)
            {
                _legendBounds = new System.Drawing.RectangleF(0, 0, 0, 0);
                return;
            }
            foreach (LegendItemGroup group in lig)
                group.showLabel = _showGroupLabel;
            SizeF requiredSpace;
            if (_autoFit)
                requiredSpace = calcAutoFit(g, lig);
            else
                requiredSpace = LegendItemGroup.GetRequiredSize(g, lig, _font, _itemSpacing, _groupSpacing, _position);
            float l = 0;
            float t = 0;
            // Margin is given in pixels and converted to world units, so the gap keeps the same
            // pixel width at any size.
            float marginWidth = (float)PixelWidth2WorldWidth(g, _margin);
            float marginHeight = (float)PixelHeight2WorldHeight(g, _margin);
            RectangleF b;
            // The far edge is placed at 0.99 rather than 1. For Right, a width of 0.2 and a margin
            // of 0.01 give l = 0.99 - 0.2 - 0.01 = 0.78, and the legend is centred vertically.
            switch (_position)
            {
                case Position.Bottom:
                    l = 0.5f - (requiredSpace.Width / 2);
                    t = 0.99f - requiredSpace.Height - marginHeight;
                    break;
                case Position.Left:
                    l = marginWidth;
                    t = 0.5f - (requiredSpace.Height / 2);
                    break;
                case Position.Top:
                    l = 0.5f - (requiredSpace.Width / 2);
                    t = marginHeight;
                    break;
                case Position.Right:
                    l = 0.99f - requiredSpace.Width - marginWidth;
                    t = 0.5f - (requiredSpace.Height / 2);
                    break;
            }

            // The recorded bounds add the margin on every side, so in the Right example they begin
            // at 0.77.
            _legendBounds = new RectangleF(l - marginWidth, t - marginHeight, requiredSpace.Width + 2 * marginWidth, requiredSpace.Height + 2 * marginHeight);
            foreach (LegendItemGroup group in lig)
            {
                b = new System.Drawing.RectangleF();
                SizeF labelSize = LegendItemGroup.GetRequiredSize(g, group, _font, _itemSpacing, _position);
                // Left and Right legends stack groups downward, each given the full legend width.
                // Top and Bottom legends place them side by side. GroupSpacing pixels separate the
                // groups in the stacking direction.
                if (_position == Position.Left || _position == Position.Right)
                {
                    b.Height = labelSize.Height;
                    b.X = l;
                    b.Y = t;
                    b.Width = requiredSpace.Width;
                    group.DrawGroup(g, _font, b, _itemSpacing, _position);
                    t += labelSize.Height + (float)PixelHeight2WorldHeight(g, GroupSpacing);
                }
                else
                {
                    b.Width = labelSize.Width;
                    b.Height = requiredSpace.Height;
                    b.X = l;
                    b.Y = t;
                    group.DrawGroup(g, _font, b, _itemSpacing, _position);
                    l += labelSize.Width + (float)PixelWidth2WorldWidth(g, GroupSpacing);
                }
            }
        }

        public override void ConstrainRegion(Graphics g)
        {
            // Fits the wrapped view into the part the legend leaves free. For Right, x is scaled
            // by the legend's left edge, so bounds starting at 0.77 leave the view 0 to 0.77. Left
            // and Top first move the origin past the legend and then scale to reach 0.99. A
            // non-positive edge for Right or Bottom keeps scale 1.
            switch (_position)
            {
                case Position.Left:
                    g.TranslateTransform(_legendBounds.Right, 0);   
                    g.ScaleTransform((.99f - _legendBounds.Right), 1);
                    break;
                case Position.Right:
                    g.ScaleTransform(_legendBounds.Left > 0 ? _legendBounds.Left : 1, 1);    
                    break;
                case Position.Top:
                    g.TranslateTransform(0, (_legendBounds.Bottom));    
                    g.ScaleTransform(1, (.99f - _legendBounds.Bottom));    
                    break;
                case Position.Bottom:                    
                    g.ScaleTransform(1, _legendBounds.Top > 0 ? _legendBounds.Top : 1);    
                    break;
            }
        }
        #endregion
    }
}
