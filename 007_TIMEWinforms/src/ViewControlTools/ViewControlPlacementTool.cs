/*
 * Reports where the user clicks on the map. While attached to a view control it shows a hand
 * cursor, and on each mouse release it converts the pixel position to a world coordinate and
 * raises Placed with it. hookup saves the control's cursor and detach restores it, so detach must
 * follow hookup.
 */
namespace TIME.Winforms.ViewControlTools
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using TIME.DataTypes;

    [ToolboxItem(true)]
    [SuppressMessage(
        "Microsoft.Maintainability",
        "CA1506:AvoidExcessiveClassCoupling",
        Justification = "This is a UI that is definitely dependent on many system parameters.")]
    public class ViewControlPlacementTool : ViewControlTool
    {
        private System.Windows.Forms.Cursor _oldCursor;

        public ViewControlPlacementTool()
        {
            menuName = "Place";
        }

        public event PlacementEventHandler Placed;

        protected override void hookup()
        {
            control.MouseUp += mouseUp;
            // Saved before replacing it so that detach can put back whatever cursor the control
            // had.
            _oldCursor = control.Cursor;
            control.Cursor = System.Windows.Forms.Cursors.Hand;
        }

        public override void detach()
        {
            control.MouseUp -= mouseUp;
            control.Cursor = _oldCursor;
        }

        protected void mouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Any mouse button triggers this, and with no subscribers the click is ignored.
            if (Placed != null)
            {
                Placed(this, new PlacementEventArgs(control.worldCoordinate(e.X, e.Y)));
            }
        }

        public delegate void PlacementEventHandler(object sender, PlacementEventArgs e);

        public class PlacementEventArgs : System.EventArgs
        {
            public PlacementEventArgs(Coordinate location)
            {
                Location = location;
            }

            public Coordinate Location { get; set; }
        }
    }
}
