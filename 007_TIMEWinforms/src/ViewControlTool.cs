/*
 * Base for tools attached to a ViewControl; it keeps the tool's enabled flag, its owning control
 * and its context-menu item in step. Assigning control detaches the tool from any previous control
 * and, when enabled, hooks it into the new one. Toggling enabled calls the subclass's hookup or
 * detach, updates the check mark and then raises EnabledEvent or DisabledEvent, in that order.
 * Tools with a mouse button are exclusive: enabling one switches off the other exclusive tools on
 * the same control. Changes to the name, menu visibility, image and enabled state raise
 * AttributeChanged.
 */
using System;

using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Xml.Serialization;

namespace TIME.Winforms
{
    /// <summary>
    ///   Subclasses the ViewControlTool class to create your own tools 
    ///   for TIME. This allows more complex tools which enhance the 
    ///   view of the data (or the data itself).
    /// </summary> 
    /// <remarks>
    ///   Meant to be subclassed to create tools for TIME, examples include the 
    ///   ability to draw quads, arrows etc. on the display. Tools can use the 
    ///   public protected functions of ViewControl, and can attach themselves
    ///   into the control, where they are rendered last.
    /// </remarks>
    /// 
    /// <seealso cref="TIME.Winforms.ViewControlDragTool"/>
    /// <seealso cref="TIME.Winforms.ViewControlCustomTool"/>
    /// <seealso cref="TIME.Winforms.ViewControl"/>
    [ToolboxItem(false)]
    public abstract class ViewControlTool : System.ComponentModel.Component
    {
        protected bool _enabled = true;
        protected string _menuName = "";
        protected bool _showInMenu = true;
        protected MouseButtons _activeButton;
        protected ViewControl _control;
        protected Rectangle oldRect;
        protected Image image;

        /// <summary>
        /// Created lazily by the menu getter; read it through menu so its click handler, radio
        /// state and check mark are brought up to date.
        /// </summary>
        protected MenuItem _donttouchme_menu;
        protected EventHandler toolsClickHandler;
        protected EventHandler exToolsClickHandler;

        protected ViewControlTool()
        {
            this.toolsClickHandler = new EventHandler(this.tools_OnClick);
            this.exToolsClickHandler = new EventHandler(this.exclusiveTools_OnClick);
            // An X of -1 marks that no reversible frame is on screen; eraseOldRectangle checks it
            // before drawing.
            this.oldRect.X = -1;
            this.image = this.DefaultImage();
        }


        /// <summary>
        /// Specifies a mouse button to respond to.
        /// </summary>
        /// <remarks>
        /// If set to MouseButton.None, attached to tools menu.<br/>
        /// Otherwise, attached to exclusive tools menu.
        /// </remarks>
        [System.ComponentModel.Browsable(true),
        System.ComponentModel.Description("The Button to use for activating the tool. \"None\" makes this tool checkable instead of exclusive.")]
        public virtual MouseButtons activeButton
        {
            get
            {
                return _activeButton;
            }
            set
            {
                _activeButton = value;
            }
        }

        public string menuName
        {
            get
            {
                return _menuName;
            }
            set
            {
                _menuName = value;
                // Reading menu builds the item on first use from the activeButton value at that
                // moment. The axis tool sets menuName while activeButton is None and gets a toggle
                // item, while the drag tool sets Left first and gets a radio item.
                this.menu.Text = this._menuName;

                if (control != null) control.Invalidate();

                if (AttributeChanged != null) AttributeChanged(this, new ToolEventArgs(this));
            }
        }
        public bool showInMenu
        {
            get
            {
                return _showInMenu;
            }
            set
            {
                _showInMenu = value;

                if (control != null) control.ConfigureContextMenu();

                if (AttributeChanged != null) AttributeChanged(this, new ToolEventArgs(this));
            }
        }

        [System.ComponentModel.Browsable(false)]
        public MenuItem menu
        {
            get
            {
                if ((_donttouchme_menu == null))
                {

                    // No mouse button gives a checkable item that toggles on each click; any
                    // button gives an exclusive radio item whose click only turns the tool on.
                    if (this.activeButton == MouseButtons.None)
                    {
                        _donttouchme_menu = new MenuItem(_menuName, this.toolsClickHandler);
                        _donttouchme_menu.RadioCheck = false;
                    }
                    else
                    {
                        _donttouchme_menu = new MenuItem(_menuName, this.exToolsClickHandler);
                        _donttouchme_menu.RadioCheck = true;
                    }
                }
                else
                {
                    _donttouchme_menu.Text = _menuName;
                    // activeButton may have changed since the item was built, so RadioCheck
                    // records which handler is attached and the handlers are swapped to match. For
                    // example, an item built under None gains exclusiveTools_OnClick once
                    // activeButton becomes Left.
                    if (this.activeButton == MouseButtons.None)
                    {
                        if (_donttouchme_menu.RadioCheck == true)
                        {
                            _donttouchme_menu.Click -= this.exToolsClickHandler;
                            _donttouchme_menu.Click += this.toolsClickHandler;
                            _donttouchme_menu.RadioCheck = false;
                        }
                    }
                    else
                    {
                        if (_donttouchme_menu.RadioCheck == false)
                        {
                            _donttouchme_menu.Click -= this.toolsClickHandler;
                            _donttouchme_menu.Click += this.exToolsClickHandler;
                            _donttouchme_menu.RadioCheck = true;
                        }
                    }
                }
                _donttouchme_menu.Checked = enabled;
                return _donttouchme_menu;
            }
        }
        protected virtual Image DefaultImage()
        {
            return Winforms.Properties.Resources.None;
        }

