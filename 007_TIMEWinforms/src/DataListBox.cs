/*
 * Wraps a ListBox whose items are the Data objects themselves, with DisplayMember choosing which
 * property is shown for each. The typed getters cast items back to Data, so every item must be a
 * Data for them to work. Selection changes and double clicks on the inner list are raised again as
 * this control's own events, with this control as sender. A context menu saves the selected item,
 * and dragging is handed to a ControlDragTool that asks this control for the dragged object and
 * always receives false when it requests a move.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TIME.Core;
using TIME.Winforms.DragDrop;
using TIME.DataTypes;

using TIME.Winforms.Utils;

namespace TIME.Winforms
{
    /// <summary>
    /// DataListBox is a wrapper for a ListBox which provides methods for
    /// the addition and extraction of Data.
    /// </summary>
    /// <remarks>
    /// <para>DataListBox is a subclass of <see cref="UserControl"/>.  For more details on the specifics
    /// of UserControl see it's documentation.</para>
    /// 
    /// <para>DataListBox is a wrapper for a ListBox and as such all the methods and properties are
    /// provided are wrappers for ListBox methods and properties.  Inside seperate methods are provided
    /// for the addition and extraction of <see cref="Data"/>.</para>
    /// 
    /// <para>Public properties include:  <see cref="SelectedData"/>, <see cref="SelectedIndex"/>, <see cref="Count"/>
    /// and <see cref="DisplayMember"/>.  Most of these properties are wrappers for the similar <see cref="ListBox"/>
    /// properties, with the exception of <see cref="DisplayMember"/> which specifies the name of the property that
    /// will be displayed for every <see cref="Data"/> stored in the list box.</para>
    /// 
    /// <para>DataListBox also exports the events <see cref="SelectedIndexChanged"/> and <see cref="ListDoubleClick"/>,
    /// which wrap the similar events of the inner list box.</para>
    /// 
    /// <para>Finally, DataListBox provides a popup menu with a 'Save As...' option for the selected <see cref="Data"/>,
    /// and items can be dragged out of the list box.</para>
    /// </remarks>
    /// <example>
    /// <para>The following example creates a DataListBox, adds a <see cref="Data"/> and then prints
    /// the selected <see cref="Data"/>:</para>
    /// 
    /// <code>
    ///  DataListBox box1 = new DataListBox();
    /// box1.Add(new Data());
    /// Console.WriteLine(box1.SelectedData);
    /// </code>
    /// </example>
    public class DataListBox : UserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // components is created in InitializeComponent and handed to the drag tool's
            // constructor, so it is non-null once construction has finished.
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._list = new System.Windows.Forms.ListBox();
            this._contextMenu = new System.Windows.Forms.ContextMenu();
            this._menuItemSaveAs = new System.Windows.Forms.MenuItem();
            this.dragTool = new TIME.Winforms.DragDrop.ControlDragTool(this.components);
            this.SuspendLayout();
            // 
            // _list
            // 
            this._list.ContextMenu = this._contextMenu;
            this._list.DisplayMember = "name";
            this._list.Dock = System.Windows.Forms.DockStyle.Fill;
            this._list.HorizontalScrollbar = true;
            this._list.IntegralHeight = false;
            this._list.Location = new System.Drawing.Point(0, 0);
            this._list.Name = "_list";
            this._list.Size = new System.Drawing.Size(128, 116);
            this._list.TabIndex = 0;
            this._list.DoubleClick += new System.EventHandler(this._list_DoubleClick);
            this._list.SelectedIndexChanged += new System.EventHandler(this._list_SelectedIndexChanged);
            // 
            // _contextMenu
            // 
            this._contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this._menuItemSaveAs});
            // 
            // _menuItemSaveAs
            // 
            this._menuItemSaveAs.Index = 0;
            this._menuItemSaveAs.Text = "Save As...";
            this._menuItemSaveAs.Click += new System.EventHandler(this._menuItemSaveAs_Click);
            // 
            // dragTool
            // 
            this.dragTool.dragSource = this._list;
            this.dragTool.RequestMove += new TIME.Winforms.DragDrop.RequestMoveHandler(this.dragTool_RequestMove);
            this.dragTool.RequestObjectData += new TIME.Winforms.DragDrop.RequestObjectDataHandler(this.dragTool_RequestObjectData);
            // 
            // DataListBox
            // 
            this.Controls.Add(this._list);
            this.Name = "DataListBox";
            this.Size = new System.Drawing.Size(128, 116);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The associated ListBox with this control.
        /// </summary>
        protected System.Windows.Forms.ListBox _list;

        /// <summary>
        /// Context menu attached to the inner list; its single Save As item is wired to
        /// _menuItemSaveAs_Click.
        /// </summary>
        private ContextMenu _contextMenu;
        private MenuItem _menuItemSaveAs;

        /// <summary>
        /// Uses _list as its drag source and calls back into dragTool_RequestObjectData and
        /// dragTool_RequestMove.
        /// </summary>
        private DragDrop.ControlDragTool dragTool;

        /// <summary>
        /// Initializes a new instance of <see cref="DataListBox"/>.  Takes no arguments.
        /// </summary>
        public DataListBox()
        {			
            // InitializeComponent sets DisplayMember to "name", which matches the DefaultValue
            // declared on the property.
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets a string that specifies the property of the data source whose contents you want
        /// to display - default is 'name'.
        /// </summary>
        /// <seealso cref="ListBox.DisplayMember"/>
        [Description("Gets or sets a string that specifies the property of the data source whose contents you want to display - default is 'name'")]
        [DefaultValue("name")]
        [Browsable(true)]
        public string DisplayMember
        {
            get { return _list.DisplayMember; }
            set { _list.DisplayMember = value; }
        }

        /// <summary>
        /// Gets the currently selected <see cref="Data"/> for the box.  If none is selected it will return 'null'.
        /// </summary>
        public virtual Data SelectedData
        {
            get
            {
                // The direct cast throws InvalidCastException if the selected item is not a Data.
                object o = _list.SelectedItem;
                if (o == null)
                {
                    return null;
                }
                else
                {
                    return (Data)o;
                }
            }
            set
            {
                // The item is looked up in the inner list; when the selected index changes,
                // SelectedIndexChanged is raised through _list_SelectedIndexChanged.
                _list.SelectedItem = value;
            }
        }

        /// <summary>
        /// Gets or sets the index specifying the currently selected item.
        /// </summary>
        public virtual int SelectedIndex
        {
            get { return _list.SelectedIndex; }
            // -1 clears the selection, and any other index outside the list makes ListBox throw
            // ArgumentOutOfRangeException.
            set { _list.SelectedIndex = value; }
        }

        /// <summary>
        /// Gets the Count of the listbox (wrapper around ListBox.Count).
        /// </summary>
        public int Count
        {
            get { return _list.Items.Count; }
        }

        /// <summary>
        /// Gets the active <see cref="Data"/> at the given index based on the
        /// Count (wrapper around ListBox.Items[i]).<para>Will return null for
        /// out of range indexes.
        /// </para>
        /// </summary>
        public TIME.Core.Data this[ int i ]
        {
            get
            {
                // Unlike ListBox.Items, out-of-range indexes give null rather than throwing: with
                // Count 3, this[3] and this[-1] both return null.
                if ( i >= 0 && i < Count )
                {
                    return (Data)_list.Items[i];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Adds one <see cref="Data"/> to the listbox.
        /// </summary>
        /// <param name="d"><see cref="Data"/> to be added</param>
        /// <returns>-1 on failure, otherwise the index of the new item. (wrapper for ListBox.Items.Add)</returns>
        /// <seealso cref="ListBox.Items.Add"/>
        public virtual int Add(TIME.Core.Data d)
        {
            // Null is skipped and reported as -1, so the list never holds a null entry through
            // Add.
            if (d != null)
            {
                return _list.Items.Add(d);
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Adds an array of <see cref="Data"/> to the listbox.
        /// </summary>
        /// <param name="dataSets">Array of <see cref="Data"/> to be added.</param>
        /// <seealso cref="ListBox.Items.Add"/>
        public virtual void AddRange(TIME.Core.Data[] dataSets)
        {
            //  Shut off list box repainting while you're adding.
            _list.BeginUpdate();

            // A null array adds nothing, yet BeginUpdate and EndUpdate still stay paired; null
            // elements are dropped individually by Add.
            if (dataSets != null)
            {
                foreach (Data d in dataSets)
                {
                    Add(d);
                }
            }

            // Restart and refresh
            _list.EndUpdate();
        }

        /// <summary>
        /// Gets an array of all the <see cref="Data"/> stored in the listbox.
        /// </summary>
        public TIME.Core.Data[] GetAllData()
        {
            // The array is a snapshot in list order, so later changes to the list do not change
            // it; an empty list gives a zero-length array.
            TIME.Core.Data[] allData = new TIME.Core.Data[_list.Items.Count];
            for (int i = 0; i < _list.Items.Count; i++)
            {
                allData[i] = (Data)_list.Items[i];
            }


            return allData;
        }

        /// <summary>
        /// Removes all of the <see cref="Data"/> in the listbox (wrapper to ListBox.Items.Clear).
        /// </summary>
        public void Clear()
        {
            _list.Items.Clear();
        }

        /// <summary>
        /// Removes the item at the specified index (wrapper to ListBox.Items.RemoveAt).
        /// </summary>
        /// <param name="index">Specifies the zero-based index of the item to remove.</param>
        public void RemoveAt(int index)
        {
            // Unlike the indexer, an out-of-range index throws ArgumentOutOfRangeException here.
            _list.Items.RemoveAt(index);
        }

        /// <summary>
        /// Inserts the given item into the list (wrapper to ListBox.Items.Insert).
        /// </summary>
        /// <param name="index">Specifies the zero-based index of the item before which to insert the other item.</param>
        /// <param name="item">The item to insert.</param>
        public void InsertAt(int index, object item)
        {
            // Takes any object, unlike Add; an index equal to Count appends, and ListBox rejects a
            // null item with ArgumentNullException.
            _list.Items.Insert(index, item);
        }


        /// <summary>
        /// Occurs when the Selected Index of the listbox has been changed.
        /// </summary>
        [Description("Occurs when the Selected Index of the listbox has been changed")]
        [Browsable(true)]
        public event EventHandler SelectedIndexChanged;

        /// <summary>
        /// Raises the <see cref="SelectedIndexChanged"/> event.
        /// </summary>
        /// <param name="e">Not used</param>
        protected virtual void OnSelectedIndexChanged(EventArgs e)
        {
            // The event is raised only when there are subscribers.
            if (SelectedIndexChanged != null)
            {
                SelectedIndexChanged(this, e);
            }
        }

        /// <summary>
        /// Handles basic selection events.
        /// </summary>
        private void _list_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The inner list's event arguments are dropped and EventArgs.Empty is passed on, with
            // this control as sender through OnSelectedIndexChanged.
            OnSelectedIndexChanged(EventArgs.Empty);
        }

        private void _menuItemSaveAs_Click(object sender, System.EventArgs e)
        {
            // find out what we have selected
            Data data = this.SelectedData;
            // With no selection the menu item does nothing; otherwise the save dialog gets a
            // one-element array holding just the selected item.
            if (data == null)
                return;

            InteractiveIO.Save(new Data[] { data });
        }

        /// <summary>
        /// Occurs when the listbox has been double-clicked.
        /// </summary>
        public event EventHandler ListDoubleClick;

        private void _list_DoubleClick(object sender, EventArgs e)
        {
            // The inner list's EventArgs are passed through unchanged, but the sender becomes this
            // control.
            if (ListDoubleClick != null)
            {
                ListDoubleClick(this, e);
            }
        }

        /// <summary>
        /// Returns whatever dragTool.objectInListBox finds in the inner list for these mouse
        /// arguments as the object being dragged.
        /// </summary>
        object dragTool_RequestObjectData(object sender, MouseEventArgs args)
        {
            return dragTool.objectInListBox( _list, args);
        }

        /// <summary>
        /// Every move request is refused, whatever object was moved, so dragging out never takes
        /// the item out of this list.
        /// </summary>
        bool dragTool_RequestMove(object sender, object dataMoved)
        {
            return false;
        }
    }
}
