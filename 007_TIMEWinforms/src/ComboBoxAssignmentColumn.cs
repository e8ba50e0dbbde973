using System;
using System.Drawing;
using System.Windows.Forms;

namespace TIME.Winforms
{
    public class ComboBoxAssignmentColumn : DataGridColumnStyleEditingControl
    {
        protected object[] _dataSource;
        protected readonly ComboBox comboBox;
        protected string displayMember = "";
        /// <summary>
        /// a combobox can be used to select from a list and then assign that value to the current object being edited in the specified cell
        /// </summary>
        public ComboBoxAssignmentColumn()
        {
            comboBox = new ComboBox
            {
                DropDownStyle = ComboBoxStyle.DropDownList,
                Visible = false
            };
            comboBox.GotFocus += comboBox_GotFocus;
            comboBox.SelectionChangeCommitted += comboBox_SelectionChangeCommitted;
            editor = comboBox;
            ((ComboBox)editor).DropDownStyle = ComboBoxStyle.DropDownList;
        }
        private void comboBox_GotFocus(object sender, EventArgs e)
        {
            comboBox.DroppedDown = true;
        }
        private void comboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            isEditing = true;
        }
        /// <summary>
        /// the collection containing the assignable objects
        /// </summary>
        public object[] dataSource
        {
            get
            {
                return _dataSource;
            }
            set
            {
                _dataSource = value;
                comboBox.DataSource = value;
                comboBox.DisplayMember = displayMember;
            }
        }
        protected override void Abort(int rowNum)
        {
            isEditing = false;
            comboBox.SelectionChangeCommitted -= editor_tellDataGridStartedEditing;
            Invalidate();
        }
        protected override bool Commit(CurrencyManager dataSource, int rowNum)
        {
            editor.Bounds = Rectangle.Empty; //dissappear
            comboBox.SelectionChangeCommitted -= editor_tellDataGridStartedEditing;
            if (!isEditing) //if the user didn't select anything that would have figured as an edit, just return
            {
                return true;
            }
            isEditing = false;
            if (!setValue(dataSource, rowNum))
            {
                return false;
            }
            return true;
        }
        protected virtual bool setValue(CurrencyManager manager, int rowNum)
        {
            try
            {
                object val = comboBox.SelectedItem;
                SetColumnValueAtRow(manager, rowNum, val);
            }
            catch
            (Exception)
            {
                Abort(rowNum);
                return false;
            }
            return true;
        }
        protected override int PreferredHeight()
        {
            return comboBox.PreferredHeight + 2; //padding so that rows don't look cramped
        }
        protected override void onEditObjectRetrieved(object value)
        {
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox.SelectedIndex = comboBox.Items.IndexOf(value);
            //in case the item isn't in the datasource (maybe it was removed at runtime?)
            if (comboBox.SelectedIndex == -1)
            {
                comboBox.DropDownStyle = ComboBoxStyle.DropDown;
                comboBox.Text = textToUse(value);
            }
        }
        protected override void onEditEditorBecomesVisible()
        {
            comboBox.SelectionChangeCommitted += editor_tellDataGridStartedEditing;
        }
        protected override void editor_tellDataGridStartedEditing(object sender, EventArgs e)
        {
            base.editor_tellDataGridStartedEditing(sender, e);
        }
        protected override string textToUse(object target)
        {
            return base.textToUse(target);
        }
    }
}
