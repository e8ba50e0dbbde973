/*
 * Shows a set of Data series as columns of a DataTable, with an optional leading Date column of
 * row headers, bound through a DataView to a DataGrid. add, del and Clear change the series list
 * and call redrawGrid. redrawGrid rebuilds the table from scratch through createHeaders and then
 * doDrawGrid, but only while the control is visible; otherwise it sets dirty, and
 * grid_VisibleChanged redraws later. Edits flow back the other way: a changed cell reaches
 * updateCell, which writes the value into the matching series and calls notify, while update from
 * a subscribed series rewrites that series' column in place. A context menu offers column
 * statistics and saving to CSV or tab-delimited text.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Collections;
using TIME.DataTypes;
using TIME.Core;
using TIME.Core.Metadata;
using TIME.DataTypes.IO;



namespace TIME.Winforms
{
    /// <summary>
    /// An editable view onto TIME Data objects.
    /// 
    /// It makes use of the existing DataGrid.
    /// 
    /// Uses of a TableData.
    /// 	1) to display some data
    /// 	2) to edit the data (if the grid is editable)
    /// 
    /// With the grid notions:
    /// - display of all columns is default
    /// - all rows are read only
    /// - offer facility to sort all cols that are showing currently
    /// 
    /// A grid will show either (pure display)
    /// 	- time series - use the geometry of the first one it finds as the date headings 
    /// 	- or, the grid can be given a rectilinear or irregular grid with the names
    /// 
    /// </summary>

    public class TableData : System.Windows.Forms.UserControl, TIME.Core.Observer
	{
		private const string DATA_TABLE_NAME = "DataTableName";
		public const string NULL_STRING = "<null>";

		#region Properties
		protected bool _allowSort;
		protected bool _createHeadersAutomatically;
		private DataView dataView;
		public DataTable table;
		/// <summary>
		/// Series shown, one table column each, in list order; the series at index c sits in table
		/// column c + firstDataColumn.
		/// </summary>
		protected ArrayList _data;
		protected ArrayList columnNames;
		/// <summary>
		/// Row header strings; when not null the table gets a leading Date column and every data
		/// column shifts right by one.
		/// </summary>
		protected ArrayList rowheaders;
		/// <summary>
		/// Number of rows doDrawGrid builds: the largest item count or row header count seen since
		/// the last Clear; del does not lower it.
		/// </summary>
		protected int columnLength;							
		/// <summary>
		/// Set when a redraw or update was skipped because the control was hidden;
		/// grid_VisibleChanged checks it.
		/// </summary>
		protected bool _dirty;
		private bool _drawGrid = true;		//  for  optimisation to stop the grid drawing itself until we ask for it to be drawn.
		protected bool _readOnly;

		public ArrayList Data
		{
			get { return _data; }
		}

		/// <value>
		/// Use this to suppress the drawing of the grid until the grid is visible
		/// </value>
		public bool DrawGrid
		{
			get { return _drawGrid;}
			set { _drawGrid = value;}
		}


		/// <value> Is the column after the date column, or zero if there is no date column<</value>
		protected int firstDataColumn
		{
			// Example: with row headers, table column 3 holds _data[2]; without them it holds
			// _data[3].
			get { if ( rowheaders == null) {return 0;} else {return 1;} }
		}
		
		 	
		///<value>
		/// if true, the class will look at the first dataentry, and create the header strings automatically from
		/// its geometry
		///</value>
		[Browsable(true)]                    
		public bool CreateHeadersAutomatically
		{
			get {return _createHeadersAutomatically;}
			// Row headers come only from the first series, so turning this on after series were
			// added rebuilds them from _data[0] at once, though the grid is not redrawn here.
			set {_createHeadersAutomatically = value; if(_createHeadersAutomatically && _data.Count>0)createHeaderStrings();}
		}
		///<value>
		/// Is the grid read-only 
		/// </value>
		[DefaultValue(true)]                    
		[Description("Is the grid read-only")]
		public bool readOnly
		{
			get{return _readOnly;} 
			set
			{
				_readOnly = value;
				// Editing is allowed or blocked on the DataView rather than on the grid, so
				// dataView must already exist when this is set.
				dataView.AllowEdit  = !value ;
			}
		}
		
		
		///<value>
		///Allow the grid's columns to be sorted by the user
		///</value>
		[Description("Allow the grid's columns to be sorted by the user")]
		[DefaultValue(false)]                    
		public bool AllowSort
		{
			get{return _allowSort;}
			set {_allowSort = value; setAllowSort(_allowSort);}
		}
		
		///<value> 
		///True if the grid is not showing current values for all the data
		///</value>
		public bool dirty
		{
			get {return _dirty;}
            set{_dirty = value;}
		}

		#endregion

		#region Constructors

		public TableData()
		{
			InitializeComponent();
			_data = new ArrayList(0);
			// readOnly and AllowSort touch dataView and grid, so they must follow
			// InitializeComponent.
			this.readOnly = true;
			createTable() ;
			columnNames = new ArrayList(1);
			this.AllowSort = false;
		}
		#endregion

		#region  Public Methods


		public bool  setRowHeaderText(ArrayList d )
		{
			rowheaders = d;
			// The row count only grows here: a shorter header list keeps the larger columnLength.
			columnLength = System.Math.Max(d.Count,columnLength);
			return true;
		}

		
		protected void createTable()
		{
			table = new DataTable(DATA_TABLE_NAME);		
		}

		
		/// <summary>
		/// add a Data object to the view to be visualised Use this to add the handled objects.
		/// </summary>
        /// <returns>Bool if addition was succesful</returns>

		public bool add( Data d)
		{
			Data data;
			Random rand = new Random();
			// A repeated name makes the view hold a copy whose name gets a random suffix from 1 to
			// 998, e.g. a second "Flow" becomes "Flow417"; the copy, not the argument, is what
			// gets stored and subscribed.
			if(containsDataWithName(d.name))
			{
				data = d.copy();
				data.name = d.name;
				// The null marker is set on the copy so it blanks the same cells as the original.
				data.NullValue = d.NullValue;
				data.name = data.name + rand.Next(1,999) ;            
			}
			else
			{
				data = d;
			}		
			_data.Add(data);
			// Headers are built on the first series only, so later series share its geometry's
			// descriptions.
			if(_data.Count == 1 && CreateHeadersAutomatically)createHeaderStrings();
			data.subscribe(this);
			// Grow the row count to fit the longest series.
			columnLength = System.Math.Max(data.itemCount(),columnLength);
			redrawGrid();
			
			return true;
		}

        /// <summary>
        /// Test if the list already contains an element with the same name
        /// </summary>
        /// <returns> true if the list contains an element with the same name</returns>
        public bool containsDataWithName(string name)
        {
            foreach (Data d in _data)
            {
                if(d.name == name)
                    return true;
            }
            return false;
        }

		/// <summary>
		/// delete a Data item from the list of subscribed Data
		/// </summary>
        /// <returns>true if the data was in the subscriber list</returns>

		public virtual bool del( Data d)
		{
			if(! _data.Contains(d))
			{
				return false;
			}
			else
			{
				_data.Remove(d);
				d.unsubscribe(this);
				// The series is unsubscribed and columnLength keeps its value; only the table is
				// rebuilt.
				redrawGrid();
				return true;
			}
		}

		
		/// <summary>
		/// Clear the grid ready for new data
		/// </summary>

		public virtual void Clear()
		{
			// Resetting columnLength lets the next series set the row count afresh; row headers
			// are kept.
			columnLength = 0;
			_data.Clear();

			redrawGrid();
		}

		/// <summary>Complete redraw of the grid</summary>

		public virtual void redrawGrid()
		{
			// With DrawGrid false nothing happens and dirty is not set; when just hidden, dirty
			// makes grid_VisibleChanged redraw later.
			if(this.DrawGrid)
			{
				if(this.Visible == true)
				{
					// Mono's DataGrid keeps the old table's columns and shows no rows until it is
					// bound again; unbound first, so clearing the table it edits does not jam it.
					grid.DataSource = null;
					clearTable();
					// A new DataTable is made on every redraw, so the ColumnChanged handler that
					// doDrawGrid hooks goes onto a fresh table instead of piling up on the old
					// one.
					createTable();
					createHeaders();
					if(_data.Count>0)
					{
						doDrawGrid();
					}
					
					// Rebinding the view to the new table is what makes the grid show it.
					dataView.Table = table;          
					grid.DataSource = dataView;
				}
				else
				{
					dirty = true;
				}
			}
		}
		
		#endregion

		#region internal tools
		
		/// <summary>
		/// Clear the underlying table
		/// </summary>
		protected virtual void clearTable()
		{
			table.Clear();
            table.Columns.Clear();
		}
		
		protected virtual void createHeaders()
		{             
			
			//  do the row headers first
			if(rowheaders != null)
			{
				DataColumn dateCol =new DataColumn("Date");
				dateCol.DataType = System.Type.GetType("System.String");
				dateCol.DefaultValue = "";
				table.Columns.Add( dateCol );
			}
			
			foreach(Data data in _data )
			{
                string headerName = data.name;
                // Column names must be unique, so a clash takes the first free numeric suffix:
                // with "Flow" taken it tries "Flow0", "Flow1" and so on.
                if (table.Columns.Contains(headerName))
                {
                    int suffix = 0;
                    while (table.Columns.Contains(headerName + suffix))
                        suffix++;
                    headerName += suffix.ToString();
                }
				DataColumn tableColumn =new DataColumn(headerName);

                // Classified series show the text of their category objects; all others are shown
                // as doubles.
                if (data.classified)
                {
                    tableColumn.DataType = System.Type.GetType("System.String");
                }
                else
                {
					tableColumn.DataType = typeof(System.Double);
                } 
				// Rows made by NewRow start from this default, so a series shorter than
				// columnLength leaves its later rows at the default.
				tableColumn.DefaultValue = 0;
				table.Columns.Add( tableColumn );
			}            
        }

		/// <summary>
		/// Implement this to do the actual drawing of the grid for each type of data
		/// </summary>
		protected virtual void doDrawGrid()
		{
			// One table row per index up to columnLength; rows past the end of rowheaders keep the
			// Date column's default.
			for(int l = 0 ; l < columnLength ; l++)
			{
				DataRow row = table.NewRow();
				if(rowheaders != null && l < rowheaders.Count)
				{
					row[0] = rowheaders[l];
				}
                for (int c = 0; c < _data.Count; c++)
                {
                    Data data = (Data)_data[c];
                    if (l < data.itemCount())
                    {
                        double d = data[l];
                        // Values equal to the series' null marker become DBNull, so they show as
                        // empty cells.
                        if (d == data.NullValue)
                        {
                            row[c + firstDataColumn] = DBNull.Value;
                        }
                        else if (data.classified)
                        {
                            // cellObject turns the stored number into its category object for
                            // display.
                            row[c + firstDataColumn] = data.cellObject(d).ToString();
                        }
                        else
                        {
                            row[c + firstDataColumn] = d;
                        }
                    }
                }
				table.Rows.Add(row);
			}

            // Hooked once the rows are in place, so later cell edits in this table reach
            // updateCell.
            table.ColumnChanged += this.table_ColumnChanged;
        }

        public virtual void createHeaderStrings()
        {
            ArrayList headers = new ArrayList();
            // Needs at least one series; one header is made per cell of the first series'
            // geometry, from its description.
            Data firstD = (Data)_data[0];
            IGeometry geom = firstD.geometry;
            for (int i = 0; i < geom.count(); i++)
            {
                headers.Add(geom.description(i));
            }
            setRowHeaderText(headers);
        }


		protected  void setAllowSort(bool allow)
		{
			if(grid != null)
			{
				grid.AllowSorting = allow;
			}
		}

        #endregion
 
		#region bits and pieces
 
 
		
 		#region pseudo events
		void grid_CurrentCellChanged(object sender, System.EventArgs e)
		{
			// The Date column is skipped; only data columns are written back.
			if(grid.CurrentCell.ColumnNumber >= this.firstDataColumn)
			{
				updateCell();
			}
			
		}


		protected virtual void OnSelectionChanged(object sender, System.EventArgs e)
		{
			if (SelectionChanged != null)
				this.SelectionChanged(sender, e);
		}

		public event System.EventHandler SelectionChanged;
 		#endregion pseudo events
		#region events

		private void table_ColumnChanged(object sender, System.Data.DataColumnChangeEventArgs e)
		{
			// The edited column is read from the grid's current cell, not from e.
			if(grid.CurrentCell.ColumnNumber >= this.firstDataColumn)
			{
				updateCell();
			}            
		}
        
		#endregion events

		#region event handling
		/// <summary>
		/// A cell's value has been changed by the user. Make the neccessary changes in the underlying Data and notify it
		/// </summary>
		protected virtual void updateCell()
		{
			int columnNo, rowNo;
			string str;
			Data data;
			double val;
			// Grid column and row are used directly as table indices, and the column minus
			// firstDataColumn picks the series.
			DataGridCell dgc = grid.CurrentCell;
			columnNo = dgc.ColumnNumber;
			rowNo = grid.CurrentCell.RowNumber;
			if (rowNo >= ((Data)_data[columnNo - firstDataColumn]).itemCount())
				return;
			str = table.Rows[rowNo][columnNo].ToString();
			// The literal NULL_STRING sets the series value to its null marker; this branch
			// returns without notify, so observers are not told.
			if (str == NULL_STRING)
			{
				((Data)_data[columnNo - firstDataColumn])[rowNo] = ( (Data)_data[ columnNo - firstDataColumn ] ).NullValue;
				return;
			}
			data = (Data)_data[columnNo - firstDataColumn ];			
            if (data.classified)
            {
                // Compared as text, so only a changed category is written and notified.
                if (data.getObjectByIndex(rowNo).ToString() != str)
                {
                    data.setObjectByIndex(rowNo, str);
                    data.notify();
                }
            }
            else
            {
                val = data.NullValue;
                try
                {
                    // Text that does not parse leaves val at the null marker, so a bad entry
                    // becomes a null value.
                    val = double.Parse(str);
                }
                catch {}
                
                // Writing and notifying only on change keeps an unchanged value from starting
                // another round of notifications through update.
                if (val != data[rowNo])
                {
                    data[rowNo] = val;
                    data.notify();
                }
            }
		}

		/// <summary>
		/// A notification about some other data object
		/// </summary>
		public void update(TIME.Core.Subject s)
		{
			if(this.Visible)
			{
				// Column of the notifying series, offset past the Date column.
				if(_data.IndexOf(s) < 0)
					return;
				int dataIndex = _data.IndexOf(s) + firstDataColumn;
				Data data = (Data)s;
				// BeginLoadData and EndLoadData suspend notifications, index upkeep and
				// constraints while the column is rewritten.
				// Unhooked while rewriting, so the current cell's old value is not written back.
				table.ColumnChanged -= this.table_ColumnChanged;
				table.BeginLoadData();
				// Rows are rewritten in place, so the table must already have at least itemCount
				// rows; unlike doDrawGrid, null markers are written as plain numbers.
				for(int i = 0, ic = data.itemCount(); i < ic ; i++)
				{
					table.Rows[i].BeginEdit();
                    if (data.classified)
                    {
                        table.Rows[i][dataIndex] = data.getObjectByIndex(i).ToString();
                    }
                    else
                    {
                        table.Rows[i][dataIndex] = data[i];
                    }
					table.Rows[i].EndEdit();
				}
				table.EndLoadData();
				table.ColumnChanged += this.table_ColumnChanged;
			}
			else
			{
				// Hidden: leave the refresh to grid_VisibleChanged.
				dirty = true;
			}
		}
    
		#endregion

		#region statistics
		private void mi_statistics_Click(object sender, System.EventArgs e)
		{
			int currentColumn = grid.CurrentCell.ColumnNumber;
			int rows = table.Rows.Count;
			if(table.Columns.Count> 0)
			{
				if(table.Columns[currentColumn].DataType == System.Type.GetType("System.String"))
				{
					MessageBox.Show("Cannot display statistics for a string data column");
					return;
				}
				double firstVal, lastVal, maxVal = double.MinValue, minVal  = double.MaxValue, totVal = 0, sumVal = 0, val;
				try
				{
					// First and last cells are converted up front; an empty table, or a cell that
					// is not numeric such as DBNull, lands in the catch and shows the message.
					firstVal = Convert.ToDouble(table.Rows[0][currentColumn]);
					lastVal = Convert.ToDouble(table.Rows[rows-1][currentColumn]);
				}
				catch
				{
					MessageBox.Show("Cannot display statistics for a string data column");
					return;
				}

				int counted = 0;
				for(int i=0;i<rows; i++)
				{
					if(table.Rows[i][currentColumn] == DBNull.Value)
						continue;
					counted++;
					val = Convert.ToDouble(table.Rows[i][currentColumn]);
					if(minVal > val)
					{
						minVal = val;
					}
					if(maxVal < val)
					{
						maxVal = val;
					}
					totVal += val;
					sumVal += val;

				}
				// Example: 2, 4, 9 gives start 2, end 9, max 9, min 2, sum 15 and mean 5; totVal
				// and sumVal hold the same total until this division.
				totVal/=counted;
				MessageBox.Show("Statistics for Column "+ currentColumn +": "+table.Columns[currentColumn].ColumnName +
					"\r\nStart Value = "+firstVal + "\r\nEnd Value = "+lastVal+
					"\r\nMax Value = "+maxVal + "\r\nMin Value = "+minVal+
					"\r\nMean = "+totVal+
					"\r\nSum = "+sumVal);
			}
		}
		
        
		#endregion statistics
		
		#region misc
		private void grid_VisibleChanged(object sender, System.EventArgs e)
		{            
			// Completes a redraw or update that was skipped while hidden.
			if(dirty)
			{
				redrawGrid();
			}
        
		}

        #endregion
		#endregion
        private void mi_save_Click(object sender, System.EventArgs e)
        {
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // EndsWith is case-sensitive, so any other ending, including ".CSV", is saved
                // tab-delimited.
                if (saveFileDialog.FileName.EndsWith(".csv"))
                {
                    DataTableIO.SaveAsCsv(table, saveFileDialog.FileName, true);
                }
                else
                {
                    DataTableIO.SaveAsTabDelimited(table, saveFileDialog.FileName, true);
                }
            }
        }

        private void mi_sortascending_Click(object sender, System.EventArgs e)
        {

        }

        private void grid_MouseUp(object sender, MouseEventArgs e)
        {
            OnSelectionChanged(sender, e);
        }

        #region Designer Generated Code
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
			// Unsubscribe from every series so they stop notifying this control after disposal.
			if(this.Data != null)
			{
                foreach(object o in this.Data)
                {
                    if(o is Subject)
                        ((Subject)o).unsubscribe(this);
                }
			}
            base.Dispose(disposing);
        }

        public DataGrid grid;
        private System.Windows.Forms.ContextMenu statTools;
        private System.Windows.Forms.MenuItem mi_statistics;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.MenuItem mi_save;

        private void InitializeComponent()
        {
            this.grid = new System.Windows.Forms.DataGrid();
            this.dataView = new System.Data.DataView();
            this.statTools = new System.Windows.Forms.ContextMenu();
            this.mi_statistics = new System.Windows.Forms.MenuItem();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.mi_save = new System.Windows.Forms.MenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataView)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.DataMember = "";
            this.grid.DataSource = this.dataView;
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.grid.Location = new System.Drawing.Point(0, 0);
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(80, 412);
            this.grid.TabIndex = 0;
            this.grid.VisibleChanged += new System.EventHandler(this.grid_VisibleChanged);
            this.grid.CurrentCellChanged += new System.EventHandler(this.grid_CurrentCellChanged);
            this.grid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.grid_MouseUp);
            // 
            // dataView
            // 
            this.dataView.AllowDelete = false;
            this.dataView.AllowNew = false;
            // 
            // statTools
            // 
            this.statTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mi_statistics,
            this.mi_save});
            // 
            // mi_statistics
            // 
            this.mi_statistics.Index = 0;
            this.mi_statistics.Text = "Statistics";
            this.mi_statistics.Click += new System.EventHandler(this.mi_statistics_Click);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.Filter = "CSV File (*.csv)|*.csv|Tab Delimited (*.txt)|*.txt";
            // 
            // mi_save
            // 
            this.mi_save.Index = 1;
            this.mi_save.Text = "Save";
            this.mi_save.Click += new System.EventHandler(this.mi_save_Click);
            // 
            // TableData
            // 
            this.ContextMenu = this.statTools;
            // Mono does not pass a child's right click on to its parent's menu.
            this.grid.ContextMenu = this.statTools;
            this.Controls.Add(this.grid);
            this.Name = "TableData";
            this.Size = new System.Drawing.Size(80, 412);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
