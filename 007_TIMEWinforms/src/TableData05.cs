/*
 * Does the same job as TableData on a DataGridView: a DataTable is built from the Data series, one
 * column each after an optional Date column, and is bound directly as the grid's DataSource. add,
 * del and Clear change the series list and call redrawGrid. redrawGrid rebuilds the table only
 * while the control is visible and otherwise sets dirty for grid_VisibleChanged to act on. Cell
 * edits reach updateCell through ColumnChanged or a change of current cell, and updateCell writes
 * the parsed value into the series and calls notify. The grid is created read-only in
 * InitializeComponent, so that flag must be cleared before users can edit.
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
    /// It makes use of the .NET 2.0 DataGridView.
    /// 
    /// Uses of a TableData.
    /// 	1) to display some data
    /// 	2) to edit the data (if the grid is editable)
    /// 
    /// With the grid notions:
    /// - display of all columns is default
    /// - all rows are read only
    /// 
    /// A grid will show either (pure display)
    /// 	- time series - use the geometry of the first one it finds as the date headings 
    /// 	- or, the grid can be given a rectilinear or irregular grid with the names
    /// 
    /// </summary>

    public class TableData05 : System.Windows.Forms.UserControl, TIME.Core.Observer
    {
        private const string DATA_TABLE_NAME = "DataTableName";
        public const string NULL_STRING = "<null>";

        #region Properties
        protected bool _createHeadersAutomatically;
        public DataTable table;
        /// <summary>
        /// Series shown, one table column each in list order; index c maps to table column c +
        /// firstDataColumn.
        /// </summary>
        protected ArrayList _data;
        protected ArrayList columnNames;
        /// <summary>
        /// When not null, adds a leading Date column and shifts every data column right by one.
        /// </summary>
        protected ArrayList rowheaders;
        /// <summary>
        /// Rows built by doDrawGrid: the largest item count or header count since the last Clear;
        /// del does not lower it.
        /// </summary>
        protected int columnLength;
        /// <summary>
        /// Set when a redraw was skipped because the control was hidden.
        /// </summary>
        protected bool _dirty;
        private bool _drawGrid = true;		//  for  optimisation to stop the grid drawing itself until we ask for it to be drawn.

        public ArrayList Data
        {
            get { return _data; }
        }

        /// <value>
        /// Use this to suppress the drawing of the grid until the grid is visible
        /// </value>
        public bool DrawGrid
        {
            get { return _drawGrid; }
            set { _drawGrid = value; }
        }


        /// <value> Is the column after the date column, or zero if there is no date column<</value>
        protected int firstDataColumn
        {
            // Example: with row headers, grid column 2 edits _data[1].
            get { if (rowheaders == null) { return 0; } else { return 1; } }
        }


        ///<value>
        /// if true, the class will look at the first dataentry, and create the header strings automatically from
        /// its geometry
        ///</value>
        [Browsable(true)]
        public bool CreateHeadersAutomatically
        {
            get { return _createHeadersAutomatically; }
            set 
            { 
                _createHeadersAutomatically = value; 
                // Headers come only from the first series, so enabling this late rebuilds them
                // from _data[0] without redrawing.
                if (_createHeadersAutomatically && _data.Count > 0) 
                    createHeaderStrings(); 
            }
        }
        /// <summary>
        /// True if the grid is not showing current values for all the data
        /// </summary>
        public bool dirty
        {
            get { return _dirty; }
            set { _dirty = value; }
        }

        #endregion

        #region Constructors

        public TableData05()
        {
            InitializeComponent();
            _data = new ArrayList(0);
            // The table must exist before add or redrawGrid, which clear it.
            createTable();
            columnNames = new ArrayList(1);
        }
        #endregion

        public bool setRowHeaderText(ArrayList d)
        {
            rowheaders = d;
            // The row count only grows here.
            columnLength = System.Math.Max(d.Count, columnLength);
            return true;
        }

        protected void createTable()
        {
            table = new DataTable(DATA_TABLE_NAME);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Unsubscribe from every series so they stop notifying a disposed control.
            if (this.Data != null)
            {
                foreach (object o in this.Data)
                {
                    if (o is Subject)
                        ((Subject)o).unsubscribe(this);
                }
            }
            base.Dispose(disposing);
        }
		/// <summary>
		/// add a Data object to the view to be visualised Use this to add the handled objects.
		/// </summary>
        /// <returns>Bool if addition was succesful</returns>

		public bool add( Data d)
		{
			Data data;
			Random rand = new Random();
			// A repeated name stores a copy instead, renamed with a random suffix from 1 to 998,
			// e.g. "Flow" becomes "Flow52"; the copy is what gets subscribed.
			if(containsDataWithName(d.name))
			{
				data = d.copy();
				data.name = d.name;
				// The null marker is set on the copy so the same cells show as null.
				data.NullValue = d.NullValue;
				data.name = data.name + rand.Next(1,999) ;            
			}
			else
			{
				data = d;
			}		
			_data.Add(data);
			// Headers are taken from the first series only.
			if(_data.Count == 1 && CreateHeadersAutomatically)createHeaderStrings();
			data.subscribe(this);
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
				// columnLength keeps its value.
				((Subject)d).unsubscribe(this);
				_data.Remove(d);
				redrawGrid();
				return true;
			}
		}

		
		/// <summary>
		/// Clear the grid ready for new data
		/// </summary>

		public virtual void Clear()
		{
			// Resets the row count so the next series sets it afresh; row headers stay.
			columnLength = 0;
			_data.Clear();

			redrawGrid();
		}

        /// <summary>Complete redraw of the grid</summary>

        public virtual void redrawGrid()
        {
            // With DrawGrid false nothing is drawn and dirty stays as it was.
            if (this.DrawGrid)
            {
                if (this.Visible == true)
                {
                    clearTable();
                    // A fresh table each time, so doDrawGrid's ColumnChanged handler never piles
                    // up on one table.
                    createTable();
                    createHeaders();
                    if (_data.Count > 0)
                    {
                        doDrawGrid();
                    }

                    // The grid is bound to the table itself, so swapping in the new table replaces
                    // the grid's whole contents.
                    grid.DataSource = table;
                }
                else
                {
                    dirty = true;
                }
            }
        }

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
            if (rowheaders != null)
            {
                DataColumn dateCol = new DataColumn("Date");
                dateCol.DataType = System.Type.GetType("System.String");
                dateCol.DefaultValue = "";
                table.Columns.Add(dateCol);
            }

            foreach (Data data in _data)
            {
                string headerName = data.name;
                // Clashing names take the first free numeric suffix: with "Flow" taken, "Flow0",
                // then "Flow1", and so on.
                if (table.Columns.Contains(headerName))
                {
                    int suffix = 0;
                    while (table.Columns.Contains(headerName + suffix))
                        suffix++;
                    headerName += suffix.ToString();
                }
                DataColumn tableColumn = new DataColumn(headerName);

                // Classified series are shown as the text of their category objects, others as
                // doubles.
                if (data.classified)
                {
                    tableColumn.DataType = System.Type.GetType("System.String");
                }
                else
                {
                    tableColumn.DataType = typeof(System.Double);
                }
                // Later rows of a series shorter than columnLength stay at this default.
                tableColumn.DefaultValue = 0;
                table.Columns.Add(tableColumn);
            }
        }

        /// <summary>
        /// Implement this to do the actual drawing of the grid for each type of data
        /// </summary>
        protected virtual void doDrawGrid()
        {
            // Rows past the end of rowheaders keep the Date column's default.
            for (int l = 0; l < columnLength; l++)
            {
                DataRow row = table.NewRow();
                if (rowheaders != null && l < rowheaders.Count)
                {
                    row[0] = rowheaders[l];
                }
                for (int c = 0; c < _data.Count; c++)
                {
                    Data data = (Data)_data[c];
                    if (l < data.itemCount())
                    {
                        double d = data[l];
                        // The null marker becomes DBNull, shown as an empty cell.
                        if (d == data.NullValue)
                        {
                            row[c + firstDataColumn] = DBNull.Value;
                        }
                        else if (data.classified)
                        {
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

            // Hooked after filling, so later user edits in this table reach updateCell.
            table.ColumnChanged += this.table_ColumnChanged;
        }

        public virtual void createHeaderStrings()
        {
            ArrayList headers = new ArrayList();
            // Needs at least one series; one header per geometry cell of the first series.
            Data firstD = (Data)_data[0];
            IGeometry geom = firstD.geometry;
            for (int i = 0; i < geom.count(); i++)
            {
                headers.Add(geom.description(i));
            }
            setRowHeaderText(headers);
        }

        #region pseudo events
        void grid_CurrentCellChanged(object sender, System.EventArgs e)
        {
            // CurrentCell can be null, so it is checked first; the Date column is never written
            // back.
            if (grid.CurrentCell != null && grid.CurrentCell.ColumnIndex >= this.firstDataColumn)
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
            // The edited column comes from the grid's current cell, not from e.
            if (grid.CurrentCell.ColumnIndex >= this.firstDataColumn)
            {
                updateCell();
            }
        }

        #endregion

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
            // The current cell's indices are used as table indices, which holds while grid rows
            // follow table order.
            columnNo = grid.CurrentCell.ColumnIndex;
            rowNo = grid.CurrentCell.RowIndex;
            if (rowNo >= ((Data)_data[columnNo - firstDataColumn]).itemCount())
                return;
            str = table.Rows[rowNo][columnNo].ToString();
            // NULL_STRING sets the null marker and returns without notify.
            if (str == NULL_STRING)
            {
                ((Data)_data[columnNo - firstDataColumn])[rowNo] = ((Data)_data[columnNo - firstDataColumn]).NullValue;
                return;
            }
            data = (Data)_data[columnNo - firstDataColumn];
            if (data.classified)
            {
                // Compared as text, so only a real change is written and notified.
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
                    // Unparseable text leaves val at the null marker.
                    val = double.Parse(str);
                }
                catch { }
                // Writing only on change keeps a redisplayed value from notifying again.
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
				// Column of the notifying series rewritten in place, as TableData.update does.
				int dataIndex = _data.IndexOf(s) + firstDataColumn;
				Data data = (Data)s;
				// Unhooked while rewriting, so the current cell's old value is not written back.
				table.ColumnChanged -= this.table_ColumnChanged;
				table.BeginLoadData();
				for(int i = 0, ic = data.itemCount(); i < ic ; i++)
				{
					if (data.classified)
						table.Rows[i][dataIndex] = data.getObjectByIndex(i).ToString();
					else
						table.Rows[i][dataIndex] = data[i];
				}
				table.EndLoadData();
				table.ColumnChanged += this.table_ColumnChanged;
			}
			else
			{
				dirty = true;
			}
		}
    
		#endregion

		#region statistics
		private void mi_statistics_Click(object sender, System.EventArgs e)
		{
			int currentColumn = grid.CurrentCell.ColumnIndex;
			int rows = table.Rows.Count;
			if(table.Columns.Count> 0)
			{
				if(table.Columns[currentColumn].DataType == typeof(System.String))
				{
					MessageBox.Show("Cannot display statistics for a string data column");
					return;
				}
                double firstVal, lastVal, maxVal = double.MinValue, minVal = double.MaxValue, totVal = 0, sumVal = 0, val;
				try
				{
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
			// Completes a redraw skipped while the control was hidden.
			if(dirty)
			{
				redrawGrid();
			}
        
		}

        #endregion

        private void mi_sortascending_Click(object sender, System.EventArgs e)
        {

        }

        private void grid_MouseUp(object sender, MouseEventArgs e)
        {
            OnSelectionChanged(sender, e);
        }

        public System.Windows.Forms.DataGridView grid;


        #region Designer Generated Code
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.grid = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.Location = new System.Drawing.Point(0, 0);
            this.grid.Name = "grid";
            this.grid.ReadOnly = true;
            this.grid.Size = new System.Drawing.Size(150, 150);
            this.grid.TabIndex = 0;
            this.grid.VisibleChanged += new System.EventHandler(this.grid_VisibleChanged);
            this.grid.CurrentCellChanged += new System.EventHandler(this.grid_CurrentCellChanged);
            this.grid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.grid_MouseUp);
            // 
            // TableData05
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grid);
            this.Name = "TableData05";
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);

        }

        

        
        #endregion
    }
}
