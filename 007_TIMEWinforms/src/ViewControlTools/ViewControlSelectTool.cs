/*
 * Lets the user pick regions of a region layer in a map view by clicking or dragging, keeps the
 * picks in a list, and shows them as a hatched overlay layer. Mouse down records the start point,
 * and mouse move with the active button draws a rubber-band rectangle. Mouse up either adds the
 * regions under that rectangle or toggles the regions under the cursor. Every change to the list
 * goes through updateSelectionLayer, which rebuilds the overlay from scratch. The interactive and
 * bulk operations raise SelectionChanged, while select and unselect only redraw, so other
 * components can change the picks without being notified back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TIME.Visualisation;
using TIME.Visualisation.Layers;
using TIME.DataTypes.Polygons;
using System.Collections.Generic;
using TIME.DataTypes;
using System.Drawing.Drawing2D;

namespace TIME.Winforms.ViewControlTools
{
	/// <summary>
	/// Tool to select regions (pixels) interactively from a view control.
	/// Displays a set of regions (pixels) from a layer as selected and draws a new layer above with the selected regions (pixels)
	/// toolbox the pixels that are in a cursor area.
	/// </summary>
	[ToolboxBitmap(typeof(ViewControlSelectTool), ("Resources.ViewControlSelectTool.bmp")), ToolboxItem(true)]
	public class ViewControlSelectTool : AbstractViewControlSelectTool
	{
        /// <summary>
        /// Kept in insertion order. The select methods keep duplicates out, while selectInverse and
        /// highlight toggle membership through the result of Remove.
        /// </summary>
        private List<GEORegion> selectedRegions = new List<GEORegion>();

        protected Layer _selectionLayer; //The layer from which regions are selected, if null slect from the top layer.

        [Browsable(true)]
        public Layer selectionLayer
        {
            get { return _selectionLayer; }
            set 
            { 
                _selectionLayer = value; ;
            }
        }

        /// <summary>
        /// The selected layer - if null the top layer either clicked on or in the canvas.
        /// </summary>
        public Layer selectedLayer
        {
            get
            {
                // Falls back in order: the explicit layer, the layer list's current layer, then
                // the last layer in the canvas list. It is null only if none of these exists.
                Layer selected = _selectionLayer;
                if (selected == null && layerList != null)
                {
                    selected = layerList.currentLayer;
                }
                if (selected == null && control.Canvas.count > 0)
                {
                    selected = control.Canvas.Layers[control.Canvas.Layers.Count - 1];
                }

                return selected;
            }
        }

        /// <summary>
        /// The set of regions selected in the selected layer.
        /// </summary>
        public GEORegion[] selection
        {
            // ToArray returns a new array, so callers cannot change the tool's list through it.
            get { return selectedRegions.ToArray(); }
        }

		/// <summary>
		/// Set by mouseMove once the pointer moves off the start point, and cleared on every mouse
		/// up.
		/// </summary>
		private bool draggingRectangle = false;
		/// <summary>
		/// The start in world coordinates, used to find regions; startPoint holds the same point in
		/// screen pixels for drawing the rubber band.
		/// </summary>
		private Coordinate selectionStart = null;
        private Point startPoint = new Point();

		#region Event Handlers

        /// <summary>
        /// Handle mouseup events - if a rectangle was being formed, then select it, otherwise highlight a single point.
        /// </summary>
        /// <param name="sender">Filter Tool</param>
        /// <param name="e">MouseEventArgs</param>
		protected override void mouseUp(object sender, MouseEventArgs e)
		{
            Coordinate coord = control.worldCoordinate(e.X, e.Y);

            // Only the active button completes a pick, but any button release still ends a drag
            // below.
            if (activeButton == e.Button)
            {
                if (draggingRectangle)
                {
                    // Without multiSelect a rectangle replaces the selection, so clearSelection
                    // raises SelectionChanged here before selectRectangle raises it again.
                    if (!multiSelect)
                    {
                        clearSelection();
                    }
                    selectRectangle(selectionStart, coord);
                    // Removes the rubber band last drawn by mouseMove.
                    eraseOldRectangle();
                }
                else
                {
                    highlight(coord);
                }
            }
            draggingRectangle = false;
		}

        /// <summary>
        /// Handle mouse down events - response depends on mode (first click sets the corner of the rectangle).
        /// </summary>
        /// <param name="sender">Filter Tool</param>
        /// <param name="e">MouseEventArgs</param>
		protected override void mouseDown(object sender, MouseEventArgs e)
		{
            if (e.Button == activeButton)
            {
                selectionStart = control.worldCoordinate(e.X, e.Y);
                startPoint = new Point(e.X, e.Y);
            }
		}

        /// <summary>
        /// Handle mouse move events (draw the rectangle).
        /// </summary>
        /// <param name="sender">Filter Tool</param>
        /// <param name="e">MouseEventArgs</param>
		protected override void mouseMove(object sender, MouseEventArgs e)
		{
			Coordinate coord = control.worldCoordinate(e.X, e.Y);
            // A drag starts only once the world coordinate differs from the start, so a click
            // without movement stays a point highlight.
            if (e.Button == activeButton && selectionStart != null && !coord.Equals(selectionStart))
            {
                draggingRectangle = true;
                // Normalises to a top-left corner and positive size. Example: start (50,40) and
                // pointer (20,70) give x=20, y=40, width 30, height 30.
                drawReversibleRectangle(Math.Min(e.X, startPoint.X), Math.Min(e.Y, startPoint.Y),
                    Math.Abs(e.X - startPoint.X), Math.Abs(e.Y - startPoint.Y));
            }
		}
		#endregion

        /// <summary>
        /// True when at least one region is picked.
        /// </summary>
        public bool isSelected()
        {
            return selectedRegions.Count > 0;
        }

        /// <summary>
        /// Clear all selections in the tool. Does not clear any external components.
        /// </summary>
        public void clearSelection()
        {
            selectedRegions.Clear();
            updateSelectionLayer();
            // Raised even when the list was already empty.
            OnSelectionChanged(this, new EventArgs());

        }

        /// <summary>
        /// Add a GEORegion to the set selected and show the selection over the selected layer.
        /// If the GEORegion is not in the selectedLayer it will be ignored (and not later shown elsewhere)
        /// </summary>
        /// <param name="region"></param>
        public void select(GEORegion region)
        {
            // Null is ignored, but the overlay is still rebuilt; unlike clearSelection, no
            // SelectionChanged is raised.
            if (region != null)
            {
                if (!selectedRegions.Contains(region))
                {
                    selectedRegions.Add(region);
                }
            }
            updateSelectionLayer();

        }

        /// <summary>
        /// Remove a GEORegion from the set selected and show the selection over the selected layer.
        /// </summary>
        public void unselect(GEORegion region)
        {
            if (region != null)
            {
                // Removing a region that is not in the list leaves the list unchanged.
                selectedRegions.Remove(region);
            }
            updateSelectionLayer();
        }


        /// <summary>
        /// Add a set of GEORegions to the set selected and show the selection over the selected layer.
        /// </summary>
        /// <param name="regions"></param>
        public void select(List<GEORegion> regions)
        {
            // Same duplicate and null rules as the single-region overload, with one overlay
            // rebuild for the whole list.
            foreach(GEORegion region in regions){
                if (region != null)
                {
                    if (!selectedRegions.Contains(region))
                    {
                        selectedRegions.Add(region);
                    }
                }
            }
            updateSelectionLayer();
        }

        /// <summary>
        /// Add the set of regions in the selectedLayer covered by the rectangle between the two coordinates to the selecion set.
        /// Will not work of the GEORegions in the selectedLayer overlap.
        /// </summary>
        /// <param name="corner1">The coordinates of the first corner of the rectangle to select regions with </param>
        /// <param name="corner2">The coordinates of the opposite corner of the rectangle to select regions with</param>
        public void selectRectangle(Coordinate corner1, Coordinate corner2)
        {
            // Does nothing, not even raise the event, unless the selected layer is a region layer.
            if (selectedLayer is GEORegionsLayer)
            {
                GEORegions regions = ((GEORegionsLayer)selectedLayer).regions.regions;
                // Passes north max, north min, east max and east min in that order. Example:
                // corners (N=10,E=5) and (N=2,E=8) give 10, 2, 8, 5.
                select( regions.regionsCoveredByRectangle(
                    Math.Max(corner1.N, corner2.N),
                    Math.Min(corner1.N, corner2.N),
                    Math.Max(corner1.E, corner2.E),
                    Math.Min(corner1.E, corner2.E)
                    ));

                // Raised here because select(List) does not raise it.
                OnSelectionChanged(this, new EventArgs());
            }
        }


        /// <summary>
        /// Update _selectionLayer to show selected regions.
        /// </summary>
        protected void updateSelectionLayer()
        {
            // remove the old localised selection layer, set a new one if some regions are selected.
            if (selectedLayer is GEORegionsLayer)
            {
                GEORegions regions = ((GEORegionsLayer)selectedLayer).regions.regions;
                // Builds fresh data over the layer's regions with every item set to the null
                // value, then marks each picked region with 1. Because drawNulls is off, only
                // marked regions are drawn.
                GEORegionData selectedData = (GEORegionData) regions.blankData();
                selectedData.uniform(selectedData.NullValue);

                foreach (GEORegion region in selectedRegions)
                {
                    selectedData.setItemForGEORegion(region, 1);
                }

                // The old overlay is removed before the new one is added, so this method leaves a
                // single highlight layer on the control.
                if (highlightLayer != null)
                {
                    control.RemoveLayer(highlightLayer);
                }

                GEORegionsLayer newHighlightLayer = new GEORegionsLayer(selectedData);
                newHighlightLayer.hatchStyle = HatchStyle.DiagonalBrick;
                newHighlightLayer.lineWidth = 2;
                newHighlightLayer.drawNulls = false;
                newHighlightLayer.Name = "Selected Regions";
                newHighlightLayer.showInLegend = _showinlegend;
                highlightLayer = newHighlightLayer;

                control.AddLayer(highlightLayer);
            }
        }


        public void selectAll()
        {
            if (selectedLayer is GEORegionsLayer)
            {
                // Replaces the picks with every region of the layer, in layer order.
                selectedRegions.Clear();
                foreach (GEORegion region in ((GEORegionsLayer)selectedLayer).regions.regions)
                {
                    selectedRegions.Add(region);
                }
                updateSelectionLayer();
                OnSelectionChanged(this, new EventArgs());
            }
        }

        public void selectNone()
        {
            if (selectedLayer is GEORegionsLayer)
            {
                // Unlike clearSelection, this does nothing when the selected layer is not a region
                // layer.
                selectedRegions.Clear();
                updateSelectionLayer();
                OnSelectionChanged(this, new EventArgs());
            }
        }

        public void selectInverse()
        {
            if (selectedLayer is GEORegionsLayer)
            {
                // Toggles each region of the layer. Example: picks {A} on a layer of {A,B,C}
                // become {B,C}.
                foreach (GEORegion region in ((GEORegionsLayer)selectedLayer).regions.regions)
                {
                    // if it was in selectedRegions it was removed, and wasn't added
                    if (!selectedRegions.Remove(region))
                    {
                        selectedRegions.Add(region);
                    }
                }
                updateSelectionLayer();
                OnSelectionChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Add or remove GEOregions under the cursor to the selection set highlight them in the selectedLayer.
        /// </summary>
        /// <param name="coords">The coordinates the cursor is over</param>
        public void highlight(Coordinate coords)
        {
            if (selectedLayer is GEORegionsLayer)
            {
                GEORegions regions = ((GEORegionsLayer)selectedLayer).regions.regions;
                // Without multiSelect the list is emptied first, so the regions under the cursor
                // are always added. With multiSelect, clicking an already picked region removes
                // it.
                if (!multiSelect)
                {
                    selectedRegions.Clear();
                }
                foreach (GEORegion region in regions.regionsContaining(coords))
                {
                    if (!selectedRegions.Remove(region))
                    {
                        selectedRegions.Add(region);
                    }

                }
                updateSelectionLayer();
                OnSelectionChanged(this, new EventArgs());
            }
        }
        #region Events

        public event System.EventHandler SelectionChanged;
        /// <summary>
        /// Listeners receive the sender passed in, which is this tool at every call here.
        /// </summary>
        protected virtual void OnSelectionChanged(object sender, System.EventArgs e)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(sender, e);
            }
        }

        #endregion
    }
}
