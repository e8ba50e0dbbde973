/*
 * Provides a WinForms input box for a single time series, shown either as a plotted view or as a
 * file-path text box, and loaded by dropping a data file onto whichever one is visible. A dropped
 * file goes through loadDataFile, which picks a reader by file extension and takes its first data
 * set if that is a TimeSeries. It then assigns that series to ATimeSeries, which refreshes the
 * plot layer and the unit chooser through update and raises NewTimeSeriesLoaded. The caption label
 * shows the series' start and end dates; clicking it switches between the two views, and
 * right-clicking it offers a reset.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using TIME.Core;
using TIME.Core.Units;
using TIME.Core.Metadata;
using TIME.DataTypes;
using TIME.Visualisation;
using TIME.Visualisation.Layers;
using TIME.Winforms.Utils;
using TIME.Management;
using VF = TIME.Visualisation.Decorators;

namespace TIME.Winforms
{
	/// <summary>
	/// Signature of the NewTimeSeriesLoaded event, which the ATimeSeries setter raises after each
	/// accepted series.
	/// </summary>
	public delegate void NewTimeSeriesLoadedEventHandler (object sender, EventArgs e);

	/// <summary>
	/// Acts as an Observer so that update can be handed the current series and re-sync the layer
	/// and unit chooser from it.
	/// </summary>
	public class InputTSControl : System.Windows.Forms.UserControl, Observer
	{
		#region Constructor
		public InputTSControl ()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent ();

			// Runs before any Field is assigned, so the chooser starts empty; setting Field later
			// fills it.
			initUnitChooser ();

			_defaultUnit = Unit.PredefinedUnit ( CommonUnits.unittype_no_unit );
			dragDropManager = DragDropManager.instance;

			// The series must exist before initViewControl, because the plot layer is built from
			// ATimeSeries; at this point _layer is still null, so update only syncs the unit
			// chooser.
			ATimeSeries = new TimeSeries ();
			initViewControl ();
			initTextBox ();

			_canSwitchMode = true;
			// _textBox must already exist here, since both view-switching methods attach handlers
			// to it and show or hide it.
			InputMode = ViewMode.ViewControl;
			filterFinder = new IOFinder ();
			_silence = true;
		}

		public InputTSControl (string name)
			: this ()
		{
			Caption = name;
		}
		#endregion

		#region User Interface Components as properties
		public bool Switchable
		{
			get
			{
				return _canSwitchMode;
			}
			set
			{
				_canSwitchMode = value;
			}
		}

		public ViewMode InputMode
		{
			get
			{
				return _inputMode;
			}
			set
			{
				// Returning on an unchanged value stops the drag handlers from being attached a
				// second time by the switching methods.
				if ( _inputMode == value )
					return;

				_inputMode = value;
				switch (value)
				{
					case ViewMode.ViewControl:
					{
						this.viewControlVisible ();
						break;
					}
					case ViewMode.path:
					{
						this.textBoxVisible ();
						break;
					}
				}
			}
		}

		public Color Colour
		{
			get
			{
				// initViewControl reads this before _layer is created, so the first layer is built
				// with black.
				if ( _layer == null )
					return Color.Black;

				return _layer.lineColor;
			}
			set
			{
				if ( _layer != null )
					_layer.lineColor = value;

				if ( _layer != null )
					_layer.lineColor = value;
			}
		}

		public string Caption
		{
			get
			{
				return _text;
			}
			set
			{
				_text = value;
				label1.Text = _text;
				// Re-applies the date lines, so changing the caption does not drop the date range
				// from the label.
				addDateTime ();
			}
		}

		public FieldInfo Field
		{
			get
			{
				return _field;
			}
			set
			{
				_field = value;
				// Rebuilds the unit list from the new field's ExpectedUnits attribute.
				this.initUnitChooser ();
			}
		}

		/// <summary>
		/// True only while setUnitsFromTS selects a unit in code, so the selection handler does not
		/// write that unit back into the series.
		/// </summary>
		private bool _settingFromTS;
		[DesignerSerializationVisibility ( DesignerSerializationVisibility.Hidden )]
		public TimeSeries ATimeSeries
		{
			get
			{
				return _timeseries;
			}
			set
			{
				// Null is ignored and the current series is kept, so reset assigns a fresh series
				// instead of clearing.
				if ( value == null )
					return;

				_timeseries = value;

				// The extent is reset before update passes the new data to the layer, so the view
				// is not left on the old series' range.
				this.ViewControl.ResetExtent ();

				update ( _timeseries );
				if ( NewTimeSeriesLoaded != null )
					NewTimeSeriesLoaded ( this , new EventArgs ( ) );
			}
		}

		public Unit defaultUnit
		{
			get
			{
				return _defaultUnit;
			}
			set
			{
				_defaultUnit = value;
			}
		}

		protected VF.Axis _axis;
		protected TimeSeriesLayer _layer;
		/// <summary>
		/// Copied into the loaded series' silence flag by loadDataFile; a drop sets it false, and
		/// each successful load sets it back to true.
		/// </summary>
		protected bool _silence;
		protected FieldInfo _field;
		protected TextBox _textBox;
		private TimeSeries _timeseries;
		protected string _text;
		protected DragDropManager dragDropManager;
		private IOFinder filterFinder;
		private bool _canSwitchMode;
		private ViewMode _inputMode;
		/// <summary>
		/// Shared by all instances and filled lazily by finder().
		/// </summary>
		public static Finder _finder;
		private ViewControlZoomTool viewControlZoomTool1;
		private ViewControlPanTool viewControlPanTool1;
		#endregion

		#region Initialisation
		protected void initTextBox ()
		{
			this._textBox = new TextBox ();
			_textBox.Anchor = ( ( AnchorStyles.Top | AnchorStyles.Bottom )
				| AnchorStyles.Left )
				| AnchorStyles.Right;
			_textBox.Location = new Point ( 80 , 0 );
			_textBox.Name = "textBox";
			_textBox.Size = new Size ( 336 , 40 );
			_textBox.TabIndex = 1;
			_textBox.Text = "Drag and drop the file here...";
			_textBox.Visible = false;
			this.Controls.AddRange ( new Control [ ] { _textBox } );
			// Sends the plot behind the newly added text box; the InputMode setter then decides
			// which of the two is in front.
			this.ViewControl.SendToBack ();
		}

		protected void initViewControl ()
		{
			this.ViewControl.View.Constrained = false;

			// Clearing first means the layer and axis built below go onto an emptied view control.
			this.ViewControl.Clear ();
			this.ViewControl.removeDecorators ();

			_layer = new TimeSeriesLayer ( this.ATimeSeries , this.Colour );
			this.ViewControl.AddLayer ( _layer );
			this.addAxis ( this.ViewControl );
		}

		protected void initUnitChooser ()
		{
			this.SuspendLayout ();
			unitChooser.Clear ();

			if ( _field != null )
			{
				// Any expected units on the field become the choices; if it declares none, the
				// single predefined unit is offered instead, and with no field at all the list
				// stays empty.
				Unit[] units = ExpectedUnitsAttribute.ExpectedUnits ( _field );
				if ( units.Length > 0 )
					unitChooser.AddRange ( units );
				else
					unitChooser.Add ( Unit.PredefinedUnit ( CommonUnits.unittype_ro ) );
			}

			this.ResumeLayout ();
		}

		protected void configAxis ( VF.Axis axis )
		{
			// Dates on X to match the DateTransform set in addAxis, three fixed ticks on Y,
			// replacing the designer's axis settings.
			axis.XAxisStyle.Ticker = new VF.AxisTickers.DateTicks ();
			axis.YAxisStyle.Ticker = new VF.AxisTickers.FixedTicks ( 3 );
            axis.Font = new Font(FontFamily.GenericSansSerif, 7f);
		}

		protected void addAxis ( ViewControl vc )
		{
			// The new axis wraps the current view before the view is replaced by it, so the axis
			// draws around what was there.
			VF.Axis a = new VF.Axis ( vc.View );
			vc.Canvas.AtX = new VF.AxisTransforms.DateTransform ( );
			vc.View = a;
			_axis = a;
			this.configAxis ( _axis );
		}

		public void update ( Subject s )
		{
			if ( s == null )
				return;

			// Only the series this control currently holds is handled; notifications from any
			// other subject are ignored.
			if ( s == _timeseries )
			{
				if ( _layer != null )
					_layer.setData ( _timeseries );

				// Selects the series' unit in the chooser if it is among the choices.
				unitChooser.tryFind ( _timeseries.units );
			}
		}

		public static Finder finder ( )
		{
			// Built on the first call and then reused, scanning the Layer type's own assembly.
			if ( _finder == null )
				_finder = new Finder ( typeof ( Visualisation.Layer ) , Assembly.GetAssembly ( typeof ( Visualisation.Layer ) ) );
			return _finder;
		}
		#endregion

		#region normal methods
		public string filePath ()
		{
			// Holds the last loaded file name, the placeholder text from initTextBox, or an empty
			// string after reset.
			return _textBox.Text;
		}

		#region Event Handling

		public event NewTimeSeriesLoadedEventHandler NewTimeSeriesLoaded;
		protected virtual void OnNewTimeSeriesLoaded ( EventArgs e )
		{
			if ( NewTimeSeriesLoaded != null )
				NewTimeSeriesLoaded ( this , e );
		}
		#endregion
		#region Drag and drop events
		public void viewControl_DragEnter ( object sender , DragEventArgs e )
		{
			// Only file drops are accepted; any other dragged data gets no drop effect.
			if ( dragDropManager.hasFiles ( e ) )
				e.Effect = DragDropEffects.All;
			else
				e.Effect = DragDropEffects.None;
		}

		public void viewControl_DragDrop ( object sender , DragEventArgs e )
		{
			// Set before loading, so loadDataFile sees that the load came from a drop.
			_silence = false;
			FileInfo[] fnames = dragDropManager.allFiles ( e );
			// Only the first dropped file is loaded; any others are ignored.
			if ( fnames != null )
				this.loadDataFile ( fnames [ 0 ].FullName );
		}

		public void textBox_DragEnter ( object sender , DragEventArgs e )
		{
			if ( dragDropManager.hasFiles ( e ) )
				e.Effect = DragDropEffects.All;
			else
				e.Effect = DragDropEffects.None;
		}

		public void textBox_DragDrop ( object sender , DragEventArgs e )
		{
			this.viewControl_DragDrop ( sender , e );
		}
		#endregion

		public void loadDataFile ( string filename )
		{
			FileInfo finfo = new FileInfo ( filename );
			// The reader is chosen from the extension alone, including its leading dot, so a file
			// with no extension gets the unknown-type message.
			DataFileIO f = filterFinder.filterFor ( finfo.Extension );

			if ( f == null )
			{
				MessageBox.Show ( "Can't load " + filename +
					": Unknown file type " + finfo.Extension );
				return;
			}
			try
			{
				// Load errors are reported to the user and the current series is left unchanged.
				f.load ( filename );
			}
			catch ( Exception ex )
			{
				MsgTools.ShowError ( "Error encountered when loading " + filename , "Load error" , ex );
				return;
			}

			if ( f.dataSets.Length == 0 )
			{
				showUserNoTSFound ( filename );
				return;
			}

			Data d = f.dataSets [ 0 ];
			// The exact type is compared, so a subclass of TimeSeries is rejected in the same way
			// as a non-series data set.
			if ( d.GetType ( ) == typeof ( TimeSeries ) )
			{
				// Assigning through the property runs update and raises NewTimeSeriesLoaded before
				// the file name, dates and units below are applied.
				this.ATimeSeries = ( TimeSeries ) d;
				this.ATimeSeries.silence = this._silence;
				this._textBox.Text = filename;
				addDateTime ();
				setUnitsFromTS ();
				// A series that arrives with no unit takes defaultUnit instead.
				if ( this.ATimeSeries.units is NoUnit )
					this.ATimeSeries.units = this.defaultUnit;
				// Observers are notified once, after the units are settled, and the series and
				// control are then both put back into silent mode.
				this.ATimeSeries.silence = false;
				this.ATimeSeries.notify ( );
				this._silence = this.ATimeSeries.silence = true;
			}
			else
			{
				showUserNoTSFound ( filename );
			}
		}

		private void showUserNoTSFound ( string filename )
		{
			MsgTools.ShowError ( "Could not read or find a time series in " + filename , "Load data error" );
		}

		protected void addDateTime ()
		{
			string newline = Environment.NewLine;
			string newLabel = _text;
			// Dates are added only for more than one point; for example a series from 1 Jan 2000
			// to 31 Dec 2001 shows the caption, then 1/1/2000, then 31/12/2001, without zero
			// padding.
			if ( ATimeSeries != null && ATimeSeries.count () > 1 )
				newLabel = newLabel + newline + ATimeSeries.Start.Day + "/" +
					ATimeSeries.Start.Month + "/" + ATimeSeries.Start.Year + newline +
					ATimeSeries.End.Day + "/" +
					ATimeSeries.End.Month + "/" + ATimeSeries.End.Year + newline;

			label1.Text = newLabel;
		}

		public void reset ()
		{
			// Going through the setter rebinds the layer and raises NewTimeSeriesLoaded for the
			// replacement series.
			ATimeSeries = new TimeSeries ( 1 );
			this.ViewControl.Invalidate ();
			_textBox.Text = "";
			// Restores the bare caption, without the date lines that addDateTime adds.
			label1.Text = _text;
		}
		#endregion

		#region Formsy Stuff
		private void label1_Click ( object sender , System.EventArgs e )
		{
			// When Switchable is false, a left click on the label does nothing.
			if ( !_canSwitchMode )
				return;
			this.switchView ();
		}

		private void switchView ()
		{
			if ( _inputMode == ViewMode.path )
			{
				InputMode = ViewMode.ViewControl;
			}
			else if ( _inputMode == ViewMode.ViewControl )
			{
				InputMode = ViewMode.path;
			}
		}

		private void viewControlVisible ()
		{
			this.ViewControl.AllowDrop = true;
			this.ViewControl.Visible = true;
			// Handlers are attached to the shown control and detached from the hidden one, so only
			// the visible control reacts to drops; removing a handler that was never attached has
			// no effect.
			this.ViewControl.DragEnter += new DragEventHandler ( this.viewControl_DragEnter );
			this.ViewControl.DragDrop += new DragEventHandler ( this.viewControl_DragDrop );

			this._textBox.DragEnter -= new DragEventHandler ( this.textBox_DragEnter );
			this._textBox.DragDrop -= new DragEventHandler ( this.textBox_DragDrop );
			this._textBox.AllowDrop = false;
			this._textBox.Visible = false;

			// The z-order is changed as well, because both controls share the same area.
			this._textBox.SendToBack ();
			this.ViewControl.BringToFront ();
		}

		private void textBoxVisible ()
		{
			this._textBox.AllowDrop = true;
			this._textBox.Visible = true;
			this._textBox.DragEnter += new DragEventHandler ( this.textBox_DragEnter );
			this._textBox.DragDrop += new DragEventHandler ( this.textBox_DragDrop );

			this.ViewControl.DragEnter -= new DragEventHandler ( this.viewControl_DragEnter );
			this.ViewControl.DragDrop -= new DragEventHandler ( this.viewControl_DragDrop );
			this.ViewControl.AllowDrop = false;
			this.ViewControl.Visible = false;

			this.ViewControl.SendToBack ();
			this._textBox.BringToFront ();
		}

		private void menuItemReset_Click ( object sender , System.EventArgs e )
		{
			this.reset ();
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose ( bool disposing )
		{
			// The extension-based reader finder is disposed along with the designer components.
			if ( disposing )
			{
				if ( components != null )
				{
					components.Dispose ();
				}

				if ( filterFinder != null )
					filterFinder.Dispose ();
			}
			base.Dispose ( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent ()
		{
			// Designer defaults; initViewControl later clears the view control and puts a date
			// axis in place of this one.
			TIME.Visualisation.Canvas canvas1 = new TIME.Visualisation.Canvas ();
			TIME.Visualisation.Decorators.AxisStyle axisStyle1 = new TIME.Visualisation.Decorators.AxisStyle ();
			TIME.Visualisation.Decorators.AxisTickers.FixedTicks fixedTicks1 = new TIME.Visualisation.Decorators.AxisTickers.FixedTicks ();
			TIME.Visualisation.Decorators.AxisTransforms.NoTransform noTransform1 = new TIME.Visualisation.Decorators.AxisTransforms.NoTransform ();
			TIME.Visualisation.Decorators.AxisStyle axisStyle2 = new TIME.Visualisation.Decorators.AxisStyle ();
			TIME.Visualisation.Decorators.AxisTickers.FixedTicks fixedTicks2 = new TIME.Visualisation.Decorators.AxisTickers.FixedTicks ();
			TIME.Visualisation.Decorators.AxisTransforms.NoTransform noTransform2 = new TIME.Visualisation.Decorators.AxisTransforms.NoTransform ();
			TIME.Visualisation.Decorators.Axis axis1 = new TIME.Visualisation.Decorators.Axis ( canvas1 );
			this.panel = new System.Windows.Forms.Panel ();
			this.unitChooser = new TIME.Winforms.UnitChooser ();
			this.ViewControl = new TIME.Winforms.ViewControl ( );
			this.label1 = new System.Windows.Forms.Label ();
			this.contextMenu = new System.Windows.Forms.ContextMenu ();
			this.menuItemReset = new System.Windows.Forms.MenuItem ();
			this.viewControlZoomTool1 = new TIME.Winforms.ViewControlZoomTool ();
			this.viewControlPanTool1 = new TIME.Winforms.ViewControlPanTool ();
			this.panel.SuspendLayout ();
			this.SuspendLayout ();
			// 
			// panel
			// 
			this.panel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel.Controls.Add ( this.unitChooser );
			this.panel.Controls.Add ( this.ViewControl );
			this.panel.Controls.Add ( this.label1 );
			this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel.Location = new System.Drawing.Point ( 0 , 0 );
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size ( 480 , 96 );
			this.panel.TabIndex = 0;
			// 
			// unitChooser
			// 
			this.unitChooser.Anchor = ( ( System.Windows.Forms.AnchorStyles ) ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
			this.unitChooser.Location = new System.Drawing.Point ( 0 , 72 );
			this.unitChooser.Name = "unitChooser";
			this.unitChooser.SelectedIndex = -1;
			this.unitChooser.Size = new System.Drawing.Size ( 80 , 24 );
			this.unitChooser.TabIndex = 6;
			// Lets a choice the user commits in the unit list be written into the current series.
			this.unitChooser.SelectionChangeCommitted += new System.EventHandler ( this.unitChooser_SelectionChangeCommitted );
			// 
			// ViewControl
			// 
			this.ViewControl.AllowDrop = true;
			this.ViewControl.AllowEditing = true;
			this.ViewControl.Anchor = ( ( System.Windows.Forms.AnchorStyles ) ( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom ) | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.ViewControl.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.ViewControl.Cursor = System.Windows.Forms.Cursors.SizeAll;
			this.ViewControl.DragSource = false;
			this.ViewControl.EnableFullScreenOption = false;
			this.ViewControl.Location = new System.Drawing.Point ( 88 , 0 );
			this.ViewControl.Name = "ViewControl";
			this.ViewControl.Size = new System.Drawing.Size ( 384 , 92 );
			this.ViewControl.TabIndex = 5;
			this.ViewControl.Text = "ViewControl";
			canvas1.Constrained = true;
			canvas1.silence = false;
			axisStyle1.DecimalPlaces = 2;
			axisStyle1.silence = false;
			fixedTicks1.silence = false;
			fixedTicks1.TickCount = 5;
			axisStyle1.Ticker = fixedTicks1;
			noTransform1.silence = false;
			axisStyle1.Transform = noTransform1;
			canvas1.XAxisStyle = axisStyle1;
			axisStyle2.DecimalPlaces = 2;
			axisStyle2.silence = false;
			fixedTicks2.silence = false;
			fixedTicks2.TickCount = 5;
			axisStyle2.Ticker = fixedTicks2;
			noTransform2.silence = false;
			axisStyle2.Transform = noTransform2;
			canvas1.YAxisStyle = axisStyle2;
			axis1.BorderColor = System.Drawing.Color.Black;
			axis1.Constrained = true;
			axis1.DrawBorder = true;
			axis1.DrawGraticuleX = false;
			axis1.DrawGraticuleY = false;
			axis1.Font = new System.Drawing.Font ( "Times New Roman" , 7F );
			axis1.GraticuleColor = System.Drawing.Color.Black;
			axis1.GraticuleDashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
			axis1.Precision = null;
			axis1.silence = false;
			axis1.TickColor = System.Drawing.Color.Black;
			axis1.TickTextColor = System.Drawing.Color.Black;
			this.ViewControl.View = axis1;
			// 
			// label1
			// 
			this.label1.Anchor = ( ( System.Windows.Forms.AnchorStyles ) ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom ) | System.Windows.Forms.AnchorStyles.Left ) ) );
			this.label1.Location = new System.Drawing.Point ( 0 , 0 );
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size ( 80 , 72 );
			this.label1.TabIndex = 4;
			this.label1.Text = "label1";
			// MouseDown is used rather than Click so that left and right buttons can be told
			// apart.
			this.label1.MouseDown += new System.Windows.Forms.MouseEventHandler ( this.label1_MouseDown );
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange ( new System.Windows.Forms.MenuItem [ ] {
            this.menuItemReset} );
			// 
			// menuItemReset
			// 
			this.menuItemReset.Index = 0;
			this.menuItemReset.Text = "Reset...";
			this.menuItemReset.Click += new System.EventHandler ( this.menuItemReset_Click );
			// 
			// viewControlZoomTool1
			// 
			this.viewControlZoomTool1.activeButton = System.Windows.Forms.MouseButtons.Left;
			this.viewControlZoomTool1.control = this.ViewControl;
			// Pan is the active left-button tool; zoom starts disabled.
			this.viewControlZoomTool1.enabled = false;
			this.viewControlZoomTool1.menuName = "Zoom In";
			this.viewControlZoomTool1.showInMenu = true;
			// 
			// viewControlPanTool1
			// 
			this.viewControlPanTool1.activeButton = System.Windows.Forms.MouseButtons.Left;
			this.viewControlPanTool1.control = this.ViewControl;
			this.viewControlPanTool1.enabled = true;
			this.viewControlPanTool1.menuName = "Pan";
			this.viewControlPanTool1.showInMenu = true;
			// 
			// InputTSControl
			// 
			this.Controls.Add ( this.panel );
			this.Name = "InputTSControl";
			this.Size = new System.Drawing.Size ( 480 , 96 );
			this.panel.ResumeLayout ( false );
			this.ResumeLayout ( false );

		}
		private ViewControl ViewControl;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panel;
		public UnitChooser unitChooser;
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem menuItemReset;
		protected Unit _defaultUnit;

		#endregion
		#region Right-click menu
		private void label1_MouseDown ( object sender , MouseEventArgs e )
		{
			if ( e.Button == MouseButtons.Left )
			{
				this.label1_Click ( sender , e );
			}
			else if ( e.Button == MouseButtons.Right )
			{
				// The reset menu opens where the label was clicked.
				this.contextMenu.Show ( label1 , new Point ( e.X , e.Y ) );
			}
		}

		private void unitChooser_SelectionChangeCommitted ( object sender , System.EventArgs e )
		{
			// Selections made by setUnitsFromTS are skipped, so a loaded series' unit is never
			// overwritten here.
			if ( _settingFromTS )
				return;

			if ( ATimeSeries != null )
				ATimeSeries.units = this.unitChooser.unit;
		}

		private void setUnitsFromTS ()
		{
			_settingFromTS = true;
			// An unknown unit leaves nothing selected rather than a stale earlier choice.
			if ( !this.unitChooser.tryFind ( this.ATimeSeries.units ) )
				this.unitChooser.SelectedIndex = -1;
			_settingFromTS = false;
		}
		#endregion
	}
}
