/*
 * Defines the base for everything drawn on a canvas: a subject that exposes its data, extent and
 * legend group and paints through X and Y axis transforms. A layer that is also an Observer is
 * subscribed to its data when it is added to a view or given data through setData, and
 * unsubscribed when it is removed. Removal also disposes a layer that is IDisposable. SpatialLayer
 * paints without axis transforms and colours its data through a colour scheme that is built
 * lazily.
 */
using System;
using System.Drawing;
using TIME.Visualisation.Decorators;
using TIME.Core;
using TIME.DataTypes;
using System.Drawing.Drawing2D;
using TIME.Visualisation.Colors;

namespace TIME.Visualisation
{
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public abstract class Layer : Subject, IDataProvider
    {
        #region Constructors
        protected Layer() {
            _constrained = false;
            LegendFormatString = "g";
        }
        #endregion

        #region Methods
        protected virtual float adjustPensize(Graphics g)
        {
            // Pen width scales with the clip area: a clip of 600 by 300 gives 300 / 300 = 1. The X
            // and Y variants use only the width or only the height.
            RectangleF rect = g.ClipBounds;
            float minlength = Math.Min(rect.Width, rect.Height);
			float currentPenSize = minlength / 300;
            return currentPenSize;
        }

        protected virtual float adjustXPensize(Graphics g)
        {
            RectangleF rect = g.ClipBounds;
            float length = rect.Width;
			float currentPenSize = length / 300;
            return currentPenSize;
        }

        protected virtual float adjustYPensize(Graphics g)
        {
            RectangleF rect = g.ClipBounds;

            float length = rect.Height;
			float currentPenSize = length / 300;
            return currentPenSize;
        }

        protected bool isNaNOrInfinity(double y)
        {
            return Double.IsNaN(y) || Double.IsInfinity(y);
        }
        #endregion

        #region Object Members
        public override string ToString()
        {
            // The display name falls back from Name to the data's name and then to the class name.
            if (Name != "")
                return Name;
            if (data != null && data.name != "")
                return data.name;
            return GetType().Name;
        }
        #endregion

        #region ILayer Members
        // A text representation of the value(s) that the layer holds at the given position
        public virtual string valueFor(Coordinate c)
        {
            return "-";
        }

        public virtual string layerSpecialText(Coordinate c)
        {
            return "-";
        }

        [System.ComponentModel.Browsable(false)]
        public abstract Data data { get; }

        public virtual void removedFromView(Canvas c) {
            // If for any reason this layer is on screen and the view no
            // longer exists, the layer in question will cease responding
            // to data updates (and by implication will stop showing them).
            if (data != null && this is Observer && data.IsSubscribed((Observer)this))
                data.unsubscribe((Observer)this);

            // If this layer is an IDisposable, call dispose
            if (this is IDisposable)
                (this as IDisposable).Dispose();

            
        }
        /// <summary>
        /// The subscription check stops a layer that is added again from being subscribed twice.
        /// </summary>
        public virtual void addedToView(Canvas c) {
            if (data != null && this is Observer && !data.IsSubscribed((Observer)this))
                data.subscribe((Observer)this);
        }

        public virtual string hintFor(Coordinate c) {
            // With valueFor and layerSpecialText not overridden, a hint reads "(E:1.5,N:2), Value:
            // -, -".
            string strValue  = "(E:" + c.E + ",N:" + c.N + "), ";
            strValue += "Value: " + valueFor(c)+", ";
            strValue += layerSpecialText(c);
            return strValue;
        }
        #endregion

        #region variables
        protected bool _constrained = false;
        protected bool _showInLegend = true;
        protected bool _visible = true;
        public string Name = "";
        #endregion

        #region Properties
        [System.ComponentModel.Browsable(false)]
        public virtual bool constrained
        {
            get { return _constrained; }
            set
            {
                // constrained and visible notify only when the value actually changes, while
                // showInLegend notifies on every set.
                if (value != _constrained)
                {
                    _constrained = value;
                    notify();
                }
            }
        }

        [System.ComponentModel.Description("Should this layer appear in the legend.")]
        [System.ComponentModel.DefaultValue(true)]
        public bool showInLegend
        {
            get { return _showInLegend; }
            set
            {
                _showInLegend = value;
                notify();
            }
        }

        [System.ComponentModel.Description("True if this layer is visible on the graph")]
        [System.ComponentModel.Browsable(true)]
        public virtual bool visible
        {
            get { return _visible; }
            set
            {
                if (value != _visible)
                {
                    _visible = value;
                    notify();
                }
            }
        }


        public string LegendFormatString { get; set; }

        /// <summary>
        /// Never null: a layer without data returns an empty array.
        /// </summary>
        public virtual Data[] dataSets
        {
            get
            {
                //the datasets included by default
                if (data != null)
                    return new Data[] { data };
                else
                    return new Data[] {};
            }
        }
        #endregion
        #region IViewObject Members

        [System.ComponentModel.Browsable(false)]
        public abstract double East { get; }

        [System.ComponentModel.Browsable(false)]
        public abstract double West { get; }

        [System.ComponentModel.Browsable(false)]
        public abstract double North { get; }

        [System.ComponentModel.Browsable(false)]
        public abstract double South { get; }

        [System.ComponentModel.Browsable(false)]
        public abstract LegendItemGroup LegendItemGroup{get;}

        
        #endregion

        #region Methods
        protected virtual void setData(Data d, ref Data reference)
        {
            // The old data loses this layer as an observer before the field is replaced, and the
            // new data notifies at once so its observers refresh. Passing the field by reference
            // lets a subclass point this at whichever of its own fields holds the data.
            if (reference != null && this is Observer)
                reference.unsubscribe((Observer)this);
            reference = d;
            if (reference != null)
            {
                // Only subscribe if it doesn't try to subscribe to itself
                if (this is TIME.Core.Observer)
                    reference.subscribe((TIME.Core.Observer)this);
                reference.notify();
            }
        }

        protected double Transform(double val, AxisTransform at)
        {
            return AxisTransform.Transform(val, at);
        }

        public abstract void Paint(Graphics g, AxisTransform atX, AxisTransform atY);

        // Make a clone of this layer, sharing data sets with it
        public Layer Clone()
        {
            // MemberwiseClone makes a shallow copy, so the clone shares the data and every other
            // referenced object with the original.
            return (Layer)this.MemberwiseClone();
        }
        #endregion
    }

