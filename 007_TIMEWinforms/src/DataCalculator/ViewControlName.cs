/*
 * Shows one data set as a small chart with an editable name box above it, and keeps the two in
 * step. Text typed in the box is written to the first layer's name, and setting or dropping data
 * fills the box from that name. The Data setter and the drop handler both clear the chart, add at
 * most one layer, then call dataChanged so an owner can react. A drop arrives either as a ready
 * data array or as a provider, or an ArrayList of providers, and when more than one data set
 * results the user picks one in a DataPicker dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using TIME.Core;
using TIME.Visualisation;
using TIME.Visualisation.Decorators;
using TIME.Visualisation.Decorators.AxisTickers;
using TIME.Visualisation.Decorators.AxisTransforms;
using TIME.DataTypes;

namespace TIME.Winforms.DataCalculator
{
    public partial class ViewControlName : UserControl
    {
        /// <summary>
        /// dataChanged is a plain public delegate field rather than an event, so any holder can
        /// replace or invoke it; it is called after Data is set and after a drop that yields data.
        /// </summary>
        public delegate void DataChangedDelegate(Object sender);
        public DataChangedDelegate dataChanged;

        public ViewControlName()
        {
            InitializeComponent();
            AllowDrop = true;
            viewControl.ShowSave = true;
        }

        /// <summary>
        /// Only the first layer counts; the result is null when the chart is empty or when that
        /// layer's data is not a Data.
        /// </summary>
        public Data Data
        {
            get
            {
                if (viewControl.Data.Length > 0)
                {
                    return  viewControl.Data[0] as Data;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // Clearing first means a null value leaves an empty chart, and the text box then
                // keeps its previous text because the check below fails.
                viewControl.Clear();

                if (value != null)
                {
                    viewControl.AddLayer(Canvas.LayerFor(value));
                }

                if (viewControl.Data.Length > 0)
                {
                    textBox.Text = viewControl.Data[0].name;
                }

                // Called even when value was null and the chart is now empty.
                if (dataChanged != null)
                {
                    dataChanged(this);
                }
            }
        }

        public string dataName
        {
            get
            {
                return textBox.Text;
            }
            set
            {
                // A null name becomes an empty string; assigning Text also fires
                // textBox_TextChanged, which writes the same name to the layer again.
                textBox.Text = value == null ? "" : value;
                if (viewControl.Data.Length > 0)
                {
                    viewControl.Data[0].name = textBox.Text;
                }
            }
        }

        /// <summary>
        /// Renames the first layer on every keystroke, so the layer's name always matches the box
        /// while data is shown.
        /// </summary>
        private void textBox_TextChanged(object sender, EventArgs e)
        {
            if (viewControl.Data.Length > 0)
            {
                viewControl.Data[0].name = textBox.Text;
            }
        }

        void viewControlDropTool_SuccessfulDrop(object sender, DataDropEventArgs ddea)
        {
		    Cursor = Cursors.WaitCursor;

    		// The chart is cleared before the dropped object is resolved, so a drop that yields no
    		// data leaves the chart empty.
    		viewControl.Clear();
    		
            Data[] allData;
    		
    		// A null allData means the drop carried a provider object or an ArrayList rather than
    		// data directly.
    		if( ddea.allData == null )
            {
                if (ddea.objectDropped is IDataProvider)
                {
                    List<Data> tempList = new List<Data>();
                    IDataProvider idp = ddea.objectDropped as IDataProvider;
                    tempList.AddRange(idp.dataSets);
                    allData = tempList.ToArray();
                }
                else if (ddea.objectDropped.GetType() == typeof(System.Collections.ArrayList))
                {
                    List<Data> tempList = new List<Data>();
                    foreach (object o in (System.Collections.ArrayList)ddea.objectDropped)
                    {
                        if (o is IDataProvider)
                        {
                            tempList.AddRange(((IDataProvider)o).dataSets);
                        }
                    }
                    allData = tempList.ToArray();
                }
                else
                {
    		        throw new Exception("Drop failed");
                }
    		}
            else
            {
                allData = ddea.allData;
            }

    		// For example, an ArrayList holding no providers gives zero data sets: the cursor is
    		// restored and the method returns before dataChanged is called.
    		if(allData.Length < 1)
            {
                Cursor = Cursors.Default;
                return;
            }
    		else if(allData.Length > 1)
            {
    			// ShowDialog blocks until the user closes the picker, and the chart is then built
    			// from the picker's data.
    			DataPicker tpd = new DataPicker();
                
                tpd.dataList = allData;
        		tpd.message = "Please select the data you are interested in.";
                tpd.Text = "Data Picker";
        		tpd.ShowDialog();
        		
        		viewControl.AddLayer(Canvas.LayerFor(tpd.data.copy()));
        		tpd.Dispose();
    		}
    		else
            {
        		viewControl.AddLayer(Canvas.LayerFor(allData[0].copy()));
    		}

    		// Assigning the text fires textBox_TextChanged, which writes this same name back to
    		// the layer.
    		textBox.Text = viewControl.Data[0].name;

            if (dataChanged != null)
            {
                dataChanged(this);
            }

		    Cursor = Cursors.Default;
        }
    }
}
