/*
 * Lets a visualisation control be driven by code that subscribes to this tool's events rather than
 * to the control's own. hookup swaps the control's cursor for the tool's cursor and subscribes the
 * tool's handlers to the control's mouse and key events. Each handler re-raises a matching event
 * with the tool as sender. Down and up are passed on only for activeButton, while move, hover and
 * key presses always pass on. detach restores the saved cursor and removes the same handlers, so
 * it should follow a matching hookup.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace TIME.Winforms
{
    /// <summary>
    /// A class used to make custom tools for the visualisation. This will in most cases be the preferred way to
    /// provide user mouse interaction capabilities.
    /// A tools mouse actions are custom, such as displaying a context menu on right clicking or deleting a node
    /// on double left click.
    /// </summary>
    [ToolboxBitmap(typeof(ViewControlCustomTool), "Resources.ViewControlCustomTool.bmp"), ToolboxItemAttribute(true)]
    public class ViewControlCustomTool:ViewControlTool
    {
        #region constructor and variables and properties

        /// <summary>Cursor to be used when this tool selected.</summary>
        protected Cursor _cursor;
		/// <summary>Variable to store the original cursor, to revert back to when de-activated.</summary>
		protected Cursor _oldcursor;

        /// <summary>
        /// Constructor. Set up with some defaults.
        /// </summary>
		public ViewControlCustomTool()
        {
            menuName = "Custom Tool";            
            // Left is the only button passed on by default; setting MouseButtons.None passes on
            // every button and also leaves the control's cursor unchanged.
            activeButton = MouseButtons.Left;
            _cursor = Cursors.Default;
        }

        /// <summary>
        /// Cursor type to use when this tool is in use.
        /// </summary>
        [Description("The cursor to appear when the control is selected.")]
		public Cursor cursor
        {
            set
            {
                // Only the field is stored; the control's cursor is taken from it in hookup, so a
                // change made while hooked up is not seen until the next hookup.
                _cursor = value;
            }
            get
            {
                return _cursor;
            }
        }

        #endregion
     
        #region event handling
        /// <summary>
        /// The private delegate backs the public event so that the handlers below can test it for
        /// null and invoke it, which outside code cannot do.
        /// </summary>
        private MouseEventHandler mouseMoveEvent_;
        /// <summary>
        /// Fired when the over the view control mouse moves.
        /// </summary>
        [Description("Fired when the over the view control mouse moves.")]
        public event MouseEventHandler mouseMoveEvent
        {
            add
            {
                mouseMoveEvent_ += value;
            }
            remove
            {
                mouseMoveEvent_ -= value;
            }
        }


        private EventHandler mouseHoverEvent_;
        /// <summary>
        /// Fired when the mouse is still for a second, over the view control
        /// </summary>
        [Description("Fired when the mouse is still for a second, over the view control")]
        public event EventHandler mouseHoverEvent
        {
            add
            {
                mouseHoverEvent_ += value;
            }
            remove
            {
                mouseHoverEvent_ -= value;
            }
        }

        /// <summary>
        /// Invoked from mouseDown only for presses that pass the activeButton check there.
        /// </summary>
        private MouseEventHandler mouseDownEvent_;
        /// <summary>
        /// fired when the activeButton is pressed down.
        /// </summary>
        [Description("Fired when the activeButton is pressed down")]
        public event MouseEventHandler mouseDownEvent
        {
            add
            {
                mouseDownEvent_ += value;
            }
            remove
            {
                mouseDownEvent_ -= value;
            }
        }

        /// <summary>
        /// Uses the same button check as mouseDownEvent, so a subscriber sees matching press and
        /// release pairs for the active button.
        /// </summary>
        private MouseEventHandler mouseUpEvent_;
        /// <summary>
        /// fired when the activeButton is released
        /// </summary>
        [Description("Fired when the activeButton is released")]
        public event MouseEventHandler mouseUpEvent
        {
            add
            {
                mouseUpEvent_ += value;
            }
            remove
            {
                mouseUpEvent_ -= value;
            }
        }

        private KeyEventHandler KeyDownEvent_;
        /// <summary>
        /// fired when a key is pressed down
        /// </summary>
        [Description("Fired when a key is pressed down")]
        public event KeyEventHandler KeyDownEvent
        {
            add
            {
                KeyDownEvent_ += value;
            }
            remove
            {
                KeyDownEvent_ -= value;
            }
        }
        #endregion

        #region Event functions, hooking up and detaching
        /// <summary>
        /// Hooking up to the view control, the events to call the correct events.
        /// The correct events are fired, but need to be overriden for functionality.
        /// </summary>
        protected override void hookup()
        {
            //store current cursor
            if (this.activeButton != MouseButtons.None)
            {
                // The cursor is saved only when a button is active; detach restores it only in
                // that case.
                _oldcursor = control.Cursor;
                control.Cursor = _cursor;
            }

            // Each handler is added once per hookup, so calling hookup twice without detach would
            // raise every event twice.
            control.MouseDown += new MouseEventHandler(this.mouseDown);
            control.MouseHover += new EventHandler(this.mouseHover);
            control.MouseUp += new MouseEventHandler(this.mouseUp);
            control.MouseMove += new MouseEventHandler(this.mouseMove);
            this.control.KeyDown += KeyDown;
        }

        /// <summary>
        /// detach the function from the view control, so no longer respond to mouse actions
        /// </summary>
        public override void detach()
        {
            // The null check covers a tool whose hookup ran while activeButton was None, so no
            // cursor was saved.
            if (this.activeButton != MouseButtons.None && _oldcursor != null)
            {
                control.Cursor = this._oldcursor;
            }
            // Method-group delegates with the same target and method compare equal, so these
            // remove exactly what hookup added; removing one that was never added has no effect.
            control.MouseDown -= mouseDown;
            control.MouseHover -= mouseHover;
            control.MouseUp -= mouseUp;
            control.MouseMove -= mouseMove;
            this.control.KeyDown -= KeyDown;
        }

        /// <summary>
        /// Mouse down action.
        /// Accessible to derived classes in case the down action is not to be overridden.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void mouseDown(object sender, MouseEventArgs e)
        {
            // For example, with activeButton Left, a right press gives e.Button Right, which fails
            // both tests, so no event is raised; with None, the same press is passed on.
            if ((this.activeButton == e.Button) || (this.activeButton == MouseButtons.None))
            {
                // The delegate is null when nobody has subscribed, and invoking it then would
                // throw, so the check is needed; the tool replaces the control as sender.
                if (mouseDownEvent_ != null)
                    mouseDownEvent_(this, e);
            }
        }

        /// <summary>
        /// Mouse hover action.
        /// Accessible to derived classes in case the hover action is not to be overridden.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void mouseHover(object sender, EventArgs e)
        {
            // Hover has no button data, so it is passed on without the activeButton check.
            if (mouseHoverEvent_ != null)
                mouseHoverEvent_(this, e);
        }

        /// <summary>
        /// Mouse up action.
        /// Accessible to derived classes in case the up action is not to be overridden.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void mouseUp(object sender, MouseEventArgs e)
        {
            // Without this check, a release of another button would reach mouseUpEvent subscribers
            // with no matching mouseDownEvent.
            if ((this.activeButton == e.Button) || (this.activeButton == MouseButtons.None))
            {
                if (mouseUpEvent_ != null)
                    mouseUpEvent_(this, e);
            }
        }

        /// <summary>
        /// Mouse move action.
        /// Accessible to derived classes in case the move action is not to be overridden.
        /// </summary>        
        protected virtual void mouseMove(object sender, MouseEventArgs e)
        {
            // Movement is passed on whatever buttons are held; subscribers can read e.Button to
            // tell a drag from a plain move.
            if (mouseMoveEvent_ != null)
                mouseMoveEvent_(this, e);
        }

        /// <summary>
        /// Key down action.
        /// Accessible to derived classes in case the key down action is not to be overridden.
        /// </summary>        
        protected virtual void KeyDown(object sender, KeyEventArgs e)
		{	 
			// Key presses ignore activeButton and arrive only while the control has keyboard
			// focus.
			if (KeyDownEvent_ != null)
				KeyDownEvent_(this, e);
		}
        #endregion
    }
}
