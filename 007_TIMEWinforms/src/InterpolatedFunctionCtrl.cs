/*
 * Shows an interpolated function's points as X/Y rows in a DataGrid and writes grid edits back to
 * the function. The grid is bound through a DataView to a two-column table of doubles. dataToGui
 * clears and refills that table while a loading flag is set, so the table events raised during the
 * fill are ignored. Outside loading, cell edits and row deletions rebuild the function from every
 * table row through guiToData. Ctrl+V replaces all points with a pasted numeric table and then
 * refills the grid.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TIME.Tools;
using TIME.Science.Mathematics.Functions;
using TIME.Winforms.Utils;

namespace TIME.Winforms
{
    /// <summary>
    /// Grid editor for the points of an interpolated function.
    /// </summary>
    public class InterpolatedFunctionCtrl : System.Windows.Forms.UserControl
    {
        //the associated function
        private InterpolatedFunction _function;

        //are we loading data from the data source?
        private bool _isLoadingFromData;
        private System.Windows.Forms.DataGrid dataGrid;
        private System.Data.DataSet dataSet;
        /// <summary>
        /// Holds one row per point; both columns are double, reject DBNull and default to 0.
        /// </summary>
        private System.Data.DataTable dataTablePoints;
        private System.Data.DataColumn dataColumn1;
        private System.Data.DataColumn dataColumn2;
        /// <summary>
        /// The grid binds to this view of dataTablePoints, not to the table directly.
        /// </summary>
        private System.Data.DataView dataView;
        private System.ComponentModel.IContainer components;

        public InterpolatedFunctionCtrl()
        {
            // Required for Windows.Forms Class Composition Designer support
            InitializeComponent();

            //tie up events
            dataTablePoints.ColumnChanged +=
                new System.Data.DataColumnChangeEventHandler(
                    dataTablePoints_ColumnChanged);
            // RowDeleted is wired here so that removing a grid row rebuilds the function without
            // that point.
            dataTablePoints.RowDeleted +=
                new System.Data.DataRowChangeEventHandler(
                    dataTablePoints_RowDeleted);
            //done tieing up events
        }

        public InterpolatedFunctionCtrl(InterpolatedFunction function)
            : this()
        {
            // Going through the property fills the grid at once.
            Function = function;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public InterpolatedFunction Function
        {
            get { return _function; }
            set
            {
                _function = value;
                // Runs even for null, which leaves the grid empty.
                dataToGui();
            }
        }

        [Browsable(true)]
        [Description("The caption of the first column")]
        public string XColumnLabel
        {
            get { return dataColumn1.ColumnName; }
            set
            {
                // Both label properties change ColumnName, not Caption.
                dataColumn1.ColumnName = value;
            }
        }

        [Browsable(true)]
        [Description("The caption of the second column")]
        public string YColumnLabel
        {
            get { return dataColumn2.ColumnName; }
            set
            {
                dataColumn2.ColumnName = value;
            }
        }

        public void update()
        {
            dataToGui();
        }

        /// <summary>
        /// Copy the data in the function to the gui
        /// </summary>
        private void dataToGui()
        {
            //remove binding
            dataGrid.DataSource = null;
            //empty points
            dataTablePoints.Clear();
            //if nothing to copy return
            if (_function == null) return;
            try
            {
                // Must be set before rows are added so the table events raised by the fill do not
                // write back into the function being read.
                _isLoadingFromData = true;
                // Suspends notifications, index upkeep and constraint checks until EndLoadData.
                dataTablePoints.BeginLoadData();
                InterpolatedFunction f = _function;
                int n = f.Count;
                for (int i = 0; i < n; i++)
                {
                    double x = f.xValue(i);
                    double y = f.yValue(i);
                    dataTablePoints.Rows.Add(new object[] { x, y });
                }
            }
            finally
            {
                // Being in finally, the table always leaves load mode and the grid is always
                // rebound, even if reading a point throws.
                dataTablePoints.EndLoadData();

                //rebind
                dataGrid.DataSource = dataView;

                // Cleared last, so events raised by EndLoadData and rebinding are still ignored.
                _isLoadingFromData = false;
            }

        }

        /// <summary>
        /// Copy the data in the gui to the function
        /// </summary>
        private void guiToData()
        {
            InterpolatedFunction f = _function;
            if (f == null) return;
            // Every point is dropped and the function is rebuilt from the whole table in row
            // order, so it matches the grid rather than being patched one point at a time.
            f.reset();
            int n = dataTablePoints.Rows.Count;
            for (int row = 0; row < n; row++)
            {
                // The casts rely on the columns being typed double.
                double x = (double)dataTablePoints.Rows[row][0];
                double y = (double)dataTablePoints.Rows[row][1];
                f[x] = y;
            }
        }

        private void dataTablePoints_RowChanged(object sender,
            DataRowChangeEventArgs e)
        {
            if (!_isLoadingFromData)
            {
                guiToData();
            }
        }

        private void dataTablePoints_ColumnChanged(
            object sender, DataColumnChangeEventArgs e)
        {
            if (!_isLoadingFromData)
            {
                // A cell not yet given a value holds DBNull, and casting it below would throw.
                if (e.Row[0] == System.DBNull.Value || e.Row[1] == System.DBNull.Value)
                    //dont load this row - user is still editing it.
                    return;

                // Rebuilds from the table first, then writes the edited row's current values so
                // the changed point is in the function.
                if (_function == null) return;
                guiToData();
                double x = (double)e.Row[0];
                double y = (double)e.Row[1];
                _function[x] = y;
            }
        }

        private void dataTablePoints_RowDeleted(object sender, System.Data.DataRowChangeEventArgs e)
        {
            if (!_isLoadingFromData)
            {
                guiToData();
            }
        }

        private void dataGrid_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (ClipboardHelper.isControlV(e))
            {
                // A null result means no usable table was found.
                double[,] arr = ClipboardHelper.getTableFromClipboard();
                if (arr == null) return;
                // Column 0 is taken as X and column 1 as Y; a table with one column is ignored.
                if (arr.GetLength(1) < 2) return;//we need two columns.
                if (_function == null) return;
                // The reset makes the paste replace the points instead of merging with them.
                _function.reset();
                _function.copyPointsFrom(arr);
                // Refills the grid so it shows the pasted points.
                dataToGui();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are disposed only on an explicit Dispose call, not during
            // finalization.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            this.dataGrid = new System.Windows.Forms.DataGrid();
            this.dataView = new System.Data.DataView();
            this.dataTablePoints = new System.Data.DataTable();
            this.dataColumn1 = new System.Data.DataColumn();
            this.dataColumn2 = new System.Data.DataColumn();
            this.dataSet = new System.Data.DataSet();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTablePoints)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGrid
            // 
            this.dataGrid.AllowSorting = false;
            this.dataGrid.DataMember = "";
            this.dataGrid.DataSource = this.dataView;
            this.dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGrid.Location = new System.Drawing.Point(0, 0);
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.Size = new System.Drawing.Size(216, 192);
            this.dataGrid.TabIndex = 1;
            this.dataGrid.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dataGrid_KeyUp);
            // 
            // dataView
            // 
            this.dataView.Table = this.dataTablePoints;
            // 
            // dataTablePoints
            // 
            this.dataTablePoints.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn1,
            this.dataColumn2});
            this.dataTablePoints.TableName = "PointsTable";
            // 
            // dataColumn1
            // 
            this.dataColumn1.AllowDBNull = false;
            this.dataColumn1.Caption = "X";
            this.dataColumn1.ColumnName = "X";
            this.dataColumn1.DataType = typeof(double);
            this.dataColumn1.DefaultValue = 0;
            // 
            // dataColumn2
            // 
            this.dataColumn2.AllowDBNull = false;
            this.dataColumn2.Caption = "Y";
            this.dataColumn2.ColumnName = "Y";
            this.dataColumn2.DataType = typeof(double);
            this.dataColumn2.DefaultValue = 0;
            // 
            // dataSet
            // 
            this.dataSet.DataSetName = "NewDataSet";
            this.dataSet.Locale = new System.Globalization.CultureInfo("en-AU");
            this.dataSet.Tables.AddRange(new System.Data.DataTable[] {
            this.dataTablePoints});
            // 
            // LinearPerPartCtrl
            // 
            this.Controls.Add(this.dataGrid);
            this.Name = "LinearPerPartCtrl";
            this.Size = new System.Drawing.Size(216, 192);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTablePoints)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
