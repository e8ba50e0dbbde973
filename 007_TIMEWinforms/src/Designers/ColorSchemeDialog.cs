/*
 * Edits a colour scheme through two ADO.NET tables shown in one grid: a two-row Continuous table
 * (lower and upper value, each with a colour and an alpha) and a Discrete table of single values
 * or "a...b" ranges. Assigning colorScheme copies a scheme into the tables through resetTables.
 * Done or Save builds a new scheme from the visible table through fillSchemeFromData.
 * Column-change handlers check each edit, re-sort the rows and enable or disable Done and Save,
 * and they use discreteDontFireCount and avoidingOverflow_continuous to ignore the changes they
 * cause themselves. The Load handler wires these handlers and the grid styles, so table edits made
 * before Load are not checked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Reflection;
using TIME;
using TIME.Visualisation;
using TIME.Science.Statistics;
using TIME.Visualisation.Colors;
using TIME.Management;
using System.Collections.Generic;

namespace TIME.Winforms.Designers
{
	/// <summary>
	/// A caller assigns colorScheme and, optionally, data, then shows the form. After Done it reads
	/// colorScheme, which then holds a newly built scheme rather than the object passed in.
	/// </summary>
	public class ColorSchemeDialog : System.Windows.Forms.Form
	{ // fields
		/// <summary>
		/// Class count used by auto generation. It changes only through classNum, which keeps it
		/// positive and within the selected colour collection.
		/// </summary>
		protected int _classNum;
		/// <summary>
		/// The scheme last assigned or last built from the grid. While it is null the tables show
		/// their defaults.
		/// </summary>
		protected ColorScheme _colorScheme;
		/// <summary>
		/// Holds the bias edited in the Options dialog, and fillContinuousSchemeFromData copies
		/// that bias into each new non-linear scheme. It is created on the first tick of the
		/// non-linear box or copied from an assigned biased scheme.
		/// </summary>
		protected BiasedContinuousColorScheme _nonLinearColorScheme;
		/// <summary>
		/// Set while ContinuousColumn_Changed writes the sorted rows back, so the ColumnChanged
		/// events raised by those writes do not start another sort.
		/// </summary>
		protected bool avoidingOverflow_continuous;
		/// <summary>
		/// Number of Discrete column changes still to ignore. updateDiscreteList sets it to the row
		/// count before reloading the table, and DiscreteColumn_Changed counts it down.
		/// </summary>
		protected int discreteDontFireCount;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.DataGrid dataGrid;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button doneBtn;
		private System.Windows.Forms.RadioButton discreteRadio;
		private System.Windows.Forms.RadioButton continuousRadio;
		private System.Windows.Forms.Button addBtn;
		private System.Windows.Forms.Button removeBtn;
		private System.Windows.Forms.ComboBox comboBox;
		private System.Windows.Forms.Button saveBtn;
		private System.Windows.Forms.Button saveAsBtn;
		private System.Windows.Forms.Button openBtn;
		private System.Data.DataSet dataSet;
		private System.Data.DataTable continuousTable;
		private System.Data.DataColumn dataColumn1;
		private System.Data.DataColumn dataColumn2;
		private System.Data.DataTable discreteTable;
		private System.Data.DataColumn dataColumn4;
		private System.Data.DataColumn dataColumn5;
		private System.Data.DataView dataView;
		private System.Windows.Forms.Label label1;
		private ColorEdit outOfRangeEdit;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.ComboBox intervalCombo;
		private System.Windows.Forms.ComboBox colorCombo;
		private System.Windows.Forms.TextBox classNumBox;
		private System.Windows.Forms.Label classesLabel;
		private System.Windows.Forms.Button autoCreateBtn;
		/// <summary>
		/// Source data for auto generation. Setting it through data enables the generation inputs.
		/// </summary>
		protected TIME.Core.Data _data;
		private CheckBox checkBoxNonLinear;
		private Button buttonNonLinearOptions;
		private DataColumn dataColumn3;
		private DataColumn dataColumn6;
		/// <summary>
		/// Cell keywords meaning the bound follows the data's own minimum or maximum, and the text
		/// between the two bounds of a discrete range, as in "min...10" or "10...max". Cells are
		/// lowercased before they are checked, so these are compared exactly.
		/// </summary>
		protected const string keywordMax = "max";
		protected const string keywordMin = "min";
		protected const string rangeSeperator = "...";

		public ColorSchemeDialog()
		{
			InitializeComponent();
			// classNum is set before the colour combo is filled, so no collection limits it yet.
			// The box already shows "5", so the setter does not end the binding's edit here.
			classNum = 5;
			fillIntervalGenCombo();
			fillColorCollectionCombo();
			// Two-way binding between the box text and classNum. Format turns the int into text
			// for display, and Parse turns typed text back into an int.
			Binding b = new Binding("Text",this ,"classNum");
			b.Format += new ConvertEventHandler(inttostring);
			b.Parse += new ConvertEventHandler(stringtoint);
			classNumBox.DataBindings.Add(b);
            // With the box unticked, this call disables the Options button. The next line then
            // unticks and disables the non-linear box until the continuous radio is selected again
            // or a biased scheme is assigned.
            checkBoxNonLinear_CheckedChanged(null, EventArgs.Empty);
            setNonLinearOptions(false);
		}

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
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.doneBtn = new System.Windows.Forms.Button();
            this.dataGrid = new System.Windows.Forms.DataGrid();
            this.dataView = new System.Data.DataView();
            this.continuousTable = new System.Data.DataTable();
            this.dataColumn1 = new System.Data.DataColumn();
            this.dataColumn2 = new System.Data.DataColumn();
            this.dataColumn6 = new System.Data.DataColumn();
            this.dataSet = new System.Data.DataSet();
            this.discreteTable = new System.Data.DataTable();
            this.dataColumn4 = new System.Data.DataColumn();
            this.dataColumn5 = new System.Data.DataColumn();
            this.dataColumn3 = new System.Data.DataColumn();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBoxNonLinear = new System.Windows.Forms.CheckBox();
            this.discreteRadio = new System.Windows.Forms.RadioButton();
            this.continuousRadio = new System.Windows.Forms.RadioButton();
            this.buttonNonLinearOptions = new System.Windows.Forms.Button();
            this.addBtn = new System.Windows.Forms.Button();
            this.removeBtn = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.openBtn = new System.Windows.Forms.Button();
            this.saveAsBtn = new System.Windows.Forms.Button();
            this.saveBtn = new System.Windows.Forms.Button();
            this.comboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.outOfRangeEdit = new TIME.Visualisation.Colors.ColorEdit();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.autoCreateBtn = new System.Windows.Forms.Button();
            this.classNumBox = new System.Windows.Forms.TextBox();
            this.colorCombo = new System.Windows.Forms.ComboBox();
            this.intervalCombo = new System.Windows.Forms.ComboBox();
            this.classesLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.continuousTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.discreteTable)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // doneBtn
            // 
            this.doneBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.doneBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.doneBtn.Location = new System.Drawing.Point(254, 472);
            this.doneBtn.Name = "doneBtn";
            this.doneBtn.TabIndex = 1;
            this.doneBtn.Text = "Done";
            this.doneBtn.Click += new System.EventHandler(this.doneBtn_Click);
            // 
            // dataGrid
            // 
            this.dataGrid.AllowSorting = false;
            this.dataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGrid.DataMember = "";
            this.dataGrid.DataSource = this.dataView;
            this.dataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGrid.Location = new System.Drawing.Point(8, 243);
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.RowHeadersVisible = false;
            this.dataGrid.RowHeaderWidth = 15;
            this.dataGrid.Size = new System.Drawing.Size(228, 253);
            this.dataGrid.TabIndex = 3;
            this.dataGrid.CurrentCellChanged += new System.EventHandler(this.dataGrid_CurrentCellChanged);
            // 
            // dataView
            // 
            this.dataView.AllowDelete = false;
            this.dataView.AllowNew = false;
            this.dataView.Table = this.continuousTable;
            this.dataView.ListChanged += new System.ComponentModel.ListChangedEventHandler(this.dataView_ListChanged);
            // 
            // continuousTable
            // 
            this.continuousTable.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn1,
            this.dataColumn2,
            this.dataColumn6});
            this.continuousTable.MinimumCapacity = 0;
            this.continuousTable.TableName = "Continuous";
            // 
            // dataColumn1
            // 
            this.dataColumn1.ColumnName = "Value";
            this.dataColumn1.DefaultValue = "0";
            // 
            // dataColumn2
            // 
            this.dataColumn2.Caption = "Color";
            this.dataColumn2.ColumnName = "Color";
            this.dataColumn2.DataType = typeof(object);
            // 
            // dataColumn6
            // 
            this.dataColumn6.ColumnName = "Transparency";
            this.dataColumn6.DefaultValue = "0";
            // 
            // dataSet
            // 
            this.dataSet.DataSetName = "ColorSchemeTables";
            this.dataSet.Locale = new System.Globalization.CultureInfo("en-AU");
            this.dataSet.Tables.AddRange(new System.Data.DataTable[] {
            this.continuousTable,
            this.discreteTable});
            // 
            // discreteTable
            // 
            this.discreteTable.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn4,
            this.dataColumn5,
            this.dataColumn3});
            this.discreteTable.MinimumCapacity = 0;
            this.discreteTable.TableName = "Discrete";
            // 
            // dataColumn4
            // 
            this.dataColumn4.ColumnName = "Range";
            this.dataColumn4.DefaultValue = "0...100";
            // 
            // dataColumn5
            // 
            this.dataColumn5.Caption = "Color";
            this.dataColumn5.ColumnName = "Color";
            this.dataColumn5.DataType = typeof(object);
            // 
            // dataColumn3
            // 
            this.dataColumn3.Caption = "Transparency";
            this.dataColumn3.ColumnName = "Transparency";
            this.dataColumn3.DefaultValue = "0";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.checkBoxNonLinear);
            this.groupBox1.Controls.Add(this.discreteRadio);
            this.groupBox1.Controls.Add(this.continuousRadio);
            this.groupBox1.Controls.Add(this.buttonNonLinearOptions);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(244, 243);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(92, 133);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Style";
            // 
            // checkBoxNonLinear
            // 
            this.checkBoxNonLinear.Location = new System.Drawing.Point(8, 40);
            this.checkBoxNonLinear.Name = "checkBoxNonLinear";
            this.checkBoxNonLinear.Size = new System.Drawing.Size(80, 24);
            this.checkBoxNonLinear.TabIndex = 8;
            this.checkBoxNonLinear.Text = "Non linear";
            this.checkBoxNonLinear.CheckedChanged += new System.EventHandler(this.checkBoxNonLinear_CheckedChanged);
            // 
            // discreteRadio
            // 
            this.discreteRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.discreteRadio.Location = new System.Drawing.Point(8, 104);
            this.discreteRadio.Name = "discreteRadio";
            this.discreteRadio.Size = new System.Drawing.Size(75, 24);
            this.discreteRadio.TabIndex = 7;
            this.discreteRadio.Text = "Discrete";
            this.discreteRadio.CheckedChanged += new System.EventHandler(this.discreteRadio_CheckedChanged);
            // 
            // continuousRadio
            // 
            this.continuousRadio.Checked = true;
            this.continuousRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.continuousRadio.Location = new System.Drawing.Point(8, 16);
            this.continuousRadio.Name = "continuousRadio";
            this.continuousRadio.Size = new System.Drawing.Size(75, 24);
            this.continuousRadio.TabIndex = 6;
            this.continuousRadio.TabStop = true;
            this.continuousRadio.Text = "Continuous";
            this.continuousRadio.CheckedChanged += new System.EventHandler(this.continuousRadio_CheckedChanged);
            // 
            // buttonNonLinearOptions
            // 
            this.buttonNonLinearOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonNonLinearOptions.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonNonLinearOptions.Location = new System.Drawing.Point(16, 72);
            this.buttonNonLinearOptions.Name = "buttonNonLinearOptions";
            this.buttonNonLinearOptions.Size = new System.Drawing.Size(64, 23);
            this.buttonNonLinearOptions.TabIndex = 7;
            this.buttonNonLinearOptions.Text = "Options";
            this.buttonNonLinearOptions.Click += new System.EventHandler(this.buttonNonLinearOptions_Click);
            // 
            // addBtn
            // 
            this.addBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.addBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.addBtn.Location = new System.Drawing.Point(254, 384);
            this.addBtn.Name = "addBtn";
            this.addBtn.TabIndex = 7;
            this.addBtn.Text = "Add";
            this.addBtn.Click += new System.EventHandler(this.addBtn_Click);
            // 
            // removeBtn
            // 
            this.removeBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.removeBtn.Enabled = false;
            this.removeBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.removeBtn.Location = new System.Drawing.Point(254, 416);
            this.removeBtn.Name = "removeBtn";
            this.removeBtn.TabIndex = 9;
            this.removeBtn.Text = "Remove";
            this.removeBtn.Click += new System.EventHandler(this.removeBtn_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.openBtn);
            this.groupBox2.Controls.Add(this.saveAsBtn);
            this.groupBox2.Controls.Add(this.saveBtn);
            this.groupBox2.Controls.Add(this.comboBox);
            this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox2.Location = new System.Drawing.Point(8, 8);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(328, 104);
            this.groupBox2.TabIndex = 10;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Colour Schemes";
            // 
            // openBtn
            // 
            this.openBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.openBtn.Location = new System.Drawing.Point(16, 64);
            this.openBtn.Name = "openBtn";
            this.openBtn.TabIndex = 10;
            this.openBtn.Text = "Open";
            this.openBtn.Click += new System.EventHandler(this.openBtn_Click);
            // 
            // saveAsBtn
            // 
            this.saveAsBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.saveAsBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.saveAsBtn.Location = new System.Drawing.Point(237, 64);
            this.saveAsBtn.Name = "saveAsBtn";
            this.saveAsBtn.TabIndex = 9;
            this.saveAsBtn.Text = "Save As";
            this.saveAsBtn.Click += new System.EventHandler(this.saveAsBtn_Click);
            // 
            // saveBtn
            // 
            this.saveBtn.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.saveBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.saveBtn.Location = new System.Drawing.Point(127, 64);
            this.saveBtn.Name = "saveBtn";
            this.saveBtn.TabIndex = 8;
            this.saveBtn.Text = "Save";
            this.saveBtn.Click += new System.EventHandler(this.saveBtn_Click);
            // 
            // comboBox
            // 
            this.comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBox.Location = new System.Drawing.Point(15, 24);
            this.comboBox.Name = "comboBox";
            this.comboBox.Size = new System.Drawing.Size(298, 21);
            this.comboBox.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.Location = new System.Drawing.Point(52, 502);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(120, 16);
            this.label1.TabIndex = 13;
            this.label1.Text = "Out of Range Colour";
            // 
            // outOfRangeEdit
            // 
            this.outOfRangeEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.outOfRangeEdit.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(255)), ((System.Byte)(192)));
            this.outOfRangeEdit.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.outOfRangeEdit.Color = System.Drawing.Color.Black;
            this.outOfRangeEdit.Location = new System.Drawing.Point(18, 500);
            this.outOfRangeEdit.Name = "outOfRangeEdit";
            this.outOfRangeEdit.Size = new System.Drawing.Size(27, 18);
            this.outOfRangeEdit.TabIndex = 14;
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "color";
            this.saveFileDialog.Filter = "ColorSchemes (*.color)|*.color";
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "color";
            this.openFileDialog.Filter = "ColorSchemes (*.color)|*.color";
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Controls.Add(this.autoCreateBtn);
            this.groupBox3.Controls.Add(this.classNumBox);
            this.groupBox3.Controls.Add(this.colorCombo);
            this.groupBox3.Controls.Add(this.intervalCombo);
            this.groupBox3.Controls.Add(this.classesLabel);
            this.groupBox3.Location = new System.Drawing.Point(8, 120);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(328, 115);
            this.groupBox3.TabIndex = 16;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Auto Color Scheme Generation";
            // 
            // autoCreateBtn
            // 
            this.autoCreateBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.autoCreateBtn.Enabled = false;
            this.autoCreateBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.autoCreateBtn.Location = new System.Drawing.Point(180, 86);
            this.autoCreateBtn.Name = "autoCreateBtn";
            this.autoCreateBtn.TabIndex = 8;
            this.autoCreateBtn.Text = "Create";
            this.autoCreateBtn.Click += new System.EventHandler(this.autoCreateBtn_Click);
            // 
            // classNumBox
            // 
            this.classNumBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.classNumBox.Location = new System.Drawing.Point(95, 87);
            this.classNumBox.Name = "classNumBox";
            this.classNumBox.Size = new System.Drawing.Size(48, 20);
            this.classNumBox.TabIndex = 2;
            this.classNumBox.Text = "5";
            this.classNumBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.classNumBox_KeyDown);
            // 
            // colorCombo
            // 
            this.colorCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.colorCombo.Location = new System.Drawing.Point(15, 58);
            this.colorCombo.Name = "colorCombo";
            this.colorCombo.Size = new System.Drawing.Size(298, 21);
            this.colorCombo.TabIndex = 1;
            this.colorCombo.Text = "<None>";
            this.colorCombo.SelectedIndexChanged += new System.EventHandler(this.colorCombo_SelectedIndexChanged);
            // 
            // intervalCombo
            // 
            this.intervalCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.intervalCombo.Location = new System.Drawing.Point(15, 22);
            this.intervalCombo.Name = "intervalCombo";
            this.intervalCombo.Size = new System.Drawing.Size(298, 21);
            this.intervalCombo.TabIndex = 0;
            this.intervalCombo.Text = "<None>";
            this.intervalCombo.SelectedIndexChanged += new System.EventHandler(this.intervalCombo_SelectedIndexChanged);
            // 
            // classesLabel
            // 
            this.classesLabel.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.classesLabel.Location = new System.Drawing.Point(45, 90);
            this.classesLabel.Name = "classesLabel";
            this.classesLabel.Size = new System.Drawing.Size(100, 16);
            this.classesLabel.TabIndex = 3;
            this.classesLabel.Text = "#Classes";
            // 
            // ColorSchemeDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(344, 522);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.outOfRangeEdit);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.removeBtn);
            this.Controls.Add(this.addBtn);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.dataGrid);
            this.Controls.Add(this.doneBtn);
            this.Icon = global::TIME.Winforms.Properties.Resources.AppIcon;
            this.MinimumSize = new System.Drawing.Size(288, 360);
            this.Name = "ColorSchemeDialog";
            this.ShowInTaskbar = false;
            this.Text = "Colour Scheme Manager";
            this.Load += new System.EventHandler(this.ColorSchemeDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.continuousTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.discreteTable)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
		#region Properties
		/// <summary>
		/// Values below 1 are ignored. When a colour collection is selected, values above its
		/// availableColorCount are ignored too, and the previous value stays; for example, with 8
		/// colours available, setting 10 leaves 5 in place. If the box text then differs from the
		/// stored value, the binding's current edit is ended so the box and the property agree
		/// again.
		/// </summary>
		public int classNum
		{
			get { return _classNum; }
			set
			{
				if (value > 0)
				{
					if (colorCombo.SelectedItem is ColorCollection)
					{
						if (value <= ((ColorCollection)colorCombo.SelectedItem).availableColorCount)
							_classNum = value;
					}
					else
						_classNum = value;
				}
              
				if (classNumBox.Text != _classNum.ToString())
					classNumBox.BindingContext[this,"classNum"].EndCurrentEdit();
            }
		}
		// Color Scheme to edit
		public ColorScheme colorScheme
		{
			get { return _colorScheme; }
			// Copies the scheme into the grid and switches the radios and non-linear controls to
			// match. The handler is called explicitly because a radio that is already checked
			// raises no CheckedChanged.
			set
			{
				_colorScheme = value;
				if (_colorScheme is ContinuousColorScheme)
				{
					continuousRadio.Checked = true;
					continuousRadio_CheckedChanged(null, EventArgs.Empty);
				}
				if (_colorScheme is BiasedContinuousColorScheme)
				{
					// The order matters: setNonLinearOptions unticks and enables the box, and the
					// copy is stored before the box is ticked. The CheckedChanged handler then
					// finds _nonLinearColorScheme set and keeps this copy instead of building a
					// new one from the old table rows.
					setNonLinearOptions(true);
					_nonLinearColorScheme = new BiasedContinuousColorScheme((BiasedContinuousColorScheme)_colorScheme);
					checkBoxNonLinear.Checked = true;
				}
				resetTables();
			}
		}
		#endregion
		#region Utilities
		/// <summary>
		/// Creates one instance of every type that Finder reports for IntervalGenerator, using its
		/// parameterless constructor, and lists it by its name member. A type without such a
		/// constructor gives a null ConstructorInfo, and the Invoke call then throws.
		/// </summary>
		protected void fillIntervalGenCombo()
		{
			Finder f = new Finder(typeof(IntervalGenerator));
			Type[] c = f.types();

			intervalCombo.DisplayMember = "name";
			intervalCombo.Items.Clear();

			foreach (Type t in c)
			{
				ConstructorInfo ci = t.GetConstructor(new Type[] {});
				IntervalGenerator ig = (IntervalGenerator)ci.Invoke(new object[] {});
				intervalCombo.Items.Add(ig);
			}
		}

		/// <summary>
		/// Uses the same pattern for colour collections. No DisplayMember is set, so the combo
		/// shows each object's ToString text.
		/// </summary>
		protected void fillColorCollectionCombo()
		{
			Finder colf = new Finder(typeof(ColorCollection));
			Type[] colt = colf.types();

			colorCombo.Items.Clear();

			foreach (Type t in colt)
			{
				ConstructorInfo ci = t.GetConstructor(new Type[] {});
				ColorCollection cc = (ColorCollection)ci.Invoke(new object[] {});
				colorCombo.Items.Add(cc);
			}
		}

		/// <summary>
		/// Binding Format handler: turns classNum into text for the box.
		/// </summary>
		protected void inttostring(object sender,ConvertEventArgs arg)
		{
			if (arg.DesiredType == typeof(string))
				arg.Value = arg.Value.ToString();
		}

		/// <summary>
		/// Binding Parse handler: turns the box text into an int with int.Parse, which throws on
		/// non-numeric text such as "abc".
		/// </summary>
		protected void stringtoint(object sender,ConvertEventArgs arg)
		{
			if(arg.DesiredType == typeof(int))
				arg.Value=int.Parse((string)arg.Value);
		}

		/// <summary>
		/// Rebuilds both tables from _colorScheme. The suppression counter and flag are reset first
		/// because dataSet.Clear drops any rows they were waiting on. Both tables are filled
		/// whatever the scheme type, so switching radios later shows either a copy or a default. A
		/// null scheme gives the white-to-blue continuous table, an empty discrete table and a
		/// black out-of-range colour.
		/// </summary>
		protected void resetTables()
		{
			discreteDontFireCount = 0;
			avoidingOverflow_continuous = false;
			dataSet.Clear();

			if (_colorScheme == null)
			{
				showContinuousTable();
				setupDefaultContinuousTable();
				setupDefaultDiscreteTable();
				outOfRangeEdit.Color = Color.Black;
				return;
			}
			if (_colorScheme is ContinuousColorScheme)
			{
				showContinuousTable();
				setupContinuousTable((ContinuousColorScheme)_colorScheme);
			}
			else
				setupDefaultContinuousTable();

			if (_colorScheme is DiscreteColorScheme)
			{
				showDiscreteTable();
				setupDiscreteTable((DiscreteColorScheme)_colorScheme);
			}
			else
				setupDefaultDiscreteTable();

			outOfRangeEdit.Color = _colorScheme.outOfRangeColor;
		}

		/// <summary>
		/// Row 0 is always the lower end and row 1 the upper end. The third cell holds the colour's
		/// alpha (0–255) as text, which is 255 for these named colours.
		/// </summary>
		protected void setupDefaultContinuousTable()
		{
			DataTable con = dataSet.Tables["Continuous"];

			// Add Minimum Column
			DataRow con1 = con.NewRow();
			con1[0] = keywordMin;
			Color c1 = Color.White;
			con1[1] = c1;
			con1[2] = c1.A.ToString();
			con.Rows.Add(con1);
			// Add Maximum Column
			DataRow con2 = con.NewRow();
			con2[0] = keywordMax;
			Color c2 = Color.Blue;
			con2[1] = c2;
			con2[2] = c1.A.ToString();
			con.Rows.Add(con2);
		}

		/// <summary>
		/// A bound that follows the data is written as its keyword. Otherwise it is written as the
		/// number's current-culture text, which fillContinuousSchemeFromData later parses back with
		/// double.Parse.
		/// </summary>
		protected void setupContinuousTable(ContinuousColorScheme scheme)
		{
			DataTable con = dataSet.Tables["Continuous"];

			// Add Minimum Column
			DataRow con1 = con.NewRow();
			if (scheme.UseDataMin)
				con1[0] = keywordMin;
			else
				con1[0] = scheme.Minimum.ToString();

			Color c1 = scheme.MinColor;
			con1[1] = c1;
			con1[2] = c1.A.ToString();

			con.Rows.Add(con1);
			// Add Maximum Column
			DataRow con2 = con.NewRow();
			if (scheme.UseDataMax)
				con2[0] = keywordMax;
			else
				con2[0] = scheme.Maximum.ToString();

			
			Color c2 = scheme.MaxColor;
			con2[1] = c2;
			con2[2] = c2.A.ToString();

			con.Rows.Add(con2);
		}

		protected void setupDefaultDiscreteTable()
		{
		}

		/// <summary>
		/// Writes one row per sub-scheme. A single scheme becomes a keyword or a number; a range
		/// scheme becomes "lower...upper", where either side may be a keyword, so a range from 5 to
		/// the data maximum becomes "5...max". The table has no primary key, so each LoadDataRow
		/// call appends a row, marked unchanged.
		/// </summary>
		protected void setupDiscreteTable(DiscreteColorScheme scheme)
		{
			DataTable discreteTbl = dataSet.Tables["Discrete"];
			discreteTbl.BeginLoadData();
			foreach (ColorScheme cs in scheme.getSchemes())
			{
				object[] o = new object[3];
				// Single Scheme
				if (cs is SingleColorScheme)
				{
					if (cs.UseDataMin)
						o[0] = keywordMin;
					else if (cs.UseDataMax)
						o[0] = keywordMax;
					else
						o[0] = cs.Minimum.ToString();

					o[1] = ((SingleColorScheme)cs).SingleColor;
					o[2] = ((SingleColorScheme)cs).SingleColor.A.ToString();
				}
				// Range Scheme
				if (cs is RangeColorScheme)
				{
					string s;
					if (cs.UseDataMin && cs.UseDataMax)
						s = keywordMin + rangeSeperator + keywordMax;
					else if (cs.UseDataMin)
						s = keywordMin + rangeSeperator + cs.Maximum;
					else if (cs.UseDataMax)
						s = cs.Minimum + rangeSeperator + keywordMax;
					else
						s = cs.Minimum + rangeSeperator + cs.Maximum;

					o[0] = s;
					o[1] = ((RangeColorScheme)cs).SingleColor;
					o[2] = ((RangeColorScheme)cs).SingleColor.A.ToString();
				}
				discreteTbl.LoadDataRow(o,true);
			}
			discreteTbl.EndLoadData();
		}

		/// <summary>
		/// Builds a new scheme from whichever table the radios select, then copies the out-of-range
		/// colour onto it.
		/// </summary>
		protected void fillSchemeFromData()
		{
			if (continuousRadio.Checked)
				fillContinuousSchemeFromData();
			else if (discreteRadio.Checked)
				fillDiscreteSchemeFromData();

			_colorScheme.outOfRangeColor = outOfRangeEdit.Color;
		}

		/// <summary>
		/// Expects the two continuous rows in value order, which ContinuousColumn_Changed
		/// maintains. The alpha text is parsed as a double and truncated, so "127.9" gives 127, and
		/// is then combined with the stored colour. Color.FromArgb throws for an alpha outside
		/// 0–255.
		/// </summary>
		protected void fillContinuousSchemeFromData()
		{
			string s;
			DataTable con = dataSet.Tables["Continuous"];
			Color cMin = (Color)con.Rows[0][1];
			Color cMax = (Color)con.Rows[1][1];
            
            // A non-linear scheme takes the bias set in the Options dialog when one exists;
            // otherwise it keeps its default bias.
            if (checkBoxNonLinear.Checked)
            {
                BiasedContinuousColorScheme bcolScheme = new BiasedContinuousColorScheme(cMin, cMax);
                if (_nonLinearColorScheme != null)
                    bcolScheme.bias = _nonLinearColorScheme.bias;
                _colorScheme = bcolScheme;
            }
            else
            {
                _colorScheme = new ContinuousColorScheme(cMin, cMax);
            }
			
			s = (string)con.Rows[0][0];
			if (s == keywordMin) _colorScheme.UseDataMin = true;
			else				 _colorScheme.Minimum = double.Parse(s);

			s = (string)con.Rows[1][0];
			if (s == keywordMax) _colorScheme.UseDataMax = true;
			else				 _colorScheme.Maximum = double.Parse(s);

			// Always will have transparecy
			if (con.Rows[0][2] != null)
				((ContinuousColorScheme)_colorScheme).MinColor = 
					Color.FromArgb((int)(double.Parse((string)con.Rows[0][2])),((ContinuousColorScheme)_colorScheme).MinColor);

			if (con.Rows[1][2] != null)
				((ContinuousColorScheme)_colorScheme).MaxColor = 
					Color.FromArgb((int)(double.Parse((string)con.Rows[1][2])),((ContinuousColorScheme)_colorScheme).MaxColor);
		}

		/// <summary>
		/// Each row becomes one sub-scheme. Text that contains the separator gives a
		/// RangeColorScheme whose starting bounds 0 and 10 are then replaced; for example,
		/// "min...25" uses the data minimum and 25. Other text gives a SingleColorScheme: "5" sets
		/// its Maximum to 5, and "max" makes it follow the data maximum.
		/// </summary>
		protected void fillDiscreteSchemeFromData()
		{
			_colorScheme = new DiscreteColorScheme();

			DataTable dis = dataSet.Tables["Discrete"];
			foreach (DataRow row in dis.Rows)
			{
				string s = (string)row[0];
				Color c = (Color)row[1];
				c = Color.FromArgb((int)(double.Parse((string)row[2])),c);
				if (s.IndexOf(rangeSeperator) != -1)
				{
					RangeColorScheme rcs = 
						new RangeColorScheme(c,0,10);
					if(isLowerBoundMin(s))
						rcs.UseDataMin = true;
					else
						rcs.Minimum = lowerBound(s);

					if(isUpperBoundMax(s))
						rcs.UseDataMax = true;
					else
						rcs.Maximum = upperBound(s);

					((DiscreteColorScheme)_colorScheme).addRange(rcs);
				}
				else
				{
					SingleColorScheme scs = new SingleColorScheme(c,0);
					if (s == keywordMin)		scs.UseDataMin = true;
					else if (s == keywordMax)	scs.UseDataMax = true;
					else						scs.Maximum = double.Parse(s);	

					((DiscreteColorScheme)_colorScheme).addSingle(scs);
				}
			}
		}

		/// <summary>
		/// In these bound helpers, the lower side is the text before the first separator and the
		/// upper side is the text after it. Text without a separator counts as both sides. For
		/// example, "10...max" has lower "10" and upper "max", while "1...2...3" has upper "2...3",
		/// which double.Parse rejects. The numeric helpers throw on keywords, so callers test for
		/// keywords first.
		/// </summary>
		protected bool isLowerBoundMin(string range)
		{
			int i = range.IndexOf(rangeSeperator);
			string s;
			if (i != -1)
				s = range.Substring(0,i);
			else
				s = range;

			return s == keywordMin;
		}

		protected double lowerBound(string range)
		{
			int i = range.IndexOf(rangeSeperator);
			string s;
			if (i != -1)
				s = range.Substring(0,i);
			else
				s = range;

			return double.Parse(s);
		}

		protected bool isUpperBoundMax(string range)
		{
			int i = range.IndexOf(rangeSeperator);
			string s;
			if (i != -1)
				s = range.Substring(i + rangeSeperator.Length);
			else
				s = range;

			return s == keywordMax;
		}

		protected double upperBound(string range)
		{
			int i = range.IndexOf(rangeSeperator);
			string s;
			if (i != -1)
				s = range.Substring(i + rangeSeperator.Length);
			else
				s = range;

			return double.Parse(s);
		}

		private void ColorSchemeDialog_Load(object sender, EventArgs e)
		{
			// Grid styles read only each column's caption and type. So listing the Continuous
			// table's Transparency column in the Discrete style, and the reverse, still gives a
			// Transparency text column, since both captions are "Transparency".
			dataGrid.TableStyles.Add(
				CreateTableStyle("Discrete",new DataColumn[]{dataColumn4,dataColumn5,dataColumn6}));
			dataGrid.TableStyles.Add(
				CreateTableStyle("Continuous",new DataColumn[]{dataColumn1,dataColumn2,dataColumn3}));

			dataGrid.CaptionText = "Continuous";
			// Rebinding the view makes the grid apply the style whose MappingName matches the
			// bound table.
			dataGrid.DataSource = null;
			dataView.Table =  dataSet.Tables["Continuous"];
			dataGrid.DataSource = dataView;

			// The checking and sorting handlers are attached only here. resetTables then refills
			// both tables from any scheme assigned before the form loaded.
			dataSet.Tables["Continuous"].ColumnChanging +=
				new DataColumnChangeEventHandler(ContinuousColumn_Changing);
			dataSet.Tables["Continuous"].ColumnChanged += 
				new DataColumnChangeEventHandler(ContinuousColumn_Changed);

			dataSet.Tables["Discrete"].ColumnChanging +=
				new DataColumnChangeEventHandler(DiscreteColumn_Changing);
			dataSet.Tables["Discrete"].ColumnChanged += 
				new DataColumnChangeEventHandler(DiscreteColumn_Changed);
			
			fitColumns();
			resetTables();
		}

		/// <summary>
		/// Columns of type string get a text-box style, and every other type, here the object-typed
		/// Color columns, gets a DataGridColorColumn. A width change on any column re-runs
		/// fitColumns.
		/// </summary>
		protected DataGridTableStyle CreateTableStyle(string tblName, DataColumn[] cols)
		{
			DataGridColumnStyle dgc;
			DataGridTableStyle dgt = new DataGridTableStyle();
			dgt.RowHeadersVisible = false;
			dgt.MappingName = tblName;
			foreach (DataColumn dc in cols)
			{
				dgc = null;
				if (dc.DataType == typeof(string))
					dgc = new DataGridTextBoxColumn();
				else
					dgc = new DataGridColorColumn();
				dgc.MappingName = dc.Caption;
				dgc.HeaderText = dgc.MappingName;	
				dgc.WidthChanged += new EventHandler(WidthChangedHandler);
				dgt.GridColumnStyles.Add(dgc);
			}

			dgt.PreferredRowHeight = 20;
			dgt.AllowSorting = false;

			return dgt;
		}

		private void WidthChangedHandler(object obj,EventArgs e)
		{
			fitColumns();
		}

		/// <summary>
		/// Runs both when this radio is checked and when it is unchecked by choosing Discrete.
		/// Either way setNonLinearOptions clears the non-linear tick, so switching styles resets
		/// that choice.
		/// </summary>
		private void continuousRadio_CheckedChanged(object sender, EventArgs e)
		{
			if(continuousRadio.Checked)
			{
				showContinuousTable();
				setNonLinearOptions(true);
			}
            else
            {
                setNonLinearOptions(false);
            }
		}

		/// <summary>
		/// If the radio is unchecked, setting it raises CheckedChanged, which runs this method
		/// again; the inner call binds the table, and then this call binds it again. Add stays
		/// disabled because the continuous table always has exactly two rows. The new DataView
		/// replaces the field, so later reads of dataView.Table see the displayed table.
		/// </summary>
		protected void showContinuousTable()
		{
			if (!continuousRadio.Checked)
				continuousRadio.Checked = true;

			addBtn.Enabled = false;
			dataGrid.CaptionText = "Continuous";
			dataView = new DataView(dataSet.Tables["Continuous"]);
			dataGrid.DataSource = dataView;
			dataGrid.Invalidate();
		}

        /// <summary>
        /// Always unticks the box. If the box was ticked, this raises its CheckedChanged, which
        /// disables the Options button.
        /// </summary>
        protected void setNonLinearOptions(bool enabled)
        {
            checkBoxNonLinear.Checked = false;
            checkBoxNonLinear.Enabled = enabled;
        }

		private void discreteRadio_CheckedChanged(object sender, EventArgs e)
		{
			if (discreteRadio.Checked)
			{
				showDiscreteTable();
			}
		}

		/// <summary>
		/// Mirrors showContinuousTable for the Discrete table and enables Add, since discrete rows
		/// can be added and removed.
		/// </summary>
		protected void showDiscreteTable()
		{
			if (!discreteRadio.Checked)
				discreteRadio.Checked = true;

			addBtn.Enabled = true;
			dataGrid.CaptionText = "Discrete";
			DataTable d = dataSet.Tables["Discrete"];
			dataGrid.DataSource = null;
			dataView = new DataView(d);
			dataGrid.DataSource = dataView;
			dataGrid.Invalidate();
		}

		private void doneBtn_Click(object sender, EventArgs e)
		{
			// The scheme is built from the grid before closing, so the caller can read it from
			// colorScheme.
			fillSchemeFromData();
			Close();
		}

		private void dataGrid_Resize(object sender, EventArgs e)
		{
			fitColumns();
		}

		/// <summary>
		/// Gives every column of every style the same width: the grid width divided by the number
		/// of table styles plus one, minus 2. With two styles and the designer width of 228,
		/// integer division gives 228 / 3 - 2 = 74 pixels.
		/// </summary>
		protected void fitColumns()
		{
			foreach (DataGridTableStyle dgts in dataGrid.TableStyles)
			{
				foreach (DataGridColumnStyle dgcs in dgts.GridColumnStyles)
				{
					dgcs.Width = (dataGrid.Width/(dataGrid.TableStyles.Count+1))- 2;
				}
			}
		}
		#endregion
		#region UI
		/// <summary>
		/// Appends a black, fully opaque "0...10" row. When the user edits its range, the list is
		/// re-sorted and checked again.
		/// </summary>
		private void addBtn_Click(object sender, EventArgs e)
		{
			// Add row with next range (0 -> 10)
			dataSet.Tables["Discrete"].BeginLoadData();
			object[] o = new object[3];
			string s = "0...10";
			o[0] = s;
			Color c = Color.Black;
			o[1] = c;
			o[2] = c.A.ToString();
			dataSet.Tables["Discrete"].LoadDataRow(o,true);
			dataSet.Tables["Discrete"].EndLoadData();
		}

		private void removeBtn_Click(object sender, EventArgs e)
		{
			// The grid row number is used as a table row index. Sorting is off and the view has no
			// filter, so the two match. Afterwards the list is re-sorted and checked again, so
			// removing the last row disables Done and Save.
			int i = dataGrid.CurrentCell.RowNumber;
			if (i >= 0 && i < dataView.Table.Rows.Count)
			{
				dataView.Table.Rows.RemoveAt(i);
			}
			updateDiscreteList();
		}

		private void dataGrid_CurrentCellChanged(object sender, EventArgs e)
		{
			// Remove is offered only for the Discrete table, and only when the current row exists.
			if(dataView.Table == dataSet.Tables["Continuous"])
				removeBtn.Enabled = false;
			else
			{
				int i = dataGrid.CurrentCell.RowNumber;
				removeBtn.Enabled = (i >= 0 && i < dataView.Table.Rows.Count);
			}
			doneBtn.Enabled = dataView.Table == dataSet.Tables["Continuous"] || saveBtn.Enabled;
		}
		#endregion
		#region Handlers
		#region Discrete
		/// <summary>
		/// Skipped while updateDiscreteList reloads rows. Both columns are lowercased, and
		/// Transparency must be a number from 0 to 255. In Range, text without the separator must be a
		/// keyword or a number, and "min...max" passes as it is. For any other range, each numeric
		/// side must parse. On failure the old value is restored, as with "20...10" or "max...5",
		/// while "5...5" collapses to the single value "5".
		/// </summary>
		protected void DiscreteColumn_Changing(object sender,
			DataColumnChangeEventArgs e)
		{
			if (discreteDontFireCount == 0)
			{
				if (e.Column == dataSet.Tables["Discrete"].Columns[0] ||
					e.Column == dataSet.Tables["Discrete"].Columns[2])
				{
					// Change value to lower case
					e.ProposedValue = ((string)e.ProposedValue).ToLower();

					string oldVal = (string)e.Row[e.Column];
					string newVal = (string)e.ProposedValue;

					// Check its all still valid
					try
					{
						// Transparency has to be a number giving an alpha of 0 to 255
						if (e.Column == dataSet.Tables["Discrete"].Columns[2])
						{
							int a = (int)double.Parse(newVal);
							if (a < 0 || a > 255)
								e.ProposedValue = oldVal;
						}
						// Is this format valid?
						else if (newVal.IndexOf(rangeSeperator) == -1)
						{
							// Has to be a number
							if (newVal != keywordMin && newVal != keywordMax)
								double.Parse(newVal);
						}
						// min...max is accepted as it is
						else if (!isLowerBoundMin(newVal) || !isUpperBoundMax(newVal))
						{
							double d1,d2;
							// When one side is a keyword, only the other side is parsed, so
							// "min...abc" fails here and is restored.
							if (isLowerBoundMin(newVal))
							{
								d2 = upperBound(newVal);
							}
							else if (isUpperBoundMax(newVal))
							{
								d1 = lowerBound(newVal);
							}
							else
							{
								d1 = lowerBound(newVal);
								d2 = upperBound(newVal);																	

								// Is upperBound < lower bound?
								if (d1 > d2)
									e.ProposedValue = oldVal;

								if (d1 == d2)
									e.ProposedValue = d1.ToString();
							}		
						}
					}
					catch
					{
						e.ProposedValue = oldVal;
					}
				}
			}
		}

		protected void DiscreteColumn_Changed(object sender,
			DataColumnChangeEventArgs e)
		{
			// Each change to Range or Transparency re-sorts the list. While the counter is
			// positive, the change instead uses up one count and nothing else happens.
			if (e.Column == dataSet.Tables["Discrete"].Columns[0] ||
				e.Column == dataSet.Tables["Discrete"].Columns[2])
			{
				if (discreteDontFireCount > 0)
				{
					discreteDontFireCount--;
					return;
				}
				updateDiscreteList();
			}
		}

		/// <summary>
		/// Sorts the rows by lower bound, rewrites the table and checks it. Each pass takes a row
		/// whose lower side is "min" if there is one; otherwise it takes the row with the smallest
		/// numeric lower bound among rows whose upper side is not "max". Rows ending in "max"
		/// therefore come last: "20...30", "max", "min...10", "10...20" become "min...10",
		/// "10...20", "20...30", "max".
		/// </summary>
		protected void updateDiscreteList()
		{
			List<DataRow> dr1 = new List<DataRow>();
			foreach (DataRow r in dataSet.Tables["Discrete"].Rows)
				dr1.Add(r);

			List<object[]> dr2 = new List<object[]>();

			// For every number, search through list for the next top that isnt in dr2
			int i = dr1.Count;
			for (int j = 0; j < i; j++)
			{
				// The first candidate is the first row whose upper side is not "max". If every row
				// ends in "max", the last row stays as the candidate.
				int init = 0;
				DataRow maxRow = dr1[init];
				while (isUpperBoundMax((string)maxRow[0]))
				{
					init++;
					if (dr1.Count <= init)
					  break;

					maxRow = dr1[init];
				}
				
				for (int z = 0; z < dr1.Count; z++)
				{
					// Is it bigger?
					DataRow check = dr1[z];
					string checkStr = (string)check[0];
					if (isLowerBoundMin(checkStr))
					{
						maxRow = check;
						break;
					} 

					if (!isUpperBoundMax(checkStr))
					{
						double testCase = lowerBound(checkStr);
						double maxCase = lowerBound((string)maxRow[0]);

						// Is it smaller ?
						if (testCase < maxCase)
							// Yes, therefore save row
							maxRow = check;
					}
				}
				// Add max row to list (in order)
				// Exclude row from dr1
				dr1.Remove(maxRow);

				// Only the values are kept, because the rows themselves are cleared from the table
				// below.
				dr2.Add(maxRow.ItemArray);
			}
			

			// An empty list is invalid from the start, which disables Done and Save.
			bool validCS = (dr2.Count > 0);
			{
				double d = double.MinValue;
				bool flag = false;
				bool flag2 = false;
				// The counter is set before clearing, so any ColumnChanged events from the reload
				// below are ignored instead of starting another sort.
				discreteDontFireCount = dr2.Count;
				// Run Through dr2
				List<string> s = new List<string>();
				dataSet.Tables["Discrete"].Rows.Clear();
				for (int l = 0; l < dr2.Count; l++)
				{
					object[] o = dr2[l];
					dataSet.Tables["Discrete"].BeginLoadData();
					dataSet.Tables["Discrete"].LoadDataRow(o,true);
					dataSet.Tables["Discrete"].EndLoadData();
					
					// Checks run on the sorted rows. "min...max" is valid only as the sole row, at
					// most one range may start at "min", and at most one may end at "max". Each
					// numeric range must start no lower than the upper bound of the previous
					// range, so "0...10" then "10...20" passes but "0...10" then "5...15" fails. A
					// single value may appear only once.
					if (validCS)
					{
						//check is it ok?
						string str = (string)o[0];
						if (isLowerBoundMin(str) && isUpperBoundMax(str))
						{
							if (dr2.Count != 1)
								validCS = false;
						}
						else if( isLowerBoundMin(str))
						{
							if(str.IndexOf(rangeSeperator)!= -1)
							{						
								d = upperBound(str);
								if(!flag)
									flag = true;
								else
									validCS = false;
							}
						}
						else if( isUpperBoundMax(str))
						{
							if(str.IndexOf(rangeSeperator)!= -1)
							{
								if(!flag2)
								{
									d = double.MaxValue;
									flag2 = true;
								}
								else
									validCS = false;
							}
						}
						else if(str.IndexOf(rangeSeperator) != -1)
						{
							// d holds the upper bound of the last range seen. It starts at
							// double.MinValue, so the first range always passes.
							double e = lowerBound(str);
							if(e < d)
							    validCS = false;
							d = upperBound(str);
						}
						if (str.IndexOf(rangeSeperator) == -1)
						{
							if (s.Contains(str))
								validCS = false;
							else
								s.Add(str);
						}
					}
				}
				// Reloaded rows raise no column changes, so nothing is left to ignore.
				discreteDontFireCount = 0;
				updateForm(validCS);
			}
		}

		#endregion
		#region Continuous
		protected void ContinuousColumn_Changing(object sender,
			DataColumnChangeEventArgs e)
		{
			// The Value column is checked first. After lowercasing it must be "min", "max" or a
			// number, or the old text is restored: "abc" is rejected, and "MAX" is stored as
			// "max".
			if (e.Column == dataSet.Tables["Continuous"].Columns[0])
			{
				// Change value to lower case
				e.ProposedValue = ((string)e.ProposedValue).ToLower();

				string oldVal = (string)e.Row[e.Column];
				string newVal = (string)e.ProposedValue;

				// Check its all still valid
				try
				{
					// Has to be a number
					if (newVal != keywordMin && newVal != keywordMax)
						double.Parse(newVal);
				}
				catch
				{
					e.ProposedValue = oldVal;
				}
			}
			// Transparency must be a number giving an alpha of 0 to 255.
			if (e.Column == dataSet.Tables["Continuous"].Columns[2])
			{
				string oldVal = (string)e.Row[e.Column];
				try
				{
					int a = (int)double.Parse((string)e.ProposedValue);
					if (a < 0 || a > 255)
						e.ProposedValue = oldVal;
				}
				catch
				{
					e.ProposedValue = oldVal;
				}
			}
		}

		protected void ContinuousColumn_Changed(object sender,
			DataColumnChangeEventArgs e)
		{
			// After a value edit, the two rows are re-sorted so the smaller value is in row 0. A
			// "min" row always comes first, and a "max" row counts as larger than any number. Whole
			// rows move, so each colour and alpha stays with its value; for example, editing row 0
			// to "50" while row 1 holds "10" swaps the rows.
			if (!avoidingOverflow_continuous)
			{
				// Reorder the rows so the smallest value comes first
				if (e.Column == dataSet.Tables["Continuous"].Columns[0])
				{
					List<DataRow> dr1 = new List<DataRow>();
					foreach (DataRow r in dataSet.Tables["Continuous"].Rows)
						dr1.Add(r);

					List<object[]> dr2 = new List<object[]>();

					// For every number, search through list for the next top that isnt in dr2

					int i = dr1.Count;
					for (int j = 0; j < i; j++)
					{
						DataRow maxRow = dr1[0];
						for (int z = 0; z < dr1.Count; z++)
						{
							// Is it bigger?
							DataRow check = dr1[z];
							if ((string)check[0] == keywordMin)
							{
								maxRow = check;
								break;
							}
							else if ((string)check[0] == keywordMax)
							{
							}
							else
							{
								double testCase = double.Parse((string)check[0]);
								double maxCase = ((string)maxRow[0] == keywordMax) ?
									double.PositiveInfinity : double.Parse((string)maxRow[0]);

								// Is it smaller ?
								if (testCase < maxCase)
									// Yes, therefore save row
									maxRow = check;
							}
						}
						// Add max row to list (in order)
						// Exclude row from dr1
						dr1.Remove(maxRow);

						dr2.Add(maxRow.ItemArray);

					}

					// Writing ItemArray raises ColumnChanged again, and the flag makes those
					// nested calls return at once. After any accepted edit the continuous table
					// counts as valid.
					avoidingOverflow_continuous = true;
					for (int j = 0; j < dr2.Count; j++)
						dataSet.Tables["Continuous"].Rows[j].ItemArray = dr2[j];
					updateForm(true);
					avoidingOverflow_continuous = false;
				}
			}
		}

		#endregion
		#endregion
		protected void updateForm(bool validCS)
		{
			// Done, Save and Save As follow the result of the last check.
			doneBtn.Enabled = validCS;
			saveAsBtn.Enabled = validCS;
			saveBtn.Enabled = validCS;
		}

		private void saveBtn_Click(object sender, EventArgs e)
		{
			// Saves to the file last saved or opened; with none yet, asks as Save As does.
			if (saveFileDialog.FileName == "")
				saveAsBtn_Click(sender, e);
			else
				saveColorScheme(saveFileDialog.FileName);
		}

		private void saveAsBtn_Click(object sender, EventArgs e)
		{
			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				saveColorScheme(saveFileDialog.FileName);
			}
		}

		protected void saveColorScheme(string filename)
		{
			// _colorScheme is rebuilt from the grid first, so the file holds the current edits.
			fillSchemeFromData();
			ColorScheme.save(filename,_colorScheme);
		}

		protected void loadColorScheme(string filename)
		{
            // Goes through the colorScheme property, so the tables, radios and non-linear controls
            // are refreshed from the loaded scheme.
            colorScheme = ColorScheme.load(filename);
		}

		private void openBtn_Click(object sender, EventArgs e)
		{
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				loadColorScheme(openFileDialog.FileName);
				saveFileDialog.FileName = openFileDialog.FileName;
			}
		}

		private void intervalCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			updateAutoBtn();
		}

		private void colorCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Update max allowable ClassNum
			if (colorCombo.SelectedItem is ColorCollection)
			{
				// Fix classNum with new maximum
				ColorCollection c = (ColorCollection)colorCombo.SelectedItem;
				if (classNum <= 0)
					classNum = 1;
				else if (classNum > c.availableColorCount)
                {
                    classNum = c.availableColorCount;
                }
			}
			updateAutoBtn();
		}

		protected void updateAutoBtn()
		{
			// This method will make the auto-generation button works and check all the requirements.
            if (intervalCombo.SelectedItem is IntervalGenerator &&
				colorCombo.SelectedItem is ColorCollection &&
				data != null &&
				classNum > 0 &&
				classNum <= ((ColorCollection)colorCombo.SelectedItem).availableColorCount)
					autoCreateBtn.Enabled = true;
			else autoCreateBtn.Enabled = false;
		}

		private void autoCreateBtn_Click(object sender, EventArgs e)
		{
            createAutoColorScheme();
		}

		private void classNumBox_KeyDown(object sender, KeyEventArgs e)
		{
			// Force update of text
			if (e.KeyData == Keys.Return)
				classNumBox.BindingContext[this,"classNum"].EndCurrentEdit();
		}

        private void checkBoxNonLinear_CheckedChanged(object sender, EventArgs e)
        {
            // The Options button follows the box. On the first tick a biased scheme is built from
            // the current table colours. If the table lacks two rows or a Color cell holds no
            // Color, the default constructor is used instead. An existing scheme is kept, so its
            // bias survives unticking and ticking again.
            buttonNonLinearOptions.Enabled = checkBoxNonLinear.Checked;
            if (checkBoxNonLinear.Checked && _nonLinearColorScheme == null)
            {
                // Fresh Make one
                // Can produce exception if invalid.
                try
                {
                    DataTable con = dataSet.Tables["Continuous"];
                    Color cMin = (Color)con.Rows[0][1];
                    Color cMax = (Color)con.Rows[1][1];
                    _nonLinearColorScheme = new BiasedContinuousColorScheme(cMin, cMax);
                }
                catch
                {
                    _nonLinearColorScheme = new BiasedContinuousColorScheme();
                }
            }
        }

        private void buttonNonLinearOptions_Click(object sender, EventArgs e)
        {
            // Opens the option grid modally on _nonLinearColorScheme itself.
            // fillContinuousSchemeFromData reads the bias from this same object.
            ColorSchemeOptionGrid co = new ColorSchemeOptionGrid(_nonLinearColorScheme);
            co.ShowDialog();
        }

        #region data interface
        private void dataView_ListChanged(object sender, ListChangedEventArgs e)
        {

        }
        #endregion


        /// <summary>
        /// Setting data enables or disables the generation inputs. The Create button is enabled
        /// separately, by updateAutoBtn, when a combo selection changes.
        /// </summary>
        public TIME.Core.Data data
        {
            get { return _data; }
            set
            {
                _data = value;
                setAutoGenButtons();
            }
        }

        protected void setAutoGenButtons()
        {
            bool enabled = _data != null;
            intervalCombo.Enabled = enabled;
            colorCombo.Enabled = enabled;
            classesLabel.Enabled = enabled;
            classNumBox.Enabled = enabled;
        }

        protected void createAutoColorScheme()
        {
            // Generates a discrete scheme from the data with the selected collection, generator
            // and class count. Assigning it through colorScheme then fills the Discrete table and
            // shows it.
            DiscreteColorScheme dc = new DiscreteColorScheme();
            dc.createFrom(
                _data,
                (ColorCollection)colorCombo.SelectedItem,
                (IntervalGenerator)intervalCombo.SelectedItem,
                classNum);

            colorScheme = dc;
        }
	}
}
