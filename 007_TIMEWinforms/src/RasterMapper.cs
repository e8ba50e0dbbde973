/*
 * Loads a raster, either from the Open button or by a drop, and shows it in the left view. It
 * collects the raster's distinct non-null cell values into a table whose New column can be edited.
 * Create reads the table into mappingTable and writes each mapped value into a blank copy of the
 * raster, which is shown in the right view; Save writes out the right view's data. The loaded
 * data, both rasters, uniqueValues and mappingTable are shared state, and ResetForm clears it
 * before each load.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using TIME.Winforms.Prototyping;
using TIME.DataTypes;
using TIME.Visualisation.Layers;
using TIME.Core;
using System.Runtime;

namespace TIME.Winforms
{
	public partial class RasterMapper : UserControl
	{
		Hashtable mappingTable = new Hashtable();
		ArrayList uniqueValues = new ArrayList();

		public RasterMapper()
		{

			InitializeComponent();
			InitializeDataGrids();
			this.basicViewingControl1.SuccessfulDrop += new ViewControlDropTool.DropHandler(basicViewingControl1_SuccessfulDrop);

		}
		private void button1_Click(object sender, EventArgs e)
		{
			// When the load returns no items, nothing else happens.
			loaded = TIME.Winforms.Utils.InteractiveIO.Load(typeof(Raster));

			if (this.loaded.Length > 0)
			{
				this.loading();

			}
		}
		public void BgwProcessing(BackgroundWorker bgw, Object[] e)
		{
			bgw.ReportProgress(0, "Loading Raster ...");
			this.loadData();
		}
		private void loading()
		{
			this.prepareForLoading();

			// Only the first loaded item is used, and it is cast to Raster.
			this.originalRaster = (Raster)this.loaded[0];
			this.rasterLayer = new TIME.Visualisation.Layers.RasterLayer(this.originalRaster);

			basicViewingControl1.addData(this.loaded[0]);
            // BgwProcessing runs loadData, which fills uniqueValues; fillDataGrid reads that list,
            // so it must come after this call.
            Processing.WaitDialog.RunAsync(new Processing.WaitDialogDelegate(this.BgwProcessing));
            fillDataGrid();
        }
		private void viewControlDropTool1_SuccessfulDrop(object sender, DataDropEventArgs ddea)
		{
			this.loaded = ddea.allData;
			if (this.loaded.Length > 0)
			{
				this.loading();
			}

		}
		private void prepareForLoading()
		{
            ClearErrors();
            ResetForm();
        }
		private void loadData()
		{
			// createNewMap writes only the non-null cells, so every other cell keeps the value
			// blankData gave it.
			this.newRaster = (Raster)this.originalRaster.blankData();
			getUniqueValues();
		}
        private void ResetForm()
        {
            basicViewingControl1.ViewContainer.View.Clear();
            basicViewingControl2.ViewContainer.View.Clear();

            uniqueValues.Clear();
            mappingTable.Clear();
            dataTable.Rows.Clear();
            dataGrid1.Refresh();
        }
		private void getUniqueValues()
		{
			// Values are kept in first-seen order, and each new value is checked against the whole
			// list. For example, cells 1, 2, 1 and null give [1, 2].
			for (int rows = 0; rows < this.originalRaster.Rows; rows++)
			{
				for (int cols = 0; cols < this.originalRaster.Columns; cols++)
				{
					double cell = this.originalRaster[rows, cols];
					if (cell != this.originalRaster.NullValue)
					{
						if (!uniqueValues.Contains(cell))
						{
							uniqueValues.Add(cell);
						}
					}
				}
			}
		}

		private void createNewMap()
		{
			if (originalRaster != null)
			{
				// An unmapped row sets an error but the loop continues. SetError replaces the
				// previous message, so only the last unmapped value is reported.
				for (int i = 0; i < dataTable.Rows.Count; i++)
				{
					double value = (double)dataTable.Rows[i].ItemArray.GetValue(0);
					object mapped = dataTable.Rows[i].ItemArray.GetValue(1);
					if (mapped == null || mapped == DBNull.Value)
					{
						string ErrorValue = "Value " + value + " is not mapped";
						errorProvider1.SetError(CreateBtn, ErrorValue);
					}
					else
					{
						double newValue = (double)mapped;
						// Add throws on a duplicate key, so CreateBtn_Click clears the table
						// before each run. A row with Original 3 and New 10 turns every cell
						// holding 3 into 10.
						mappingTable.Add(value, newValue);
					}
				}

				for (int rows = 0; rows < this.originalRaster.Rows; rows++)
				{
					for (int cols = 0; cols < this.originalRaster.Columns; cols++)
					{
						if (this.originalRaster.NullValue != this.originalRaster[rows, cols])
						{
							object cellValue = this.originalRaster[rows, cols];
							if (mappingTable.Contains(cellValue))
								this.newRaster[rows, cols] = System.Convert.ToDouble(mappingTable[cellValue]);
							else
								this.newRaster[rows, cols] = this.newRaster.NullValue;
						}
					}
				}
				//Add 2. plot to the map
                basicViewingControl2.addData(newRaster);
            }
		}
		

		private void CreateBtn_Click(object sender, EventArgs e)
		{
			ClearErrors();
			this.mappingTable.Clear();
			this.createNewMap();
		}

		private void removeBTN_Click(object sender, EventArgs e)
		{
            ClearErrors();
			ResetForm();
		}
		private void fillDataGrid()
		{
			// Create new DataRow objects and add to DataTable. 
			
			dataTable.Columns[this.original.ColumnName].ReadOnly = true;
			// Both columns start from the original value, so a row the user leaves alone maps a
			// value to itself.
			dataTable.Columns[this.New.ColumnName].AutoIncrement = false;
			for (int i = 0; i < uniqueValues.Count; i++)
			{
				myDataRow = dataTable.NewRow();
				myDataRow[this.original.ColumnName] = uniqueValues[i];
				myDataRow[this.New.ColumnName] = uniqueValues[i];
				dataTable.Rows.Add(myDataRow);
			}

			// Create new DataView using DataTable. 
			this.dv.AllowNew = false;
			// Default sorting is off and grid sorting is disabled, so the rows stay in first-seen
			// order.
			this.dv.ApplyDefaultSort = false;
			this.dv.Table = dataTable;

			// Set a DataGrid control's DataSource to the DataView. 
			this.dataGrid1.DataSource = dv;
		}

		private void TextBox_Leave(object sender, EventArgs e)
		{
			try
			{
				this.errorProvider1.SetError(dataGrid1, "");

			}
			catch (Exception ex)
			{
				this.errorProvider1.SetError(dataGrid1, ex.Message);
			}
		}

        private void SaveBtn_Click(object sender, EventArgs e)
        {
            // The right view holds data only after Create has added the new raster.
            if (basicViewingControl2.ViewContainer.View.Data.Length > 0)
            {
                this.save();
            }
            else
            {
                errorProvider1.SetError(SaveBtn, "No data to save");
            }
		}
		private void save()
		{
            TIME.Winforms.Utils.InteractiveIO.Save(basicViewingControl2.ViewContainer.View.Data);        
        }

        private void ClearErrors()
        {
            errorProvider1.SetError(SaveBtn, "");
            errorProvider1.SetError(CreateBtn, "");
        }

        private void basicViewingControl1_SuccessfulDrop(object sender, DataDropEventArgs ddea)
        {
            // A drop onto the left view goes through the same load path as Open.
            this.loaded = ddea.allData;
            this.loading();            
        }
	}


}
