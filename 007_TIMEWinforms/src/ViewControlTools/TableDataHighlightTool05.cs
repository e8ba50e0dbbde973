/*
 * Keeps the selected rows of a TableData05 grid and the regions picked by a ViewControlSelectTool
 * in step, in both directions. Setting either property unhooks the old object's SelectionChanged
 * event and hooks the new one, so handlers stay attached only to the current pair. A table change
 * clears the tool and then picks the regions whose row index is selected. A tool change deselects
 * every row and then selects the row at each picked region's index in the table's first data item.
 * Row i is always paired with region i, so grid row order must follow region order.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using TIME.Visualisation;
using TIME.Visualisation.Layers;
using TIME.DataTypes.Polygons;
using TIME.DataTypes;

namespace TIME.Winforms.ViewControlTools
{
    /// <summary>
    /// Component to highlight rows/regions in a view control when a row is selected in a TableData0X object.
    /// </summary>
    public class TableDataHighlightTool05 : System.ComponentModel.Component
    {
        protected ViewControlSelectTool _selectTool;
        protected TableData05 _tableData;

        /// <summary>
        /// Kept as fields so the same handler objects that the hookup methods add are the ones the
        /// detach methods remove.
        /// </summary>
        private System.EventHandler selectToolEventHandler;
        private System.EventHandler tableDataEventHandler;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Create the tool without a container.
        /// </summary>
        public TableDataHighlightTool05()
        {
            InitializeComponent();

            this.tableDataEventHandler = new System.EventHandler(this.tableData_SelectionChanged);
            this.selectToolEventHandler = new System.EventHandler(this.selectTool_SelectionChanged);
        }

        /// <summary>
        /// Create the tool with a container.
        /// </summary>
        public TableDataHighlightTool05(System.ComponentModel.IContainer container)
        {
            // Adding to the container lets it dispose this component along with its owner.
            container.Add(this);

            InitializeComponent();

            this.tableDataEventHandler = new System.EventHandler(this.tableData_SelectionChanged);
            this.selectToolEventHandler = new System.EventHandler(this.selectTool_SelectionChanged);
        }

        public ViewControlSelectTool selectTool
        {
            get { return _selectTool; }
            set
            {
                // Compared by reference, so assigning the same tool again does nothing and its
                // handler is never attached twice.
                if ((object)_selectTool != (object)value)
                {
                    if (_selectTool != null)
                    {
                        detachSelectTool();
                    }
                    _selectTool = value;
                    if (_selectTool != null)
                    {
                        hookupSelectTool();
                    }
                }
            }
        }

        public TableData05 tableData
        {
            get { return _tableData; }
            set
            {
                // Same rule as selectTool: only a different table swaps the subscription.
                if ((object)_tableData != (object)value)
                {
                    if (_tableData != null)
                    {
                        detachTableData();
                    }
                    _tableData = value;
                    if (_tableData != null)
                    {
                        hookupTableData();
                    }
                }
            }
        }

        /// <summary>
        /// Subscribe to selectTool events.
        /// </summary>
        protected void hookupSelectTool()
        {
            selectTool.SelectionChanged += selectToolEventHandler;
        }

        /// <summary>
        /// Unsubscribe to selectTool events.
        /// </summary>
        protected void detachSelectTool()
        {
            selectTool.SelectionChanged -= selectToolEventHandler;
        }

        /// <summary>
        /// Subscribe to tableData events
        /// </summary>
        protected void hookupTableData()
        {
            tableData.SelectionChanged += this.tableDataEventHandler;
        }

        /// <summary>
        /// Unsubscribe to tableData events
        /// </summary>
        protected void detachTableData()
        {
            tableData.SelectionChanged -= this.tableDataEventHandler;
        }

        /// <summary>
        /// Handler for tableData SelectionChanged events.
        /// </summary>
        /// <param name="sender">The tableData</param>
        /// <param name="e">Empty EventArgs</param>
        private void tableData_SelectionChanged(object sender, EventArgs e)
        {
            if (selectTool == null || tableData == null)
            {
                return;
            }

            // The tool's handler is unhooked while clearing because clearSelection raises
            // SelectionChanged. That would run selectTool_SelectionChanged and deselect every grid
            // row before the rows are read below.
            detachSelectTool();
            selectTool.clearSelection();
            hookupSelectTool();

            // Only the first data item is used; if it is not region data the tool is left with
            // nothing picked.
            GEORegionData regionData = tableData.Data[0] as GEORegionData;

            if (regionData == null)
            {
                return;
            }

            GEORegions regions = regionData.regions;
            List<GEORegion> selectedRegions = new List<GEORegion>();

            // Example: with 4 regions and rows 1 and 3 selected, regions 1 and 3 are passed to the
            // tool.
            for(int i=0;i<regions.count();i++)
            {
                if (tableData.grid.Rows[i].Selected)
                {
                    selectedRegions.Add(regions.item(i));
                }
            }
            // select(List) adds the regions and redraws the overlay without raising
            // SelectionChanged, so this does not echo back into the grid.
            selectTool.select(selectedRegions);
        }

        /// <summary>
        /// Handle selectTool changes
        /// </summary>
        /// <param name="sender">The selectTool</param>
        /// <param name="e">Empty EventArgs</param>
        private void selectTool_SelectionChanged(object sender, EventArgs e)
        {
            if (selectTool == null || tableData == null)
            {
                return;
            }

            // Region data is read again on each call, so it always matches the table's current
            // first item.
            GEORegionData regionData = tableData.Data[0] as GEORegionData;

            if (regionData == null)
            {
                return;
            }

            // All rows up to the region count are deselected first, so the grid ends up with
            // exactly the tool's picks selected.
            for (int i = 0; i < regionData.itemCount(); i++)
            {
                tableData.grid.Rows[i].Selected = false;
            }

            foreach (GEORegion region in selectTool.selection)
            {
                // The row comes from the region's position in the table's own region list, not in
                // the layer the tool picked from.
                int rowNum = regionData.regions.indexOf(region);
                tableData.grid.Rows[rowNum].Selected = true;
            }
        }
        /// <summary>
        /// Releases the designer container created in InitializeComponent before the base component
        /// is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                selectTool = null;
                tableData = null;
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
            this.components = new System.ComponentModel.Container();
        }
        #endregion

    }
}
