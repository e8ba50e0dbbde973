/*
 * Defines three preset styles for time-series layers. Each preset gives a display name, a
 * thumbnail and a pair of methods: canApplyChanges says whether a layer fits, and applyChanges
 * overwrites that layer's drawing settings. The two subclasses run the basic reset first and then
 * turn on either uncertainty lines or yellow circle markers. Callers should check canApplyChanges
 * before calling applyChanges, because applyChanges casts the layer without checking its type.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using TIME.Visualisation;
using TIME.Visualisation.Symbols;

namespace TIME.Winforms.ViewEditing.LayerEditors
{
    public class TimeSeriesLayerBasic : IBasicLayerEditor
    {
        public virtual string Name
        {
            get { return "Basic"; }
        }

        public virtual Image getImage(Size size)
        {
            // Scales the resource picture onto a new 32-bit ARGB bitmap of the requested size, and
            // the caller owns the returned bitmap.
            Bitmap bm =  new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
            Graphics graph = Graphics.FromImage(bm);
            graph.DrawImage(Properties.Resources.TimeSeriesBasic, 0, 0, size.Width, size.Height);
            graph.Dispose();
            return bm;
        }

        public virtual void applyChanges(Visualisation.Layer l)
        {
            // This direct cast throws for any other layer type, so it relies on canApplyChanges
            // having returned true.
            Visualisation.Layers.TimeSeriesLayer layer = (Visualisation.Layers.TimeSeriesLayer)l;
            layer.dashStyle = DashStyle.Solid;
            layer.PenWidth = 1;
            layer.Points.DrawPoints = false;
            layer.smoothingMode = SmoothingMode.None;
            // Leaves a plain solid one-pixel line with no markers, smoothing or uncertainty, which
            // undoes the extras set by the other presets.
            layer.Uncertainty.ShowUncertainty = false;
        }

        public virtual bool canApplyChanges(Visualisation.Layer l)
        {
            return (l is Visualisation.Layers.TimeSeriesLayer);
        }
    }

    public class TimeSeriesLayerUncertainty:TimeSeriesLayerBasic
    {
        public override string Name
        {
            get { return "Uncertainty"; }
        }

        public override Image getImage(Size size)
        {
              Bitmap bm =  new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
              Graphics graph = Graphics.FromImage(bm);
              // Unlike the other presets, this thumbnail is a solid purple fill rather than a
              // resource image.
              graph.Clear(Color.Purple);
              graph.Dispose();
            return bm;
        }

        public override void applyChanges(Visualisation.Layer l)
        {
            // The base reset must run first, because it hides uncertainty and this method then
            // turns it back on with line display.
            base.applyChanges(l);
           Visualisation.Layers.TimeSeriesLayer layer = (Visualisation.Layers.TimeSeriesLayer)l;

           layer.Uncertainty.ShowUncertainty = true;
           layer.Uncertainty.DisplayMethod = Visualisation.Layers.UncertaintyDisplayMethod.Line;
        }

        public override bool canApplyChanges(Visualisation.Layer l)
        {
            if (l is Visualisation.Layers.TimeSeriesLayer)
            {
                Visualisation.Layers.TimeSeriesLayer layer = (Visualisation.Layers.TimeSeriesLayer)l;

                // A time-series layer whose series has null uncertainty gets false, so this preset
                // is only offered where there is uncertainty data to draw.
                if (layer.timeSeries.uncertainty != null)
                    return true; 
            }

            return false;
        }
    }

    public class TimeSeriesLayerPoints : TimeSeriesLayerBasic
    {
        public override string Name
        {
            get { return "Basic + Points"; }
        }

        public override Image getImage(Size size)
        {
            Bitmap bm =  new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
            Graphics graph = Graphics.FromImage(bm);
            graph.DrawImage(Properties.Resources.TimeSeriesBasic_Points, 0, 0, size.Width, size.Height);
            graph.Dispose();
            return bm;
        }

        public override void applyChanges(Visualisation.Layer l)
        {
            // Runs before SetupPoints because the base reset sets DrawPoints to false, and
            // SetupPoints then turns it back on.
            base.applyChanges(l);
            Visualisation.Layers.TimeSeriesLayer layer = (Visualisation.Layers.TimeSeriesLayer)l;

            SetupPoints(layer);
        }

        public override bool canApplyChanges(Visualisation.Layer l)
        {
            return (l is Visualisation.Layers.TimeSeriesLayer);
        }

        private static void SetupPoints(Visualisation.Layers.TimeSeriesLayer tsl)
        {
            // Draws size 4 yellow circles with a black outline at each point.
            tsl.Points.DrawPoints = true;
            tsl.Points.Symbol = new Circle();
            tsl.Points.PointFill = Color.Yellow;
            tsl.Points.PointOutline = Color.Black;
            tsl.Points.PointSize = 4;
        }
    }
}
