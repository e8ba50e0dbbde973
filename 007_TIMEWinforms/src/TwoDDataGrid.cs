using System;
using System.Data;
using System.Windows.Forms;
using TIME.Core;

namespace TIME.Winforms
{
  public class TwoDDataGrid : DataGrid
  {
    protected double[,] _array;
  
    protected DataColumn rowLabels;

    protected DataTable table; 

    private System.ComponentModel.IContainer components;

    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.Description("Name displayed at the top of the first column")]
    public string FirstColumnName
    {
      get { return rowLabels.ColumnName; }
      set { rowLabels.ColumnName = value; }
    }
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.Description("The array displayed by this control")]
    public double[,] twoDimArray
    {
      get { return _array; }
      set { _array = value; arrayRefChanged(); }
    }
   
    public TwoDDataGrid()
    {
      InitializeComponent();
      initDataHandlers();
      twoDimArray = new double[2,2];
    }

    protected void initDataHandlers()
    {
      table = new DataTable();

      rowLabels = new DataColumn();
      rowLabels.ColumnName = "Indices";
      rowLabels.DataType = System.Type.GetType("System.String");
      rowLabels.DefaultValue = "";
      table.Columns.Add(rowLabels);

      table.ColumnChanged += new DataColumnChangeEventHandler(columnChanged);       
        
    }
    
    public event System.Data.DataColumnChangeEventHandler TableColumnChanged;

    private void OnTableColumnChanged(DataColumnChangeEventArgs dccea)
    {
      if (TableColumnChanged != null) { TableColumnChanged(this,dccea); }
    }

    protected virtual void arrayRefChanged()
    {
      table.BeginLoadData();
      table.Rows.Clear();
      if (_array == null) { table.EndLoadData(); return; }
      createColumns(_array);

      for (int i = 0; i < _array.GetLength(0); i++)
      {
        DataRow dr = table.NewRow();
        //add first column which is just the index
        for (int j = 0; j < (_array.GetLength(1)); j++)
        {
          dr[0] = headerString(i);
          dr[j + 1] = displayedValue(_array[i, j]);
        }
        //add the row to the table
        table.Rows.Add(dr);
      }
      //disable editing on the first column
      table.Columns[0].ReadOnly = true;
      table.EndLoadData();
      this.DataSource = table;
    }
    //return the string at the top of the column
    protected virtual string headerString(int index) { return "[" + index + "]"; }
    //return an object to display in the table at the given row and column
    protected virtual object displayedValue(double val) { return val; }
    //create columns based on the size of the given 2D array
    protected virtual void createColumns(double[,] entries)
    {
      table.Columns.Clear();
      table.Columns.Add(rowLabels);
      //add the first column, labelling rows with their index
      for (int i = 0; i < entries.GetLength(1); i++)
      {
        DataColumn dc = new DataColumn();
        dc.ColumnName = headerString(i);
        dc.DataType = System.Type.GetType("System.Double");
        dc.DefaultValue = 0;
        table.Columns.Add(dc);
      }
    }
    public virtual void columnChanged(object sender, DataColumnChangeEventArgs a)
    {
      if (table.Rows.Count < _array.GetLength(0))
        return; //the index may not be valid at this point, just return,
      int rowIdx = rowIndex(table.Rows, a.Row);// table.Rows.IndexOf(a.Row); doesn't work prior to changes to the row
      int colIndex = table.Columns.IndexOf(a.Column);
      //-1 means the index could not be found, 0 is the string column
      if (colIndex != -1 && colIndex > 0 && rowIdx >= 0 && rowIdx < _array.GetLength(0)
          && !(table.Rows[rowIdx][colIndex] is DBNull))
      {
        _array[rowIdx, colIndex - 1] = (double)table.Rows[rowIdx][colIndex];
      }

      OnTableColumnChanged(a);
    }
    private int rowIndex(DataRowCollection drc, DataRow dr){
      int index = -1;
      for (int i = 0; i < drc.Count; i++)
        if (dr == drc[i])         
          index = i;
      return index;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
    }
  }
}
