/*
 * Changes the top map layer's colour scheme with the mouse wheel. Each wheel event scales the
 * wheel delta down by 60, passes it to the ColorModifier of the last layer on the canvas, and then
 * redraws. A top layer that is not a SpatialLayer with a ColorModifier scheme is left as it is.
 */
namespace TIME.Winforms
{
    using System.ComponentModel;
    using System.Drawing;
    using TIME.DataTypes;
    using TIME.Visualisation;
    using TIME.Visualisation.Colors;

    [ToolboxBitmap(typeof(ViewControlTransparencyTool), "Resources.ViewControlTransparencyTool.bmp")]
    [ToolboxItem(true)]
    public class ViewControlTransparencyTool : ViewControlTool
    {
        public ViewControlTransparencyTool()
        {
            menuName = "Transparency";
        }

        protected override void hookup()
        {
            control.MouseWheel += scrollMouse;
        }

        public override void detach()
        {
            control.MouseWheel -= scrollMouse;
        }

        protected void scrollMouse(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Canvas canvas = control.Canvas;
            if (canvas.Layers.Count > 0
                && canvas.Layers[canvas.Layers.Count - 1] is SpatialLayer)
            {
                SpatialLayer layer = (SpatialLayer)canvas.Layers[canvas.Layers.Count - 1];
                if (layer.colorScheme is ColorModifier
                    || layer.colorScheme is ColorModifier)
                {
                    double delta = e.Delta;
                    // A standard wheel notch of 120 gives 2, and a reverse notch gives -2. The
                    // value is passed as the first adjust argument, with the other three set to
                    // zero.
                    double transparencyDelta = delta / 60;
                    if (transparencyDelta <= 255 && transparencyDelta >= -255)
                    {
                        ((ColorModifier)layer.colorScheme).adjust(transparencyDelta, 0, 0, 0);
                    }
                }
            }

            // Redraw runs on every wheel event, even when nothing was adjusted.
            control.Redraw();
        }
    }
}
