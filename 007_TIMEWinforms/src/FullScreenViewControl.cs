/*
 * Hosts a ViewControl full screen in a maximized form, with zoom, pan and query tools attached to
 * it. The query tool calls getRasterValue on mouse move, wired in InitializeComponent, and on
 * mouse down, wired in the constructor. That method shows the cell under the cursor as a tooltip
 * when the topmost data item is a raster. On closing, the view's extent is reset and the tools are
 * detached from it.
 */
using System;
using System.CodeDom;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing.Printing;
using System.Web.Services;

using TIME.Core;
using TIME.DataTypes;
using TIME.Visualisation;
using TIME.Visualisation.Layers;
using TIME.Management;
using TIME.Winforms.Properties;

namespace TIME.Winforms {
	/// <summary>
	/// Fullscreen application wrapper for a <see cref="ViewControl"/>.
	/// </summary>
	public class FullScreenViewControl : Form 
	{
		#region Collection Members
		#endregion

		#region Class interface

		/// <summary>
		/// Creates a maximised window with a child view control
		/// in its client area, with zoom, pan and query tools.
		/// </summary>
		/// <param name="vc"></param>
		public FullScreenViewControl(ViewControl vc)
		{
			// The tools are built before the view is known; with a null view the form still opens,
			// empty, and the tools stay unattached.
			InitializeComponent();

			// Return if no view control is passed to the constructor.
			if (vc == null) { return; }

			this.Controls.Add(vc);
			viewControlZoomTool1.control = vc;
			viewControlPanTool1.control = vc;
			viewControlCustomTool1.control = vc;
			// The mouse-move handler was already added in InitializeComponent, so the query tool
			// now calls getRasterValue on both mouse move and mouse down.
			viewControlCustomTool1.mouseDownEvent += new MouseEventHandler(getRasterValue);
			vc.Dock = DockStyle.Fill;

			this.WindowState = FormWindowState.Maximized;
		}

		/// <summary>
		/// Finds the Raster object stored as the last element in the current view,
		/// and uses the mouse location [(x,y) pixel value] to get a 
		/// <see cref="TIME.DataTypes.RasterCell"/>. The cell's row, column and value,
		/// and for classified rasters the units and classified text, are shown as a tool tip.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void getRasterValue(object sender, MouseEventArgs e)
		{
			ViewControl v;
			double currValue;

			// Determine if this is a ViewControlCustomTool object type and grab the control
			if(sender is ViewControlCustomTool)
			{
				// Events usually come from the query tool, whose control is the hosted view; any
				// other sender is ignored.
				v = ((ViewControlCustomTool)sender).control;
			}
			// Or just a plain vanilla ViewControl
			else if(sender is ViewControl)
			{
				v = ((ViewControl)sender);
			}
			else { return; }

			// Only on raster types..
			if( v.Data.Length > 0 && v.Data[v.Data.Length - 1] is TIME.DataTypes.Raster )
			{
				// Grab the last added Raster object
				Raster currRaster = (Raster)v.Data[v.Data.Length-1];
				// Only the last item in the view's data is examined, so a raster lying under a
				// vector layer is not queried.
				if (currRaster == null) { return; }

				// Add the tool tip if it does not exist
				if( _luToolTip == null)
					_luToolTip = new ToolTip();
				// Get the coordinate from the (x,y) pixel value
				Coordinate pt = v.worldCoordinate(e.X, e.Y);
				// no tool tip popups if nit a valid coordinate
				if (pt == null) { return; }
				// For a cell at row 3, column 7 holding 12.5 this builds "[ 3 , 7 ] , value =
				// 12.5".
				StringBuilder sb = new StringBuilder();
				// Get the RasterCell structure for this data type
				RasterCell cell = currRaster.cellForCoordinate(pt);
				// no tool tip popups if not a valid cell value
				if (cell == null) { return; }
				sb.Append("[ " + cell.Row + " , " + cell.Column + " ] ");
				currValue = currRaster.getCell(cell);
				sb.Append(", value = " + currValue);

				// If the current raster is considered "Classified"
				if (currRaster.classified == true)
				{
					// Append the measurement units and the classified name
					sb.Append(" - " + currRaster.units.ShortName);
					// Classified values are cut to an int before lookup, so 4.9 looks up class 4;
					// an empty class name adds no second line.
					String buf = currRaster.cellObject((double)((int)currValue)).ToString();
					if (buf != "")
					{
						sb.Append(Environment.NewLine);
						sb.Append(buf);
					}
				}
				// Add the tool tip
				_luToolTip.SetToolTip(v,sb.ToString());
			}
		}
		#endregion

