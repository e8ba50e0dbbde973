/*
 * Adds object-oriented access on top of the _list inherited from DataListBox: its display member,
 * lookup of an item by index, selection by string, and adding strings. Every member reads or
 * changes _list directly. The container is created only so that Dispose has something to release.
 */
using System;
using System.Windows.Forms;

namespace TIME.Winforms.ViewEditing
{
    /// <summary>
    /// This is a special listbox for storing objects.
    /// </summary>
    public class ObjectListBox : DataListBox
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        public ObjectListBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The display variable for the contents of this box.
        /// </summary>
        public string DisplayMember
        {
            get
            {
                return _list.DisplayMember;
            }
            set
            {
                _list.DisplayMember = value;
            }
        }

        /// <summary>
        /// Indexer for this list
        /// </summary>
        /// <param name="i">Integer identifying which item to return. If i &lt; 0 or &gt;= Count then null value is returned.</param>
        /// <returns>The object at the appropriate index or null.</returns>
        public object this[int i]
        {
            get
            {
                // The bounds come from this.Count. With 3 items, an index of 3 or -1 returns null
                // instead of throwing.
                if (i >= 0 && i < this.Count)
                {
                    return _list.Items[i];
                }
                return null;
            }
        }

        public string SelectedString
        {
            get
            {
                object o = _list.SelectedItem;
                if (o == null)
                {
                    // With no selection, the result is null.
                    return null;
                }
                // The direct cast needs the selected item to be a string. Any other object raises
                // InvalidCastException.
                return (string)o;
            }
            set
            {
                // Setting this selects the matching item in _list.
                _list.SelectedItem = value;
            }
        }



        /// <summary>
        /// Add the string s to the list.
        /// </summary>
        public virtual int Add(string s)
        {
            // A null string is not added and gives -1. Otherwise the result is the index that
            // Items.Add reports for the new entry.
            if (s != null)
            {
                return _list.Items.Add(s);
            }
            return -1;
        }
    }
}
