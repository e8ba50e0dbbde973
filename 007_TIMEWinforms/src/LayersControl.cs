/*
 * Lists a canvas's layers in a checked list box, where each check box shows and sets a layer's
 * visibility. The control observes the canvas and its view container: setting ViewControl leads to
 * ViewContainer, which leads to Canvas, and every canvas notification rebuilds the list and the
 * button states. The up and down buttons move the selected layer one place in Canvas.Layers, in a
 * direction that depends on order. Delete removes the layer and reselects the same row. Selection,
 * visibility and deletion are each reported through their own event.
 */
namespace TIME.Winforms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using TIME.Core.Metadata;
    using TIME.Visualisation;
    using TIME.Core;

    /// <summary>
    /// Designed to implement the Observer pattern, this control displays a list of layers, for adding, 
    /// removing, and turning on and off layers.
    /// </summary>
    /// 
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(LayersControl), "Resources.LayersControl.bmp")]
    public class LayersControl : LayerManager, Observer
    {
        #region Protected Fields
        /// <summary>
        /// The current canvas to list the layers from
        /// </summary>
        protected Canvas _canvas;
        /// <summary>
        /// The current ViewContainer. Can also be set through a ViewControl
        /// </summary>
        protected ViewContainer _viewContainer;

        /// <summary>
        /// The currently selected ViewControl
        /// </summary>
        protected ViewControl _viewControl;
        #endregion

        /// <summary>
        /// Backing delegate for deleteLayer. It is invoked after the list has been rebuilt and the
        /// new selection applied.
        /// </summary>
        private EventHandler layerDeleted;

        /// <summary>
        /// Backing delegate for LayerVisibilityChanged. It is invoked from ItemCheck after the
        /// layer's visible flag has been set.
        /// </summary>
        private EventHandler layerVisibilityChanged;

        /// <summary>
        /// Backing delegate for SelectedLayerChanged. It is invoked on every list selection change,
        /// including those caused by rebuilding the list.
        /// </summary>
        private EventHandler selectedLayerChanged;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private Container components = null;
        /// <summary>
        /// The listbox which holds the layer labels
        /// </summary>
        protected CheckedListBox layerListBox;

        /// <summary>
        /// Called when a layer is deleted by the 'x' button
        /// </summary>
        [Category("Action")]
        [Description("Occurs after a layer is removed using the delete button")]
        public event EventHandler deleteLayer
        {
            add
            {
                this.layerDeleted = (EventHandler)Delegate.Combine(this.layerDeleted, value);
            }
            remove
            {
                this.layerDeleted = (EventHandler)Delegate.Remove(this.layerDeleted, value);
            }
        }

        /// <summary>
        /// Delegate that is called after the visibility of a layer changes
        /// </summary>
        [Category("Action")]
        [Description("Occurs after a Layers visibility has changed. i.e clicking the check box")]
        public event EventHandler LayerVisibilityChanged
        {
            add
            {
                this.layerVisibilityChanged = (EventHandler)Delegate.Combine(this.layerVisibilityChanged, value);
            }
            remove
            {
                this.layerVisibilityChanged = (EventHandler)Delegate.Remove(this.layerVisibilityChanged, value);
            }
        }
        

        /// <summary>
        /// Gets/Sets the currently selected layer
        /// </summary>
        public Layer SelectedItem
        {
            // List items are always Layer objects added by updateList, so the cast holds. An empty
            // selection returns null.
            get { return (Layer)this.layerListBox.SelectedItem; }
            set { this.layerListBox.SelectedItem = value; }
        }

        /// <summary>
        /// Called after the selected layer changes
        /// </summary>
        [Category("Action"), Description("Occurs after the selected layer has changed")]
        public event EventHandler SelectedLayerChanged
        {
            add { this.selectedLayerChanged = (EventHandler)Delegate.Combine(this.selectedLayerChanged, value); }
            remove { this.selectedLayerChanged = (EventHandler)Delegate.Remove(this.selectedLayerChanged, value); }
        }

        /// <summary>
        /// The canvas on which to display the layers. Can be set via a ViewControl as well.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Canvas Canvas
        {
            get
            {
                return _canvas;
            }
            // Null throws. Unlike LayerLegendControl05, there is no equality check, so assigning
            // the same canvas unsubscribes, resubscribes and rebuilds the list again.
            set
            {
                if (value != null)
                {
                    if (_canvas != null)
                        _canvas.unsubscribe(this);
                    _canvas = value;
                    _canvas.subscribe(this);
                    this.updateList();
                    this.updateButtons();
                }
                else
                    throw new Exception("Null Value passed to canvas");
            }
        }

        /// <summary>
        /// The ViewContainer where the layers are. Can be set via a viewControl as well.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public ViewContainer ViewContainer
        {
            get
            {
                return _viewContainer;
            }
            // Also has no equality check. Each assignment resubscribes and pushes the container's
            // canvas into the Canvas setter, which throws if that canvas is null.
            set
            {
                if (value != null)
                {
                    if (_viewContainer != null)
                        _viewContainer.unsubscribe(this);
                    _viewContainer = value;
                    _viewContainer.subscribe(this);
                    this.Canvas = _viewContainer.Canvas;
                }
                else
                    throw new Exception("Null Value passed to ViewContainer");
            }
        }

        /// <summary>
        /// The ViewControl where the layers are
        /// </summary>
        [Description("Show the Layers from the canvas of this ViewControl"), Browsable(true)]
        public ViewControl ViewControl
        {
            get
            {
                return _viewControl;
            }
            // Null is accepted and only clears the reference. The current container and canvas
            // stay bound.
            set
            {
                _viewControl = value;
                if (_viewControl != null)
                    this.ViewContainer = _viewControl.ViewContainer;
            }
        }

        /// <summary>
        /// Gets/Sets if the delete button is visible
        /// </summary>
        [Description("Is the remove button visible."), Browsable(true)]
        public bool AllowRemove
        {
            // Hiding the button does not stop updateButtons from setting its Enabled state.
            get { return this.deleteBtn.Visible; }
            set { deleteBtn.Visible = value; }
        }

        /// <summary>
        /// Gets/Sets the border style of the listbox child
        /// </summary>
        [Description("The border style of the list box")]
        public BorderStyle ListBorderStyle
        {
            get { return this.layerListBox.BorderStyle; }
            set { this.layerListBox.BorderStyle = value; }
        }

        /// <summary>
        /// Returns the currently selected layer
        /// </summary>
        public override Layer currentLayer
        {
            get
            {
                return (Layer)this.layerListBox.SelectedItem;
            }
        }

        #region Public Constructors
        /// <summary>
        /// Auto generated public constructor
        /// </summary>
        public LayersControl()
        {
            InitializeComponent();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Whenever the canvas changes, update the checkboxes and buttons
        /// </summary>
        /// <param name="s"></param>
        public void update(Subject s)
        {
            // A container notification always reassigns Canvas, even when it is unchanged, which
            // rebuilds the list.
            if (s == this.Canvas)
            {
                this.updateList();
                this.updateButtons();
            }
            else if (s == this.ViewContainer)
            {
                this.Canvas = _viewContainer.Canvas;
            }
        }
        #endregion

        #region Protected Methods
        
        /// <summary>
        /// Updates the list of possible layers to select from
        /// </summary>
        protected virtual void updateList()
        {
            // The selected layer is read before the list is cleared. Rows are refilled in display
            // order, each checked according to its layer's visible flag. If that layer is still
            // present, it is reselected; if nothing was selected, row 0 is chosen; if the layer
            // has gone, nothing is selected.
            this.layerListBox.BeginUpdate();
            Layer selected = (Layer)this.layerListBox.SelectedItem;
            this.layerListBox.Items.Clear();

            for (int i = 0; i < Canvas.count; ++i)
            {
                Layer l;
                if (order == ListOrder.Inverted)
                    l = Canvas.Layers[i];
                else
                    l = Canvas.Layers[Canvas.Layers.Count - 1 - i];
                this.layerListBox.Items.Add(l, l.visible);
            }

            if (selected != null && this.layerListBox.Items.Contains(selected))
                this.layerListBox.SelectedItem = selected;
            if (selected == null && this.layerListBox.Items.Count > 0)
                this.layerListBox.SelectedIndex = 0;

            this.layerListBox.EndUpdate();
        }

        /// <summary>
        /// Updates the up, down, and delete buttons to ensure validity
        /// </summary>
        protected void updateButtons()
        {
            // Leaves the buttons untouched in the designer.
            if (this.DesignMode)
                return;

            if (this.layerListBox.SelectedIndex != -1)
            {
                // A Canvas item disables every button.
                if (this.layerListBox.SelectedItem is Canvas)
                {
                    this.upBtn.Enabled = false;
                    this.dwnBtn.Enabled = false;
                    this.deleteBtn.Enabled = false;
                }
                else
                {
                    // Row 0 cannot move up and the last row cannot move down. With a single row,
                    // both moves are disabled.
                    this.upBtn.Enabled = !(this.layerListBox.SelectedIndex == 0);
                    this.dwnBtn.Enabled = !(this.layerListBox.SelectedIndex == this.layerListBox.Items.Count - 1);
                    this.deleteBtn.Enabled = !(this.layerListBox.SelectedIndex == -1);
                }
            }
            else
            {
                this.upBtn.Enabled = false;
                this.dwnBtn.Enabled = false;
                this.deleteBtn.Enabled = false;
            }
        }

        /// <summary>
        /// Called when a layer is deleted by the 'x' button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void deleteBtn_Click(object sender, EventArgs e)
        {
            // The index is kept so the row that slides into the deleted row's place can be
            // selected. For example, deleting row 0 of 3 leaves 2 rows and selects the former row
            // 1. Deleting the last row fails the check, and since updateList found the removed
            // layer as its old selection, nothing is selected.
            int index = this.layerListBox.SelectedIndex;
            this.Canvas.RemoveLayer((Layer)this.layerListBox.SelectedItem);
            this.Canvas.Redraw();
            this.updateList();
            if (index < this.layerListBox.Items.Count)
                this.layerListBox.SelectedIndex = index;
            this.updateButtons();
            if (this.layerDeleted != null) this.layerDeleted(this, new EventArgs());
        }

        /// <summary>
        /// Called when the up button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void upBtn_Click(object sender, EventArgs e)
        {
            // Moving up the list means moving toward row 0. In default order, row r shows
            // Layers[Count-1-r], so up raises the canvas index; with Inverted it lowers it. For
            // example, in default order with 3 layers, row 1 is index 1, which moves to 2 and is
            // shown at row 0.
            Layer l = (Layer)this.layerListBox.SelectedItem;
            int i = this.Canvas.Layers.IndexOf(l);
            int moveTo;
            if (this.order == ListOrder.Inverted)
                moveTo = i - 1;
            else
                moveTo = i + 1;
            this.Canvas.Layers.RemoveAt(i);
            this.Canvas.Layers.Insert(moveTo, l);
            this.Canvas.Redraw();
            this.updateList();
            // updateList has just rebuilt the items, so the moved layer is reselected by
            // reference.
            this.layerListBox.SelectedItem = l;
            this.updateButtons();
        }

        /// <summary>
        /// Called when the down button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dwnBtn_Click(object sender, EventArgs e)
        {
            // The mirror of upBtn_Click. In default order the canvas index drops by one, and with
            // Inverted it rises.
            Layer l = (Layer)this.layerListBox.SelectedItem;
            int i = this.Canvas.Layers.IndexOf(l);
            int moveTo;
            if (this.order == ListOrder.Inverted)
                moveTo = i + 1;
            else
                moveTo = i - 1;
            this.Canvas.Layers.RemoveAt(i);
            this.Canvas.Layers.Insert(moveTo, l);
            this.Canvas.Redraw();
            this.updateList();
            this.layerListBox.SelectedItem = l;
            this.updateButtons();
        }

        /// <summary>
        /// Called when a different item is selected from the list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void layerListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.updateButtons();
            if (this.selectedLayerChanged != null) this.selectedLayerChanged(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Called when a check box is (un-)checked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void layerListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the check state changes, so e.NewValue is used. Indeterminate
            // counts as hidden.
            Layer l = (Layer)this.layerListBox.Items[e.Index];
            if (l.visible == (e.NewValue == CheckState.Checked))
                return;
            if (e.NewValue == CheckState.Checked)
                l.visible = true;
            else
                l.visible = false;

            // Forces an immediate repaint of the list.
            this.layerListBox.Invalidate();
            this.layerListBox.Refresh();

            if (this.layerVisibilityChanged != null) this.layerVisibilityChanged(this, System.EventArgs.Empty);
        }
        #endregion

        #region Protected Destructors
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_canvas != null)
                    _canvas.unsubscribe(this);
                if (_viewContainer != null)
                    _viewContainer.unsubscribe(this);
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Places the delete, up and down buttons, which are inherited from LayerManager, along the
        /// bottom and wires their Click handlers. It then hooks the list's selection and check
        /// events and adds all four controls to this control.
        /// </summary>
        private void InitializeComponent()
        {
            this.layerListBox = new System.Windows.Forms.CheckedListBox();
            this.SuspendLayout();
            // 
            // delBtn
            // 
            this.deleteBtn.Location = new System.Drawing.Point(89, 192);
            this.deleteBtn.Click += (this.deleteBtn_Click);
            // 
            // upBtn
            // 
            this.upBtn.Location = new System.Drawing.Point(42, 192);
            this.upBtn.Click += (this.upBtn_Click);
            // 
            // dwnBtn
            // 
            this.dwnBtn.Location = new System.Drawing.Point(58, 192);
            this.dwnBtn.Click += (this.dwnBtn_Click);
            // 
            // layerListBox
            // 
            this.layerListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.layerListBox.IntegralHeight = false;
            this.layerListBox.Name = "layerListBox";
            this.layerListBox.Size = new System.Drawing.Size(119, 188);
            this.layerListBox.TabIndex = 27;
            this.layerListBox.SelectedIndexChanged += new System.EventHandler(this.layerListBox_SelectedIndexChanged);
            this.layerListBox.ItemCheck += new ItemCheckEventHandler(this.layerListBox_ItemCheck);
            // 
            // layersControl
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.layerListBox,
            this.deleteBtn,
            this.dwnBtn,
            this.upBtn});
            this.Name = "LayersControl";
            this.Size = new System.Drawing.Size(118, 215);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
