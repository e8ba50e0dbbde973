/*
 * Provides two concrete history components: RecentHistory for classic MenuItem menus and
 * RecentHistoryStrip for ToolStripMenuItem menus. TextArgs carries a single string to event
 * handlers. Each ResetMenu removes the items it created before, then creates one numbered item per
 * shown history entry. Inline placement differs between the two. RecentHistory inserts the items
 * as siblings after ParentMenu and hides ParentMenu when nothing is shown. RecentHistoryStrip
 * inserts them into ParentMenu's drop-down, starting at ItemsBeginIndex.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using TIME.Core.Metadata;
using TIME.Management;

namespace TIME.Winforms
{
    [TIME.Core.Metadata.Author("Sample Author")]
    [ToolboxBitmap(typeof (RecentHistory), "Resources.RecentHistory.bmp")]
    public class RecentHistory : RecentHistoryBase<MenuItem>
    {
        public RecentHistory(IContainer container) : base(container)
        {
        }

        public RecentHistory() : base()
        {
        }

        protected override void ClearMenuItems()
        {
            // Remove all MenuItems from their parent menu
            foreach (MenuItem item in _menuItems.Keys)
            {
                // Each item is removed from whichever menu holds it. This covers both inline
                // items, which are siblings of ParentMenu, and submenu items.
                item.Parent.MenuItems.Remove(item);
            }

            _menuItems.Clear();
        }

        /// <summary>
        /// Resets the menu items shown.
        /// </summary>
        public override void ResetMenu()
        {
            // Not at Design time, and with a connected menu item.
            if (DesignMode || ParentMenu == null) return;

            ClearMenuItems();

            if (_menuStyle == HistoryStyle.Inline)
            {
                // Insert each item directly after the menu item
                Menu parentOwner = ParentMenu.Parent;
                // Example: with ParentMenu at index 2 of its owner, the items go to 3, 4 and so
                // on. Incrementing insertAt keeps the most recent entry first.
                int insertAt = parentOwner.MenuItems.IndexOf(ParentMenu) + 1;
                // If we have any values
                for (int i = 0; i < Math.Min(_itemCount, _history.Count); i++)
                {
                    string text = (string) _history[i];

                    parentOwner.MenuItems.Add(insertAt, CreateMenuItem(i + 1, text));
                    insertAt++;
                }
                // Show the menu only when items are added to it
                ParentMenu.Visible = ((_history.Count != 0) && (_itemCount != 0));
            }
            else
            {
                // Add each item to the end of this MenuItem
                for (int i = 0; i < Math.Min(_itemCount, _history.Count); i++)
                {
                    string text = (string) _history[i];
                    // Items are appended after any children ParentMenu already has.
                    ParentMenu.MenuItems.Add(CreateMenuItem(i + 1, text));
                }
            }
        }

        protected override MenuItem CreateMenuItem(int historyIndex, string text)
        {
            MenuItem item = new MenuItem();
            item.Text = GenerateMenuText(historyIndex, text);
            item.Click += new EventHandler(menuItem_Click);

            // Recording the item lets menuItem_Click return the unabbreviated text.
            _menuItems[item] = text;

            return item;
        }
    }

    /// <summary>
    /// Used by the NewItemClicked delegate to pass Filename
    /// </summary>
    public class TextArgs : EventArgs
    {
        protected string _text;

        public TextArgs(string str)
        {
            _text = str;
        }

        public string Text
        {
            get { return _text; }
        }
    }

    [TIME.Core.Metadata.Author("Other Author")]
    public class RecentHistoryStrip : RecentHistoryBase<ToolStripMenuItem>
    {
        public RecentHistoryStrip()
            : base()
        {
        }

        public RecentHistoryStrip(IContainer container) : base(container)
        {
        }

        /// <summary>
        /// Position in ParentMenu.DropDownItems where inline items begin; the default of 0 puts
        /// them at the top.
        /// </summary>
        public int ItemsBeginIndex { get; set; }

        public ArrayList History
        {
            // Returns the live list itself, so changes made through it skip trimming and are not
            // followed by ResetMenu.
            get { return _history; }
        }

        protected override void ClearMenuItems()
        {
            foreach (ToolStripMenuItem i in _menuItems.Keys)
            {
                // Both modes place items in ParentMenu's drop-down, so removing them from there is
                // enough.
                this.ParentMenu.DropDownItems.Remove(i);
            }
            this._menuItems.Clear();
        }

        public override void ResetMenu()
        {
            if (DesignMode || ParentMenu == null) return;

            ClearMenuItems();

            if (_menuStyle == HistoryStyle.Inline)
            {
                int index = this.ItemsBeginIndex;
                for (int i = 0; i < Math.Min(_itemCount, _history.Count); i++)
                {
                    string str = (string)this._history[i];
                    this.ParentMenu.DropDownItems.Insert(index, CreateMenuItem(i + 1, str));
                    index++;
                }
            }
            else
            {
                // Submenu mode clears every drop-down item of ParentMenu, not only the history
                // items, before appending.
                ParentMenu.DropDownItems.Clear();
                for (int i = 0; i < Math.Min(_itemCount, _history.Count); i++)
                {
                    string str = (string)this._history[i];
                    this.ParentMenu.DropDownItems.Add(CreateMenuItem(i + 1, str));
                }
            }
        }

        protected override ToolStripMenuItem CreateMenuItem(int historyIndex, string text)
        {
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Text = GenerateMenuText(historyIndex, text);
            item.Click += new EventHandler(menuItem_Click);

            _menuItems[item] = text;

            return item;
        }

    }
}
