using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TIME.Winforms
{
	/// <summary>
	/// HintTool shows the name of the viewcontrol why the mouse has stopped at the mouse position
	/// </summary>
	/// <remarks>
	/// This control can be attached to one (and only one) ViewControl at a time.
	/// </remarks>
	[ToolboxBitmap(typeof(ViewControlHintTool), "Resources.ViewControlHintTool.bmp")]
	[ToolboxItem(true)]
	public class ViewControlHintTool : ViewControlTool
	{
		/// <summary>
		/// HintTool shows the name of the viewcontrol why the mouse has stopped at the mouse position
		/// </summary>
		/// <remarks>
		/// This control can be attached to one (and only one) ViewControl at a time.
		/// </remarks>
		public ViewControlHintTool()
		{
			menuName = "Hint";
			activeButton = MouseButtons.None;

			hintTimer = new Timer();
			hintTimer.Interval = 200;
			hintTimer.Tick += new EventHandler(hintTimer_Tick);

			toolTip = new ToolTip();

			this.DisabledEvent += new EventHandler(ViewControlHintTool_DisabledEvent);
		}

		/// <summary>
		/// Attach self to the ViewControl
		/// </summary>
		protected override void hookup()
		{
			control.MouseDown += new MouseEventHandler(mouseDown);
			control.MouseMove += new MouseEventHandler(mouseMove);
		}

		/// <summary>
		/// Remove self from the attached ViewControl.  
		/// </summary>
		public override void detach()
		{
			control.MouseDown -= new MouseEventHandler(mouseDown);
			control.MouseMove -= new MouseEventHandler(mouseMove);
			hintTimer.Stop();
			toolTip.RemoveAll();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				hintTimer.Dispose();
				toolTip.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Raised when the text of the hint is being obtained
		/// </summary>
		public event ObtainingHintTextDelegate ObtainingHintText;


		/// <summary>
		/// On mouse button down, the tool cancels the pending hint and clears the tooltip.
		/// </summary>
		/// <param name="sender">The control that sent the event</param>
		/// <param name="e">Detailed information about the event</param>
		protected virtual void mouseDown(object sender, MouseEventArgs e)
		{
			cancelTimer();
		}

		/// <summary>
		/// On mouse move, restart the hint timer while no button is down.
		/// </summary>
		/// <param name="sender">The control that issued the event</param>
		/// <param name="e">Detailed inforamation about the event</param>
		protected virtual void mouseMove(object sender, MouseEventArgs e)
		{
			Point pt = new Point(e.X, e.Y);
			if (hintPoint != pt)
			{
				hintTimer.Stop();
				hintTimer.Interval = hintTimer.Interval;
				if (Control.MouseButtons == MouseButtons.None)
				{
					hintTimer.Start();
					hintPoint = pt;
				}
			}
		}

		/// <summary>
		/// The last position of the mouse plot
		/// </summary>
		private Point hintPoint = new Point(0, 0);

		/// <summary>
		/// Timer to detect time the mouse is staying still
		/// </summary>
		private Timer hintTimer;

		/// <summary>
		/// ToolTip control to show the user the tooltip info
		/// </summary>
		private ToolTip toolTip;

		/// <summary>
		/// Tick event handler for the hint tool, called when the mouse has stayed still long enough
		/// </summary>
		/// <param name="sender">The control sending the event</param>
		/// <param name="e">event parameter information</param>
		private void hintTimer_Tick(object sender, System.EventArgs e)
		{
			hintTimer.Stop();

			Point pt = hintPoint;

			string hintText = "";
			if (control.ClientRectangle.Contains(pt))
				hintText = CreateToolTipText(pt);
			toolTip.SetToolTip(control, hintText);
		}


		private void ViewControlHintTool_DisabledEvent(object sender, System.EventArgs e)
		{
			cancelTimer();
		}

		protected void cancelTimer()
		{
			hintTimer.Stop();
			toolTip.SetToolTip(control, "");
		}

		protected string CreateToolTipText(Point pt)
		{
			HintToolTextArgs args = new HintToolTextArgs(pt);
			if (ObtainingHintText != null)
				ObtainingHintText(this, args);
			return args.text;
		}
	}
}
