/*
 * Shows the layers of a map canvas as a tree, and lets the user reorder, remove or show and hide
 * them. LayerManager creates the shared up, down and delete image buttons and their tooltips.
 * LayerLegendControl places those buttons under a tree of layer nodes, each with legend child
 * rows. Setting ViewControl sets ViewContainer, which sets Canvas; each step subscribes this
 * control, and the canvas step calls update, which rebuilds the tree. Button clicks, drag moves
 * and digit keys then change Canvas.Layers or the selection. LayerManager05 is a separate tool
 * strip with its own buttons and an optional add button that raises AddButtonClicked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TIME.Core;
using TIME.Visualisation;
using TIME.Core.Metadata;
 
namespace TIME.Winforms
{
    /// <summary>
    /// Base class holding the layer buttons shared by the Layer Manager controls
    /// </summary>
    [ToolboxItem(false)]
    public class LayerManager : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Owns toolTip1 and is disposed in Dispose, which releases the tooltip with it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip toolTip1;

        /// <summary>
        /// Shared with derived controls: in Inverted order tree row i shows Canvas.Layers[i],
        /// otherwise row i shows the layer counted from the end of the list.
        /// </summary>
        protected ListOrder _order = ListOrder.Inverted;

        /// <summary>
        /// Buttons (with images) used by the extending class
        /// </summary>
        protected CoolButton deleteBtn;
        /// <summary>
        /// The derived control moves these buttons and wires their Click handlers in its own
        /// InitializeComponent.
        /// </summary>
        protected CoolButton upBtn;
        protected CoolButton dwnBtn;



        /// <summary>
        /// Standard Constructor
        /// </summary>
        public LayerManager()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Get the downcasted Layer Object
        /// </summary>
        public virtual Layer currentLayer
        {
            // The base class has no tree, so it never has a selection; LayerLegendControl
            // overrides this with the selected tree node's layer.
            get { return null; }
            
        }

        /// <summary>
        /// Order of the Layers, default is Inverted Order - the most Deeply (from the user) is the first Canvas.Layers
        /// </summary>
        [DefaultValue(ListOrder.Inverted)]
        public ListOrder order
        {
            get { return _order; }
            set { _order = value; }
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Managed children are released only on an explicit Dispose, not when called from a
            // finalizer.
            if ( disposing )
            {
                if ( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Manager generated Code

        /// <summary>
        /// This does not have any special code
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayerManager));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.deleteBtn = new CoolButton();
            this.upBtn = new CoolButton();
            this.dwnBtn = new CoolButton();
            this.SuspendLayout();
            // 
            // deleteBtn
            // 
            this.deleteBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.deleteBtn.BackColor = System.Drawing.Color.Red;
            this.deleteBtn.Image = null;
            this.deleteBtn.ImageActive = ((System.Drawing.Image)(resources.GetObject("deleteBtn.ImageActive")));
            this.deleteBtn.ImageDisabled = null;
            this.deleteBtn.ImageDown = ((System.Drawing.Image)(resources.GetObject("deleteBtn.ImageDown")));
            this.deleteBtn.ImageUp = ((System.Drawing.Image)(resources.GetObject("deleteBtn.ImageUp")));
            this.deleteBtn.Location = new System.Drawing.Point(131, 147);
            this.deleteBtn.Name = "deleteBtn";
            this.deleteBtn.Size = new System.Drawing.Size(20, 20);
            this.deleteBtn.TabIndex = 29;
            this.toolTip1.SetToolTip(this.deleteBtn, "Remove the selected layer");
            this.deleteBtn.TransparentPixel = new System.Drawing.Point(0, 0);
            this.deleteBtn.UseVisualStyleBackColor = false;
            // 
            // upBtn
            // 
            this.upBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.upBtn.BackColor = System.Drawing.Color.Red;
            this.upBtn.Image = null;
            this.upBtn.ImageActive = ((System.Drawing.Image)(resources.GetObject("upBtn.ImageActive")));
            this.upBtn.ImageDisabled = null;
            this.upBtn.ImageDown = ((System.Drawing.Image)(resources.GetObject("upBtn.ImageDown")));
            this.upBtn.ImageUp = ((System.Drawing.Image)(resources.GetObject("upBtn.ImageUp")));
            this.upBtn.Location = new System.Drawing.Point(90, 149);
            this.upBtn.Name = "upBtn";
            this.upBtn.Size = new System.Drawing.Size(14, 17);
            this.upBtn.TabIndex = 28;
            this.toolTip1.SetToolTip(this.upBtn, "Promote the selected layer");
            this.upBtn.TransparentPixel = new System.Drawing.Point(0, 0);
            this.upBtn.UseVisualStyleBackColor = false;
            // 
            // dwnBtn
            // 
            this.dwnBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.dwnBtn.BackColor = System.Drawing.Color.Red;
            this.dwnBtn.Image = null;
            this.dwnBtn.ImageActive = ((System.Drawing.Image)(resources.GetObject("dwnBtn.ImageActive")));
            this.dwnBtn.ImageDisabled = null;
            this.dwnBtn.ImageDown = ((System.Drawing.Image)(resources.GetObject("dwnBtn.ImageDown")));
            this.dwnBtn.ImageUp = ((System.Drawing.Image)(resources.GetObject("dwnBtn.ImageUp")));
            this.dwnBtn.Location = new System.Drawing.Point(106, 149);
            this.dwnBtn.Name = "dwnBtn";
            this.dwnBtn.Size = new System.Drawing.Size(15, 18);
            this.dwnBtn.TabIndex = 29;
            this.toolTip1.SetToolTip(this.dwnBtn, "Demote the selected layer");
            this.dwnBtn.TransparentPixel = new System.Drawing.Point(0, 0);
            this.dwnBtn.UseVisualStyleBackColor = false;
            // 
            // LayerManager
            // 
            this.Controls.Add(this.deleteBtn);
            this.Controls.Add(this.dwnBtn);
            this.Controls.Add(this.upBtn);
            this.Name = "LayerManager";
            this.Size = new System.Drawing.Size(160, 172);
            this.ResumeLayout(false);

        }



        #endregion
    }

    
    /// <summary>
    /// Tree view of the canvas layers; each top-level node is tagged with its Layer, and legend
    /// rows beneath it carry no tag.
    /// </summary>
    [Summary("List box display the Layers (and corresponding legends) on a view control")]
    [ToolboxBitmap(typeof(LayerLegendControl), "Resources.LayerLegend.bmp")]
    [ToolboxItem(true)]
    public class LayerLegendControl : LayerManager, Observer
    {

        /// <summary>
        /// Source of the layers shown; updateTree reads Canvas.Layers on every rebuild.
        /// </summary>
        protected Canvas _canvas;
        protected ViewContainer _viewContainer;
        protected ViewControl _viewControl;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Its MovingNode event is wired to moveLayer, so dragging a node among its siblings
        /// reorders the canvas layers.
        /// </summary>
        protected TreeViewInDrag legendView;
        /// <summary>
        /// Holds the unticked and ticked check images that updateTree copies into imageList at
        /// indexes 0 and 1.
        /// </summary>
        protected System.Windows.Forms.ImageList checkImages;
        /// <summary>
        /// Rebuilt on every updateTree: the two check images first, then one icon per legend item.
        /// </summary>
        protected System.Windows.Forms.ImageList imageList;

        /// <summary>
        /// Standard Constructor
        /// </summary>
        public LayerLegendControl()
        {
            // The base constructor has already created the buttons; this call repositions them and
            // attaches the Click handlers.
            InitializeComponent();
        }
        
        /// <summary>
        /// Not displayed in the Designer, used to subscribe to the THE canvas
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Canvas Canvas
        {
            get { return _canvas; }
            set
            {
                // A null canvas throws, and assigning the same canvas again does nothing, so the
                // control is never subscribed twice.
                if (value != null)
                {
                    if (_canvas != value)
                    {
                        if (_canvas != null)
                        {
                            // Detaches from the old canvas so that its notifications no longer
                            // rebuild this tree.
                            _canvas.unsubscribe(this);
                        }
                        _canvas = value;
                        _canvas.subscribe(this);
                        // Since s is now Canvas, update runs updateTree at once, so the tree
                        // matches the new canvas without waiting for a notification.
                        update(_canvas);
                    }
                }
                else
                    throw new Exception("Null Value passed to canvas");
            }
        }
        
        /// <summary>
        /// Not displayed in the Designer, used to subscribe to the THE ViewContainer
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ViewContainer ViewContainer
        {
            get { return _viewContainer; }
            set
            {
                if (value != null)
                {
                    if (_viewContainer != value)
                    {
                        if (_viewContainer != null)
                        {
                            _viewContainer.unsubscribe(this);
                        }
                        _viewContainer = value;
                        _viewContainer.subscribe(this);
                        // Goes through the Canvas setter, so a container whose Canvas is null
                        // makes this assignment throw.
                        Canvas = _viewContainer.Canvas;
                    }
                }
                else
                    throw new Exception("Null Value passed to ViewContainer");
            }
        }

        /// <summary>
        /// Displayed in the Designer, used to subscribe to the THE ViewControl
        /// </summary>
        [Browsable(true)]
        [Description("Show the Layers from the canvas of this ViewControl")]
        public ViewControl ViewControl
        {
            get { return _viewControl; }
            set
            {
                // A null value only clears the field; the current ViewContainer and Canvas
                // subscriptions stay in place.
                if (_viewControl != value)
                {
                    _viewControl = value;
                    if (_viewControl != null)
                    {
                        ViewContainer = _viewControl.ViewContainer;
                    }
                }
            }
        }



        /// <summary>
        /// Downcasted Layer Object of the selected node
        /// </summary>
        public override Layer currentLayer
        {
            get
            {
                TreeNode node = legendView.SelectedNode;
                if (node != null)
                {
                    // Climbs from a legend row to its untagged parents until it reaches the node
                    // tagged with a Layer, so selecting a legend row still yields its layer.
                    while (node.Tag == null || !(node.Tag is Layer))
                        node = node.Parent;
                    return (Layer)node.Tag;
                }
                return null;
            }
            
        }

        
        /// <summary>
        /// Get / set the selected layer
        /// </summary>
        public Layer SelectedItem
        {
            get { return currentLayer; }
            set
            {
                // Searches only top-level nodes by reference; a null or unknown layer leaves the
                // selection unchanged.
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
        /// Inline with Predefined layers, expand all the nodes
        /// </summary>
        public void ExpandAll()
        {
            legendView.ExpandAll();
        }

        /// <summary>
        /// Inline with Predefined layers, Collapse all the nodes
        /// </summary>
        public void CollapseAll()
        {
            legendView.CollapseAll();
        }

        /// <summary>
        /// This find the node cooresponding to this layer
        /// </summary>
        /// <param name="l">The layer to find a node for.</param>
        /// <returns>The node that has. Null if none.</returns>
        protected TreeNode findNodeFor(Layer l)
        {
            // Compares Tags by reference among top-level nodes only; legend rows are never
            // matched.
            foreach (TreeNode node in legendView.Nodes)
            {
                if (node.Tag == l)
                    return node;
            }
            return null;
        }

        /// <summary>
        /// This updates the tree items on the window from the layers of the canvas.
        /// </summary>
        protected void updateTree()
        {
            // Suspends repainting until EndUpdate at the end, which runs even when no check images
            // are loaded.
            legendView.BeginUpdate();
            // Clearing drops every legend icon from the last rebuild; index 0 and 1 are refilled
            // next, so the legend icons always start at index 2.
            imageList.Images.Clear();
            // With no check images loaded the tree is left as it was, including stale nodes.
            if (checkImages.Images.Count > 0)
            {
                imageList.Images.Add(checkImages.Images[0]);
                imageList.Images.Add(checkImages.Images[1]);

                for (int i = 0; i < Canvas.Layers.Count; i++)
                {
                    TreeNode node = null;
                    bool wasExpanded = false;
                    Visualisation.Layer l;
                    // With layers [A, B, C], Inverted order gives rows A, B, C; the other order
                    // gives C, B, A.
                    if (order == ListOrder.Inverted)
                        l = Canvas.Layers[i];
                    else
                        l = Canvas.Layers[Canvas.Layers.Count - 1 - i];

                    LegendItemGroup li = l.LegendItemGroup;
                    if (li != null)
                    {
                        node = findNodeFor(l);
                        if (node == null)
                        {
                            // An empty legend label falls back to the layer's ToString text.
                            if (li.label != "")
                                node = new TreeNode(li.label);
                            else
                                node = new TreeNode(l.ToString());

                            node.Tag = l;
                            legendView.Nodes.Add(node);
                        }

                        // Read before the node may be detached and its children rebuilt, so the
                        // expansion can be restored at the end of the pass.
                        wasExpanded = node.IsExpanded;

                        // A node not at row i is detached here and appended again further down,
                        // after the nodes already placed.
                        if (node.Index != i)
                            legendView.Nodes.Remove(node);

                        // Legend rows are rebuilt on every pass, so any change to the legend
                        // group's items shows up.
                        node.Nodes.Clear();
                        foreach (LegendItem item in li.items)
                        {
                            TreeNode node2;
                            // A legend item whose text matches the layer label shows only its
                            // icon, so the label is not repeated.
                            if (item.TextToDisplay() == node.Text)
                                node2 = node.Nodes.Add("");
                            else
                                node2 = node.Nodes.Add(item.TextToDisplay());

                            // The bitmap matches imageList's 16x16 size; Add returns the new
                            // image's index, which both image indexes then use.
                            Bitmap bmp = new Bitmap(imageList.ImageSize.Width, imageList.ImageSize.Height);
                            using (Graphics g = Graphics.FromImage(bmp))
                                item.DrawIcon(g, 0, 0, bmp.Width, bmp.Height);
                            node2.ImageIndex = imageList.Images.Add(bmp, Color.Transparent);
                            if (imageList.HandleCreated)
                                bmp.Dispose();
                            node2.SelectedImageIndex = node2.ImageIndex;
                        }
                    }
                    else
                    {
                        // A layer without a legend group always gets a fresh plain node with no
                        // children, and wasExpanded stays false.
                        node = findNodeFor(l);
                        if (node != null)
                            legendView.Nodes.Remove(node);

                        node = legendView.Nodes.Add(l.ToString());
                        node.Tag = l;
                    }

                    // Shows the ticked image (1) for a visible layer and the unticked one (0) for
                    // a hidden one.
                    setLayerNodeImage(node);

                    // Puts back nodes detached above, appending them after the rows already
                    // placed.
                    if (!legendView.Nodes.Contains(node))
                        legendView.Nodes.Add(node);

                    if (wasExpanded)
                        node.Expand();
                }
                // Remove all the nodes not in the canvas
                TreeNode[] removeNodes = new TreeNode[legendView.Nodes.Count];
                legendView.Nodes.CopyTo(removeNodes, 0);
                foreach (TreeNode node in removeNodes)
                {
                    // Nodes whose layer is no longer in Canvas.Layers are dropped; a non-Layer Tag
                    // gives null for the Contains test.
                    if (!Canvas.Layers.Contains(node.Tag as Layer))
                    {
                        legendView.Nodes.Remove(node);
                    }
                }
            }
            legendView.EndUpdate();
        }

        /// <summary>
        /// Called by THE for Observerable Patten
        /// </summary>
        /// <param name="s">Subject Object</param>
        public void update(Subject s)
        {
            // A canvas notification rebuilds the tree; a container notification re-reads its
            // canvas, which rebuilds only if the canvas changed.
            if (s == Canvas)
            {
                updateTree();
            }
            else if (s == ViewContainer)
            {
                Canvas = _viewContainer.Canvas;
            }
        }

        /// <summary>
        /// This clicks on the box used to activate the layer if mouse down
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void legendView_MouseDown(object sender, MouseEventArgs e)
        {
            // The check image is drawn just left of the node's text bounds, so the X range picks
            // out a click on it.
            TreeNode node = legendView.GetNodeAt(e.X, e.Y);
            if (node != null)
            {
                if (e.X < node.Bounds.Left - 2)
                {
                    // With Bounds.Left = 40 and a 16-pixel image, only clicks with X between 22
                    // and 38 toggle visibility.
                    if (e.X > node.Bounds.Left - 2 - imageList.ImageSize.Width)
                    {
                        // The node's image is not changed here; it shows the new state only when
                        // updateTree runs again.
                        if (node.Tag is Layer)
                        {
                            ((Layer)node.Tag).visible = !((Layer)node.Tag).visible;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// This orders the Images de/selected
        /// </summary>
        /// <param name="node">Node to alter</param>
        protected void setLayerNodeImage(TreeNode node)
        {
            // Assumes the Tag is a Layer; updateTree only passes nodes tagged with their layer.
            if (((Layer)node.Tag).visible)
                node.ImageIndex = 1;
            else
                node.ImageIndex = 0;
            node.SelectedImageIndex = node.ImageIndex;
        }

        /// <summary>
        /// Raise the item in the list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void upBtn_Click(object sender, EventArgs e)
        {
            TreeNode selectedNode = legendView.SelectedNode;
            if (selectedNode != null && selectedNode.Tag is Layer)
            {
                // The target is one row higher; Parent is null for top-level layer nodes.
                moveLayer(selectedNode.Tag, selectedNode.Parent, selectedNode.Index, selectedNode.Parent, selectedNode.Index - 1);
            }
        }

        /// <summary>
        /// Move the layer represented by the movedData from the oldtreeIndex to the newTreeIndex
        /// </summary>
        /// <param name="movedData"></param>
        /// <param name="oldParent"></param>
        /// <param name="oldTreeIndex"></param>
        /// <param name="newParent"></param>
        /// <param name="newTreeIndex"></param>
        protected void moveLayer(object movedData, TreeNode oldParent, int oldTreeIndex, TreeNode newParent, int newTreeIndex)
        {
            // Clearing the selection first leaves no stale selection while Canvas.Layers changes;
            // the moved layer is selected again below.
            legendView.SelectedNode = null;
            if (movedData is Layer)
            {
                Visualisation.Layer m_layer = (Visualisation.Layer)movedData;
                int oldIndex = Canvas.Layers.IndexOf(m_layer);
                int newIndex;
                // The tree row shift becomes a list shift: in Inverted order, moving from row 2 to
                // row 1 gives diff 1 and newIndex = oldIndex - 1; in the other order the rows run
                // backwards, so newIndex = oldIndex + 1.
                int diff = oldTreeIndex - newTreeIndex;
                if (order == ListOrder.Inverted)
                    newIndex = oldIndex - diff;
                else
                    newIndex = oldIndex + diff;
                // newIndex is worked out against the list before removal, which gives the intended
                // position for a one-step move.
                Canvas.Layers.RemoveAt(oldIndex);
                Canvas.Layers.Insert(newIndex, m_layer);
                Canvas.Redraw();
                // Selects whichever top-level node is tagged with the moved layer, then refreshes
                // which buttons are enabled.
                foreach (TreeNode newNode in legendView.Nodes)
                {
                    if (newNode.Tag == movedData)
                        legendView.SelectedNode = newNode;
                }
                updateButtons();
            }
        }

        /// <summary>
        /// Lower the layer's priority by 1 level
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">null</param>
        private void dwnBtn_Click(object sender, EventArgs e)
        {
            TreeNode selectedNode = legendView.SelectedNode;
            if (selectedNode != null && selectedNode.Tag is Layer)
            {
                // The target is one row lower, the mirror of upBtn_Click.
                moveLayer(selectedNode.Tag, selectedNode.Parent, selectedNode.Index, selectedNode.Parent, selectedNode.Index + 1);
            }
        }

        /// <summary>
        /// Remove the selected layer from THE
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">null</param>
        private void deleteBtn_Click(object sender, EventArgs e)
        {
            TreeNode node = legendView.SelectedNode;
            if (node != null && node.Tag is Layer)
            {
                // The neighbours are captured before removal, so the selection can move to the
                // next row, or to the previous one when the last row was removed.
                TreeNode selNode = node.NextNode;
                TreeNode prevNode = node.PrevNode;
                legendView.SelectedNode = null;

                Visualisation.Layer l = (Visualisation.Layer)node.Tag;
                Canvas.RemoveLayer(l);
                // Rebuilt here directly, so the tree drops the layer without relying on a canvas
                // notification.
                updateTree();

                if (selNode != null)
                    legendView.SelectedNode = selNode;
                else
                    legendView.SelectedNode = prevNode;
                updateButtons();
            }
        }

        /// <summary>
        /// Disable/Enable the buttons depending on the order of the THE layers
        /// </summary>
        protected void updateButtons()
        {
            // Skipped in the designer so the buttons keep their design-time state.
            if (this.DesignMode)
                return;
            if (legendView.SelectedNode != null)
            {
                // Up works only when a row exists above, down only when one exists below; delete
                // needs just a selection.
                upBtn.Enabled = (legendView.SelectedNode.PrevNode != null);
                dwnBtn.Enabled = (legendView.SelectedNode.NextNode != null);
                deleteBtn.Enabled = true;
            }
            else
            {
                upBtn.Enabled = false;
                dwnBtn.Enabled = false;
                deleteBtn.Enabled = false;
            }
        }

        /// <summary>
        /// Only to be used so that the arrows are updated properly
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void legendView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            updateButtons();
        }

        /// <summary>
        /// Only allow Layer node to be selected, upgrade their selection to the parent Layer node
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void legendView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Legend rows cannot be selected; the click is cancelled and the selection goes to the
            // parent layer node.
            if (!(e.Node.Tag is Layer))
            {
                e.Cancel = true;
                legendView.SelectedNode = e.Node.Parent;
            }

        }

        /// <summary>
        /// Select the layer node whose index matches the digit key pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void legendView_KeyPress(object sender, KeyPressEventArgs e)
        {
            int ind;
            // Only the single characters '0' to '9' parse, so only rows 0 to 9 can be chosen by
            // key; other keys are ignored.
            if (!int.TryParse(e.KeyChar.ToString(), out ind))
                return;
            foreach (TreeNode node in legendView.Nodes)
            {
                if (node.Index == ind)
                {
                    legendView.SelectedNode = node;
                    break;
                }
            }

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Releases imageList and checkImages, which were created in this class's components
            // container.
            if ( disposing )
            {
                if (_canvas != null)
                    _canvas.unsubscribe(this);
                if (_viewContainer != null)
                    _viewContainer.unsubscribe(this);
                if ( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Manager generated Code

        /// <summary>
        /// This does not have any special code
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LayerLegendControl));
            this.legendView = new TreeViewInDrag();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.checkImages = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // deleteBtn
            // 
            this.deleteBtn.Location = new System.Drawing.Point(163, 158);
            this.deleteBtn.Name = "deleteBtn";
            this.deleteBtn.Click += new System.EventHandler(this.deleteBtn_Click);
            // 
            // upBtn
            // 
            this.upBtn.Location = new System.Drawing.Point(115, 158);
            this.upBtn.Name = "upBtn";
            this.upBtn.Click += new System.EventHandler(this.upBtn_Click);
            // 
            // dwnBtn
            // 
            this.dwnBtn.Location = new System.Drawing.Point(131, 158);
            this.dwnBtn.Name = "dwnBtn";
            this.dwnBtn.Click += new System.EventHandler(this.dwnBtn_Click);
            // 
            // legendView
            // 
            this.legendView.AllowDrop = true;
            this.legendView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.legendView.DragOnlySibilings = true;
            this.legendView.ImageList = this.imageList;
            this.legendView.Location = new System.Drawing.Point(0, 0);
            this.legendView.Name = "legendView";
            this.legendView.Size = new System.Drawing.Size(194, 154);
            this.legendView.TabIndex = 27;
            this.legendView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.legendView_MouseDown);
            this.legendView.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.legendView_KeyPress);
            this.legendView.MovingNode += new NodeMove(this.moveLayer);
            this.legendView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.legendView_AfterSelect);
            this.legendView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.legendView_BeforeSelect);
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // checkImages
            // 
            this.checkImages.ImageSize = new System.Drawing.Size(16, 16);
            this.checkImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("checkImages.ImageStream")));
            this.checkImages.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // LayerLegendControl
            // 
            this.Controls.Add(this.legendView);
            this.Name = "LayerLegendControl";
            this.Size = new System.Drawing.Size(194, 181);
            this.Controls.SetChildIndex(this.legendView, 0);
            this.Controls.SetChildIndex(this.upBtn, 0);
            this.Controls.SetChildIndex(this.dwnBtn, 0);
            this.Controls.SetChildIndex(this.deleteBtn, 0);
            this.ResumeLayout(false);

        }



        #endregion

    }

    /// <summary>
    /// Tool strip version of the Layer Manager
    /// </summary>
    [ToolboxItem(false)]
    public class LayerManager05 : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Backing delegate for AddButtonClicked; null while no handler is attached.
        /// </summary>
        private EventHandler addButtonClicked;
        protected ListOrder _order = ListOrder.Inverted;


        /// <summary>
        /// Standard Constructor
        /// </summary>
        public LayerManager05()
        {
            // Required for Windows.Forms Class Composition Designer support
            InitializeComponent();
        }

        /// <summary>
        /// Get the downcasted Layer Object
        /// </summary>
        public virtual Layer currentLayer
        {
            get { return null; }
            
        }


        /// <summary>
        /// Is the AddButtonClicked Event Implemented
        /// </summary>
        protected bool UseDefaultAddEvent
        {
            // True when no AddButtonClicked handler is attached, letting derived classes use their
            // own add behaviour.
            get { return addButtonClicked == null; }
        }

        
        /// <summary>
        /// Order of the Layers, default is Inverted Order - the most Deeply (from the user) is the first Canvas.Layers
        /// </summary>
        [DefaultValue(ListOrder.Inverted)]
        public ListOrder order
        {
            get { return _order; }
            set { _order = value; }
        }



        #region Properties - Since ths visual class is inherited from and this class is not Abstract - these methods are #Public


        /// <summary>
        /// Displayed in the Designer, get / set the text of the ToolBarText
        /// </summary>
        [Browsable(true)]
        public string ToolStripText
        {
            get { return toolStripLabel1.Text; }
            set { toolStripLabel1.Text = value; }
        }

        /// <summary>
        /// Displayed on the Designer, Enables the Add button on and off
        /// </summary>
        [Browsable(true)]
        public bool AddButtonEnabled
        {
            // Controls visibility rather than enabled state; the add button is hidden until this
            // is set true.
            get { return addBtn.Visible; }
            set { addBtn.Visible = value; }
        }


        /// <summary>
        /// Displayed on the Designer, Selects the icon of the add button
        /// </summary>
        [Browsable(true)]
        public Image AddButtonIcon
        {
            get { return addBtn.Image; }
            set { addBtn.Image = value; }
        }

        /// <summary>
        /// Displayed on the Designer, Selects the icon of the Raising Layer Priority button
        /// </summary>
        [Browsable(true)]
        public Image UpButtonIcon
        {
            get { return upBtn.Image; }
            set { upBtn.Image = value; }
        }

        /// <summary>
        /// Displayed on the Designer, Selects the icon of the Lowering Layer Priority button
        /// </summary>
        [Browsable(true)]
        public Image DownButtonIcon
        {
            get { return dwnBtn.Image; }
            set { dwnBtn.Image = value; }
        }

        /// <summary>
        /// Displayed on the Designer, Selects the icon of the removing layer button
        /// </summary>
        [Browsable(true)]
        public Image DeleteButtonIcon
        {
            get { return deleteBtn.Image; }
            set { deleteBtn.Image = value; }
        }

        #endregion

        #region Events - Since ths visual class is inherited from and this class is not Abstract - these methods are #Protected
        /// <summary>
        /// Raised when the Add button is clicked
        /// </summary>
        public event EventHandler AddButtonClicked
        {
            add { addButtonClicked += value; }
            remove { addButtonClicked -= value; }
        }

        /// <summary>
        /// be used by the child classes to trigger there own event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void CallAddButtonClicked(object sender, EventArgs e)
        {
            // Invokes without a null check, so it throws when no handler is attached; check
            // UseDefaultAddEvent first.
            addButtonClicked(sender, e);
        }

        /// <summary>
        /// Fire the Add Layer Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void addBtn_Click(object sender, EventArgs e)
        {
            // Does nothing when no handler is attached; derived classes may override it to add
            // their own behaviour.
            if (addButtonClicked != null)
            {
                addButtonClicked(sender, e);
            }
        }
        #endregion


        #region Component Designer generated code
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton addBtn;
        /// <summary>
        /// Only addBtn gets a Click handler in this class; these protected buttons are left for
        /// derived classes to wire up.
        /// </summary>
        protected System.Windows.Forms.ToolStripButton deleteBtn;
        protected System.Windows.Forms.ToolStripButton dwnBtn;
        protected System.Windows.Forms.ToolStripButton upBtn;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Managed children are released only on an explicit Dispose, not when called from a
            // finalizer.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
		
        /// <summary> 
        /// Standard Designer
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayerManager05));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.deleteBtn = new System.Windows.Forms.ToolStripButton();
            this.dwnBtn = new System.Windows.Forms.ToolStripButton();
            this.upBtn = new System.Windows.Forms.ToolStripButton();
            this.addBtn = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.AllowItemReorder = true;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteBtn,
            this.dwnBtn,
            this.upBtn,
            this.addBtn,
            this.toolStripLabel1});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(231, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // deleteBtn
            // 
            this.deleteBtn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.deleteBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.deleteBtn.Image = ((System.Drawing.Image)(resources.GetObject("deleteBtn.Image")));
            this.deleteBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteBtn.Name = "deleteBtn";
            this.deleteBtn.Size = new System.Drawing.Size(23, 22);
            this.deleteBtn.Text = "Remove";
            // 
            // dwnBtn
            // 
            this.dwnBtn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.dwnBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.dwnBtn.Image = ((System.Drawing.Image)(resources.GetObject("dwnBtn.Image")));
            this.dwnBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.dwnBtn.Name = "dwnBtn";
            this.dwnBtn.Size = new System.Drawing.Size(23, 22);
            this.dwnBtn.Text = "Move Down";
            // 
            // upBtn
            // 
            this.upBtn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.upBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.upBtn.Image = ((System.Drawing.Image)(resources.GetObject("upBtn.Image")));
            this.upBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.upBtn.Name = "upBtn";
            this.upBtn.Size = new System.Drawing.Size(23, 22);
            this.upBtn.Text = "Move Up";
            // 
            // addBtn
            // 
            this.addBtn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.addBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addBtn.Image = ((System.Drawing.Image)(resources.GetObject("addBtn.Image")));
            this.addBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addBtn.Name = "addBtn";
            this.addBtn.Size = new System.Drawing.Size(23, 22);
            this.addBtn.Text = "Add";
            this.addBtn.Visible = false;
            this.addBtn.Click += new System.EventHandler(this.addBtn_Click);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Font = new System.Drawing.Font("Tahoma", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Regular | System.Drawing.FontStyle.Bold))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(92, 22);
            this.toolStripLabel1.Text = "Layer Manager";
            // 
            // LayerManager05
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStrip1);
            this.Name = "LayerManager05";
            this.Size = new System.Drawing.Size(231, 150);
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
