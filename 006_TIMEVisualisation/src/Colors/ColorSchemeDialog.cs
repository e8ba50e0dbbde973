/*
 * Implements a Windows Forms editor that turns two DataTables, Continuous and Discrete, into a
 * ColorScheme and back. resetTables fills the grid rows from the current scheme. The
 * ColumnChanging handlers reject or normalise typed values. The ColumnChanged handlers re-sort the
 * rows and, for discrete rows, check whether the ranges form a usable scheme, enabling Done and
 * saving to match. fillSchemeFromData reads the rows back into a new scheme on Done or save. Both
 * tables share the dataView behind the grid, and discreteDontFireCount and
 * avoidingOverflow_continuous let the handlers tell the code's own writes apart from user edits.
 */
namespace TIME.Visualisation.Colors
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Data;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Reflection;
	using TIME.Core;
	using TIME.Management;
	using TIME.Science.Statistics;

	/// <summary>
	/// The ColorSchemeDialog allows the user to modify a color scheme in a number of
	/// ways including:
	///		- Creation of Continuous or Discrete colour schemes
	///		- Manipulating the values of the colour scheme.
	///		- Automatic color scheme generation
	///		- Selection of data ranges or user limited inputs.
	///		- Saving and loading of colour schemes.
	/// </summary>
	[Obsolete("Use TIME.Winforms.Designers.ColorSchemeDialog instead", true)]
	public class ColorSchemeDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Cell text meaning a bound follows the data's own minimum; comparisons are exact, so the
		/// Changing handlers lower-case input first.
		/// </summary>
		protected const String keywordMax = "max";
		protected const String keywordMin = "min";
		/// <summary>
		/// Splits a discrete range cell such as "min...10" into its lower and upper parts.
		/// </summary>
		protected const String rangeSeperator = "...";
		protected int _classNum;
		/// <summary>
		/// The scheme the dialog hands back; the read-back methods replace it with a new object
		/// each time rather than editing it.
		/// </summary>
		protected ColorScheme _colorScheme;
		/// <summary>
		/// Working copy of the non-linear scheme that the Options dialog is given and whose bias
		/// fillContinuousSchemeFromData copies.
		/// </summary>
		protected BiasedContinuousColorScheme _nonLinearColorScheme;
		/// <summary>
		/// Raised while ContinuousColumn_Changed writes sorted values back, so those writes do not
		/// start another sort.
		/// </summary>
		protected bool avoidingOverflow_continuous;
		/// <summary>
		/// Count of discrete column events to treat as the code's own writes:
		/// DiscreteColumn_Changing skips validation while it is above zero and
		/// DiscreteColumn_Changed decrements it instead of re-sorting.
		/// </summary>
		protected int discreteDontFireCount;
		protected TIME.Core.Data _data;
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
		private System.Windows.Forms.CheckBox checkBoxNonLinear;
		private System.Windows.Forms.Button buttonNonLinearOptions;
		private System.Data.DataColumn dataColumn3;
		private System.Data.DataColumn dataColumn6;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ColorSchemeDialog():base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// defaults
			classNum = 5;
			// classNum is set before the combos are filled, so with no ColorCollection selected
			// the setter accepts any positive value such as 5.
			fillIntervalGenCombo();
			fillColorCollectionCombo();
			// Binds classNumBox.Text to the classNum property through inttostring and stringtoint;
			// classNumBox_KeyDown commits the edit on Return.
			Binding b = new Binding("Text", this, "classNum");
			b.Format += new ConvertEventHandler(inttostring);
			b.Parse += new ConvertEventHandler(stringtoint);
			classNumBox.DataBindings.Add(b);
			// Syncs the Options button with the unticked check box, then disables the check box.
			checkBoxNonLinear_CheckedChanged(null,EventArgs.Empty);
			setNonLinearOptions(false);
		}

		/// <summary>
		/// Values of zero or less are ignored, as are values above the selected ColorCollection's
		/// availableColorCount; with 8 colours available, setting 12 keeps the old value. If the
		/// stored value then differs from the box text, the binding's current edit is ended.
		/// </summary>
		public int classNum
		{
			get
			{
				return _classNum;
			}
			set
			{
				if(value > 0)
				{
					if(colorCombo.SelectedItem is ColorCollection)
					{
						if(value <= ((ColorCollection)colorCombo.SelectedItem).availableColorCount)
						{
							_classNum = value;
						}
					}
					else
						_classNum = value;
				}

				if(classNumBox.Text != _classNum.ToString())
					classNumBox.BindingContext[this, "classNum"].EndCurrentEdit();
			}
		}

		/// <summary>
		/// Assigning a scheme ticks the radio button that matches its type and rebuilds both tables
		/// through resetTables.
		/// </summary>
		public ColorScheme colorScheme
		{
			get
			{
				return _colorScheme;
			}
			set
			{
				_colorScheme = value;
				// update radiobutto ns
				if(_colorScheme is ContinuousColorScheme)
				{
					continuousRadio.Checked = true;
					continuousRadio_CheckedChanged(null, EventArgs.Empty);
				}
				if(_colorScheme is BiasedContinuousColorScheme)
				{
					// setNonLinearOptions unticks the check box, so it runs before the copy is
					// stored and the box is ticked again.
					setNonLinearOptions(true);
					// The copy is stored before ticking, so checkBoxNonLinear_CheckedChanged finds
					// it non-null and keeps it instead of building one from the table colours.
					_nonLinearColorScheme = new BiasedContinuousColorScheme((BiasedContinuousColorScheme)_colorScheme);
					checkBoxNonLinear.Checked = true;
				}

				// reset tables.
				resetTables();
			}
		}

		#region Auto Gen
		/// <summary>
		/// Adds one instance of each IntervalGenerator type the Finder returns, each built through
		/// its public parameterless constructor, so every found type needs one.
		/// </summary>
		protected void fillIntervalGenCombo()
		{
			Finder f = new Finder(typeof(TIME.Science.Statistics.IntervalGenerator));
			Type[] types = f.types();
			// The combo shows each generator's name member.
			intervalCombo.DisplayMember = "name";
			intervalCombo.Items.Clear();
			foreach(Type t in types)
			{
				ConstructorInfo defaultConstructor = t.GetConstructor(new Type[]{});
				IntervalGenerator ig = (IntervalGenerator)defaultConstructor.Invoke(new Object[]{});
				intervalCombo.Items.Add(ig);
			}
		}

		/// <summary>
		/// Same as fillIntervalGenCombo for ColorCollection types; with no DisplayMember set, the
		/// combo shows each item's ToString text.
		/// </summary>
		protected void fillColorCollectionCombo()
		{
			Finder f = new Finder(typeof(ColorCollection));
			Type[] types = f.types();
			colorCombo.Items.Clear();
			foreach(Type t in types)
			{
				ConstructorInfo defaultConstructor = t.GetConstructor(new Type[]{});
				ColorCollection cc = (ColorCollection)defaultConstructor.Invoke(new Object[]{});
				colorCombo.Items.Add(cc);
			}
		}
	
		/// <summary>
		/// Binding Format handler that turns the int property into text for the box.
		/// </summary>
		protected void inttostring(object sender, System.Windows.Forms.ConvertEventArgs arg)
		{
			if(arg.DesiredType == typeof(String))
			{
				arg.Value = arg.Value.ToString();
			}
		}

		/// <summary>
		/// Binding Parse handler; Int32.Parse throws a FormatException on text that is not a whole
		/// number, such as "2.5" or "abc".
		/// </summary>
		protected void stringtoint(object sender, System.Windows.Forms.ConvertEventArgs arg)
		{
			if(arg.DesiredType == typeof(Int32))
			{
				arg.Value = Int32.Parse((String)arg.Value);
			}
		}
		#endregion AutoGen

		#region DataTable methods
		
		/// <summary>
		/// Clears both tables and refills them from _colorScheme. With no scheme, the continuous
		/// view is shown with default white-to-blue rows. Otherwise the table matching the scheme's
		/// type is filled and shown, and any table not matching gets defaults. The counter and flag
		/// are reset first so the refill starts with the handlers active.
		/// </summary>
		protected void resetTables()
		{
			discreteDontFireCount = 0;
			avoidingOverflow_continuous = false;
			dataSet.Clear();
			if(_colorScheme == null)
			{
				showContinuousTable();
				setupDefaultContinuousTable();
				setupDefaultDiscreteTable();
				outOfRangeEdit.Color = Color.Black;
			}
			else
			{
				if(_colorScheme is ContinuousColorScheme)
				{
					showContinuousTable();
					setupContinuousTable((ContinuousColorScheme)_colorScheme);
				}
				else
					setupDefaultContinuousTable();
				if(_colorScheme is DiscreteColorScheme)
				{
					showDiscreteTable();
					setupDiscreteTable((DiscreteColorScheme)_colorScheme);
				}
				else
					setupDefaultDiscreteTable();
				outOfRangeEdit.Color = _colorScheme.outOfRangeColor;
			}
		}

		// defaults continuous
		protected void setupDefaultContinuousTable()
		{
			// Two rows, min then max, so both ends follow the data range; the Transparency column
			// stores alpha as text, which is 255 for these named colours.
			DataTable dT = dataSet.Tables["Continuous"];
			DataRow row = dT.NewRow();

			row[0] = keywordMin;
			Color minColor = Color.White;
			row[1] = minColor;
			row[2] = minColor.A.ToString();
			dT.Rows.Add(row);

			row = dT.NewRow();
			row[0] = keywordMax;
			Color maxColor = Color.Blue;
			row[1] = maxColor;
			row[2] = minColor.A.ToString();
			dT.Rows.Add(row);
		}

		// continuous.
		protected void setupContinuousTable(ContinuousColorScheme scheme)
		{
			// Row 0 holds the minimum and row 1 the maximum, the positions
			// fillContinuousSchemeFromData reads back. A bound taken from the data is written as
			// its keyword, otherwise as the number's text.
			DataTable dT = dataSet.Tables["Continuous"];
			DataRow row = dT.NewRow();

			if(scheme.UseDataMin)
				row[0] = keywordMin;
			else
				row[0] = scheme.Minimum.ToString();
			Color minColor = scheme.MinColor;
			row[1] = minColor;
			row[2] = minColor.A.ToString();
			dT.Rows.Add(row);

			row = dT.NewRow();
			if(scheme.UseDataMax)
				row[0] = keywordMax;
			else
				row[0] = scheme.Maximum.ToString();
			Color maxColor = scheme.MaxColor;
			row[1] = maxColor;
			row[2] = maxColor.A.ToString();
			dT.Rows.Add(row);
		}

		// defaults discrete.
		protected void setupDefaultDiscreteTable()
		{
		}

		// discrete
		protected void setupDiscreteTable(DiscreteColorScheme scheme)
		{
			// Writes one row per sub-scheme from getSchemes, in that order. A single-value scheme
			// writes min, max or its Minimum. A range scheme writes lower...upper with keywords
			// for data bounds, so Minimum 0 and Maximum 10 give "0...10" and a data minimum with
			// Maximum 10 gives "min...10".
			DataTable dT = dataSet.Tables["Discrete"];
			dT.BeginLoadData();
			// for each colorscheme, create a row and add it.
			ArrayList schemes = scheme.getSchemes();
			foreach(ColorScheme sheme in schemes)
			{
				Object[] vals = new Object[3];
				// range
				if(sheme is SingleColorScheme)
				{
					if(sheme.UseDataMin)
						vals[0] = keywordMin;
					else if(sheme.UseDataMax)
						vals[0] = keywordMax;
					else
						vals[0] = sheme.Minimum.ToString();
					vals[1] = ((SingleColorScheme)sheme).SingleColor;
					vals[2] = ((SingleColorScheme)sheme).SingleColor.A.ToString();
				}
				if(sheme is RangeColorScheme)
				{
					String range;
					if(sheme.UseDataMin && sheme.UseDataMax)
						range = "min" + rangeSeperator + "max";
					else if(sheme.UseDataMin)
						range = "min" + rangeSeperator + sheme.Maximum;
					else if (sheme.UseDataMax)
						range = sheme.Minimum + rangeSeperator + "max";
					else
						range = sheme.Minimum + rangeSeperator + sheme.Maximum;
					vals[0] = range;
					vals[1] = ((RangeColorScheme)sheme).SingleColor;
					vals[2] = ((RangeColorScheme)sheme).SingleColor.A.ToString();
				}
				// Passing true accepts the row's changes as it is loaded.
				dT.LoadDataRow(vals,true);
			}
			dT.EndLoadData();
		}
		#endregion 

		#region Colour Scheme Transfer
		// loads the color schemes with values from the data.
		protected void fillSchemeFromData()
		{
			// Builds a new scheme from whichever table the radio buttons select, then copies the
			// out-of-range colour onto it.
			if(continuousRadio.Checked)
				fillContinuousSchemeFromData();
			else if(discreteRadio.Checked)
				fillDiscreteSchemeFromData();

			_colorScheme.outOfRangeColor = outOfRangeEdit.Color;
		}

		protected void fillContinuousSchemeFromData()
		{
			String val;
			DataTable table = dataSet.Tables["Continuous"];
			// Colours are read by row position: row 0 is the minimum end and row 1 the maximum,
			// the order the sort in ContinuousColumn_Changed keeps.
			Color minColor = (Color)table.Rows[0][1];
			Color maxColor = (Color)table.Rows[1][1];
			// When non-linear is ticked, a new biased scheme takes its bias from the working copy
			// edited through the Options dialog.
			if(checkBoxNonLinear.Checked)
			{
				BiasedContinuousColorScheme s = new BiasedContinuousColorScheme(minColor, maxColor);
				if(_nonLinearColorScheme != null)
					s.bias = _nonLinearColorScheme.bias;
				_colorScheme = s;
			}
			else
				_colorScheme = new ContinuousColorScheme(minColor,maxColor);
			
			val = (String)table.Rows[0][0];
			if(val == keywordMin)
				_colorScheme.UseDataMin = true;
			else
				_colorScheme.Minimum = Double.Parse(val);
			val = (String)table.Rows[1][0];
			if(val == keywordMax)
				_colorScheme.UseDataMax = true;
			else
				_colorScheme.Maximum = Double.Parse(val);
			// The alpha text is parsed as a double and truncated, so "127.9" gives 127, then
			// joined with the stored colour's RGB.
			if(table.Rows[0][2] != null)
			{
				((ContinuousColorScheme)_colorScheme).MinColor = Color.FromArgb((int)Double.Parse((String)table.Rows[0][2]),((ContinuousColorScheme)_colorScheme).MinColor);
			}
			if(table.Rows[1][2] != null)
			{
				((ContinuousColorScheme)_colorScheme).MaxColor = Color.FromArgb((int)Double.Parse((String)table.Rows[1][2]),((ContinuousColorScheme)_colorScheme).MaxColor);
			}
		}

		protected void fillDiscreteSchemeFromData()
		{
			// Each row becomes a sub-scheme: a cell containing the separator becomes a
			// RangeColorScheme and any other cell a SingleColorScheme.
			_colorScheme = new DiscreteColorScheme();
			DataTable table = dataSet.Tables["Discrete"];
			// with each data row, create individual color scheme and add to _colorscheme.
			foreach(DataRow row in table.Rows)
			{
				String range = (String)row[0];
				Color col = (Color)row[1];
				// Alpha text is truncated the same way as in the continuous table and applied to
				// the row's colour.
				col = Color.FromArgb((int)Double.Parse((String)row[2]),col);
				if(range.IndexOf(rangeSeperator) != -1)
				{
					// The range starts at 0 and 10, then each end is set from the cell: a keyword
					// sets the data flag and a number sets the bound, so "min...10" sets
					// UseDataMin and Maximum 10.
					RangeColorScheme r = new RangeColorScheme(col,0,10);
					if(isLowerBoundMin(range))
						r.UseDataMin = true;
					else
						r.Minimum = lowerBound(range);
					if(isUpperBoundMax(range))
						r.UseDataMax = true;
					else
						r.Maximum = upperBound(range);
					((DiscreteColorScheme)_colorScheme).addRange(r);
				}
				else
				{
					SingleColorScheme s = new SingleColorScheme(col,0);
					if(range == keywordMin)
						s.UseDataMin = true;
					else if(range == keywordMax)
						s.UseDataMax = true;
					else
						s.Maximum = Double.Parse(range);
					((DiscreteColorScheme)_colorScheme).addSingle(s);
				}
			}
		}

		// range code.
		protected bool isLowerBoundMin(String range)
		{
			// Compares the text before the separator, or the whole cell when there is none,
			// exactly with "min"; "min...5" and "min" give true, "Min...5" and "min ...5" give
			// false.
			int sep = range.IndexOf(rangeSeperator);
			String str;
			if(sep != -1)
				str = range.Substring(0, sep);
			else
				str = range;
			return str == keywordMin;
		}
		
		/// <summary>
		/// Parses the part before the separator, so "2.5...7" gives 2.5; a keyword or other text
		/// throws a FormatException, which the Changing handlers catch to reject the edit.
		/// </summary>
		protected double lowerBound(String range)
		{
			int sep = range.IndexOf(rangeSeperator);
			String str;
			if(sep != -1)
				str = range.Substring(0, sep);
			else
				str = range;
			return Double.Parse(str);
		}
		
		/// <summary>
		/// Compares the text after the three-character separator, or the whole cell, with "max";
		/// "0...max" and "max" both give true.
		/// </summary>
		protected bool isUpperBoundMax(String range)
		{
			int sep = range.IndexOf(rangeSeperator);
			String str;
			if(sep != -1)
				str = range.Substring(sep + rangeSeperator.Length);
			else
				str = range;
			return str == keywordMax;
		}

		/// <summary>
		/// Parses the part after the separator, so "2.5...7" gives 7.
		/// </summary>
		protected double upperBound(String range)
		{
			int sep = range.IndexOf(rangeSeperator);
			String str;
			if(sep != -1)
				str = range.Substring(sep + rangeSeperator.Length);
			else
				str = range;
			return Double.Parse(str);
		}
		#endregion

		//##################Property Handlers#####################
		#region Property Handlers

		// create table styles
		private void ColorSchemeDialog_Load(object sender, System.EventArgs e)
		{
			// MappingName matches each table's name, so the grid changes its column layout when
			// dataView.Table switches between the two tables. The handlers are attached before
			// resetTables fills the rows.
			dataGrid.TableStyles.Add(CreateTableStyle("Discrete", new DataColumn[] {dataColumn4, dataColumn5, dataColumn6}));
			dataGrid.TableStyles.Add(CreateTableStyle("Continuous", new DataColumn[] {dataColumn1, dataColumn2, dataColumn3}));
			dataGrid.CaptionText = "Continuous";
			dataView.Table = dataSet.Tables["Continuous"];
			dataSet.Tables["Continuous"].ColumnChanging += new DataColumnChangeEventHandler(ContinuousColumn_Changing);
			dataSet.Tables["Continuous"].ColumnChanged += new DataColumnChangeEventHandler(ContinuousColumn_Changed);			
			dataSet.Tables["Discrete"].ColumnChanging += new DataColumnChangeEventHandler(DiscreteColumn_Changing);
			dataSet.Tables["Discrete"].ColumnChanged += new DataColumnChangeEventHandler(DiscreteColumn_Changed);
			fitColumns();
			resetTables();
		}

		// creates the tables used for grid styles.
		protected DataGridTableStyle CreateTableStyle(String tblName, DataColumn[] cols)
		{
			// String columns get a text box column and any other type a DataGridColorColumn; the
			// mapping name comes from the DataColumn's Caption, which defaults to its ColumnName.
			DataGridColumnStyle col;
			DataGridTableStyle tbl = new DataGridTableStyle();
			tbl.RowHeadersVisible = false;
			tbl.MappingName = tblName;
			foreach(DataColumn column in cols)
			{
				col = null;
				if(column.DataType == typeof(String))
				{
					col = new DataGridTextBoxColumn();
				}
				else
				{
					col = new DataGridColorColumn();
				}
				col.MappingName = column.Caption;
				col.HeaderText = col.MappingName;
				// Every width change recomputes all widths through fitColumns.
				col.WidthChanged += new EventHandler(WidthChangedHandler);
					
				tbl.GridColumnStyles.Add(col);
			}
			tbl.PreferredRowHeight = 20;
			tbl.AllowSorting = false;
			return tbl;
		}

		//Handlers####

		// recalcualte the column widths.
		private void WidthChangedHandler(Object obj, System.EventArgs e)
		{
			fitColumns();
		}

		/// <summary>
		/// Also fires when the radio is unticked by choosing Discrete, which disables and unticks
		/// the non-linear check box.
		/// </summary>
		private void continuousRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			if(continuousRadio.Checked)
			{
				showContinuousTable();
				setNonLinearOptions(true);
			}
			else
				setNonLinearOptions(false);
		}
		
		// show the continuous table
		protected void showContinuousTable()
		{
			// Ticking the radio here raises continuousRadio_CheckedChanged, which calls this
			// method again with the radio now ticked.
			if(!continuousRadio.Checked)
				continuousRadio.Checked = true;
			// Add stays off for the continuous table, which keeps the two rows the setup methods
			// write.
			addBtn.Enabled = false;
			dataGrid.CaptionText = "Continuous";
			dataView.Table = dataSet.Tables["Continuous"];
			dataGrid.Invalidate();
		}

		// set up non linear controls
		protected void setNonLinearOptions(bool enabled)
		{
			// Unticks the check box in every case, so showing the continuous view or loading a
			// scheme clears non-linear unless the caller ticks it again, as the colorScheme setter
			// does.
			checkBoxNonLinear.Checked = false;
			checkBoxNonLinear.Enabled = enabled;
		}

		private void discreteRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			if(discreteRadio.Checked)
				showDiscreteTable();
		}

		// show the discrete table
		protected void showDiscreteTable()
		{
			if(!discreteRadio.Checked)
				discreteRadio.Checked = true;
			// Add is only enabled for the discrete table, where rows can be added.
			addBtn.Enabled = true;
			dataGrid.CaptionText = "Discrete";
			dataView.Table = dataSet.Tables["Discrete"];
			dataGrid.Invalidate();
		}

		// Option Operations
		private void doneBtn_Click(object sender, System.EventArgs e)
		{
			// The scheme is built from the tables here and in saveColorScheme.
			fillSchemeFromData();
			Close();
		}
		#endregion

		#region Discrete Table
		private void dataGrid_Resize(object sender, System.EventArgs e)
		{
			fitColumns();
		}

		// fit the datagrid columns
		protected void fitColumns()
		{
			foreach (DataGridTableStyle style in dataGrid.TableStyles)
			{
				foreach (DataGridColumnStyle column in style.GridColumnStyles)
				{
					// Every column in both styles gets the same width: grid width divided by the
					// style count plus one, less 2; a 228-pixel grid with two styles gives 228/3 -
					// 2 = 74.
					column.Width = dataGrid.Width / (dataGrid.TableStyles.Count+1) - 2;
				}
			}
		}

		// discrete table
		private void addBtn_Click(object sender, System.EventArgs e)
		{
			// Appends a black "0...10" row whose alpha text comes from Color.Black.A, which is
			// 255.
			dataSet.Tables["Discrete"].BeginLoadData();
			Object[] vals = new Object[3];
			String range = 0 + rangeSeperator + 10;
			vals[0] = range;
			Color c = Color.Black;
			vals[1] = c;
			vals[2] = c.A.ToString();
			dataSet.Tables["Discrete"].LoadDataRow(vals,true);
			dataSet.Tables["Discrete"].EndLoadData();
		}

		private void removeBtn_Click(object sender, System.EventArgs e)
		{
			// The grid's current row number is used as an index into the table, and the remaining
			// rows are then re-sorted and checked.
			int num = dataGrid.CurrentCell.RowNumber;
			if(num >= 0 && num < dataView.Table.Rows.Count)
				dataView.Table.Rows.RemoveAt(num);
			updateDiscreteList();
		}
		
		private void dataGrid_CurrentCellChanged(object sender, System.EventArgs e)
		{
			// Remove is enabled only on the discrete table and only when the current row number is
			// within the table. Done is enabled on every cell move, whatever the last check
			// returned.
			if(dataView.Table == dataSet.Tables["Continuous"])
				removeBtn.Enabled = false;
			else
			{
				int num = dataGrid.CurrentCell.RowNumber;
				removeBtn.Enabled = (num >= 0 && num < dataView.Table.Rows.Count);
			}
			doneBtn.Enabled = true;
		}

		#region property events - discrete table
		protected void DiscreteColumn_Changing(object sender, System.Data.DataColumnChangeEventArgs e)
		{
			// Skipped while discreteDontFireCount is above zero, so values reloaded by
			// updateDiscreteList are not checked again.
			if(discreteDontFireCount == 0)
			{
				// A rejected value is replaced by the cell's current value instead of throwing.
				// Transparency must parse and truncate to 0..255. A range with two numbers needs
				// lower <= upper. For a range with a keyword end, only the numeric end is parsed.
				// Parse failures, such as "abc", land in the catch.
				if(e.Column == dataSet.Tables["Discrete"].Columns[0] || e.Column == dataSet.Tables["Discrete"].Columns[2])
				{
					e.ProposedValue = ((String)e.ProposedValue).ToLower();
					String current = (String)e.Row[e.Column];
					String proposed = (String)e.ProposedValue;
					try
					{
						// 0 ... 0
						// min ... 0
						// 100.1 ... 0
						// 0...min
						// 0 ... min
						// min...0
						// 0.. 100.1
						// is the range value
						if(e.Column == dataSet.Tables["Discrete"].Columns[2])
						{
							int alpha = (int)Double.Parse(proposed);
							if(alpha < 0 || alpha > 255)
								e.ProposedValue = current;
						}
						else if(proposed.IndexOf(rangeSeperator) != -1)
						{
							if(isLowerBoundMin(proposed) && isUpperBoundMax(proposed))
							{}
							else
							{
								// check the values.
								double lower, upper;
								// Parsing the numeric end is what matters: bad text throws into
								// the catch and the edit is rejected.
								if(isLowerBoundMin(proposed))
									upper = upperBound(proposed);
								else if(isUpperBoundMax(proposed))
									lower = lowerBound(proposed);
								else
								{
									lower = lowerBound(proposed);
									upper = upperBound(proposed);
									if(lower > upper)
										e.ProposedValue = current;
									// Runs after the lower > upper test, so "5...5" becomes the
									// single value "5" and later a SingleColorScheme.
									if(lower == upper)
										e.ProposedValue = lower.ToString();
								}
							}
						}
						else
						{
							// single range
							if(proposed == keywordMin || proposed == keywordMax)
							{}
							else
								Double.Parse(proposed);
						}
					}
					catch
					{
						e.ProposedValue = current;
					}
				}
			}
		}
		
		protected void DiscreteColumn_Changed(object sender, System.Data.DataColumnChangeEventArgs e)
		{
			// For Range or Transparency changes, either uses up one pending suppression or
			// re-sorts and checks the whole list.
			if(e.Column == dataSet.Tables["Discrete"].Columns[0] || e.Column == dataSet.Tables["Discrete"].Columns[2])
			{
				if(discreteDontFireCount > 0)
				{
					discreteDontFireCount --;
				}
				else
				{
					updateDiscreteList();
				}
			}
		}
		#endregion
		
		/// <summary>
		/// Rebuilds the discrete table in ascending order of lower bound, then walks it to decide
		/// whether the rows form a usable scheme and enables Done, Save and Save As to match.
		/// </summary>
		protected void updateDiscreteList()
		{
			// push data onto sorted array
			ArrayList sorted = new ArrayList();
			ArrayList result = new ArrayList();
			foreach(DataRow row in dataSet.Tables["Discrete"].Rows)
				sorted.Add(row);
			
			// sort.
			int original_count = sorted.Count;
			// Selection sort: each pass moves the lowest remaining row's values to result. A row
			// whose lower end is min wins at once, rows ending in max are never picked over a
			// numeric row, and numeric rows compare by lowerBound. "5...9", "min...5" and
			// "9...max" come out as min...5, 5...9, 9...max.
			for(int c2 = 0; c2 < original_count; c2++)
			{
				int j = 0;
				DataRow lowest = (DataRow)sorted[j];
				// Starts from the first row not ending in max, or from the last row checked when
				// every row does.
				while(isUpperBoundMax((String)lowest[0]))
				{
					j++;
					if(sorted.Count > j)
						lowest = (DataRow)sorted[j];
					else
						break;
				}
				for(int i = 0; i < sorted.Count; i++)
				{
					DataRow row = (DataRow)sorted[i];
					String val = (String)row[0];
					if(isLowerBoundMin(val))
					{
						lowest = row;
						break;
					}
					else if(isUpperBoundMax(val))
					{}
					else
					{
						double num = lowerBound(val);
						double oL = lowerBound((String)lowest[0]);
						if(num < oL)
							lowest = row;
					}
				}
				sorted.Remove(lowest);
				result.Add(lowest.ItemArray);
			}

			// now you have a sorted list.
			// validate this list.
			bool valid = result.Count > 0;
			double lastUpper = double.MinValue;
			bool min = false, max = false;
			// Set to the row count before the rows are cleared and reloaded, so column events
			// raised by the reload skip checks and re-sorting; it is zeroed after the loop.
			discreteDontFireCount = result.Count;
			// for each axis item
			ArrayList prevUsed = new ArrayList();
			dataSet.Tables["Discrete"].Rows.Clear();
			for(int c = 0; c < result.Count; c++)
			{
				object[] vals = (object[])result[c];
				dataSet.Tables["Discrete"].BeginLoadData();
				// with each load
				dataSet.Tables["Discrete"].LoadDataRow(vals,true);
				dataSet.Tables["Discrete"].EndLoadData();
				// Checked row by row in sorted order: "min...max" is valid only as the sole row;
				// at most one min... range and one ...max range; a numeric range may not start
				// below the previous range's upper end, so 0...5 then 5...9 passes and 0...5 then
				// 4...9 fails; a single value may not repeat. After one failure, the remaining
				// rows are reloaded but not checked.
				if(valid)
				{
					// check with previous value, to make sure this one's valid.
					String value = (String)vals[0];
					// check for max/min
					if(isLowerBoundMin(value) && isUpperBoundMax(value))
					{
						if(result.Count != 1)
							valid = false;
					}
					else if(isLowerBoundMin(value))
					{
						// contains a range
						if(value.IndexOf(rangeSeperator) != -1)
						{
							lastUpper = upperBound(value);
							if(!min)
								min = true;
							else
								valid = false;
						}
					}
					else if(isUpperBoundMax(value))
					{
						// contains a range
						if(value.IndexOf(rangeSeperator) != -1)
						{
							if(!max)
							{
								lastUpper = double.MaxValue;
								max = true;
							}
							else
								valid = false;
						}
					}
					else
					{
						// contains a range
						if(value.IndexOf(rangeSeperator) != -1)
						{
							double lower = lowerBound(value);
							if(lower < lastUpper)
								valid = false;
							lastUpper = upperBound(value);
						}
					}
					if(value.IndexOf(rangeSeperator) == -1)
					{
						if(prevUsed.Contains(value))
							valid = false;
						else
							prevUsed.Add(value);
					}
				}
			}
			discreteDontFireCount = 0;
			updateForm(valid);
		}

		// continuous table
		#region property events - continuous table
		protected void ContinuousColumn_Changing(object sender, System.Data.DataColumnChangeEventArgs e)
		{
			// A Value cell must be min, max or a number after lower-casing; a Transparency cell
			// must parse and truncate to 0..255, so "300" or "x" keeps the old text. The Color
			// column is not checked here.
			if(e.Column == dataSet.Tables["Continuous"].Columns[0])
			{
				e.ProposedValue = ((String)e.ProposedValue).ToLower();
				String current = (String)e.Row[e.Column];
				String proposed = (String)e.ProposedValue;
				try
				{
					if(proposed != keywordMin && proposed != keywordMax)
						Double.Parse(proposed);
				}
				catch
				{
					e.ProposedValue = current;
				}
			}
			else if(e.Column == dataSet.Tables["Continuous"].Columns[2])
			{
				String current = (String)e.Row[e.Column];
				try
				{
					int alpha = (int)Double.Parse((String)e.ProposedValue);
					if(alpha < 0 || alpha > 255)
						e.ProposedValue = current;
				}
				catch
				{
					e.ProposedValue = current;
				}
			}
		}

		// changed
		protected void ContinuousColumn_Changed(object sender, System.Data.DataColumnChangeEventArgs e)
		{
			// continuous switch
			if(!avoidingOverflow_continuous)
			{
				// After a Value edit, the two rows are re-sorted so min comes first, max last and
				// otherwise the smaller number sits in row 0; setting row 0 to "10" while row 1
				// holds "2" swaps the rows, colours and alpha included.
				if(e.Column == dataSet.Tables["Continuous"].Columns[0])
				{
					// push data onto sorted array
					ArrayList sorted = new ArrayList();
					ArrayList result = new ArrayList();
					foreach(DataRow row in dataSet.Tables["Continuous"].Rows)
						sorted.Add(row);

					// sort.
					int original_count = sorted.Count;
					for(int c2 = 0; c2 < original_count; c2++)
					{
						int j = 0;
						DataRow lowest = (DataRow)sorted[j];
						while((String)lowest[0] == keywordMax && sorted.Count > j + 1)
							lowest = (DataRow)sorted[++j];
						for(int i = 0; i < sorted.Count; i++)
						{
							DataRow row = (DataRow)sorted[i];
							if((String)row[0] == keywordMin)
							{
								lowest = row;
								break;
							}
							else if((String)row[0] == keywordMax)
							{}
							else
							{
								double num = Double.Parse((String)row[0]);
								double oL = Double.Parse((String)lowest[0]);
								if(num < oL)
									lowest = row;
							}
						}
						sorted.Remove(lowest);
						result.Add(lowest.ItemArray);
					}

					// now you have a sorted list.
					avoidingOverflow_continuous = true;
					for(int c2 = 0; c2 < result.Count; c2++)
					{
						dataSet.Tables["Continuous"].Rows[c2].ItemArray = (object[])result[c2];
					}
					// The continuous table is treated as valid after every sort; only the Changing
					// checks guard its values.
					updateForm(true);
					avoidingOverflow_continuous = false;
				}
			}
		}
		#endregion
		#endregion

		// updates the form accordingly.
		protected void updateForm(bool validCS)
		{
			// Done, Save and Save As all follow the one validity flag.
			doneBtn.Enabled = validCS;
			saveAsBtn.Enabled = validCS;
			saveBtn.Enabled = validCS;
		}

		#region File Operations
		private void saveBtn_Click(object sender, System.EventArgs e)
		{
		}

		private void saveAsBtn_Click(object sender, System.EventArgs e)
		{
			if(saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				saveColorScheme(saveFileDialog.FileName);
			}
		}
		
		protected void saveColorScheme(String filename)
		{
			// Rebuilding first means colorScheme already reflects the tables once a save has run,
			// before Done is pressed.
			fillSchemeFromData();
			ColorScheme.save(filename, _colorScheme);		
		}

		protected void loadColorScheme(String filename)
		{
			// Goes through the colorScheme setter so the radio buttons and tables follow the
			// loaded scheme.
			colorScheme = ColorScheme.load(filename);
		}

		private void openBtn_Click(object sender, System.EventArgs e)
		{
			if(openFileDialog.ShowDialog() == DialogResult.OK)
			{
				loadColorScheme(openFileDialog.FileName);
			}
		}

		#endregion

		#region Auto Color Scheme Generation
		private void intervalCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			updateAutoBtn();
		}

		private void colorCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Clamps classNum into 1..availableColorCount of the chosen collection, so 5 classes
			// with a 3-colour collection becomes 3.
			if(colorCombo.SelectedItem is ColorCollection)
			{
				if(classNum <= 0)
					classNum = 1;
				else if(classNum > ((ColorCollection)colorCombo.SelectedItem).availableColorCount)
					classNum = ((ColorCollection)colorCombo.SelectedItem).availableColorCount;
			}
			updateAutoBtn();
		}

		protected void updateAutoBtn()
		{
			// Create is enabled only with a generator, a colour collection, data, and a class
			// count from 1 up to the collection's colour count.
			if(intervalCombo.SelectedItem is IntervalGenerator 
				&& colorCombo.SelectedItem is ColorCollection 
				&& data != null
				&& classNum > 0
				&& classNum <= ((ColorCollection)colorCombo.SelectedItem).availableColorCount)
				autoCreateBtn.Enabled = true;
			else
				autoCreateBtn.Enabled = false;
		}

		private void autoCreateBtn_Click(object sender, System.EventArgs e)
		{
			createAutoColorScheme();
		}

		#endregion 

		private void classNumBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Return commits the typed text through the classNum binding.
			if(e.KeyData == Keys.Return)
				classNumBox.BindingContext[this, "classNum"].EndCurrentEdit();
		}

		private void checkBoxNonLinear_CheckedChanged(object sender, System.EventArgs e)
		{
			buttonNonLinearOptions.Enabled = checkBoxNonLinear.Checked;
			if(checkBoxNonLinear.Checked)
			{
				// The working biased scheme is created once, from the current continuous colours;
				// if those rows can't be read, such as when the table is empty, the catch falls
				// back to the default constructor.
				if(_nonLinearColorScheme == null)
				{
					try
					{
					DataTable dataTable = dataSet.Tables["Continuous"];
					Color minColor = (Color)dataTable.Rows[0][1];
					Color maxColor = (Color)dataTable.Rows[1][1];
					_nonLinearColorScheme = new BiasedContinuousColorScheme(minColor,maxColor);
					}
					catch
					{
						_nonLinearColorScheme = new BiasedContinuousColorScheme();
					}
				}
			}
		}

		private void buttonNonLinearOptions_Click(object sender, System.EventArgs e)
		{
			// The options grid is given the working copy; fillContinuousSchemeFromData later takes
			// only its bias.
			ColorSchemeOptionGrid opt = new ColorSchemeOptionGrid(_nonLinearColorScheme);
			opt.ShowDialog();
		}

		private void dataView_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
		{
		
		}


		#region Properties
		public TIME.Core.Data data
		{
			get { return _data; }
			set 
			{ 
				// Setting data enables or disables the auto-generation inputs; the Create button
				// is only updated by updateAutoBtn when a combo selection changes.
				_data = value;
				setAutoGenButtons();
			}
		}

			/// <summary>
			/// checks to see if the dlg should display the autogen properties.
			/// </summary>
		protected void setAutoGenButtons()
		{
			bool data_avail = (_data != null);
			intervalCombo.Enabled = data_avail;
			colorCombo.Enabled = data_avail;
			classesLabel.Enabled = data_avail;
			classNumBox.Enabled = data_avail;
		}
		#endregion
		#region members

		protected void createAutoColorScheme()
		{
			// The new discrete scheme goes through the colorScheme setter, whose resetTables call
			// fills and shows the discrete table.
			DiscreteColorScheme dcs = new DiscreteColorScheme();
			dcs.createFrom(data, (ColorCollection)colorCombo.SelectedItem, (IntervalGenerator)intervalCombo.SelectedItem, classNum    );
			colorScheme = dcs;
		}
		#endregion


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are disposed only on explicit disposal; the base form then
			// releases its own resources.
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{ 
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorSchemeDialog));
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
			this.outOfRangeEdit = new ColorEdit();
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
			this.doneBtn.Size = new System.Drawing.Size(75, 23);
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
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.checkBoxNonLinear,
																					this.discreteRadio,
																					this.continuousRadio,
																					this.buttonNonLinearOptions});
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
			this.addBtn.Size = new System.Drawing.Size(75, 23);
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
			this.removeBtn.Size = new System.Drawing.Size(75, 23);
			this.removeBtn.TabIndex = 9;
			this.removeBtn.Text = "Remove";
			this.removeBtn.Click += new System.EventHandler(this.removeBtn_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.openBtn,
																					this.saveAsBtn,
																					this.saveBtn,
																					this.comboBox});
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
			this.openBtn.Size = new System.Drawing.Size(75, 23);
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
			this.saveAsBtn.Size = new System.Drawing.Size(75, 23);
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
			this.saveBtn.Size = new System.Drawing.Size(75, 23);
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
			this.groupBox3.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.autoCreateBtn,
																					this.classNumBox,
																					this.colorCombo,
																					this.intervalCombo,
																					this.classesLabel});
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
			this.autoCreateBtn.Size = new System.Drawing.Size(75, 23);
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
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupBox3,
																		  this.outOfRangeEdit,
																		  this.label1,
																		  this.groupBox2,
																		  this.removeBtn,
																		  this.addBtn,
																		  this.groupBox1,
																		  this.dataGrid,
																		  this.doneBtn});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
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
			this.groupBox3.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
