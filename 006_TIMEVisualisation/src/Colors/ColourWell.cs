/*
 * A panel that shows one colour and forwards its mouse input to the owning
 * HybridColorSchemeDialog. `parentForm` must be set before any mouse input arrives, since every
 * handler calls it.
 */
using System.Windows.Forms;
using System.Drawing;


namespace TIME.Visualisation.Colors
{
	public class ColourWell : Panel
{
		#region Member Variables
		public int index;
		public HybridColorSchemeDialog parentForm;
		private System.Drawing.Color _colour;
		#endregion
		#region Constructors
		public ColourWell()
		{
		  this.MouseDown += new MouseEventHandler(OnMouseDownPanel);
		  this.MouseUp += new MouseEventHandler(OnMouseUpPanel);
		  this.MouseMove += new MouseEventHandler(OnMouseMovePanel);
		}
		#endregion

		#region Accessors
		public System.Drawing.Color Colour()
		{
		  return _colour;
		}
		/// <summary>
		/// Keeps `_colour` and the displayed `BackColor` in step.
		/// </summary>
		public void setColour(System.Drawing.Color c)
		{
		  _colour = c;
		  this.BackColor = _colour;
		}
		#endregion
		#region Event Handlers

		private void OnMouseUpPanel(object sender, MouseEventArgs e)
		{
			parentForm.showColourSelectionDialog();
		}
		private void OnMouseMovePanel(object sender, MouseEventArgs e)
		{
			// Offsets by the panel's `Location` to give the form parent-relative coordinates. For
			// example, `e.X` 5 on a panel at X 40 becomes 45.
			int X2 = e.X + this.Location.X;
			int Y2 = e.Y + this.Location.Y;
			MouseEventArgs convertedArgs = new MouseEventArgs(e.Button, e.Clicks, X2, Y2, e.Delta);
			parentForm.OnMouseMoveForm(this, convertedArgs);
		}

		private void OnMouseDownPanel(object sender, MouseEventArgs e)
		{
			// Unlike the move handler, this passes the panel-relative coordinates unchanged.
			parentForm.OnMouseDownForm(this, e);
		}
		#endregion
	}
}
