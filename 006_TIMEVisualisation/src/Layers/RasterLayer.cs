/*
 * Renders a Raster as an image layer, colouring each cell through the layer's colour scheme and
 * optionally writing cell values on top. The raster setter keeps the layer subscribed to just the
 * current raster, and update forwards that raster's changes to observers. Paint finds which device
 * pixels of the raster fall inside the clip, samples one cell per pixel into a 32-bit ARGB bitmap,
 * and draws the bitmap with the world transform removed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using TIME.Core;
using TIME.Core.Metadata;
using TIME.DataTypes;
using TIME.Science.Statistics;
using TIME.Visualisation.Colors;
using TIME.Visualisation.Decorators;
using TIME.Visualisation.LegendItems;

namespace TIME.Visualisation.Layers

{
    [WorksWith(typeof (Raster))]
    public class RasterLayer : SpatialLayer, Observer
    {
        #region variables

        protected bool _drawNumbers;
        protected string _fieldToDraw;

        protected Raster _raster;

        protected bool _showTitleLegendGroup;

        #endregion

        public RasterLayer(Raster r)
        {
            raster = r;
            _showTitleLegendGroup = true;
            init();
        }

        public RasterLayer(Raster r, ColorScheme cs)
        {
            raster = r;
            _showTitleLegendGroup = true;
            init();
            // Assigned after init so that the given scheme replaces the one init chose.
            colorScheme = cs;
        }

        #region properties

        public Raster raster
        {
            get { return _raster; }
            set
            {
                // Unsubscribing from the old raster first means that swapping rasters never leaves
                // the layer listening to more than one.
                if (_raster != null)
                    _raster.unsubscribe(this);
                _raster = value;
                if (_raster != null)
                    _raster.subscribe(this);
                notify();
            }
        }

        #endregion

        #region properties

        public override double East
        {
            get { return _raster.east; }
        }

        public override double West
        {
            get { return _raster.west; }
        }

        public override double North
        {
            get { return _raster.north; }
        }

        public override double South
        {
            get { return _raster.south; }
        }

        public override Data data
        {
            get { return _raster; }
        }

        [Browsable(true)]
        [Description("Show the values of raster. This is very slow at the moment")]
        [DefaultValue(false)]
        public bool DrawNumbers
        {
            get { return _drawNumbers; }
            set
            {
                _drawNumbers = value;
                notify();
            }
        }

        public override LegendItemGroup LegendItemGroup
        {
            get
            {
                // The colour scheme supplies the items for the data's Min to Max range, and each
                // is formatted with LegendFormatString. The group label is the layer's ToString
                // text, or empty when the title is hidden.
                LegendItem[] cats = colorScheme.getLegendItems(data.Min, data.Max);
                for (int i = 0; i < cats.Length; i++)
                    cats[i].numFormat = LegendFormatString;
                var e = new LegendItemGroup(cats);
                if (_showTitleLegendGroup)
                    e.label = ToString();
                else e.label = "";
                return e;
            }
        }

        /// <summary>
        /// Show Title Legend Category
        /// </summary>
        public bool showTitleLegendGroup
        {
            get { return _showTitleLegendGroup; }
            set
            {
                _showTitleLegendGroup = value;
                notify();
            }
        }

        #endregion

        #region accessors

        public string FieldToDraw
        {
            get { return _fieldToDraw; }
            set
            {
                _fieldToDraw = value;
                configureColorScheme();
                notify();
            }
        }

        public override bool visible
        {
            get
            {
                // The layer reports itself hidden whenever it has no data or the data holds no
                // values, whatever the base flag says.
                if (base.visible && (data != null) && (data.HasData))
                    return true;
                return false;
            }
            set { base.visible = value; }
        }

        #endregion

        protected void init()
        {
            // Classified rasters draw the VALUE field with a scheme from configureColorScheme; any
            // other raster gets a default continuous scheme.
            if (_raster.classified)
            {
                FieldToDraw = "VALUE";
                configureColorScheme();
            }
            else colorScheme = new ContinuousColorScheme();
        }

        public void update(Subject s)
        {
            if (s == _raster)
                notify();
        }

        public override void Paint(Graphics g)
        {
            PointF[] t = new PointF[2];
            t[0] = new PointF((float) West, (float) North);
            t[1] = new PointF((float) East, (float) South);
            using (Matrix transform = g.Transform)
                transform.TransformPoints(t);

            int h = ((int) t[1].Y) - ((int) t[0].Y);
            int w = ((int) t[1].X) - ((int) t[0].X);
            // This is raster cells per device pixel. For example, 200 rows shown 400 pixels high
            // gives 0.5, so pixel row i samples raster row row + i * 0.5 and each raster row fills
            // two pixel rows.
            var scaleFactorHeight = (float) _raster.Rows/h;
            var scaleFactorWidth = (float) _raster.Columns/w;
            var clip = new PointF[2];
            RectangleF cb = g.ClipBounds; // Mono's libgdiplus leaves the height negative under a flipping transform
            // Taking the larger and smaller of Top and Bottom makes clip[0] the upper-left and
            // clip[1] the lower-right corner whatever the height's sign, matching t before both
            // are transformed.
            clip[0] = new PointF(cb.Left, Math.Max(cb.Top, cb.Bottom));
            clip[1] = new PointF(cb.Right, Math.Min(cb.Top, cb.Bottom));
            using (Matrix transform = g.Transform)
                transform.TransformPoints(clip);

            var cell = new RasterCell();
            // Work out which portion of image needs to be drawn.
            int unscaledX = (int) clip[0].X > (int) t[0].X ? (int) clip[0].X : (int) t[0].X;
            // The drawn area is the overlap of clip and raster in device pixels: the larger left
            // and top edges and the smaller right and bottom edges, turned into width and height
            // below.
            int unscaledY = (int) clip[0].Y > (int) t[0].Y ? (int) clip[0].Y : (int) t[0].Y;
            int width = (int) clip[1].X < (int) t[1].X ? (int) clip[1].X : (int) t[1].X;
            int height = (int) clip[1].Y < (int) t[1].Y ? (int) clip[1].Y : (int) t[1].Y;
            width = width - unscaledX;
            height = height - unscaledY;
            // The first sampled column is the clip's pixel offset from the raster's corner times
            // cells per pixel, clamped at 0 when the raster starts inside the clip. For example, a
            // 50-pixel offset at 0.5 gives column 25.
            var column = ((int) clip[0].X - (int) t[0].X)*scaleFactorWidth;
            if (column < 0) column = 0;
            var row = ((int) clip[0].Y - (int) t[0].Y)*scaleFactorHeight;
            if (row < 0) row = 0;

            if (width > 0 && height > 0)
            {
                //resulting 32-bit ARGB image.
                var b = new Bitmap(width, height, PixelFormat.Format32bppArgb);
                // lastValue starts at NullValue, so the first non-null cell always computes a
                // colour; after that, colorFor runs only when a value differs from the previous
                // one.
                double min = _raster.Min, max = _raster.Max, lastValue = _raster.NullValue;

                Color c = Color.Black;

                PixelFormat pixfmt = PixelFormat.Format32bppArgb;
                var rect = new Rectangle(0, 0, b.Width, b.Height);
                // The pixel bytes are copied out, filled and copied back. At 32 bits per pixel
                // each row takes Width * 4 bytes, so the byte count agrees with the Stride-based
                // positions.
                BitmapData bdata = b.LockBits(rect, ImageLockMode.ReadWrite, pixfmt);
                IntPtr ptr = bdata.Scan0;
                int bytes = b.Width*b.Height*4; //r,g,b,a
                var rgb = new byte[bytes];
                Marshal.Copy(ptr, rgb, 0, bytes);

                for (int i = 0; i < height; i++)
                {
                    cell.Row = (int) (row + i*scaleFactorHeight);
                    for (int j = 0; j < width; j++)
                    {
                        cell.Column = (int) (column + j*scaleFactorWidth);
                        double v = _raster[cell];
                        // Cells holding NullValue are not written, so those pixels keep the new
                        // bitmap's initial contents.
                        if (v != _raster.NullValue)
                        {
                            if (v != lastValue)
                            {
                                lastValue = v;
                                c = colorScheme.colorFor(v, min, max);
                            }
                            int pos = i*bdata.Stride + j*4;
                            // Format32bppArgb stores each pixel in memory as blue, green, red,
                            // alpha.
                            rgb[pos] = c.B;
                            rgb[pos + 1] = c.G;
                            rgb[pos + 2] = c.R;
                            rgb[pos + 3] = c.A;
                        }
                    }
                }
                Marshal.Copy(rgb, 0, ptr, bytes);
                b.UnlockBits(bdata);
                // Do the drawing.
                GraphicsState g2 = g.Save();
                // The bitmap is already in device pixels, so it is drawn with the transform reset
                // and the state is restored afterwards, leaving drawNumbers under the world
                // transform.
                g.ResetTransform();
                g.DrawImageUnscaled(b, unscaledX, unscaledY);
                b.Dispose();
                g.Restore(g2);
                if (_drawNumbers)
                    drawNumbers(g);
            }
        }

        /// <summary>
        /// Visits every raster cell, not only the visible ones, and writes each non-null value
        /// truncated to an int at the cell coordinate shifted north by one cell height.
        /// </summary>
        protected void drawNumbers(Graphics g)
        {
            RasterCell rc = new RasterCell();
            using (Font f = new Font("Arial", 8f))
            // rows from the top
            for (rc.Row = 0; rc.Row < _raster.Rows; rc.Row++)
            {
                for (rc.Column = 0; rc.Column < _raster.Columns; rc.Column++)
                {
                    double d = _raster[rc];
                    if (d != _raster.NullValue)
                    {
                        Coordinate c = _raster.coordinatesForCell(rc);
                        ViewDecorator.DrawUnscaledText(g, ((int) d).ToString(), f,
                                                       SystemBrushes.WindowText,
                                                       new RectangleF((float) c.E, (float) (c.N + _raster.cellHeight),
                                                                      1000, 1000), ViewDecorator.LengthWiseTextPosition.Left,
                                                       ViewDecorator.HeightWiseTextPosition.Top, 0, false);
                    }
                }
            }
        }

        public override string valueFor(Coordinate c)
        {
            RasterCell rc = _raster.cellForCoordinate(c);
            // "-" covers both coordinates that map to no cell and cells that ValidCell rejects.
            if (rc == null) return "-";
            if (_raster.ValidCell(rc))
                return _raster[rc].ToString();
            return "-";
        }

        public override string layerSpecialText(Coordinate c)
        {
            RasterCell rc = _raster.cellForCoordinate(c);
            if (rc != null)
                return "Cell " + rc;
            return "Out of bounds";
        }

        /// <summary>
        /// Return the categories of the highlighted field so that the correct
        /// categories are plotted in the grid.
        /// </summary>
        /// <param name="d">raster</param>
        /// <returns>BiDictionary of the categories</returns>
        public override BiDictionary<double, object> getCategories(Data d)
        {
            var r = (Raster) d;
            var h = new BiDictionary<double, object>();
            double i;
            object o;
            foreach (var v in r.Categories.Keys)
            {
                i = v;
                o = r.Categories[i];
                // A Hashtable category contributes its FieldToDraw entry, doubles and strings are
                // stored as they are, and other types are left out.
                if (o is Hashtable)
                    h[i] = ((Hashtable) o)[FieldToDraw];
                else if (o is double)
                    h[i] = (double) o;
                else if (o is string)
                    h[i] = o;
            }
            return h;
        }
    }
}
