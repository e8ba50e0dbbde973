/*
 * Restyles one axis of the connected control's canvas as the tool is switched on and off: enabling
 * applies EnabledStyle and disabling applies DisabledStyle to the axis that Axis names, with any
 * value other than XAxis meaning the Y axis. The base enabled setter runs hookup before raising
 * EnabledEvent and detach before raising DisabledEvent, so each one subscribes the handler for the
 * event that follows it.
 */
using TIME.Visualisation.Decorators;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Serialization;

namespace TIME.Winforms
{
    [ToolboxBitmap(typeof(ViewControlCustomTool), "Resources.ViewControlCustomTool.bmp")]
    [ToolboxItem(true)]
    public class ViewControlAxisTool : ViewControlTool
    {
        private AxisStyle _DisabledStyle;
        private AxisStyle _EnabledStyle;
        public AxisType Axis { get; set; }

        public AxisStyle EnabledStyle
        {
            get
            {
                return this._EnabledStyle;
            }
            set
            {
                this._EnabledStyle = value;
            }
        }

        public AxisStyle DisabledStyle
        {
            get
            {
                return this._DisabledStyle;
            }
            set
            {
                this._DisabledStyle = value;
            }
        }

        public ViewControlAxisTool()
        {
            // With these defaults, switching the tool on sets the Y axis to Log10 and switching it
            // off restores FixedTicks. activeButton stays None, so the tool gets a checkable
            // toggle menu item.
            this.menuName = "Change axis scale";
            this.Axis = AxisType.YAxis;
            this._EnabledStyle = AxisStyle.Log10;
            this._DisabledStyle = AxisStyle.FixedTicks;
        }

        protected override void hookup()
        {   
            this.EnabledEvent += new EventHandler(this.ViewControlLogTool_EnabledEvent);
            // Dropping the disabled handler that detach left on keeps only one subscription,
            // because the next detach adds it again.
            this.DisabledEvent -= new EventHandler(this.ViewControlLogTool_DisabledEvent);
        }

        public override void detach()
        {
            this.EnabledEvent -= new EventHandler(this.ViewControlLogTool_EnabledEvent);
            this.DisabledEvent += new EventHandler(this.ViewControlLogTool_DisabledEvent);
        }

        private void ViewControlLogTool_EnabledEvent(object sender, EventArgs e)
        {
            if (Axis == TIME.Winforms.AxisType.XAxis)
                control.Canvas.XAxisStyle = _EnabledStyle;
            else
                control.Canvas.YAxisStyle = _EnabledStyle;
        }

        private void ViewControlLogTool_DisabledEvent(object sender, EventArgs e)
        {
            // detach leaves this handler on for the disable that follows it; a tool taken off its
            // control in the meantime has no axis to restyle.
            if (control == null)
                return;
            if (Axis == TIME.Winforms.AxisType.XAxis)
                control.Canvas.XAxisStyle = _DisabledStyle;
            else
                control.Canvas.YAxisStyle = _DisabledStyle;
        }
    }
}
