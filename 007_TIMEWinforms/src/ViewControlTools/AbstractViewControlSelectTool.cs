using System.ComponentModel;
using System.Windows.Forms;
using TIME.DataTypes;
using TIME.Visualisation;

namespace TIME.Winforms.ViewControlTools
{
	public abstract class AbstractViewControlSelectTool : ViewControlTool
	{
		public LayerManager layerList
		{
			get
			{
				return _layerList;
			}
			set
			{
				_layerList = value;
				// repaint (incase the content has changed)
				if (control != null)
					control.Invalidate();
			}
		}

		/// <summary>
		/// The cursor be used (as the active cursor) when the region is being selected.
		/// </summary>
		[Description("The cursor to appear when the control is selected.")]
		public Cursor cursor
		{
			get
			{
				return this._cursor;
			}
			set
			{
				_cursor = value;
			}
		}

		[Browsable(true)]
		[DefaultValue(true)]
		[Description("Whether to show the selected regions in the legend.")]
		public bool ShowInLegend
		{
			get
			{
				return this._showinlegend;
			}
			set
			{
				_showinlegend = value;
			}
		}

		/// <summary>
		/// If the tool should allow multi-select
		/// </summary>
		public bool allowMultiSelect
		{
			get
			{
				return _allowMultiSelect;
			}
			set
			{
				_allowMultiSelect = value;
			}
		}

		/// <summary>
		/// Wether the tool is currently in multi-select mode
		/// </summary>
		public bool multiSelect
		{
			get
			{
				return _multiSelect && _allowMultiSelect;
			}
		}

		protected bool _allowMultiSelect;
		protected bool _showinlegend = true;
		protected Cursor _cursor;
		protected Cursor _oldcursor;
		protected LayerManager _layerList;
		protected bool _multiSelect;
		protected Layer highlightLayer;


		/// <summary>
		/// Create a AbstractViewControlSelectTool tool
		/// </summary>
		protected AbstractViewControlSelectTool()
		{
			menuName = "Select";
			activeButton = MouseButtons.Left;
			_cursor = Cursors.Hand;
		}

		/// <summary>
		/// Attach event handlers to the control when the tool is attached
		/// </summary>
		protected override void hookup()
		{
			if (activeButton != MouseButtons.None)
			{
				_oldcursor = control.Cursor;
				control.Cursor = _cursor;
			}
			control.MouseMove += new MouseEventHandler(mouseMove);
			control.MouseUp += new MouseEventHandler(mouseUp);
			control.MouseDown += new MouseEventHandler(mouseDown);

			// Handle the allowMultiSelect behaviour
			control.KeyDown += new KeyEventHandler(control_KeyDown);
			control.KeyUp += new KeyEventHandler(control_KeyUp);
		}

		/// <summary>
		/// Remove event handlers from the control and restore the cursor
		/// </summary>
		public override void detach()
		{
			if (activeButton != MouseButtons.None)
			{
				if (_oldcursor != null)
				{
					control.Cursor = _oldcursor;
				}
			}
			control.MouseDown -= new MouseEventHandler(mouseDown);
			control.MouseUp -= new MouseEventHandler(mouseUp);
			control.MouseMove -= new MouseEventHandler(mouseMove);

			// Handle the allowMultiSelect behaviour
			control.KeyUp -= new KeyEventHandler(control_KeyUp);
			control.KeyDown -= new KeyEventHandler(control_KeyDown);
		}

		/// <summary>
		/// On a mouse move, check for things such as cursor position and adding things to the highlight
		/// </summary>
		/// <param name="sender">The control that sent the event</param>
		/// <param name="e">Detailed information about the event</param>
		protected virtual void mouseMove(object sender, MouseEventArgs e)
		{

		}

		/// <summary>
		/// On a mouse up, select.
		/// </summary>
		/// <param name="sender">The control that sent the event</param>
		/// <param name="e">Detailed information about the event</param>
		protected virtual void mouseUp(object sender, MouseEventArgs e)
		{

		}

		/// <summary>
		/// On a mouse down, depress select tool
		/// </summary>
		/// <param name="sender">The control that sent the event</param>
		/// <param name="e">Detailed information about the event</param>
		protected virtual void mouseDown(object sender, MouseEventArgs e)
		{

		}

		protected override void OnDisabled()
		{
			if (highlightLayer != null)
			{
				control.RemoveLayer(highlightLayer);
				highlightLayer = null;
			}
			base.OnDisabled();
		}

		// Handle the Control key
		private void control_KeyDown(object sender, KeyEventArgs e)
		{
			// Turn multiselect on
			if (e.Control)
				_multiSelect = true;
		}

		private void control_KeyUp(object sender, KeyEventArgs e)
		{
			// Turn multiselect off
			if (e.Control == false)
				_multiSelect = false;
		}
	}
}
