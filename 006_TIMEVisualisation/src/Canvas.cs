using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using TIME.Core;
using TIME.DataTypes;
using TIME.Management;
using TIME.Tools;
using TIME.Visualisation.Decorators;
using TIME.Visualisation;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Soap;

namespace TIME.Visualisation
{
    public delegate void LayerChanged(Layer l);
    public delegate void DefaultExtentsHandler(Canvas c, DefineExtentsArgs e);
    
    public class Canvas : View
    {
        protected static double _maxFloat = 1.0E12;
        protected static double _minFloat = -_maxFloat;
        public Canvas()
        {
            init();
        }

        #region fields
        protected double _east = 1.0;
        protected double _north = 1.0;
        protected bool _snapToXOrigin;
        protected bool _snapToYOrigin;
        protected double _south;
        protected bool _useFixedExtent;
        protected double _viewEast;
        protected double _viewNorth;
        protected double _viewSouth;
        protected double _viewWest;
        protected double _west;

        protected List<Layer> _layers = new List<Layer>();
        public bool NeedRedraw = true;

        // values to minimise redraws.
        protected float prevGraphicCols = -1;
        protected float prevGraphicRows = -1;

        /// <summary>
        /// An axis to allow after drawing data.
        /// </summary>
        public Axis AxisToFinishDrawing;

        /// <summary>
        /// These are what was remembered after the last calculateExtent.
        /// Used to detected changes, so the extents can be updated only when needed.
        /// </summary>
        protected AxisTransform _prevXAxisTransform;
        protected AxisTransform _prevYAxisTransform;

        protected AxisStyle _xAxisStyle;

        [Browsable(false)]
        public AxisStyle XAxisStyle
        {
            get { return _xAxisStyle; }
            set
            {
                if (_xAxisStyle != null)
                    _xAxisStyle.unsubscribe(this);

                _xAxisStyle = value;
                _xAxisStyle.subscribe(this);

                UpdateHorizontalExtents();

                Redraw();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)]
        public AxisTransform AtX
        {
            get { return _xAxisStyle.Transform; }
            set { _xAxisStyle.Transform = value; }
        }

        protected AxisStyle _yAxisStyle;

        [Browsable(false)]
        public AxisStyle YAxisStyle
        {
            get { return _yAxisStyle; }
            set
            {
                if (_yAxisStyle != null)
                    _yAxisStyle.unsubscribe(this);

                _yAxisStyle = value;
                _yAxisStyle.subscribe(this);

                UpdateVerticalExtents();

                Redraw();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)]
        public AxisTransform AtY
        {
            get { return _yAxisStyle.Transform; }
            set { _yAxisStyle.Transform = value; }
        }

        protected void UpdateHorizontalExtents()
        {
            CalculateExtent();
            this._prevXAxisTransform = this.AtX;
        }

        protected void UpdateVerticalExtents()
        {
            CalculateExtent();
            this._prevYAxisTransform = this.AtY;

        }

        #endregion


        #region public readonly properties

