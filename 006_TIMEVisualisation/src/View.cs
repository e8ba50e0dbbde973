using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using TIME.Core;
using TIME.DataTypes;
using TIME.Tools;
using TIME.Visualisation.Decorators;


namespace TIME.Visualisation
{
    [TypeConverterAttribute(typeof(ViewConverter))]
    public abstract class View : Subject, Observer
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public abstract bool Constrained { get; set; }

        [Browsable(false)]
        public abstract Coordinate NorthEast { get; }

        [Browsable(false)]
        public abstract Coordinate SouthWest { get; }

        [Browsable(false)]
        public abstract TIME.Core.Data[] Data { get;}

        /// <summary>
        /// This is called when the CANVAS has been told that its contents changed
        /// </summary>
        /// <param name="s">Subject</param>
        public abstract void update(Subject s);
        
        /// <summary>
        /// Handles the Draw command for the view
        /// </summary>
        /// <param name="g">The graphics context to draw into</param>
        public abstract void Draw(Graphics g);


        /// <summary>
        /// Updates the extent of this view
        /// </summary>
        public abstract void CalculateExtent();

        public abstract void AddLayer(Layer l);

        public abstract void InsertLayer(int index, Layer l);

        public abstract void RemoveLayer(Layer l);

        /// <summary>
        /// Sets the drawing context according to AtX and AtY
        /// </summary>
        /// <param name="g">the device to prepare for drawing</param>
        public abstract void SetExtent(Graphics g);


        /// <summary>
        /// Maps device coordinates to world coordinates.  Works for all types of Views.
        /// </summary>
        /// <param name="g">The graphics context initial state</param>
        /// <param name="x">the x of the coordinate</param>
        /// <param name="y">the y of the coordinate</param>
        /// <returns>a lat/long coordinate of the model coordinates for the device</returns>
        public abstract Coordinate CoordinateOf(Graphics g, int x, int y);


        /// <summary>
        /// Finds out where on the device a model coordinate would be drawn.
        /// </summary>
        /// <param name="g">The graphics context of the device to draw into</param>
        /// <param name="e">the easting.</param>
        /// <param name="n">the northing</param>
        /// <returns>Point indicating where </returns>
        public abstract Point PixelFor(Graphics g, double e, double n);


        /// <summary>
        /// Clears the view
        /// </summary>
        public abstract void Clear();

        /// <summary>
        /// Prepares the view for drawing by scaling the view axes to a unit square.
        /// </summary>
        /// <param name="g">The graphics context being scaled</param>
        /// <param name="width">Width of the unit square</param>
        /// <param name="height">Height of the unit square</param>
        public void ConfigureUnitSquare(Graphics g, int width, int height)
        {
            ConfigUnitSquare(g, width, height);
        }

        /// <summary>
        /// Scales the display context so subsequent points are in the range 0..1.
        /// </summary>
        /// <param name="g">The graphics display context</param>
        /// <param name="width">Unit width</param>
        /// <param name="height">Unit height</param>
        public static void ConfigUnitSquare(Graphics g, int width, int height)
        {
             g.ScaleTransform((float)width,(float) height, MatrixOrder.Prepend);
        }


        /// <summary>
        /// Makes a copy of this view/subject
        /// </summary>
        /// <returns>A new view.</returns>
        public abstract View Clone();

        public void Redraw()
        {
            notify();
        }

        public override string ToString()
        {
            return this.GetType().Name;
        }

        protected View()
        {
            ;
        }
    }
}
