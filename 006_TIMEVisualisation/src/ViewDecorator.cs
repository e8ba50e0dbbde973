/*
 * A View that wraps another View and draws something around it (axes, labels, legend, fills).
 * Drawing works in the unit square of the region handed in: DrawDecoration paints in it, then
 * ConstrainRegion shrinks the transform to the part left for the inner view, which draws there.
 * Everything a View must answer about its data, layers and extent is passed to the inner view;
 * mapping between pixels and world coordinates goes through the same constraint. An invisible
 * decorator neither draws nor constrains, so the inner view gets the whole region.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using TIME.Core;
using TIME.DataTypes;

namespace TIME.Visualisation
{
    public abstract class ViewDecorator : View
    {
        /// <summary>
        /// Where text sits along its line inside the bounds given to DrawUnscaledText.
        /// </summary>
        public enum LengthWiseTextPosition { Left, Centre, Right }

        /// <summary>
        /// Where text sits across its line inside the bounds given to DrawUnscaledText.
        /// </summary>
        public enum HeightWiseTextPosition { Top, Centre }

        protected View _view;
        protected bool _visible = true;

        /// <summary>
        /// Decorates v, which may be null (e.g. a RegionFiller used only to paint a rectangle).
        /// </summary>
        protected ViewDecorator(View v)
        {
            View = v;
        }

        /// <summary>
        /// The decorated view. The decorator observes it and passes its notifications on.
        /// </summary>
        [Browsable(false)]
        public View View
        {
            get { return _view; }
            set
            {
                if (_view != null)
                    _view.unsubscribe(this);
                _view = value;
                if (_view != null)
                    _view.subscribe(this);
                notify();
            }
        }

        /// <summary>
        /// False leaves the decoration out and gives the inner view the whole region.
        /// </summary>
        [DefaultValue(true), Description("Should this decoration be drawn")]
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; Redraw(); }
        }

        /// <summary>
        /// The font family decorations use for their default fonts.
        /// </summary>
        protected static FontFamily DecoratorFontFamily
        {
            get { return FontFamily.GenericSansSerif; }
        }

        /// <summary>
        /// Paints the decoration into the unit square of the current transform.
        /// </summary>
        public abstract void DrawDecoration(Graphics g);

        /// <summary>
        /// Changes the transform so that the unit square covers the region left for the inner view.
        /// </summary>
        public abstract void ConstrainRegion(Graphics g);

        /// <summary>
        /// The canvas at the bottom of this decorator chain, or null.
        /// </summary>
        protected Canvas GetCanvas()
        {
            return Canvas.FindCanvas(this);
        }

        #region View members passed to the inner view

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool Constrained
        {
            get { return _view.Constrained; }
            set { _view.Constrained = value; }
        }

        public override Coordinate NorthEast
        {
            get { return _view.NorthEast; }
        }

        public override Coordinate SouthWest
        {
            get { return _view.SouthWest; }
        }

        public override Data[] Data
        {
            get { return _view.Data; }
        }

        /// <summary>
        /// Passes a change of the inner view (or of anything else observed) on to the observers.
        /// </summary>
        public override void update(Subject s)
        {
            notify();
        }

        /// <summary>
        /// Draws the decoration, then the inner view in the constrained region. The graphics state
        /// (transform and clip) is the same afterwards as before.
        /// </summary>
        public override void Draw(Graphics g)
        {
            if (!_visible)
            {
                _view.Draw(g);
                return;
            }
            GraphicsState state = g.Save();
            DrawDecoration(g);
            ConstrainRegion(g);
            _view.Draw(g);
            g.Restore(state);
        }

        public override void CalculateExtent()
        {
            _view.CalculateExtent();
        }

        public override void AddLayer(Layer l)
        {
            _view.AddLayer(l);
        }

        public override void InsertLayer(int index, Layer l)
        {
            _view.InsertLayer(index, l);
        }

        public override void RemoveLayer(Layer l)
        {
            _view.RemoveLayer(l);
        }

        /// <summary>
        /// Leaves g set for drawing the inner view's world coordinates inside this decoration.
        /// </summary>
        public override void SetExtent(Graphics g)
        {
            if (_visible)
                ConstrainRegion(g);
            _view.SetExtent(g);
        }

        public override Coordinate CoordinateOf(Graphics g, int x, int y)
        {
            Matrix store = g.Transform;
            if (_visible)
                ConstrainRegion(g);
            Coordinate c = _view.CoordinateOf(g, x, y);
            g.Transform = store;
            return c;
        }

        public override Point PixelFor(Graphics g, double e, double n)
        {
            Matrix store = g.Transform;
            if (_visible)
                ConstrainRegion(g);
            Point p = _view.PixelFor(g, e, n);
            g.Transform = store;
            return p;
        }

        public override void Clear()
        {
            _view.Clear();
        }

        /// <summary>
        /// A copy of this decorator around a copy of the inner view.
        /// </summary>
        public override View Clone()
        {
            ViewDecorator ret = (ViewDecorator)semiShallowCopy();
            ret._view = null;
            ret.View = _view == null ? null : _view.Clone();
            return ret;
        }

        #endregion

        #region Sizes and text in world coordinates

        /// <summary>
        /// How many pixels one world unit spans along x and along y under g's transform.
        /// </summary>
        private static SizeF PixelsPerUnit(Graphics g)
        {
            PointF[] v = { new PointF(1, 0), new PointF(0, 1) };
            using (Matrix transform = g.Transform)
                transform.TransformVectors(v);
            return new SizeF(Length(v[0]), Length(v[1]));
        }

        private static float Length(PointF v)
        {
            return (float)Math.Sqrt(v.X * v.X + v.Y * v.Y);
        }

        /// <summary>
        /// The width, in world units, of px pixels.
        /// </summary>
        public static double PixelWidth2WorldWidth(Graphics g, int px)
        {
            return px / PixelsPerUnit(g).Width;
        }

        /// <summary>
        /// The height, in world units, of px pixels.
        /// </summary>
        public static double PixelHeight2WorldHeight(Graphics g, int px)
        {
            return px / PixelsPerUnit(g).Height;
        }

        /// <summary>
        /// The size, in world units, that text takes when drawn at its own (pixel) size.
        /// </summary>
        public static SizeF StringSizeInWorldCoordinates(Graphics g, Font f, string text)
        {
            SizeF px = MeasurePixels(g, f, text, 0);
            SizeF ppu = PixelsPerUnit(g);
            return new SizeF(px.Width / ppu.Width, px.Height / ppu.Height);
        }

        private static SizeF MeasurePixels(Graphics g, Font f, string text, float wrapWidth)
        {
            Matrix store = g.Transform;
            g.ResetTransform();
            SizeF size = wrapWidth > 0 ? g.MeasureString(text, f, new SizeF(wrapWidth, float.MaxValue))
                                       : g.MeasureString(text, f);
            g.Transform = store;
            return size;
        }

        /// <summary>
        /// Draws text upright at its own pixel size, whatever the scaling (or flipping) of g,
        /// inside bounds given in world coordinates. The bounds are measured along the text line,
        /// which is turned by angle degrees (clockwise on screen) about the bounds' X,Y corner:
        /// Width is the room along the line, Height the room across it. With wrap the text breaks
        /// into lines that fit Width; text taller than Height runs on past it. Returns the box the
        /// text covers, in world coordinates.
        /// </summary>
        public static RectangleF DrawUnscaledText(Graphics g, string text, Font f, Brush b, RectangleF bounds,
                                                  LengthWiseTextPosition lengthWise, HeightWiseTextPosition heightWise,
                                                  float angle, bool wrap)
        {
            Matrix world = g.Transform;
            double rad = angle * Math.PI / 180.0;
            PointF[] v = {
                new PointF((float)Math.Cos(rad) * bounds.Width, (float)Math.Sin(rad) * bounds.Width),
                new PointF((float)-Math.Sin(rad) * bounds.Height, (float)Math.Cos(rad) * bounds.Height) };
            world.TransformVectors(v);
            float room = Length(v[0]);
            float across = Length(v[1]);
            PointF[] anchor = { new PointF(bounds.X, bounds.Y) };
            world.TransformPoints(anchor);

            SizeF size = MeasurePixels(g, f, text, wrap ? room : 0);

            float x = 0;
            if (lengthWise == LengthWiseTextPosition.Centre)
                x = (room - size.Width) / 2;
            else if (lengthWise == LengthWiseTextPosition.Right)
                x = room - size.Width;
            float y = 0;
            if (heightWise == HeightWiseTextPosition.Centre && size.Height < across)
                y = (across - size.Height) / 2;

            Matrix pixels = new Matrix();
            pixels.Translate(anchor[0].X, anchor[0].Y);
            pixels.Rotate(angle);
            g.Transform = pixels;
            StringFormat format = new StringFormat();
            if (!wrap)
                format.FormatFlags = StringFormatFlags.NoWrap;
            if (lengthWise == LengthWiseTextPosition.Centre)
                format.Alignment = StringAlignment.Center;
            else if (lengthWise == LengthWiseTextPosition.Right)
                format.Alignment = StringAlignment.Far;
            g.DrawString(text, f, b, new RectangleF(x, y, size.Width, size.Height), format);
            g.Transform = world;

            // the covered box, back from pixels to world coordinates
            PointF[] corners = {
                new PointF(x, y), new PointF(x + size.Width, y),
                new PointF(x, y + size.Height), new PointF(x + size.Width, y + size.Height) };
            pixels.TransformPoints(corners);
            Matrix back = world.Clone();
            back.Invert();
            back.TransformPoints(corners);
            float left = float.MaxValue, top = float.MaxValue, right = float.MinValue, bottom = float.MinValue;
            foreach (PointF c in corners)
            {
                left = Math.Min(left, c.X);
                right = Math.Max(right, c.X);
                top = Math.Min(top, c.Y);
                bottom = Math.Max(bottom, c.Y);
            }
            return RectangleF.FromLTRB(left, top, right, bottom);
        }

        #endregion
    }
}
