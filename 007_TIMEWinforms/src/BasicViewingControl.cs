/*
 * Shows the same data two ways: as layers on the viewer's canvas under a "View" tab, and as rows
 * in tableData1 under a "Table" tab, with a layer legend docked at the left and a status bar
 * below. Data enters through addData or a drop on the viewer. It becomes a layer and table rows
 * together. When the canvas removes a layer, canvas_OnLayerRemoved deletes the matching data from
 * the table so the two stay in step. The constructor wires the tool strip and legend to the
 * viewer's ViewControl after InitializeComponent has created them. Dropped data is added first and
 * then passed on to this control's own SuccessfulDrop subscribers.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using TIME.Visualisation;
using TIME.Visualisation.Layers;
using System.Diagnostics;
using TIME.Visualisation.Decorators;

using TIME.Core.Metadata;

using TIME.Winforms.ViewControlTools;

namespace TIME.Winforms
{
	/// <summary>
	/// Summary description for BasicViewingControl.
	/// </summary>
	public class BasicViewingControl : System.Windows.Forms.UserControl
	{
		//*******************************DESIGNER VARIABLES START *************************************
		//contains a TabPage with a viewControl and a TabPage with a TableData
        private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage viewPage;
		private System.Windows.Forms.TabPage tablePage;

		private TableData tableData1;

		private System.Windows.Forms.Splitter splitter1;

		//a control that allows us to add and remove layers.
		private LayerLegendControl layerLegendControl1;
		//these panels are for presenting the different sorts of info about the 
		//view to the user
		private System.Windows.Forms.StatusBarPanel sbpN;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.StatusBarPanel sbpE;
		private System.Windows.Forms.StatusBarPanel sbpValue;
		private System.Windows.Forms.StatusBarPanel sbpLayer;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip toolTip1;
        private TIME.Winforms.ViewControlTools.ViewControlToolStrip viewControlToolStrip;
        private AbstractViewerCtrl abstractViewerCtrl1;

		//***********************DESIGNER VARIABLES END*************************************************
		
		[TIME.Core.Metadata.Summary("The threshold used to determine when a table is displayed or not")]
		[TIME.Core.Metadata.UserOption]
		[TIME.Core.Metadata.Aka("Large Table Threshold")]
		[TIME.Core.Metadata.DisplayPath("Unknown")]
		public static int LARGE_TABLE_THRESHOLD = 40000; // 200*200

		/// <summary>
		/// Backing field for ShowTabs, which also decides whether the viewer sits inside viewPage
		/// or directly on this control.
		/// </summary>
		protected bool _showTabs = true;

        /// <summary>
        /// Default Constructor
        /// </summary>
		public BasicViewingControl()
		{
			InitializeComponent();
			// When DesignMode reports true, the runtime wiring below is skipped.
			if (this.DesignMode) return;

            viewControlToolStrip.ViewControl = abstractViewerCtrl1.ViewControl;
            // Keeps the table in step when a layer is removed from the canvas by any means, such
            // as the legend.
            abstractViewerCtrl1.ViewControl.Canvas.OnLayerRemoved+=new TIME.Visualisation.LayerChanged(canvas_OnLayerRemoved);

            abstractViewerCtrl1.ViewControl.ShowSave = true;

            // Drops on the viewer are routed through dropTool_SuccessfulDrop, which adds the data
            // here and then raises this control's SuccessfulDrop.
            abstractViewerCtrl1.dropTool.SuccessfulDrop += new ViewControlDropTool.DropHandler(dropTool_SuccessfulDrop);
            layerLegendControl1.ViewControl = abstractViewerCtrl1.ViewControl;
            abstractViewerCtrl1.ViewControl.MouseMove += new MouseEventHandler(viewControl_MouseMove);
		}

        /// <summary>
        /// Allows contained Views and their graphs to be displayed on a tabbed page or without tabs
        /// </summary>
        [Description("Show/hide the tabs and the table options")]
        [DefaultValue(true)]
		public bool ShowTabs
		{
			get{return _showTabs;}
			set
			{
				_showTabs = value;

				// Each branch checks the viewer's current parent, so assigning the same value
				// twice does nothing. When hiding, the viewer is moved onto this control and
				// brought to the front so it fills the space over the hidden tab control, and the
				// table tab can no longer be reached.
				if (!_showTabs && abstractViewerCtrl1.Parent == viewPage ) 
				{
					tabControl.Visible = false;
					viewPage.Controls.Remove(abstractViewerCtrl1);
					this.Controls.Add(abstractViewerCtrl1);
					abstractViewerCtrl1.BringToFront();
				}
				// When showing again, the viewer is moved back into the View tab page.
				if (_showTabs && abstractViewerCtrl1.Parent != viewPage)
				{
					tabControl.Visible = true;
					this.Controls.Remove(abstractViewerCtrl1);
					viewPage.Controls.Add(abstractViewerCtrl1);
				}
			}
		}

        /// <summary>
        /// Allows control of the visibility of the layer legend control
        /// </summary>
        [Description("Show/hide layer control")]
        [DefaultValue(false)]public bool ShowLayerControl
        {
            get{return layerLegendControl1.Visible;}
            set {layerLegendControl1.Visible = value;}
        }

		/// <summary>
		/// changes the visibility of statusBar
		/// </summary>
		[Description("Show/hide the statusbar")]
		[DefaultValue(true)]public bool ShowStatusBar
		{
			get{return statusBar.Visible;}
			set{statusBar.Visible = value;} 
		}

		/// <summary>
		/// changes the visibility of the statusBar's SizingGrip
		/// </summary>
		[Description("Show/hide the statusbar's sizingGrip")]
        [DefaultValue(true)]public bool ShowSizingGrip
		{
			get{return statusBar.SizingGrip;}
			set{statusBar.SizingGrip = value;}
		}

        /// <summary>
        /// the ViewContainer belonging to the ViewControl
        /// </summary>
        [Description("Edit the styles of the ViewControls decorators")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TIME.Visualisation.ViewContainer ViewContainer
        {
            get { return abstractViewerCtrl1.ViewControl.ViewContainer; }
            set { abstractViewerCtrl1.ViewControl.ViewContainer = value; }
        }

        /// <summary>
        /// Toggles the display of the ViewControlToolStrip
        /// </summary>
        [Description("Show/hide the View Control Tool Strip")]
        [DefaultValue(false)]
        public bool ShowViewControlToolStrip
        {
            get { return viewControlToolStrip.Visible; }
            set { viewControlToolStrip.Visible = value; }
        }

        /// <summary>
        /// the View displayed by the ViewControl
        /// </summary>
        [Browsable(false)]
        public TIME.Visualisation.View View
        {
            get
            {
                return abstractViewerCtrl1.ViewControl.View;
            }
            set
            {
                abstractViewerCtrl1.ViewControl.View = value;
            }
        }

		/// <summary>
		/// adds a data item to tableData1 if its layer was added
		/// </summary>
		/// <param name="d"></param>
		/// <param name="LayerAdded"></param>
		public void addData(TIME.Core.Data d, bool LayerAdded)
		{
			//only add data to the table of layer was successfully added
			if (LayerAdded) tableData1.add(d);
		}
		
		/// <summary>
		/// adds a data item to both tableData1 and viewControl1
		/// </summary>
		/// <param name="d"></param>
		public void addData(TIME.Core.Data d)
		{
			// The last item added sets the X axis style for the whole canvas: a TimeSeries
			// switches it to dates, anything else to decimal ticks.
			Layer l = Canvas.LayerFor(d);
			abstractViewerCtrl1.ViewControl.AddLayer(l);

			tableData1.add(d);

			if (d is TIME.DataTypes.TimeSeries) 
			{
                abstractViewerCtrl1.ViewControl.Canvas.XAxisStyle = AxisStyle.Date;
			}
			else
			{
                abstractViewerCtrl1.ViewControl.Canvas.XAxisStyle = AxisStyle.DecimalTicks;
			}
			
		}

		/// <summary>
		/// add an Array of Data to tableData1 and viewControl1
		/// </summary>
		public void addData(TIME.Core.Data[] data)
		{
			// An empty array changes nothing. A single item takes the single-item path so it gets
			// its own layer and axis style. Two or more are grouped into one unnamed MultiLayer,
			// but each is added to the table separately and the axis style is left as it was.
			if (data.Length == 0) return;
			
			if (data.Length == 1)
			{
				addData(data[0]);
				return;
			}

			Layer l = new MultiLayer("", data);
			abstractViewerCtrl1.ViewControl.AddLayer(l);
			foreach (TIME.Core.Data d in data) tableData1.add(d);
		}

		/// <summary>
		/// an event occurs when the user clicks on either the "View" tab or the "Table" tab, if the 
		/// "table tab" is clicked, then check to see if the table is updated (if changes have been made to 
		/// the canvas being presented, and if so do a tableData.setTable() call. 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void tabControl_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The size check runs only when the table is dirty. The estimate is the largest
			// itemCount among the data items times their number.
			if (tabControl.SelectedTab == tablePage)
			{
				if (tableData1.dirty == true)
				{
					//work out how many positions will be in the table
					int max = 0;


					foreach (TIME.Core.Data d in tableData1.Data)
					{
						if (d.itemCount() > max) max = d.itemCount();
					}
					if (max * tableData1.Data.Count > LARGE_TABLE_THRESHOLD)
					{
						DialogResult result = MessageBox.Show("It may take a long time to produce a tabular view of this data. Are you sure you want to see this data as a table?", "Warning: Potentially Lengthy Process", MessageBoxButtons.YesNo);

						// Declining selects the View tab, which re-enters this handler through the
						// else branch and hides the table. dirty stays true, so the warning comes
						// back on the next visit.
						if (result != DialogResult.Yes)
						{
							tabControl.SelectedIndex = 0; 
							return;
						}
					}
				}
				// Clearing dirty means later visits skip the size check until the table is marked
				// dirty again.
				tableData1.Visible = true;
				tableData1.dirty = false;
			}
			else
			{
                tableData1.Visible = false;
            }
		}

		/// <summary>
		/// sets the display panels for the coordinates and the layer value the mouse is currently over
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void viewControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			TIME.DataTypes.Coordinate wc = abstractViewerCtrl1.ViewControl.worldCoordinate(e.X, e.Y);
			
			// A null world coordinate resets all four panels to "-".
			if(wc == null)
			{
				sbpE.Text = "-";
				sbpN.Text = "-";
				sbpValue.Text = "-";
				sbpLayer.Text = "-";
				return;
			}
			
			sbpE.Text = "E: " + wc.E;
			sbpN.Text = "N: " + wc.N;

			// The legend's selected layer wins, and otherwise the first canvas layer is used. With
			// no layers, the Value and Layer panels keep their previous text.
			Layer l = null;
            if (abstractViewerCtrl1.ViewControl.Canvas.Layers.Count > 0)
            {
                //check to see if a specific layer is selected
                if (layerLegendControl1.currentLayer != null)
                {
                     l = layerLegendControl1.currentLayer;
                }
                else
                {
                    l = abstractViewerCtrl1.ViewControl.Canvas.Layers[0];
                }
            }
			
			if (l != null)
			{
				sbpValue.Text = "Value: " + l.valueFor(wc);
				sbpLayer.Text = l.layerSpecialText(wc);
			}
		}

		/// <summary>
		/// returns the coordinate for a specified mouse x y. 
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public TIME.DataTypes.Coordinate coordinateFor(int x, int y)
		{
			return abstractViewerCtrl1.ViewControl.worldCoordinate(x, y);
		}

		/// <summary>
		/// add the instance of CanvasTool to Canvas.Tools
		/// </summary>
		/// <param name="tool"></param>
		public void addViewControlTool(ViewControlTool tool)
		{
            abstractViewerCtrl1.ViewControl.addTool(tool);
		}

		//shouldn't need a dropped function in here, we can just call addData directly. 
        private void dataDropped(object sender, DataDropEventArgs ddea)
        {
            addData(ddea.allData);
        }

		private void canvas_OnLayerRemoved(Layer layer)
		{
			// A MultiLayer stands for several data items that addData(Data[]) added to the table
			// one by one, so each inner layer's data is removed separately.
			if (layer is MultiLayer)
			{
				MultiLayer ml = (MultiLayer) layer;
				foreach (Layer l in ml.Layers)
				{
					removeLayerFromTable(l);
				}
			}
			else
			{
				removeLayerFromTable(layer);
			}
		}

		protected void removeLayerFromTable(Layer layer)
		{
			// Rows are removed by the layer's data object, the same object that was passed to
			// tableData1.add.
			tableData1.del(layer.data);
		}

        /// <summary>
        /// removes all layers from the viewControl, and removes all the data from tablleData1
        /// </summary>
        public void removeAllData()
        {
            // Clears the table's rows directly and then empties the viewer's canvas.
            tableData1.table.Clear();
            abstractViewerCtrl1.ViewControl.Clear();
        }

        #region DROPHANDLER

        /// <summary>
        /// Backing delegate for the SuccessfulDrop event, updated only through the add and remove
        /// accessors below.
        /// </summary>
        private ViewControlDropTool.DropHandler successfulDropHandler;
        /// <summary>
        /// Calls all delegates when a drop has sucessfully occurred
        /// </summary>
        public event ViewControlDropTool.DropHandler SuccessfulDrop
        {
            // Lock-free subscribe: the loop reads the current delegate, builds the combined one,
            // and stores it only if the field still holds what was read; if another thread changed
            // it in the meantime, the loop retries.
            add
            {
                ViewControlDropTool.DropHandler da;
                ViewControlDropTool.DropHandler da2;
                do
                {
                    da = successfulDropHandler;
                    da2 = (ViewControlDropTool.DropHandler)Delegate.Combine(da, value);
                }
                while (!object.ReferenceEquals(da, Interlocked.CompareExchange(ref successfulDropHandler, da2, da)));
            }
            // Unsubscribe uses the same compare-and-retry loop, with Delegate.Remove in place of
            // Combine.
            remove
            {
                ViewControlDropTool.DropHandler da;
                ViewControlDropTool.DropHandler da2;
                do
                {
                    da = successfulDropHandler;
                    da2 = (ViewControlDropTool.DropHandler)Delegate.Remove(da, value);
                }
                while (!object.ReferenceEquals(da, Interlocked.CompareExchange(ref successfulDropHandler, da2, da)));
            }
        }

        private void dropTool_SuccessfulDrop(object sender, DataDropEventArgs ddea)
        {
            // The data is added before subscribers are notified, so their handlers find it already
            // in the view and the table.
            addData(ddea.allData);

            OnSuccessfulDrop(sender, ddea);
        }

        /// <summary>
        /// handles the OnSuccessfulDrop event
        /// </summary>
        public void OnSuccessfulDrop(object sender, DataDropEventArgs ddea)
        {
            // With no subscribers the field is null and nothing is raised.
            if (successfulDropHandler != null)
                successfulDropHandler(sender, ddea);
        }
        #endregion


        #region methods relating to old controller

        /// <summary>
        /// retrieves the list of data displayed
        /// </summary>
        /// <returns></returns>
        public ArrayList getData()
        {
            // The list comes from tableData1, so it reflects what the table holds, including its
            // removals.
            return tableData1.Data;
        }

        #endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// toolTip1 was created with components, so disposing the container disposes it
				// too.
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panel1 = new System.Windows.Forms.Panel();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.viewPage = new System.Windows.Forms.TabPage();
			this.tablePage = new System.Windows.Forms.TabPage();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.sbpN = new System.Windows.Forms.StatusBarPanel();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.sbpE = new System.Windows.Forms.StatusBarPanel();
			this.sbpValue = new System.Windows.Forms.StatusBarPanel();
			this.sbpLayer = new System.Windows.Forms.StatusBarPanel();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.abstractViewerCtrl1 = new AbstractViewerCtrl();
			this.viewControlToolStrip = new TIME.Winforms.ViewControlTools.ViewControlToolStrip();
			this.tableData1 = new TableData();
			this.layerLegendControl1 = new LayerLegendControl();
			this.panel1.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.viewPage.SuspendLayout();
			this.tablePage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.sbpN)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sbpE)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sbpValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sbpLayer)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.tabControl);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(153, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(442, 324);
			this.panel1.TabIndex = 7;
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.viewPage);
			this.tabControl.Controls.Add(this.tablePage);
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.Location = new System.Drawing.Point(0, 0);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(442, 324);
			this.tabControl.TabIndex = 3;
			this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
			// 
			// viewPage
			// 
			this.viewPage.Controls.Add(this.abstractViewerCtrl1);
			this.viewPage.Controls.Add(this.viewControlToolStrip);
			this.viewPage.Location = new System.Drawing.Point(4, 22);
			this.viewPage.Name = "viewPage";
			this.viewPage.Size = new System.Drawing.Size(434, 298);
			this.viewPage.TabIndex = 0;
			this.viewPage.Text = "View";
			// 
			// tablePage
			// 
			this.tablePage.Controls.Add(this.tableData1);
			this.tablePage.Location = new System.Drawing.Point(4, 22);
			this.tablePage.Name = "tablePage";
			this.tablePage.Size = new System.Drawing.Size(434, 298);
			this.tablePage.TabIndex = 1;
			this.tablePage.Text = "Table";
			this.tablePage.Visible = false;
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(150, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 324);
			this.splitter1.TabIndex = 10;
			this.splitter1.TabStop = false;
			// 
			// sbpN
			// 
			this.sbpN.Name = "sbpN";
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 324);
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
				this.sbpE,
				this.sbpN,
				this.sbpValue,
				this.sbpLayer});
			this.statusBar.ShowPanels = true;
			this.statusBar.Size = new System.Drawing.Size(595, 22);
			this.statusBar.TabIndex = 8;
			// 
			// sbpE
			// 
			this.sbpE.Name = "sbpE";
			// 
			// sbpValue
			// 
			this.sbpValue.Name = "sbpValue";
			this.sbpValue.Width = 150;
			// 
			// sbpLayer
			// 
			this.sbpLayer.Name = "sbpLayer";
			this.sbpLayer.Width = 150;
			// 
			// abstractViewerCtrl1
			// 
			this.abstractViewerCtrl1.BorderColors = System.Drawing.Color.Black;
			this.abstractViewerCtrl1.DefaultGraphColor = System.Drawing.Color.Black;
			this.abstractViewerCtrl1.DefaultTitle = "";
			this.abstractViewerCtrl1.DefaultViewControlBackColor = System.Drawing.Color.Transparent;
			this.abstractViewerCtrl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.abstractViewerCtrl1.Location = new System.Drawing.Point(0, 25);
			this.abstractViewerCtrl1.Name = "abstractViewerCtrl1";
			this.abstractViewerCtrl1.Size = new System.Drawing.Size(434, 273);
			this.abstractViewerCtrl1.TabIndex = 12;
			// 
			// viewControlToolStrip
			// 
			this.viewControlToolStrip.Location = new System.Drawing.Point(0, 0);
			this.viewControlToolStrip.Name = "viewControlToolStrip";
			this.viewControlToolStrip.Size = new System.Drawing.Size(434, 25);
			this.viewControlToolStrip.TabIndex = 11;
			this.viewControlToolStrip.Text = "viewControlToolStrip";
			this.viewControlToolStrip.ViewControl = null;
			// 
			// tableData1
			// 
			this.tableData1.CreateHeadersAutomatically = false;
			this.tableData1.dirty = false;
			this.tableData1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableData1.DrawGrid = true;
			this.tableData1.Location = new System.Drawing.Point(0, 0);
			this.tableData1.Name = "tableData1";
			this.tableData1.readOnly = false;
			this.tableData1.Size = new System.Drawing.Size(434, 298);
			this.tableData1.TabIndex = 0;
			this.tableData1.Visible = false;
			// 
			// layerLegendControl1
			// 
			this.layerLegendControl1.Dock = System.Windows.Forms.DockStyle.Left;
			this.layerLegendControl1.Location = new System.Drawing.Point(0, 0);
			this.layerLegendControl1.Name = "layerLegendControl1";
			this.layerLegendControl1.order = ListOrder.Default;
			this.layerLegendControl1.SelectedItem = null;
			this.layerLegendControl1.Size = new System.Drawing.Size(150, 324);
			this.layerLegendControl1.TabIndex = 9;
			this.layerLegendControl1.ViewControl = null;
			// 
			// BasicViewingControl
			// 
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.layerLegendControl1);
			this.Controls.Add(this.statusBar);
			this.Name = "BasicViewingControl";
			this.Size = new System.Drawing.Size(595, 346);
			this.panel1.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			this.viewPage.ResumeLayout(false);
			this.viewPage.PerformLayout();
			this.tablePage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.sbpN)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sbpE)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sbpValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sbpLayer)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
