/*
 * Abstract base holding the styling settings shared by graph layers: line colour, dash style, pen
 * width, cursor, point display and smoothing mode. Each setter stores its value and calls notify
 * so that observers pick up the change. Point settings live in a PointInfo that is created on
 * demand and reports back to the layer through update, which each subclass implements.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using TIME.Core;
using TIME.Visualisation.LegendItems;
using TIME.Visualisation.Plotting;

namespace TIME.Visualisation.Layers
{
    public abstract class GraphLayerBase : Layer, ISmoothingMode, Observer
    {
        protected DashStyle _dashStyle;
        protected bool _drawCursor;
        protected Color _lineColor;
        protected bool _pointColorIsLineColor;
        protected Color _pointFill;
        protected Color _pointOutline;
        protected int _pointSize;
        protected bool _showlines;

        protected bool _showPoints;
        private SmoothingMode _smoothingMode;
        protected int _penWidth = 2;
        /// <summary>
        /// This stays null until something reads Points, which creates it and subscribes this layer
        /// to it.
        /// </summary>
        protected PointInfo _pointInfo; // made (and subscribed to) by Points

        #region attributes

        public abstract override LegendItemGroup LegendItemGroup { get; }
        [Description("Properties regarding point visualisation")]
        public PointInfo Points
        {
            get
            {
                if (_pointInfo == null)
                {
                    _pointInfo = new PointInfo();
                    _pointInfo.subscribe(this);
                }
                return _pointInfo;
            }
        }
        
        /// <summary>
        /// Forwards to lineColor, so setting it notifies observers and, while the fill is linked,
        /// also changes the point fill.
        /// </summary>
        [Obsolete("Deprecated on the 28 Jan 2005, Only here for backward compatability"), Browsable(false)]
        public Color Colour
        {
            get { return lineColor; }
            set { lineColor = value; }
        }

        [DefaultValue(1), Browsable(true)]
        [Description("Line width in pixels")]
        public int PenWidth
        {
            get { return _penWidth; }
            set { _penWidth = value; notify(); }
        }

        public bool drawCursor
        {
            get { return _drawCursor; }
            set
            {
                _drawCursor = value;
                notify();
            }
        }

        public DashStyle dashStyle
        {
            get { return _dashStyle; }
            set
            {
                _dashStyle = value;
                notify();
            }
        }

        public Color lineColor
        {
            get { return _lineColor; }
            set
            {
                _lineColor = value;
                // While the point colour is tied to the line colour, every line colour change also
                // sets the fill. Nothing in this class sets that flag, so subclasses decide
                // whether the link starts active.
                if (_pointColorIsLineColor == true)
                    _pointFill = value;
                notify();
            }
        }

        public bool showPoints
        {
            get { return _showPoints; }
            set
            {
                _showPoints = value;
                notify();
            }
        }

        public int pointSize
        {
            get { return _pointSize; }
            set
            {
                _pointSize = value;
                notify();
            }
        }

        public Color pointFill
        {
            get { return _pointFill; }
            set
            {
                _pointFill = value;
                // An explicit fill breaks the link, so later lineColor changes no longer touch the
                // fill.
                _pointColorIsLineColor = false;
                notify();
            }
        }

        public Color pointOutline
        {
            get { return _pointOutline; }
            set
            {
                _pointOutline = value;
                notify();
            }
        }

        public bool ShowLines
        {
            get { return _showlines; }
            set
            {
                _showlines = value;
                notify();
            }
        }

        
        public SmoothingMode smoothingMode
        {
            get { return _smoothingMode; }
            set
            {
                _smoothingMode = value;
                notify();
            }
        }

        #endregion
        /// <summary>
        /// Receives notifications from subscribed subjects, including the PointInfo made by Points.
        /// </summary>
        public abstract void update(Subject s);
    }
}