        #region common to all views

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)]
        public override bool Constrained
        {
            get
            {
                return (_layers.Count > 0) ? _layers[0].constrained : true;
            }
            set
            {
                if (_layers.Count > 0)
                    _layers[0].constrained = value;
            }
        }
        #endregion

        #region NSWE bounding box
        [DefaultValue(0.0)]
        public double East
        {
            get { return _east; }
        }

        [DefaultValue(0.0)]
        public double West
        {
            get { return _west; }
        }

        [DefaultValue(0.0)]
        public double North
        {
            get { return _north; }
        }

        [DefaultValue(0.0)]
        public double South
        {
            get { return _south; }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(true)]
        public bool UseFixedExtent
        {
            get { return _useFixedExtent; }
            set
            {
                _useFixedExtent = value;
                if (!_useFixedExtent)
                    ResetExtent();
            }
        }


        /// <summary>
        /// The coordinate to the southwest of the canvas on the screen
        /// </summary>
        public override Coordinate SouthWest
        {
            get { return new Coordinate(_west, _south); }
        }

        /// <summary>
        /// The coordinate to the northeast of the canvas on the screen
        /// </summary>
        public override Coordinate NorthEast
        {
            get { return new Coordinate(_east, _north); }
        }

        [DefaultValue(false),
        Description("Forces the default view extent to go to 0 on the Y-axis")]
        public bool SnapToYOrigin
        {
            get { return _snapToYOrigin; }
            set
            {
                _snapToYOrigin = value;

                Redraw();
            }
        }

        [DefaultValue(false),
        Description("Forces the default view extent to go to 0 on the X-axis")]
        public bool SnapToXOrigin
        {
            get { return _snapToXOrigin; }
            set
            {
                _snapToXOrigin = value;

                Redraw();
            }
        }

        /// <summary>
        /// The west of the canvas' view.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double ViewWest
        {
            get { return _viewWest; }
        }

        /// <summary>
        /// The north of the canvas' view.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double ViewNorth
        {
            get { return _viewNorth; }
        }

        /// <summary>
        /// The south of the canvas' view.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double ViewSouth
        {
            get { return _viewSouth; }
        }

        /// <summary>
        /// The east of the canvas' view.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double ViewEast
        {
            get { return _viewEast; }
        }

        #endregion
        #endregion

        #region implemented from View
        /// <summary>
        /// Returns all of the data for this canvas
        /// </summary>
        public override Data[] Data
        {
            get
            {
                List<Data> ret = new List<Data>();

                foreach (Layer l in _layers)
                {
                    Data d = l.data;
                    if (d != null)
                        ret.Add(d);
                }
                return ret.ToArray();
            }
        }

        #endregion

        /// <summary>
        /// How many layers do we have?
        /// </summary>
        public int count
        {
            get { return Layers.Count; }
        }

        /// <summary>
        /// Get access to the layers in this group
        /// </summary>
        public List<Layer> Layers
        {
            get { return _layers; }
        }

        protected void init()
        {
            _layers = new List<Layer>(10);
            _useFixedExtent = false;
            this._xAxisStyle = new AxisStyle();
            this._yAxisStyle = new AxisStyle();
        }
        /// <summary>
        /// Called when the canvas' layers have been updated
        /// </summary>
        public override void update(Subject s)
        {
            if (s is AxisStyle)
            {

                if (s == this.XAxisStyle)
                    this.UpdateHorizontalExtents();

                if (s == this.YAxisStyle)
                    this.UpdateVerticalExtents();
            }
            Redraw();
        }

        /// <summary>
        /// How many of the layers are visible?
        /// </summary>
        public int visibleLayerCount()
        {
            int c = 0;
            foreach (Layer l in _layers)
                if (l.visible)
                    c++;
            return c;
        }

        /// <summary>
        /// Scan all the layers found in the canvas and reproduce the outer bounds using the _west, _east, _north, _south members.
        /// </summary>
        public override void CalculateExtent()
        {

            if ((visibleLayerCount() > 0) && !UseFixedExtent)
            {
                double w = double.MaxValue;
                double e = double.MinValue;
                double n = double.MinValue;
                double s = double.MaxValue;


                foreach (Layer l in _layers)
                {
                    if (!l.visible)
                        continue;
                    MergeExtent(l, ref w, ref n, ref e, ref s);
                }

                DefineExtentsArgs dea = OnDefaultExtents(w, n, e, s);
                if (dea != null)
                {
                    n = dea.North;
                    s = dea.South;
                    e = dea.East;
                    w = dea.West;
                }
                else
                {
                    if (_snapToXOrigin)
                    {
                        if (w > 0)
                            w = 0;
                        if (e < 0)
                            e = 0;
                    }
                    if (_snapToYOrigin)
                    {
                        if (s > 0)
                            s = 0;
                        if (n < 0)
                            n = 0;
                    }
                }

                if (prevGraphicCols != -1 && (_viewWest != w || _viewEast != e || _viewSouth != s || _viewNorth != n))
                {
                    ZoomToFit(w, n, e, s);
                    _useFixedExtent = false;
                }
                else
                {
                    ZoomToFit(w, n, e, s);
                }



                /*
                 * Check that the extents are not the same, otherwise it will
                 * create a NaN which can cause problems.
                 * 
                 * Here it just enlarges the extents by 10% (so should catch zero extent too).
                 */
                checkExtent();
            }
        }

        protected DefineExtentsArgs OnDefaultExtents(double w, double n, double e, double s)
        {
            if (DefaultExtents != null)
            {
                DefineExtentsArgs dea = new DefineExtentsArgs(w, n, e, s,this);
                DefaultExtents(this, dea);
                return dea;
            }
            else
                return null;
        }

        protected void checkExtent()
        {
            if (_viewNorth == _viewSouth)
            {
                if (_viewNorth == 0)
                    _viewNorth = 1.0;
                else
                    _viewNorth += Math.Abs(_viewNorth) * 0.1;
                if (_south == 0)
                    _viewSouth = -1.0;
                else
                    _viewSouth -= Math.Abs(_viewSouth) * 0.1;
            }
            if (_viewEast == _viewWest)
            {
                if (_viewEast == 0)
                    _viewEast = 1.0;
                else
                    _viewEast += Math.Abs(_viewEast) * 0.1;
                if (_west == 0)
                    _viewWest = -1.0;
                else
                    _viewWest -= Math.Abs(_viewWest) * 0.1;
            }
            check(ref _viewWest, ref _viewEast);
            check(ref _viewSouth, ref _viewNorth);
        }

        /// <summary>
        /// Coerce potentially bad values into more reasonable ones (NaN etc)
        /// </summary>
        public static void check(ref double lowerLimit, ref double upperLimit)
        {
            if (double.IsNaN(lowerLimit))
                lowerLimit = 0;
            else
                lowerLimit = Math.Max(Math.Min(_maxFloat, lowerLimit), _minFloat);

            if (double.IsNaN(upperLimit))
                upperLimit = 0;
            else
                upperLimit = Math.Max(Math.Min(_maxFloat, upperLimit), _minFloat);

            if (lowerLimit == upperLimit)
                upperLimit++;
        }

        public override View Clone()
        {
            return (Canvas)(this.MemberwiseClone());
        }



        /// <summary>
        /// Clear this canvas
        /// </summary>
        public override void Clear()
        {
            foreach (Layer l in _layers)
            {
                l.unsubscribe(this);
                l.removedFromView(this);
            }
            _layers.Clear();
            Redraw();
        }

        /// <summary>
        /// Draw this canvas into g
        /// </summary>
        public override void Draw(Graphics g)
        {
            if (visibleLayerCount() > 0)
            {
                SetExtent(g);
            }
            foreach (Layer l in _layers)
                if (l.visible)
                {
                    try
                    {
                        l.Paint(g, AtX, AtY);
                    }
                    catch (OverflowException e)
                    {
                        string s = e.Message;
                    }
                }

            if (this.Overlay != null)
                this.DrawOverlayImage(g);

            if (AxisToFinishDrawing != null)
            {
                AxisToFinishDrawing.DrawAxisPart2(g);
                AxisToFinishDrawing = null;
            }


        }

        private void DrawOverlayImage(Graphics g)
        {
            RectangleF newrect;
            RectangleF oldclip;

            oldclip = g.ClipBounds;


            newrect = new RectangleF(oldclip.Left, g.ClipBounds.Bottom, g.ClipBounds.Width, -g.ClipBounds.Height);

            g.DrawImage(this.Overlay, newrect);
        }

        /// <summary>
        /// Get/sets the overlay image for this view.
        /// </summary>
        [DefaultValue(null)]
        public Image Overlay
        {
            get;
            set;
        }

        /// <summary>
        /// Retrieve a list of the current layers
        /// </summary>
        /// <returns>Array contain all the current layers</returns>
        public Layer[] currentLayers()
        {
            return _layers.ToArray();
        }


        /// <summary>
        /// Determine whether this canvas contains the given layer
        /// </summary>
        /// <param name="l">The layer to search for</param>
        /// <returns>True if this canvas contains the layer, false otherwise</returns>
        public bool ContainsLayer(Layer l)
        {
            foreach (Layer c in _layers)
                if (l.Name.Equals(c.Name)) //possible alias matches...
                {
                    if (l.data == null)
                        if (c.data != null)
                            continue;
                        else
                            return true;
                    if (l.data.equalData(c.data))
                        return true;
                }
            return false;
        }


        /// <summary>
        /// Find out where the mouse was clicked, or where you want to look
        /// </summary>
        /// <param name="g">The graphics context the view lives in</param>
        /// <param name="x">the pixel x coordinate on the screen to lookup</param>
        /// <param name="y">the pixel y</param>
        /// <returns>The coordinate on the screen in (east, north) UTM</returns>
        public override TIME.DataTypes.Coordinate CoordinateOf(Graphics g, int x, int y)
        {
            Matrix store = g.Transform;
            if (visibleLayerCount() > 0)
                SetExtent(g);
            Matrix m = g.Transform;
            m.Invert();
            PointF[] p = new PointF[1];
            p[0] = new PointF(x, y);
            m.TransformPoints(p);

            g.Transform = store;
            m.Dispose();
            store.Dispose();

            return new Coordinate(AtX.InverseFunction(p[0].X), AtY.InverseFunction(p[0].Y));
        }

        /// <summary>
        /// Gets the location, in graphics context pixel coordinates, for a specified NORTHING and EASTING
        /// </summary>
        /// <param name="g">The graphics context this view lives in</param>
        /// <param name="e">Easting in Metres (northern hemisphere UTM)</param>
        /// <param name="n">Northing in Metres (northern hemisphere UTM)</param>
        /// <returns>The pixel location on the screen you would find the point at.</returns>
        public override Point PixelFor(Graphics g, double e, double n)
        {
            Matrix store = g.Transform;
            if (visibleLayerCount() > 0)
            {
                CalculateExtent();
                SetExtent(g);
            }
            PointF[] p = new PointF[1];
            p[0] = new PointF((float)AtX.Function(e), (float)AtY.Function(n));
            using (Matrix m = g.Transform)
                m.TransformPoints(p);
            g.Transform = store;
            store.Dispose();

            return new Point((int)(p[0].X), (int)(p[0].Y));
        }


        #region events

        public event LayerChanged OnLayerAdded;

        public event LayerChanged OnLayerInserted;
        
        public event LayerChanged OnLayerRemoved;

        /// <summary>
        /// Fired when the extents are NOT zoomed.  It gives you the proposed new NSWE coordinates,
        /// and you can modify them if you want.
        /// </summary>
        [Description("Fired when the extents are NOT zoomed. It gives you the proposed new NSWE coordinates, and you can modify them if you want.")]
        public event DefaultExtentsHandler DefaultExtents;

        #endregion events

        /// <summary>
        /// Add a layer to the canvas
        /// </summary>
        /// <param name="l">The Layer to add, should NOT be NULL!</param>
        public override void AddLayer(Layer l)
        {
            _layers.Add(l);
            l.subscribe(this);
            l.addedToView(this);
            if (_layers.Count == 1)
                ResetExtent();
            Redraw();
            if (OnLayerAdded != null)
                OnLayerAdded(l);
        }

        /// <summary>
        /// Insert a layer into a canvas
        /// </summary>
        /// <param name="index">The point to insert the layer</param>
        /// <param name="l">The layer to insert</param>
        public override void InsertLayer(int index, Layer l)
        {
            _layers.Insert(index, l);
            l.subscribe(this);
            l.addedToView(this);
            Redraw();
            if (OnLayerInserted != null)
                OnLayerInserted(l);
        }

        /// <summary>
        /// Remove a given layer (by reference) from a canvas
        /// </summary>
        /// <param name="l">The layer to remove</param>
        public override void RemoveLayer(Layer l)
        {
            l.unsubscribe(this);
            l.removedFromView(this);
            _layers.Remove(l);
            Redraw();
            if (OnLayerRemoved != null)
                OnLayerRemoved(l);
        }

        /// <summary>
        /// Given an index, retrieves a layer
        /// </summary>
        /// <param name="i">The index of the layer</param>
        /// <returns>The requested layer, or null.</returns>
        public Layer item(int i)
        {
            return Layers[i];
        }

        /// <summary>
        /// Qualify the extent to fit into 
        /// </summary>
        public void ResetExtent()
        {
            _useFixedExtent = false;
            CalculateExtent();
            notify();
        }

        /// <summary>
        /// Used by this class when extending the CANVAS's extent.
        /// </summary>
        public static void MergeExtent(Layer l, ref double w, ref double n, ref double e, ref double s)
        {
            double lw = l.West;
            double le = l.East;
            double ls = l.South;
            double ln = l.North;
            if (lw > _minFloat)
                w = Math.Min(w, lw);
            if (le < _maxFloat)
                e = Math.Max(e, le);
            if (ls > _minFloat)
                s = Math.Min(s, ls);
            if (ln < _maxFloat)
                n = Math.Max(n, ln);

            if ((Math.Abs(w - e) < 0.0000001))
                e += 0.01;
            if ((Math.Abs(n - s) < 0.0000001))
                n += 0.01;
        }



        public override void SetExtent(Graphics g)
        {
            double va = Transform(_viewWest, this.AtX);
            double vb = Transform(_viewEast, this.AtX);
            double vd = Transform(_viewNorth, this.AtY);
            double vc = Transform(_viewSouth, this.AtY);

            // Clip to the unit square prior to scaling.
            //		Needed due to unit square changing occasionally (when ScaleUnit is used),
            //		at which point perhaps problematic coordinates will no longer be drawn.
            g.SetClip(new RectangleF(0, 0, 1, 1));


            if (Constrained)
            {

                // a) transform these coordinates to the current viewport
                PointF[] p = new PointF[2];
                p[0] = new PointF(0, 0);
                p[1] = new PointF(1, 1);
                using (Matrix m = g.Transform)
                    m.TransformPoints(p);


                // b) compute the ratios necessary to scale the viewport accordingly
                double height = p[1].Y - p[0].Y;
                double width = p[1].X - p[0].X;
                double r = (vb - va) / (vd - vc);
                double screenratio = width / height;

                double ex, ey;

                // c) translate the viewport so that it's centred
                if (screenratio > r)
                {
                    ex = (width - height * r) / 2.0 / width;
                    ey = 0.0;
                }
                else
                {
                    ex = 0.0;
                    ey = (height - width / r) / 2.0 / height;
                }

                double sx = 1 - 2 * ex;
                double sy = 1 - 2 * ey;

                g.TranslateTransform((float)ex, (float)ey, MatrixOrder.Prepend);
                // d) scale the viewport
                g.ScaleTransform((float)sx, (float)sy, MatrixOrder.Prepend);


                // e) Fix the canvas extents
                double wh, hh;
                if (sx > 0)
                    wh = (vb - va) / (sx);
                else
                    wh = double.MaxValue;
                if (sy > 0)
                    hh = (vd - vc) / (sy);
                else
                    hh = double.MaxValue;
                double W = va - ex * wh;
                double N = vc - ey * hh;
                _west = this.AtX.InverseFunction(W);
                _east = this.AtX.InverseFunction(W + wh);
                _north = this.AtY.InverseFunction(N + hh);
                _south = this.AtY.InverseFunction(N);
                prevGraphicRows = (float)height;
                prevGraphicCols = (float)width;
            }
            else
            {
                _west = _viewWest;
                _east = _viewEast;
                _north = _viewNorth;
                _south = _viewSouth;
            }
            double scale = 1f / (vb - va);
            double scale2 = 1f / (vd - vc);

            // f) Scale and translate the viewport to where the data is
            g.ScaleTransform((float)scale, -(float)scale2, MatrixOrder.Prepend);
            g.TranslateTransform((float)-va, (float)-vd, MatrixOrder.Prepend);
        }

        /// <summary>
        /// Returns the layer appropriate to draw a given data object 
        /// </summary>
        /// <param name="d">The data to search for</param>
        /// <returns>A layer suitable for visualisation, most likely of the appropriate dimension.  Throws Exception on no match</returns>
        public static Layer LayerFor(Data d)
        {
            // Get a finder that will find classes that implement the 
            //	Layer class
            Finder f = new Finder(typeof(Layer), Assembly.GetAssembly(typeof(Layer)));

            Type[] matches = f.typesWorkingWith(d.GetType(), true);

            if (matches.Length == 0)
                throw new Exception("No layer for " + d.GetType().Name);

            Type bestmatch;
            if (matches.Length == 1)
                bestmatch = matches[0];
            else
            {
                matches = f.typesWorkingWith(d.GetType(), false);

                if (matches.Length != 1)
                    throw new Exception("Could not unambiguously find a layer for " + d.GetType().Name);
                bestmatch = matches[0];
            }

            Object l = bestmatch.GetConstructor(new Type[] { d.GetType() }).Invoke(new object[] { d });
            return (Layer)l;
        }

        /// <summary>
        /// Transform the value according to the supplied transform type
        /// </summary>
        /// <param name="val">Value to transform</param>
        /// <param name="at">type of transform</param>
        /// <returns>transformed value</returns>
        protected static double Transform(double val, AxisTransform at)
        {
            return AxisTransform.Transform(val, at);
        }

        /// <summary>
        /// Zooms the view to the given extent.
        /// </summary>
        /// <param name="w">West extent (meters)</param>
        /// <param name="n">North extent</param>
        /// <param name="e">East extent</param>
        /// <param name="s">South extent</param>
        public void ZoomToFit(double w, double n, double e, double s)
        {
            _useFixedExtent = true;
            _viewWest = w;
            _viewEast = e;
            _viewNorth = n;
            _viewSouth = s;
            double va = Transform(_viewWest, this.AtX);
            double vb = Transform(_viewEast, this.AtX);
            double vd = Transform(_viewNorth, this.AtY);
            double vc = Transform(_viewSouth, this.AtY);

            /*
             * do the math to establish the actual canvas we want
             * */
            if (Constrained)
            {
                double height = prevGraphicRows;
                double width = prevGraphicCols;
                double r = (vb - va) / (vd - vc);
                double screenratio = width / height;

                double ex, ey;

                // c) translate the viewport so that it's centred
                if (screenratio > r)
                {
                    ex = (width - height * r) / 2.0 / width;
                    ey = 0.0;
                }
                else
                {
                    ex = 0.0;
                    ey = (height - width / r) / 2.0 / height;
                }

                double sx = 1 - 2 * ex;
                double sy = 1 - 2 * ey;

                double wh, hh;
                if (sx > 0)
                    wh = (vb - va) / (sx);
                else
                    wh = double.MaxValue;
                if (sy > 0)
                    hh = (vd - vc) / (sy);
                else
                    hh = double.MaxValue;
                double W = va - ex * wh;
                double N = vc - ey * hh;

                _west = this.AtX.InverseFunction(W);
                _east = this.AtX.InverseFunction(W + wh);
                _north = this.AtY.InverseFunction(N + hh);
                _south = this.AtY.InverseFunction(N);
            }
            else
            {
                //we want exactly that which was asked
                _west = _viewWest;
                _east = _viewEast;
                _north = _viewNorth;
                _south = _viewSouth;
            }
            checkExtent();
            Redraw();
        }

        /// <summary>
        /// Finds a canvas somewhere within the model chain
        /// </summary>
        /// <returns>None or exactly 1 canvas</returns>
        public static Canvas FindCanvas(ViewDecorator vd)
        {
            ViewDecorator v = vd;
            while (v != null && !(v.View is Canvas))
                v = v.View as ViewDecorator;
            return v != null ? (Canvas)v.View : null;
        }

        public void OverrideAspectRatio(int width, int height)
        {
            float tmpX = this.prevGraphicCols;
            prevGraphicCols = width;
            float tmpY = this.prevGraphicRows;
            prevGraphicRows = height;
            ZoomToFit(this._west, this._north, this._east, this._south);
            this.prevGraphicCols = tmpX;
            this.prevGraphicRows = tmpY;
        }

    }

    public class DefineExtentsArgs : EventArgs
    {
        public double West;
        public double North;
        public double East;
        public double South;

        private Canvas parent;

        public DefineExtentsArgs(double w, double n, double e, double s, Canvas c)
        {
            this.West = w;
            this.East = e;
            this.North = n;
            this.South = s;
            this.parent = c;
        }

        public bool SnapToXOrigin
        {
            get { return parent.SnapToXOrigin; }
        }

        public bool SnapToYOrigin
        {
            get { return parent.SnapToYOrigin; }
        }

    }
}