        [Browsable(true)]
        public Image Image
        {
            get { return this.image; }
            set
            {
                this.image = value ?? DefaultImage();

                // notify serialisation that we change something
                if (AttributeChanged != null) AttributeChanged(this, new ToolEventArgs(this));
            }
        }

        public event ToolEventHandler AttributeChanged;

        protected override void Dispose(bool disposing)
        {

            base.Dispose(disposing);
        }

        /// <summary>
        /// Draws a rectangle given in control coordinates as a reversible frame on screen, first
        /// erasing the previous one, so repeated calls move a single outline around.
        /// DrawReversibleFrame works in screen coordinates, so the converted rectangle is the one
        /// remembered.
        /// </summary>
        public void drawReversibleRectangle(int left, int top, int width, int height)
        {
            Graphics g = control.CreateGraphics();
            Rectangle r = new Rectangle(left, top, width, height);
            Rectangle scrR = control.RectangleToScreen(r);
            eraseOldRectangle();
            ControlPaint.DrawReversibleFrame(scrR, Color.White, FrameStyle.Thick);
            oldRect = scrR;
            g.Dispose();
        }

        protected void eraseOldRectangle()
        {
            // Drawing the same reversible frame a second time restores the pixels underneath,
            // which removes the old outline. Resetting X to -1 stops a second call from drawing it
            // back.
            if (oldRect.X != -1) ControlPaint.DrawReversibleFrame(oldRect, Color.White, FrameStyle.Thick);
            oldRect.X = -1;
        }

        public virtual void setCustomMenuItems()
        {
        }


        [System.ComponentModel.Description("Fired when the control goes from disabled to enabled.")]
        public event System.EventHandler EnabledEvent;

        [System.ComponentModel.Description("Fired when the control goes from enabled to disabled.")]
        public event System.EventHandler DisabledEvent;

        protected virtual void OnEnabled()
        {
            if (EnabledEvent != null) EnabledEvent(this, EventArgs.Empty);
        }

        protected virtual void OnDisabled()
        {
            if (DisabledEvent != null) DisabledEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Subclasses subscribe to the control's events here. It runs only while control is set and
        /// the tool is enabled, and the enabled setter calls it before raising EnabledEvent.
        /// </summary>
        protected abstract void hookup();

        public virtual void connect(ViewControl vc)
        {
            this.control = vc;
        }

        public virtual void disconnect()
        {
            this.control = null;
        }

        /// <summary>
        /// Undoes hookup while the old control is still assigned; the enabled setter calls it
        /// before raising DisabledEvent.
        /// </summary>
        public abstract void detach();


        /// <summary>
        /// Callback for Exclusive tools when control attaches to menu
        /// </summary>
        protected void exclusiveTools_OnClick(object sender, EventArgs ea)
        {
            // Clicking an exclusive item only turns the tool on, and only when a control exists;
            // it is turned off when another exclusive tool is enabled.
            if (sender is MenuItem && control != null) this.enabled = true;
        }

        /// <summary>
        /// Callback for Non-Exclusive tools when control attaches to menu
        /// </summary>
        protected void tools_OnClick(object sender, EventArgs ea)
        {
            // A checkable tool flips on each click, even without a control, in which case only the
            // flag, the check mark and the events change.
            this.enabled = !this.enabled;
        }

        public ViewControl control
        {
            get
            {

                return _control;
            }

            set
            {
                if (this._control != value)
                {
                    // remove tool from control, if control is already connected
                    if ((_control != null))
                    {
                        ViewControl vc = _control;
                        // detach runs before _control is replaced, so a subclass's detach still
                        // reaches the old control through control; the drag tool restores the
                        // cursor and unsubscribes its mouse handlers there.
                        if (_enabled)
                        {
                            detach();
                        }
                        if (vc.Contains(this))
                        {
                            vc.removeTool(this);
                        }
                        vc.Invalidate();
                    }

                    this._control = value;
                    if ((_control != null))
                    {
                        // Add Tool if it doesnt exist all ready
                        if (!_control.Contains(this)) { _control.addTool(this); }
                        // Hookup this tool
                        if (_enabled) { hookup(); }
                        this._control.Invalidate();
                    }
                }
                return;
            }
        }

        public bool enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                if (_enabled != value)
                {
                    this._enabled = value;
                    if (control != null)
                    {
                        // Perform hook up / detach 
                        if (_enabled)
                        {
                            // Check to see if attached to an exclusive menu item
                            if (menu.RadioCheck)
                            {
                                foreach (ViewControlTool vcTool in control.tools)
                                {
                                    bool not_current_tool = (vcTool != this);
                                    if (vcTool.menu.RadioCheck && vcTool.activeButton != MouseButtons.None)
                                    {
                                        if (not_current_tool)
                                            vcTool.enabled = false;
                                    }
                                }
                            }
                            hookup();
                        }
                        else
                        {
                            detach();
                        }
                    }
                    menu.Checked = value;


                    // The events come after hookup or detach, which lets the axis tool subscribe
                    // its handler there and still receive the event that follows.
                    if (_enabled)
                        OnEnabled(); // will be sent to the public event
                    else
                        OnDisabled();

                    // notify serialisation that we change something
                    if (AttributeChanged != null) AttributeChanged(this, new ToolEventArgs(this));
                }
            }
        }
    }
}
