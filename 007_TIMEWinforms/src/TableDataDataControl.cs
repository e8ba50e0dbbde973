/*
 * Lists Data series in a CheckedListBox and keeps a TableData in step with the check marks:
 * unchecking an item removes its series from the table and checking it adds it back. The TableData
 * must be assigned through tableDataControl; add only puts a series in the list, already checked,
 * and does not add it to the table.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TIME.Core;

namespace TIME.Winforms
{
    public class TableDataDataControl : System.Windows.Forms.UserControl
    {
        protected TableData _tabledata;

        #region Designer Generated Code
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public System.Windows.Forms.CheckedListBox listBox;

        private void InitializeComponent()
        {
			this.listBox = new System.Windows.Forms.CheckedListBox();
			this.SuspendLayout();
			// 
			// listBox
			// 
			this.listBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listBox.Name = "listBox";
			this.listBox.Size = new System.Drawing.Size(264, 214);
			this.listBox.TabIndex = 0;
			this.listBox.SelectedIndexChanged += new System.EventHandler(this.listBox_SelectedIndexChanged);
			this.listBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listBox_ItemCheck);
			// 
			// TableDataDataControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.listBox});
			this.Name = "TableDataDataControl";
			this.Size = new System.Drawing.Size(264, 216);
			this.ResumeLayout(false);

        }
        #endregion

        public TableDataDataControl()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        [Browsable(true)]
        public TableData tableDataControl 
        { 
            get 
            {
                return _tabledata;
            } 
            set
            {
                _tabledata = value;
            } 
        }

        public void add(Data d)
        {
            // Unhooked while adding, as the new check mark raises ItemCheck for the new item.
            listBox.ItemCheck -= new System.Windows.Forms.ItemCheckEventHandler(this.listBox_ItemCheck);
            listBox.Items.Add(d,true);
            listBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listBox_ItemCheck);
        }

        /// <summary>
        /// Implements the actual updating of the TableData Class
        /// </summary>
        private void listBox_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {

            // ItemCheck fires before the state changes, so a box still reading Checked is being
            // cleared and its series is deleted; e.Index names the item.
            if (_tabledata != null && e.Index >= 0)
            {
                if ( listBox.GetItemCheckState( e.Index ) == CheckState.Checked )
                {
                    _tabledata.del((TIME.Core.Data)(listBox.Items[e.Index]));
                }
                else
                {
                    _tabledata.add((TIME.Core.Data)(listBox.Items[e.Index]));
                }	            
            }
        }

        private void listBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            listBox.Refresh();
        }
    }
}
