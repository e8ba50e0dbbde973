/*
 * Extends the object tree so that numeric members can be marked for recording by a Recorder or fed
 * from a loaded TimeSeries by a Player. Only nodes whose ReflectedItem has type double can be
 * recorded. Every node gets an icon for recorded, not recorded or not recordable, and these icons
 * are refreshed after display and after each lazy expansion. The context menu and the space key
 * change the recording set, and the menu items are enabled only while a recordable node is
 * selected. The base constructor runs first, then this class's InitializeComponent attaches the
 * image list and context menu to the inherited tree.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using TIME.Tools.Reflection;
using TIME.DataTypes;
using TIME.Winforms.Utils;
using TIME.Tools.ModelExecution;

namespace TIME.Winforms.ReflectedItems
{
    public class SelectionRecordItemControl : ObjectExplorer
    {
        /// <summary>
        /// Compared with ReflectedItem.itemType by exact Type equality, so float or int members are
        /// not recordable.
        /// </summary>
        private static readonly Type RECORDABLE_TYPE = typeof(double);

        /// <summary>
        /// Stays null until player is set, and until then Play does nothing.
        /// </summary>
        public Player _player = null;
        public Recorder _recorder = null;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ContextMenu contextMenu;
        private System.Windows.Forms.MenuItem menuItemRecord;
        private System.Windows.Forms.MenuItem menuItemDontRecord;
        private System.Windows.Forms.MenuItem menuItemPlay;

        public SelectionRecordItemControl() : base()
        {
            InitializeComponent();
            // The parameterless constructor creates its own Recorder, so the later isRecording
            // calls always have one.
            _recorder = new Recorder();
        }

        public SelectionRecordItemControl(Recorder recorder) : base()
        {
            InitializeComponent();
            this.recorder = recorder;
        }

        public SelectionRecordItemControl(Recorder recorder, object objectGraph) : base()
        {
            InitializeComponent();
            this.recorder = recorder;
            // Only stores the object; display must still be called to build the tree.
            inspectedObject = objectGraph;
        }

        public override void display()
        {
            // do the parent's thing first
            base.display();		
			// Icons are applied after the base build because the base knows nothing of recording
			// state.
			updateImageIndices(this.treeObject.Nodes);
		}
		private void updateImageIndices(TreeNodeCollection nodes) {
			ReflectedItem member;
			foreach (TreeNode node in nodes) {
				member = ObjectExplorer.findReflectedItem(node);
				// Recordability is checked before the recorder is asked, since member is null for
				// nodes without a complete tag.
				if (!recordable(node)) {
					markNotRecordable(node);
				}
				else if (!this._recorder.isRecording(member)) {
					markFalse(node);
				} else {
					markTrue(node);
				}
				// Recurses into every child, so the whole existing subtree is refreshed.
				updateImageIndices(node.Nodes);
			}
		}
		private void menuItemRecord_Click(object sender, System.EventArgs e) {
			TreeNode selectedNode = this.treeObject.SelectedNode;
			if (selectedNode != null && this._recorder != null) {
				this._recorder.record(selectedMember);
				markTrue(selectedNode);
			}
		}
		
		private void menuItemDontRecord_Click(object sender, System.EventArgs e) {
			TreeNode selectedNode = this.treeObject.SelectedNode;
			if (selectedNode != null && this._recorder != null) {
				this._recorder.removeRecording(this.selectedMember);
				markFalse(selectedNode);
			}
		}
		
		private void menuItemPlay_Click(object sender, System.EventArgs e) {
			TreeNode selectedNode = this.treeObject.SelectedNode;
			// Asks for data of type TimeSeries and uses only the first result; nothing is played
			// when the array is empty.
			TIME.Core.Data[] ts = InteractiveIO.Load(typeof(TimeSeries));
			if (ts.Length > 0 && selectedNode != null && this._player != null) {
				this._player.play((TimeSeries)ts[0], selectedMember);
				// The played member shows the recorded icon, because there is no separate icon for
				// playback.
				markTrue(selectedNode);
			}
		}		
		private void markTrue(TreeNode node) {
			node.SelectedImageIndex = node.ImageIndex = imageIndexForRecorded();
		}
		private void markFalse(TreeNode node) {
			node.SelectedImageIndex = node.ImageIndex = imageIndexForNotRecorded();
		}
		private void markNotRecordable(TreeNode node) {
			node.SelectedImageIndex = node.ImageIndex = imageIndexForNotRecordable();
			node.ForeColor = Color.Gray;
		}
		/// <summary>
		/// Positions in imageList, whose images come from the resource stream loaded in
		/// InitializeComponent.
		/// </summary>
		private int imageIndexForRecorded() {
			return 0;
		}
		private int imageIndexForNotRecorded() {
			return 1;
		}
		private int imageIndexForNotRecordable() {
			return 2;
		}
		
		// bad to name as internalAct...because this is very specific to this control:
		// disable recording menu comamnd for objects that are pure reference or read-only objects
		protected override void internalActOnSelectedItemChanged() {
            // defer first to the parent's handling of the
            // selected item changed
            base.internalActOnSelectedItemChanged();
						
			// configure the context menu
			TreeNode node = this.treeObject.SelectedNode;
			// only recordable members can use the context menu
			if (node == null || !recordable(node)) {
				disableContextMenu();
			} else {
				enableContextMenu();
			}
		}

		/// <summary>
		/// Overridden from ObjectExplorer
		/// </summary>
		/// <param name="node"></param>
		protected override void onUpdatedTreeNodeChildren(TreeNode node) 
		{
			// Only the newly added children are refreshed, not the node itself.
			updateImageIndices(node.Nodes);
		}
		
		protected override void onKeyPressedTreeView(KeyPressEventArgs e)
		{
			// potential race condition if no node is selected - only do this if there's a node selected
			TreeNode node = treeObject.SelectedNode;
			// Space toggles the selected member between recorded and not recorded.
			if (e.KeyChar == (char)Keys.Space && node != null)
			{
				ReflectedItem member = findReflectedItem(node);
				if (member == null || !recordable(node))
					return;
				if (this._recorder.isRecording(member))
					this._recorder.removeRecording(member);
				else
					this._recorder.record(member);
				
				// Refreshes the node, its siblings and their subtrees; the root has no parent, so
				// its icon stays as it was.
				if (node.Parent != null)
					updateImageIndices(node.Parent.Nodes);
			}
		}
		private bool recordable(TreeNode node) {
			ReflectedItem item = ObjectExplorer.findReflectedItem(node);
			return (item != null && item.itemType == RECORDABLE_TYPE);
		}
		private void disableContextMenu() {			
			this.menuItemRecord.Enabled = false;
			this.menuItemDontRecord.Enabled = false;
			this.menuItemPlay.Enabled = false;
		}
		private void enableContextMenu() {
			this.menuItemRecord.Enabled = true;
			this.menuItemDontRecord.Enabled = true;
			this.menuItemPlay.Enabled = true;
		}
		
		#region Code to handle opening the treeview
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Recorder recorder {
			get {
				return this._recorder;
			}
			set {
				if (value == null)
					throw new ArgumentException ("SelectionRecordItemControl given a null reference to a Recorder", "value");
				this._recorder = value;
			}
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Player player {
			get {
				return this._player;
			}
			set {
				if (value == null)
					throw new ArgumentException ("SelectionRecordItemControl given a null reference to a Player", "value");
				this._player = value;
			}
		}

		#region Clean resources Code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Forms Designer generated code
		/// <summary>
		/// Initializes the ObjectView form.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SelectionRecordItemControl));
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.menuItemRecord = new System.Windows.Forms.MenuItem();
			this.menuItemDontRecord = new System.Windows.Forms.MenuItem();
			this.menuItemPlay = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// treeObject
			// 
			this.treeObject.ContextMenu = this.contextMenu;
			this.treeObject.ImageIndex = 0;
			this.treeObject.ImageList = this.imageList;
			this.treeObject.Name = "treeObject";
			this.treeObject.SelectedImageIndex = 0;
			// 
			// imageList
			// 
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menuItemRecord,
																						this.menuItemDontRecord,
																						this.menuItemPlay});
			// 
			// menuItemRecord
			// 
			this.menuItemRecord.Index = 0;
			this.menuItemRecord.Text = "Record";
			this.menuItemRecord.Click += new System.EventHandler(this.menuItemRecord_Click);
			// 
			// menuItemDontRecord
			// 
			this.menuItemDontRecord.Index = 1;
			this.menuItemDontRecord.Text = "Do not record";
			this.menuItemDontRecord.Click += new System.EventHandler(this.menuItemDontRecord_Click);
			// 
			// menuItemPlay
			// 
			this.menuItemPlay.Index = 2;
			this.menuItemPlay.Text = "Play";
			this.menuItemPlay.Click += new System.EventHandler(this.menuItemPlay_Click);
			// 
			// this
			// 
			this.Name = "SelectionRecordItemControl";
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
