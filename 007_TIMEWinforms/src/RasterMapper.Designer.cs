using System;
using System.Windows.Forms;
using TIME.Visualisation;

namespace TIME.Winforms
{
	partial class RasterMapper : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.DataGrid dataGrid1;
		private System.Windows.Forms.DataGridTableStyle dataGridStyle;
		protected System.Data.DataTable dataTable;
		protected System.Data.DataView dv;
		private TIME.Core.Data[] loaded;
		protected System.Data.DataRow myDataRow;
		protected System.Data.DataColumn New;
		private TIME.DataTypes.Raster newRaster;
		protected System.Data.DataColumn original;
		private TIME.DataTypes.Raster originalRaster;
		private TIME.Visualisation.Layers.RasterLayer rasterLayer;
		private System.Windows.Forms.DataGridTextBoxColumn textColumnNew;
		private System.Windows.Forms.DataGridTextBoxColumn textColumnOrig;
		private void InitializeDataGrids()
		{
			// Create empty DataTable. 
			this.dv = new System.Data.DataView();
			this.dataTable = new System.Data.DataTable("MappingTable");

			this.original = new System.Data.DataColumn("Original", typeof(System.Double));
			this.New = new System.Data.DataColumn("New", typeof(System.Double));

			this.dataTable.Columns.Add(this.original);
			this.dataTable.Columns.Add(this.New);


			this.dataGrid1.AllowSorting = false;
			// 
			// dataGridStyle
			// 
			this.dataGridStyle = new System.Windows.Forms.DataGridTableStyle();
			this.dataGrid1.TableStyles.Add(this.dataGridStyle);
			this.dataGridStyle.AlternatingBackColor = System.Drawing.Color.Gainsboro;
			this.dataGridStyle.RowHeadersVisible = false;
			this.dataGridStyle.MappingName = this.dataTable.TableName;
			// 
			// textColumnOrig
			// 
			this.textColumnOrig = new System.Windows.Forms.DataGridTextBoxColumn();
			this.textColumnOrig.MappingName = this.dataTable.Columns[0].ColumnName;
			this.textColumnOrig.HeaderText = this.dataTable.Columns[0].ColumnName;
			this.textColumnOrig.Width = 70;
			this.textColumnOrig.ReadOnly = true;
			this.textColumnOrig.TextBox.BorderStyle = BorderStyle.None;
			// 
			// textColumnNew
			// 
			this.textColumnNew = new System.Windows.Forms.DataGridTextBoxColumn();
			this.textColumnNew.MappingName = this.dataTable.Columns[1].ColumnName;
			this.textColumnNew.HeaderText = this.dataTable.Columns[1].ColumnName;
			this.textColumnNew.Width = 70;
			this.textColumnNew.ReadOnly = false;
			this.textColumnNew.TextBox.BorderStyle = BorderStyle.FixedSingle;
			this.textColumnNew.TextBox.Leave += new System.EventHandler(this.TextBox_Leave);
			this.dataGridStyle.GridColumnStyles.Add(this.textColumnOrig);
			this.dataGridStyle.GridColumnStyles.Add(this.textColumnNew);

			// Add DataGridTableStyle instances to GridTableStylesCollection. 
			this.dataGrid1.TableStyles.Clear();
			this.dataGrid1.TableStyles.Add(dataGridStyle);
		}




		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Button button1;
		private ErrorProvider errorProvider1;
		private Button CreateBtn;
		private Button removeBTN;
		private Label label3;
		private Button SaveBtn;
		private BasicViewingControl basicViewingControl1;
		private ViewControlPanTool viewControlPanTool1;
		private ViewControlZoomTool viewControlZoomTool1;
		private ViewControlDropTool viewControlDropTool1;
		private BasicViewingControl basicViewingControl2;
		private ViewControlZoomTool viewControlZoomTool2;
		private ViewControlPanTool viewControlPanTool2;
		private ViewControlDragTool viewControlDragTool1;
		private GroupBox groupBox1;
		private GroupBox groupBox2;


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			TIME.Visualisation.Canvas canvas1 = new TIME.Visualisation.Canvas();
			TIME.Visualisation.Decorators.AxisStyle axisStyle1 = new TIME.Visualisation.Decorators.AxisStyle();
			TIME.Visualisation.Decorators.AxisTickers.FixedTicks fixedTicks1 = new TIME.Visualisation.Decorators.AxisTickers.FixedTicks();
			TIME.Visualisation.Decorators.AxisTransforms.NoTransform noTransform1 = new TIME.Visualisation.Decorators.AxisTransforms.NoTransform();
			TIME.Visualisation.Decorators.AxisStyle axisStyle2 = new TIME.Visualisation.Decorators.AxisStyle();
			TIME.Visualisation.Decorators.AxisTickers.FixedTicks fixedTicks2 = new TIME.Visualisation.Decorators.AxisTickers.FixedTicks();
			TIME.Visualisation.Decorators.AxisTransforms.NoTransform noTransform2 = new TIME.Visualisation.Decorators.AxisTransforms.NoTransform();
			TIME.Visualisation.Canvas canvas2 = new TIME.Visualisation.Canvas();
			TIME.Visualisation.Decorators.AxisStyle axisStyle3 = new TIME.Visualisation.Decorators.AxisStyle();
			TIME.Visualisation.Decorators.AxisTickers.FixedTicks fixedTicks3 = new TIME.Visualisation.Decorators.AxisTickers.FixedTicks();
			TIME.Visualisation.Decorators.AxisTransforms.NoTransform noTransform3 = new TIME.Visualisation.Decorators.AxisTransforms.NoTransform();
			TIME.Visualisation.Decorators.AxisStyle axisStyle4 = new TIME.Visualisation.Decorators.AxisStyle();
			TIME.Visualisation.Decorators.AxisTickers.FixedTicks fixedTicks4 = new TIME.Visualisation.Decorators.AxisTickers.FixedTicks();
			TIME.Visualisation.Decorators.AxisTransforms.NoTransform noTransform4 = new TIME.Visualisation.Decorators.AxisTransforms.NoTransform();
			this.button1 = new System.Windows.Forms.Button();
			this.removeBTN = new System.Windows.Forms.Button();
			this.CreateBtn = new System.Windows.Forms.Button();
			this.SaveBtn = new System.Windows.Forms.Button();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider();
			this.dataGrid1 = new System.Windows.Forms.DataGrid();
			this.label3 = new System.Windows.Forms.Label();
			this.viewControlPanTool1 = new TIME.Winforms.ViewControlPanTool();
			this.viewControlZoomTool1 = new TIME.Winforms.ViewControlZoomTool();
			this.viewControlDropTool1 = new TIME.Winforms.ViewControlDropTool();
			this.viewControlZoomTool2 = new TIME.Winforms.ViewControlZoomTool();
			this.viewControlPanTool2 = new TIME.Winforms.ViewControlPanTool();
			this.viewControlDragTool1 = new TIME.Winforms.ViewControlDragTool();
			this.basicViewingControl1 = new TIME.Winforms.BasicViewingControl();
			this.basicViewingControl2 = new TIME.Winforms.BasicViewingControl();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// button1
			// 
			this.button1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.button1.Location = new System.Drawing.Point(16, 8);
			this.button1.Name = "button1";
			this.button1.TabIndex = 2;
			this.button1.Text = "Open";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// removeBTN
			// 
			this.removeBTN.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.removeBTN.Location = new System.Drawing.Point(120, 8);
			this.removeBTN.Name = "removeBTN";
			this.removeBTN.TabIndex = 3;
			this.removeBTN.Text = "Remove";
			this.removeBTN.Click += new System.EventHandler(this.removeBTN_Click);
			// 
			// CreateBtn
			// 
			this.CreateBtn.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.CreateBtn.Location = new System.Drawing.Point(324, 8);
			this.CreateBtn.Name = "CreateBtn";
			this.CreateBtn.Size = new System.Drawing.Size(104, 23);
			this.CreateBtn.TabIndex = 10;
			this.CreateBtn.Text = "Create new map";
			this.CreateBtn.Click += new System.EventHandler(this.CreateBtn_Click);
			// 
			// SaveBtn
			// 
			this.SaveBtn.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.SaveBtn.Location = new System.Drawing.Point(663, 8);
			this.SaveBtn.Name = "SaveBtn";
			this.SaveBtn.TabIndex = 11;
			this.SaveBtn.Text = "Save";
			this.SaveBtn.Click += new System.EventHandler(this.SaveBtn_Click);
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// dataGrid1
			// 
			this.dataGrid1.DataMember = "";
			this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid1.Location = new System.Drawing.Point(296, 80);
			this.dataGrid1.Name = "dataGrid1";
			this.dataGrid1.Size = new System.Drawing.Size(160, 232);
			this.dataGrid1.TabIndex = 15;
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label3.Location = new System.Drawing.Point(296, 64);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(104, 16);
			this.label3.TabIndex = 16;
			this.label3.Text = "Mapping table";
			// 
			// viewControlPanTool1
			// 
			this.viewControlPanTool1.activeButton = System.Windows.Forms.MouseButtons.Left;
			this.viewControlPanTool1.control = null;
			this.viewControlPanTool1.enabled = true;
			this.viewControlPanTool1.menuName = "Pan";
			this.viewControlPanTool1.showInMenu = true;
			// 
			// viewControlZoomTool1
			// 
			this.viewControlZoomTool1.activeButton = System.Windows.Forms.MouseButtons.Left;
			this.viewControlZoomTool1.control = null;
			this.viewControlZoomTool1.enabled = false;
			this.viewControlZoomTool1.menuName = "Zoom In";
			this.viewControlZoomTool1.showInMenu = true;
			// 
			// viewControlDropTool1
			// 
			this.viewControlDropTool1.activeButton = System.Windows.Forms.MouseButtons.None;
			this.viewControlDropTool1.control = null;
			this.viewControlDropTool1.enabled = true;
			this.viewControlDropTool1.menuName = "Allow Drop";
			this.viewControlDropTool1.showInMenu = true;
			this.viewControlDropTool1.types = new string[] {"TIME.Core.Data, TIME"};
			this.viewControlDropTool1.SuccessfulDrop += new TIME.Winforms.ViewControlDropTool.DropHandler(this.viewControlDropTool1_SuccessfulDrop);
			// 
			// viewControlZoomTool2
			// 
			this.viewControlZoomTool2.activeButton = System.Windows.Forms.MouseButtons.Left;
			this.viewControlZoomTool2.control = null;
			this.viewControlZoomTool2.enabled = true;
			this.viewControlZoomTool2.menuName = "Zoom In";
			this.viewControlZoomTool2.showInMenu = true;
			// 
			// viewControlPanTool2
			// 
			this.viewControlPanTool2.activeButton = System.Windows.Forms.MouseButtons.Left;
			this.viewControlPanTool2.control = null;
			this.viewControlPanTool2.enabled = false;
			this.viewControlPanTool2.menuName = "Pan";
			this.viewControlPanTool2.showInMenu = true;
			// 
			// viewControlDragTool1
			// 
			this.viewControlDragTool1.activeButton = System.Windows.Forms.MouseButtons.Left;
			this.viewControlDragTool1.control = null;
			this.viewControlDragTool1.enabled = false;
			this.viewControlDragTool1.menuName = "Draggable";
			this.viewControlDragTool1.showInMenu = true;
			// 
			// basicViewingControl1
			// 
			this.basicViewingControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.basicViewingControl1.Location = new System.Drawing.Point(3, 16);
			this.basicViewingControl1.Name = "basicViewingControl1";
			this.basicViewingControl1.ShowLayerControl = false;
			this.basicViewingControl1.ShowSizingGrip = false;
			this.basicViewingControl1.ShowTabs = false;
			this.basicViewingControl1.Size = new System.Drawing.Size(266, 253);
			this.basicViewingControl1.TabIndex = 17;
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
			this.basicViewingControl1.View = canvas1;
			this.basicViewingControl1.SuccessfulDrop += new TIME.Winforms.ViewControlDropTool.DropHandler(this.basicViewingControl1_SuccessfulDrop);
			// 
			// basicViewingControl2
			// 
			this.basicViewingControl2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.basicViewingControl2.Location = new System.Drawing.Point(3, 16);
			this.basicViewingControl2.Name = "basicViewingControl2";
			this.basicViewingControl2.ShowLayerControl = false;
			this.basicViewingControl2.ShowSizingGrip = false;
			this.basicViewingControl2.ShowTabs = false;
			this.basicViewingControl2.Size = new System.Drawing.Size(266, 253);
			this.basicViewingControl2.TabIndex = 18;
			canvas2.silence = false;
			axisStyle3.DecimalPlaces = 2;
			axisStyle3.silence = false;
			fixedTicks3.silence = false;
			fixedTicks3.TickCount = 5;
			axisStyle3.Ticker = fixedTicks3;
			noTransform3.silence = false;
			axisStyle3.Transform = noTransform3;
			canvas2.XAxisStyle = axisStyle3;
			axisStyle4.DecimalPlaces = 2;
			axisStyle4.silence = false;
			fixedTicks4.silence = false;
			fixedTicks4.TickCount = 5;
			axisStyle4.Ticker = fixedTicks4;
			noTransform4.silence = false;
			axisStyle4.Transform = noTransform4;
			canvas2.YAxisStyle = axisStyle4;
			this.basicViewingControl2.View = canvas2;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.basicViewingControl1);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(16, 40);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(272, 272);
			this.groupBox1.TabIndex = 19;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Original";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.basicViewingControl2);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox2.Location = new System.Drawing.Point(466, 40);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(272, 272);
			this.groupBox2.TabIndex = 20;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "New";
			// 
			// RasterMapper
			// 
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.dataGrid1);
			this.Controls.Add(this.SaveBtn);
			this.Controls.Add(this.CreateBtn);
			this.Controls.Add(this.removeBTN);
			this.Controls.Add(this.button1);
			this.Name = "RasterMapper";
			this.Size = new System.Drawing.Size(752, 320);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