		#region Class Methods

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				if(_luToolTip != null)
				{
					_luToolTip.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.viewControlZoomTool1 = new ViewControlZoomTool();
            this.viewControlPanTool1 = new ViewControlPanTool();
            this.viewControlCustomTool1 = new ViewControlCustomTool();
            
            // 
            // viewControlZoomTool1
            // 
            this.viewControlZoomTool1.activeButton = System.Windows.Forms.MouseButtons.Left;
            this.viewControlZoomTool1.control = null;
            this.viewControlZoomTool1.enabled = true;
            this.viewControlZoomTool1.menuName = "Zoom In";
            this.viewControlZoomTool1.showInMenu = true;
            // 
            // viewControlPanTool1
            // 
            this.viewControlPanTool1.activeButton = System.Windows.Forms.MouseButtons.Left;
            this.viewControlPanTool1.control = null;
            this.viewControlPanTool1.enabled = true;
            this.viewControlPanTool1.menuName = "Pan";
            this.viewControlPanTool1.showInMenu = true;
            // 
            // viewControlCustomTool1
            // 
            this.viewControlCustomTool1.activeButton = System.Windows.Forms.MouseButtons.Left;
            this.viewControlCustomTool1.control = null;
            this.viewControlCustomTool1.cursor = System.Windows.Forms.Cursors.Default;
            this.viewControlCustomTool1.enabled = true;
            this.viewControlCustomTool1.menuName = "Query";
            this.viewControlCustomTool1.showInMenu = true;
            viewControlCustomTool1.mouseMoveEvent += new MouseEventHandler(getRasterValue);
            
            // 
            // FullScreenViewControl
            //

			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            ClientSize = new System.Drawing.Size(624, 562);
			Icon = TIME.Winforms.Properties.Resources.AppIcon;
			Name = "FullScreenViewControl";
			Text = "FullScreenViewControl";
			Closing += new CancelEventHandler(FullScreenViewControl_Closing);
        
        }
		#endregion

		/// <summary>
		/// Handles the closing event for this FullScreenViewControl
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FullScreenViewControl_Closing(object sender, CancelEventArgs e) 
		{
			// do we have a reference to a view control custom tool?
			if (viewControlCustomTool1 != null)
			{
				// do we have a reference to a view control that belongs to this tool?
				if (viewControlCustomTool1.control != null)
				{
					// reset the extents of the view control
					viewControlCustomTool1.control.ResetExtent();
				}
			}
			
			// Remove Event handler
			// to getRasterValue
			viewControlCustomTool1.control = null;
			// Only the mouse-down subscription is removed here; the mouse-move one added in
			// InitializeComponent stays on the tool.
			viewControlCustomTool1.mouseDownEvent -= new MouseEventHandler(getRasterValue);

			// Remove control at the end, so all events
			// are gone before the control is gone.
			viewControlZoomTool1.control = null;
            viewControlPanTool1.control = null;
		}
		#endregion

		#region Member Variables
		private System.ComponentModel.IContainer components;
		private ViewControlZoomTool viewControlZoomTool1;
		private ViewControlPanTool viewControlPanTool1;
		private ViewControlCustomTool viewControlCustomTool1;
		/// <summary>
		/// Created on the first successful raster query and reused for later ones.
		/// </summary>
		private ToolTip _luToolTip=null;
		#endregion
	}
}
