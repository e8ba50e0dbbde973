using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using TIME.Visualisation;
using TIME.DataTypes;

namespace TIME.Winforms
{
    /// <summary>
    /// The ViewControlPanTool gives a ViewControl the ability to pan.  A user can drag a plot with the mouse, and it will follow.  
    /// This is accomplished by changing the extent of the canvas in response to the mouse being dragged.
    /// </summary>
    /// <remarks><para>Attaches to: ViewControl only</para></remarks>
    [ToolboxBitmap(typeof(ViewControlPanTool), "Resources.ViewControlPanTool.bmp")]
    [ToolboxItem(true)]
    public class ViewControlPanTool : ViewControlTool
    {
        /// <summary>
        /// Create a new ViewControlPanTool tool
        /// </summary>
        public ViewControlPanTool()
        {
            menuName = "Pan";
            activeButton = MouseButtons.Left;

            active = false;   
        }

        /// <summary>
        /// Called when the tool is attached to the ViewControl.  The tool sets
        /// the cursor to the _cursor and attaches event handlers
        /// </summary>
        protected override void hookup()
        {
            _oldCursor = control.Cursor;
            control.Cursor = _cursor;  

            control.MouseDown += new MouseEventHandler(mouseDown);
            control.MouseMove += new MouseEventHandler(mouseMove);
            control.MouseUp += new MouseEventHandler(mouseUp);
            control.DoubleClick += new System.EventHandler(doubleClick);
            control.KeyDown +=new KeyEventHandler(Control_KeyDown);
        }

        /// <summary>
        /// Called when the tool is detached from the ViewControl.  The tool restores the cursor to its
        /// previous appearance and removes its event handlers from the ViewControl
        /// </summary>
        public override void detach()
        {
            if (_oldCursor != null)
            {
                control.Cursor = _oldCursor;
            }
			control.MouseDown -= new MouseEventHandler(mouseDown);
			control.MouseMove -= new MouseEventHandler(mouseMove);
            control.MouseUp -= new MouseEventHandler(mouseUp);
            control.DoubleClick -= new System.EventHandler(doubleClick);
            control.KeyDown -= new KeyEventHandler(Control_KeyDown); 
		}

        /// <summary>
        /// Pan State, on or off
        /// </summary>
        protected bool active;

        /// <summary>
        /// The start point for the pan tool
        /// </summary>
        protected Point start;
        
        /// <summary>
        /// The cursor 
        /// </summary>
        protected Cursor _cursor = Cursors.SizeAll;
        protected Cursor _oldCursor = null;
        
        /// <summary>
        /// The direction in which panning is enabled
        /// </summary>
        [DefaultValue(PanCapabilities.Both)]
        [Description("The direction in which panning is enabled")]
		public PanCapabilities Direction
		{
			get { return _capability; }
			set { _capability = value; }
		}

		protected PanCapabilities _capability = PanCapabilities.Both;


        /// <summary>
        /// Start pan if e.Button is the activeButton
        /// </summary>
        /// <param name="sender">Control that sent the event</param>
        /// <param name="e">Mouse click event information</param>
        protected virtual void mouseDown(object sender, MouseEventArgs e)
        {
            if (activeButton == e.Button)
            {
                active = true;
                start = new Point(e.X, e.Y);
            }
        }

        /// <summary>
        /// After the mouse button is down, do the default dragging pan.
        /// </summary>
        /// <param name="sender">The control that issued the event</param>
        /// <param name="e">Detailed inforamation about the event</param>
        protected virtual void mouseMove(object sender, MouseEventArgs e)
        {
            if (active && (Control.MouseButtons & activeButton) != 0)
            {
                Canvas c = control.Canvas;				
                Coordinate mouseWorld = control.worldCoordinate(e.X, e.Y);
				Coordinate startWorld = control.worldCoordinate(start.X, start.Y);
                double deltaY = c.AtY.Function(mouseWorld.N) - c.AtY.Function(startWorld.N);
                double deltaX = c.AtX.Function(mouseWorld.E) - c.AtX.Function(startWorld.E);

                double NM = c.AtY.Function(c.North);
                double SM = c.AtY.Function(c.South);
                double WM = c.AtX.Function(c.West);
                double EM = c.AtX.Function(c.East);

                double west = c.West;
                double east = c.East;
                double north = c.North;
                double south = c.South;
                if (_capability == PanCapabilities.Both)
                {
                    west = c.AtX.InverseFunction(WM - deltaX);
                    east = c.AtX.InverseFunction(EM - deltaX);
                    north = c.AtY.InverseFunction(NM - deltaY);
                    south = c.AtY.InverseFunction(SM - deltaY);
                }
                else if (_capability == PanCapabilities.NS)
                {
                    north = c.AtY.InverseFunction(NM - deltaY);
                    south = c.AtY.InverseFunction(SM - deltaY);
                }
                else
                {
                    west = c.AtX.InverseFunction(WM - deltaX);
                    east = c.AtX.InverseFunction(EM - deltaX);
                }

                
                c.ZoomToFit(west, north,
                            east, south);

                start = new Point(e.X, e.Y);
                control.Redraw();
            }
        }

        /// <summary>
        /// If the correct button is up, turn pan off.
        /// </summary>
        /// <param name="sender">The control that issued the event</param>
        /// <param name="e">Detailed information about the event</param>
		protected virtual void mouseUp(object sender, MouseEventArgs e)
		{
			if (activeButton == e.Button)
			{
				active = false;
                control.Redraw();
			}
		}

    	protected virtual void doubleClick(object sender, System.EventArgs e)
    	{
            control.Canvas.ResetExtent();
				control.Redraw();
         }


    	protected virtual void Control_KeyDown(object sender, KeyEventArgs e)
    	{
            if (e.KeyCode == Keys.Escape)
            {
                this.enabled = false;
            }
    	}
    }
}