    public abstract class SpatialLayer : Layer
    {
        public static readonly Coordinate NO_COORDIMATE = new Coordinate();

        #region Variables
        protected ColorScheme _colorScheme;
        #endregion

        #region Properties
        public ColorScheme colorScheme
        {
            get
            {
                // The first read calls configureColorScheme, which assigns through the setter, so
                // that first read also subscribes and notifies.
                if (_colorScheme == null)
                    configureColorScheme();
                return _colorScheme;
            }
            set
            {
                // Moving the subscription to the new scheme lets scheme changes reach this layer
                // when it is an Observer.
                if (_colorScheme != null && this is Observer)
                    _colorScheme.unsubscribe((Observer)this);
                _colorScheme = value;
                if (_colorScheme != null && this is Observer)
                    _colorScheme.subscribe((Observer)this);
                notify();
            }
        }
        #endregion

        #region Methods
        protected SpatialLayer()
        {
            // Spatial layers start constrained, unlike the base default.
            this._constrained = true;
        }

        public abstract void Paint(Graphics g);

        public override void Paint(Graphics g, AxisTransform atX, AxisTransform atY)
        {
            // The axis transforms are not passed on; painting depends only on the graphics object.
            Paint(g);
        }

        protected virtual void configureColorScheme()
        {
            // Classified data with at least one category gets a discrete scheme over those
            // categories. Unclassified data, or classified data with none, gets a continuous
            // scheme.
            if (data != null && data.classified)
            {
                var cats = getCategories(data);
                if (cats.Count > 0)
                    colorScheme = new DiscreteColorScheme(cats);
                else
                    colorScheme = new ContinuousColorScheme();
            }
            else
                colorScheme = new ContinuousColorScheme();
        }

        /// <summary>
        /// Subclasses can override this to supply categories other than the data's own.
        /// </summary>
        public virtual BiDictionary<double, object> getCategories(Data d) {
            return d.Categories;
        }
        #endregion
    }
}
