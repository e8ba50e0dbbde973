/*
 * Shows the layers of a canvas as a tree. Each top-level node is tagged with its Layer, and its
 * children are the layer's legend items with drawn icons. The control observes both the canvas and
 * the view container: setting ViewControl leads to ViewContainer, which leads to Canvas, and each
 * step subscribes, so canvas notifications rebuild the tree and the buttons. Clicking the image
 * beside a layer shows or hides it. The up and down buttons and node dragging all go through
 * moveLayer, which reorders Canvas.Layers and raises LayerOrderChanged. Delete removes the layer
 * through the canvas and raises DeleteButtonClicked.
 */
namespace TIME.Winforms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Resources;
    using System.Windows.Forms;
    using System.Linq;
    using TIME.Core;
    using TIME.Core.Metadata;
    using TIME.Visualisation;
    using TIME.Winforms.Utils;

    /// <summary>
    /// Designed to implement the Observer pattern, this control displays a legend, for adding, 
    /// removing, and turning on and off layers.
    /// </summary>
    [Summary("List box display the Layers (and corresponding legends) on a view control")]
    [ToolboxBitmap(typeof(LayerLegendControl), "Resources.LayerLegend.bmp")]
    [ToolboxItem(true)]
    public class LayerLegendControl05 : LayerManager05, Observer
    {
        /// <summary>
        /// Displays the checkes when layer labels are selected
        /// </summary>
        protected ImageList checkImages;

        /// <summary>
        /// Design-time variable containing the Canvas for which to display layers
        /// </summary>
        protected Canvas _canvas;
        /// <summary>
        /// Design-time variable containing the ViewContainer for which to display layers
        /// </summary>
        protected ViewContainer _viewContainer;

        /// <summary>
        /// Design-time variable containing the ViewControl for which to display layers
        /// </summary>
        protected ViewControl _viewControl;

        /// <summary>
        /// Backing delegate for DeleteButtonClicked. It is invoked with the removed layer only
        /// after the tree has been rebuilt and the buttons refreshed.
        /// </summary>
        private LayerChanged deleteButtonClicked;

        /// <summary>
        /// Backing delegate for LayerOrderChanged. It is invoked by OnPositionChanged at the end of
        /// every successful moveLayer, whether the move came from a button or from a drag.
        /// </summary>
        private LayerChanged layerOrderChanged;

        /// <summary>
        /// Owns the two ImageLists created in InitializeComponent, so Dispose releases them along
        /// with the control.
        /// </summary>
        private Container components = null;

        /// <summary>
        /// Displays the legend images
        /// </summary>
        protected TreeViewInDrag legendView;

        /// <summary>
        /// Rebuilt on every updateTree pass. Slots 0 and 1 are copies of the hidden and visible
        /// check images that setLayerNodeImage relies on, and slots 2 onward hold legend icons
        /// drawn for the current pass, each 16x16.
        /// </summary>
        protected ImageList imageList;

        public LayerLegendControl05()
        {
            // InitializeComponent wires Click handlers onto deleteBtn, upBtn and dwnBtn, which are
            // inherited from LayerManager05 since this class does not declare them.
            InitializeComponent();
        }

        /// <summary>
        /// The canvas on which to display the layers. Can be set via a ViewControl as well.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Canvas Canvas
        {
            get { return _canvas; }
            // Null throws. Assigning the current canvas again does nothing, so the control is
            // never subscribed twice. The old canvas is unsubscribed before the new one
            // subscribes, so update only ever sees the current canvas, and the immediate update
            // call rebuilds the tree because _canvas now matches.
            set
            {
                if (value != null)
                {
                    if (_canvas != value)
                    {
                        if (_canvas != null)
                            _canvas.unsubscribe(this);
                        _canvas = value;
                        _canvas.subscribe(this);
                        this.update(_canvas);
                    }
                }
                else
                    throw new Exception("Null Value passed to canvas");
            }
        }
        /// <summary>
        /// The ViewContainer where the layers are. Can be set via a viewControl as well.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ViewContainer ViewContainer
        {
            get { return _viewContainer; }
            // Follows the same rules as Canvas, then takes the container's canvas through the
            // Canvas setter. That setter throws if the container has no canvas.
            set
            {
                if (value != null)
                {
                    if (_viewContainer != value)
                    {
                        if (_viewContainer != null)
                            _viewContainer.unsubscribe(this);
                        _viewContainer = value;
                        _viewContainer.subscribe(this);
                        this.Canvas = _viewContainer.Canvas;
                    }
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
            get { return _viewControl; }
            // Unlike the other two properties, null is accepted here. It only clears the reference
            // and keeps the existing container and canvas subscriptions, but right-clicking the
            // tree uses this reference.
            set
            {
                if (_viewControl != value)
                {
                    _viewControl = value;
                    if (_viewControl != null)
                        this.ViewContainer = _viewControl.ViewContainer;

                }
            }
        }

        /// <summary>
        /// Returns the layer that is selected
        /// </summary>
        public override Layer currentLayer
        {
            // Walks up from the selected node to the nearest ancestor tagged with a Layer, so a
            // legend item row resolves to its layer. Returns null when nothing is selected.
            get
            {
                TreeNode node = this.legendView.SelectedNode;
                if (node != null)
                {
                    while (!(node.Tag is Layer))
                        node = node.Parent;
                    return (Layer)node.Tag;
                }
                return null;
            }
        }

        /// <summary>
        /// The setter searches only top-level nodes by reference. A layer with no node, such as one
        /// with showInLegend false or one not on the canvas, leaves the selection unchanged.
        /// </summary>
        public Layer SelectedItem
        {
            get { return this.currentLayer; }
            set
            {
                foreach (TreeNode node in legendView.Nodes)
                {
                    if (node.Tag == value)
                    {
                        legendView.SelectedNode = node;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Delegate called after deletebutton is clicked
        /// </summary>
        public event LayerChanged DeleteButtonClicked
        {
            add
            {
                this.deleteButtonClicked = (LayerChanged)Delegate.Combine(this.deleteButtonClicked, value);
            }
            remove
            {
                this.deleteButtonClicked = (LayerChanged)Delegate.Remove(this.deleteButtonClicked, value);
            }
        }

        public event LayerChanged LayerOrderChanged
        {
            add { this.layerOrderChanged = (LayerChanged)Delegate.Combine(this.layerOrderChanged, value); }
            remove { this.layerOrderChanged = (LayerChanged)Delegate.Remove(this.layerOrderChanged, value); }
        }

        /// <summary>
        /// Matches Tag by reference among top-level nodes only. A null result tells updateTree that
        /// the layer needs a new node.
        /// </summary>
        protected TreeNode findNodeFor(Layer l)
        {
            foreach (TreeNode node in legendView.Nodes)
                if (node.Tag == l)
                    return node;
            return null;
        }

        /// <summary>
        /// Updates the layer list
        /// </summary>
        protected void updateTree()
        {
            // BeginUpdate suppresses repainting until the matching EndUpdate at the end. Clearing
            // imageList invalidates every icon index from the previous pass, which is why each
            // layer's child nodes are recreated below.
            legendView.BeginUpdate();
            imageList.Images.Clear();

            //Add the images that go next to the label
            if (checkImages.Images.Count > 0)
            {
                // These two must come first because setLayerNodeImage uses indices 0 and 1
                // directly. If checkImages is empty, the whole rebuild is skipped.
                imageList.Images.Add(checkImages.Images[0]);
                imageList.Images.Add(checkImages.Images[1]);

                //loop through all layers and show them in the treeview
                for (int i = 0; i < Canvas.Layers.Count; ++i)
                {
                    TreeNode header = null;
                    bool expanded = false;
                    Layer currentLayer;
                    // Inverted lists the canvas order as is; otherwise the order is reversed. For
                    // example, with 3 layers in default order, row 0 shows Canvas.Layers[2] and
                    // row 2 shows Canvas.Layers[0].
                    if (order == ListOrder.Inverted)
                        currentLayer = Canvas.Layers[i];
                    else
                        currentLayer = Canvas.Layers[Canvas.Layers.Count - 1 - i];

                    // A layer that opts out gets no node, but i still advances for it.
                    if (currentLayer.showInLegend) //dont display the layer if it does not want to be seen
                    {
                        //find the node that was associated with this layer last time (if any)
                        header = findNodeFor(currentLayer);

                        //does this layer have a label? if so add it to the tree
                        LegendItemGroup g = currentLayer.LegendItemGroup;
                        if (g != null)
                        {

                            //if no parent found, then create one.
                            if (header == null)
                            {
                                // An empty group label falls back to the layer's ToString text.
                                if (g.label != "")
                                    header = new TreeNode(g.label);
                                else
                                    header = new TreeNode(currentLayer.ToString());
                                header.Tag = currentLayer;
                                legendView.Nodes.Add(header);
                            }

                            //check if out of order
                            expanded = header.IsExpanded;
                            // Expansion state is captured before the node may be removed, so it
                            // can be restored after re-adding. A header whose position differs
                            // from i is taken out and appended again below, which places nodes in
                            // loop order.
                            if (header.Index != i)
                            {
                                legendView.Nodes.Remove(header);
                            }

                            // Children are always rebuilt from scratch, since their old icon
                            // indices died with imageList.Images.Clear.
                            header.Nodes.Clear();

                            //add child nodes
                            foreach (LegendItem item in g.items)
                            {
                                TreeNode newNode;
                                // An item whose text equals the header text gets a blank label, so
                                // the name is not shown twice.
                                if (item.TextToDisplay() == header.Text)
                                    newNode = header.Nodes.Add("");
                                else
                                    newNode = header.Nodes.Add(item.TextToDisplay());


                                // Each legend icon is drawn into a bitmap the size of imageList.
                                // Add returns the new slot, which is used for both the normal and
                                // the selected image so the icon does not change on selection.
                                Bitmap bitmap = new Bitmap(this.imageList.ImageSize.Width, imageList.ImageSize.Height);
                                using (Graphics gr = System.Drawing.Graphics.FromImage(bitmap))
                                    item.DrawIcon(gr, 0, 0, bitmap.Width, bitmap.Height);
                                newNode.ImageIndex = imageList.Images.Add(bitmap, Color.Transparent);
                                if (imageList.HandleCreated)
                                    bitmap.Dispose();
                                newNode.SelectedImageIndex = newNode.ImageIndex;
                            }
                        } 
                        else
                        {
                            // A layer without a legend group becomes a plain header, with no
                            // children, labelled by ToString. Its expanded flag stays false.
                            header = findNodeFor(currentLayer);
                            if (header == null)
                            {
                                header = legendView.Nodes.Add(currentLayer.ToString());
                                header.Tag = currentLayer;
                            }

                            if (header.Index != i)
                            {
                                legendView.Nodes.Remove(header);
                            }
                        }

                        // Sets the visible or hidden check image on the header.
                        setLayerNodeImage(header);

                        //Re-add the header node if its not there.
                        if (!legendView.Nodes.Contains(header))
                            legendView.Nodes.Add(header); //add the parents

                        if (expanded)
                            header.Expand();
                    }
                }
                
                // Remove nodes not longer in canvas
                var makeCopy = new TreeNode[legendView.Nodes.Count];
                // The nodes are copied first so that removing from legendView.Nodes does not
                // disturb the enumeration. Any node whose layer is no longer in Canvas.Layers is
                // dropped.
                legendView.Nodes.CopyTo(makeCopy, 0);

                foreach (var node in makeCopy)
                {
                    if (!Canvas.Layers.Contains(node.Tag as Layer))
                        legendView.Nodes.Remove(node);
                }
            }
            // Runs even when checkImages is empty, so it always balances the BeginUpdate above.
            legendView.EndUpdate();
        }

        /// <summary>
        /// Updates observers of this class
        /// </summary>
        /// <param name="s"></param>
        public void update(Subject s)
        {
            // A canvas notification rebuilds the tree and buttons. A container notification only
            // rebinds when the container now holds a different canvas, and the Canvas setter then
            // subscribes and rebuilds.
            if (s == this.Canvas)
            {
                this.updateTree();
                this.updateButtons();
            }
            else if (s == this.ViewContainer)
            {
                if (this.Canvas != this.ViewContainer.Canvas)
                    this.Canvas = this._viewContainer.Canvas;
            }
        }

        /// <summary>
        /// Toggles visibility only when the press falls in the strip just left of the node text,
        /// where the check image sits. For example, with Bounds.Left at 40 and 16-pixel images, X
        /// from 23 to 37 counts, because X must be above 22 and below 38. Only layer-tagged headers
        /// respond, and the node image itself changes on the next updateTree.
        /// </summary>
        private void legendView_MouseDown(object sender, MouseEventArgs e)
        {
            TreeNode node = (legendView).GetNodeAt(e.X, e.Y);
            if (node != null)
            {
                if (e.X < node.Bounds.Left - 2)
                {
                    if (e.X > node.Bounds.Left - 2 - imageList.ImageSize.Width)
                        if (node.Tag is Layer && ((Layer)node.Tag) != null)
                            ((Layer)node.Tag).visible = !(((Layer)node.Tag).visible);
                }
            }
        }

        /// <summary>
        /// Right-click opens the ViewControl's context menu; with no ViewControl set it does nothing.
        /// </summary>
        private void legendView_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && this._viewControl != null)
            {
                this._viewControl.ContextMenu.Show(this._viewControl, e.Location);
            }
        }

        /// <summary>
        /// Index 1 (visible) and index 0 (hidden) match the order in which updateTree copies
        /// checkImages. The selected image is set to the same index so selecting a node does not
        /// change it.
        /// </summary>
        protected void setLayerNodeImage(TreeNode node)
        {
            if (((Layer)node.Tag).visible)
                node.ImageIndex = 1;
            else
                node.ImageIndex = 0;
            node.SelectedImageIndex = node.ImageIndex;
        }

        /// <summary>
        /// With the default behaviour, it loads data interactively and adds one layer per item
        /// through the ViewControl; a null result, as from a cancelled load, adds nothing.
        /// Otherwise it defers to the base class's add event.
        /// </summary>
        protected override void addBtn_Click(object sender, EventArgs e)
        {
            if (this.UseDefaultAddEvent) 
            {
                Data[] dl = InteractiveIO.Load();
                if (dl != null)
                    foreach (Data d in dl)
                        this.ViewControl.AddLayer(Canvas.LayerFor(d));
            }
            else
                this.CallAddButtonClicked(sender, e);
        }


        /// <summary>
        /// Moves one row toward the top. updateButtons disables this button on the first sibling,
        /// so the index never goes below 0.
        /// </summary>
        private void upBtn_Click(object sender, EventArgs e)
        {
            TreeNode node = legendView.SelectedNode;
            if (node != null && node.Tag is Layer)
            {
                this.moveLayer(node.Tag, node.Parent, node.Index, node.Parent, node.Index - 1);
            }
        }

        /// <summary>
        /// Also handles legendView.MovingNode for drags; the parent arguments are not used. The row
        /// change is converted into a canvas index change whose sign depends on order. For example,
        /// in default order with 4 layers, row 2 shows canvas index 1; moving it to row 1 gives
        /// delta 1 and a new index of 2, which is what row 1 displays.
        /// </summary>
        protected void moveLayer(object movedData, TreeNode oldParent, int oldTreeIndex, TreeNode newParent, int newTreeIndex)
        {
            legendView.SelectedNode = null;


            if (movedData is Layer)
            {
                Layer l = ((Layer)movedData);
                int currentCanvasIndex = Canvas.Layers.IndexOf(l);
                int deltaTreeIndex = oldTreeIndex - newTreeIndex;

                int newCanvasIndex;
                if (this.order == ListOrder.Inverted)
                    newCanvasIndex = currentCanvasIndex - deltaTreeIndex;
                else
                    newCanvasIndex = currentCanvasIndex + deltaTreeIndex;
                // Removing then inserting at the new index works for these moves because the
                // target stays within the shortened list.
                Canvas.Layers.RemoveAt(currentCanvasIndex);
                Canvas.Layers.Insert(newCanvasIndex, l);
                Canvas.Redraw();

                // Reselects the moved layer's top-level node, so the buttons below reflect its
                // position.
                foreach (TreeNode nd in legendView.Nodes)
                    if (nd.Tag == movedData)
                        legendView.SelectedNode = nd;

                this.updateButtons();

                // Subscribers are notified only after the canvas order and the buttons are both
                // updated.
                this.OnPositionChanged(l);
            }
        }

        private void OnPositionChanged(Layer l)
        {
            if (layerOrderChanged != null) layerOrderChanged(l);
        }

        /// <summary>
        /// Moves one row toward the bottom. The button is disabled on the last sibling.
        /// </summary>
        private void dwnBtn_Click(object sender, EventArgs e)
        {
            TreeNode node = legendView.SelectedNode;
            if (node != null && node.Tag is Layer)
            {
                this.moveLayer(node.Tag, node.Parent, node.Index, node.Parent, node.Index + 1);
            }
        }

        private void deleteBtn_Click(object sender, EventArgs e)
        {
            TreeNode node = legendView.SelectedNode;

            if (node != null && node.Tag is Layer)
            {
                //get the next (prev) item in the list so we can select it after deleteing
                TreeNode next = node.NextNode;
                // Both neighbours are captured before removal so one of them can be selected
                // afterwards. If both are null, nothing ends up selected.
                TreeNode prev = node.PrevNode;
                //De-select the treeview so theres no problem with it having a selected node not in the list
                legendView.SelectedNode = null;
                //delete it
                Layer removedLayer = (Layer)node.Tag;
                // The tree is rebuilt explicitly right after removal, so the deleted layer's node
                // is gone before a neighbour is selected.
                this.Canvas.RemoveLayer(removedLayer);
                this.updateTree();
                //select the next node if it exists (by resetting our position it will trigger an update)
                if (next != null)
                    legendView.SelectedNode = next;
                else
                    legendView.SelectedNode = prev;

                this.updateButtons();
                this.OnDeleteButtonClicked(removedLayer);
            }
        }

        private void OnDeleteButtonClicked(Layer l)
        {
            if (deleteButtonClicked != null) deleteButtonClicked(l);
        }

        /// <summary>
        /// Updates the up/down/delete buttons so that they are valid
        /// </summary>
        protected void updateButtons()
        {
            // Leaves the inherited buttons untouched in the designer.
            if (this.DesignMode)
                return;

            if (legendView.SelectedNode != null)
            {
                // Enabling follows tree siblings, not canvas positions, because moveLayer works in
                // tree rows.
                upBtn.Enabled = !(legendView.SelectedNode.PrevNode == null);
                dwnBtn.Enabled = !(legendView.SelectedNode.NextNode == null);
                deleteBtn.Enabled = true;
            }
            else
            {
                this.upBtn.Enabled = false;
                this.dwnBtn.Enabled = false;
                this.deleteBtn.Enabled = false;
            }
        }

        private void legendView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            updateButtons();
        }

        /// <summary>
        /// Legend item rows carry no Layer tag, so selecting one is cancelled and the selection
        /// moves to its parent header. This keeps SelectedNode on a layer node for the buttons and
        /// moveLayer.
        /// </summary>
        private void legendView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            //prevent selecting top level nodes
            if (!(e.Node.Tag is Layer))
            {
                e.Cancel = true;
                legendView.SelectedNode = e.Node.Parent;
            }
        }

        /// <summary>
        /// Parsing a single character succeeds only for the digits 0 to 9, and each digit selects
        /// the top-level row with that index. For example, pressing 2 selects the third row, and a
        /// digit past the last row does nothing.
        /// </summary>
        private void legendView_KeyPress(object sender, KeyPressEventArgs e)
        {
            int index;
            if (Int32.TryParse(e.KeyChar.ToString(), out index))
            {
                if (index >= 0)
                {
                    foreach (TreeNode node in legendView.Nodes)
                    {
                        if (node.Index == index)
                        {
                            legendView.SelectedNode = node;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Destroys the form
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_canvas != null)
                    _canvas.unsubscribe(this);
                if (_viewContainer != null)
                    _viewContainer.unsubscribe(this);
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the form.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayerLegendControl05));
            this.legendView = new TreeViewInDrag();
            this.imageList = new ImageList(this.components);
            this.checkImages = new ImageList(this.components);
            this.SuspendLayout();

            //
            // delBtn
            //
            this.deleteBtn.Click += (this.deleteBtn_Click);

            //
            // upBtn
            //
            this.upBtn.Click += (this.upBtn_Click);

            //
            // dwnBtn
            //
            this.dwnBtn.Click += (this.dwnBtn_Click);

            // 
            // legendView
            // 
            this.legendView.AllowDrop = true;
            this.legendView.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right));
            this.legendView.DragOnlySibilings = true;
            this.legendView.ImageIndex = 0;
            this.legendView.ImageList = this.imageList;
            this.legendView.Location = new System.Drawing.Point(0, 25);
            this.legendView.Name = "legendView";
            this.legendView.SelectedImageIndex = 0;
            this.legendView.Size = new System.Drawing.Size(194, 156);
            this.legendView.TabIndex = 27;
            this.legendView.MovingNode += new NodeMove(this.moveLayer);
            this.legendView.AfterSelect += new TreeViewEventHandler(this.legendView_AfterSelect);
            this.legendView.KeyPress += new KeyPressEventHandler(this.legendView_KeyPress);
            this.legendView.BeforeSelect += new TreeViewCancelEventHandler(this.legendView_BeforeSelect);
            this.legendView.MouseDown += new MouseEventHandler(this.legendView_MouseDown);
            this.legendView.MouseClick += new MouseEventHandler(this.legendView_MouseClick);
            // 
            // imageList
            // 

            this.imageList.ColorDepth = ColorDepth.Depth8Bit;
            this.imageList.ImageSize = new Size(16, 16);
            this.imageList.TransparentColor = Color.Transparent;

            // 
            // checkImages
            // 
            this.checkImages.ImageStream = ((ImageListStreamer)(resources.GetObject("checkImages.ImageStream")));
            this.checkImages.TransparentColor = Color.Transparent;
            this.checkImages.Images.SetKeyName(0, "");
            this.checkImages.Images.SetKeyName(1, "");
            // 
            // layerLegendControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.legendView);
            this.Name = "LayerLegendControl05";
            this.Size = new System.Drawing.Size(194, 181);
            this.Controls.SetChildIndex(this.legendView, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
