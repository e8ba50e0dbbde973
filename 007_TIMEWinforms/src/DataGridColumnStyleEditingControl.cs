/*
 * Provides a base column style that lets a WinForms DataGrid edit a cell through one hosted
 * control while painting every other cell as plain text. Edit reads the cell value, passes it to
 * the deriving class through onEditObjectRetrieved, then places the editor over the cell and
 * focuses it; Commit, Abort and ConcedeFocus take it away again. Deriving classes create the
 * editor, subscribe handlers in onEditEditorBecomesVisible and supply PreferredHeight. The
 * isEditing flag is set by editor_tellDataGridStartedEditing and cleared by Commit and Abort.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace TIME.Winforms
{
    public abstract class DataGridColumnStyleEditingControl : DataGridColumnStyle
    {
        protected static readonly Color SELECTED_CELL_BACK_COLOR = Constants.SELECTED_CELL_BACK_COLOR;
        protected static readonly Color SELECTED_CELL_TEXT_COLOR = Constants.SELECTED_CELL_TEXT_COLOR;
        protected const int EDITOR_PREFERRED_HEIGHT_INCREASE_FOR_STYLE_ELEMENTS = 4;
        protected int defaultColumnWidth;
        /// <summary>
        /// Must be assigned by the deriving class before the column is added to a grid, since
        /// SetDataGridInColumn, Edit, Commit and Width all use it.
        /// </summary>
        protected Control editor;
        protected bool isEditing;
        protected DataGridColumnStyleEditingControl() //the implementer of this class will be taking care of initializing the editor control
        {
        }
        //let deriving class decide on how to assign the value to the newly selected edit object
        protected abstract void onEditObjectRetrieved(Object value);
        //typically columns will need to hook up event handlers within the deriving class
        protected abstract void onEditEditorBecomesVisible();
        //mandatory - deriving classes will delegate here
        protected abstract int PreferredHeight();
        protected override void Abort(int rowNum)
        {
            isEditing = false;
            Invalidate();
        }
        protected override Boolean Commit(CurrencyManager dataSource, int rowNum)
        {
            // Shrinking to empty bounds removes the editor from view over the cell. This base
            // version returns true in both branches and only clears the flag and repaints.
            editor.Bounds = Rectangle.Empty;
            if (!isEditing)
            {
                return true;
            }
            isEditing = false;
            Invalidate();
            return true;
        }
        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            // The value is retrieved and handed on before visibility is checked, so the editor's
            // content is refreshed even when the cell is scrolled out of view.
            Object val = GetColumnValueAtRow(source, rowNum);
            onEditObjectRetrieved(val);
            if (cellIsVisible)
            {
                editor.Bounds = bounds;
                if (!editor.Visible)
                {
                    editor.Visible = true;
                    // This runs only when the editor goes from hidden to visible, so handlers
                    // added there are subscribed once per showing, not on every Edit call.
                    onEditEditorBecomesVisible();
                }
                if (!editor.Focused)
                {
                    if (editor.CanFocus)
                    {
                        editor.Focus();
                    }
                }
            }
            else
            {
                editor.Visible = false;
            }
            if (editor.Visible)
            {
                DataGridTableStyle.DataGrid.Invalidate(bounds);
            }
        }
        protected override Size GetPreferredSize(Graphics g, object value)
        {
            // For example, a PreferredHeight of 23 gives a height of 27. The width is
            // defaultColumnWidth, which stays 0 unless a deriving class sets it.
            return new Size(defaultColumnWidth, PreferredHeight() + EDITOR_PREFERRED_HEIGHT_INCREASE_FOR_STYLE_ELEMENTS);
        }
        protected override int GetMinimumHeight()
        {
            return PreferredHeight();
        }
        protected override int GetPreferredHeight(Graphics g, object value)
        {
            return PreferredHeight();
        }
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
        {
            Paint(g, bounds, source, rowNum, false);
        }
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
        {
            // Red and blue are only the defaults; the full overload replaces them when the row is
            // selected or this is the current cell.
            Paint(g, bounds, source, rowNum, Brushes.Red, Brushes.Blue, alignToRight);
        }
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
        {
            object value = GetColumnValueAtRow(source, rowNum);
            string s = textToUse(value);
            Rectangle rect = bounds;
            StringFormat sf = new StringFormat();
            SolidBrush ownBack = null, ownFore = null;
            DataGridCell current = base.DataGridTableStyle.DataGrid.CurrentCell;
            // Row selection takes priority over current-cell highlighting.
            if (base.DataGridTableStyle.DataGrid.IsSelected(rowNum))
            {
                backBrush = ownBack = new SolidBrush(base.DataGridTableStyle.SelectionBackColor);
                foreBrush = ownFore = new SolidBrush(base.DataGridTableStyle.SelectionForeColor);
            }
            //check to see if the currentCell is on this same row as this column
            else if (rowNum == current.RowNumber)
            {
                int columnNum = this.DataGridTableStyle.GridColumnStyles.IndexOf(this);
                // IndexOf gives -1 when this style is not in the table's columns, so that case
                // never matches a current column number.
                if (columnNum == current.ColumnNumber)
                {
                    backBrush = ownBack = new SolidBrush(SELECTED_CELL_BACK_COLOR);
                    foreBrush = ownFore = new SolidBrush(SELECTED_CELL_TEXT_COLOR);
                }
            }
            if (alignToRight)
            {
                sf.FormatFlags = StringFormatFlags.DirectionRightToLeft;
            }
            switch (Alignment)
            {
                case HorizontalAlignment.Left:
                    sf.Alignment = StringAlignment.Near;
                    break;
                case HorizontalAlignment.Right:
                    sf.Alignment = StringAlignment.Far;
                    break;
                case HorizontalAlignment.Center:
                    sf.Alignment = StringAlignment.Center;
                    break;
            }
            sf.FormatFlags |= StringFormatFlags.NoWrap;
            g.FillRectangle(backBrush, rect);
            // The background fills the full bounds, while the text starts two pixels lower and
            // loses two pixels of height.
            rect.Offset(0, 2); //start at y = 2
            rect.Height -= 2;  //decrease height
            g.DrawString(s, DataGridTableStyle.DataGrid.Font, foreBrush, rect, sf);
            sf.Dispose();
            // Only brushes created in this method are disposed; brushes passed in belong to the
            // caller.
            if (ownBack != null) ownBack.Dispose();
            if (ownFore != null) ownFore.Dispose();
        }
        protected virtual string textToUse(Object target)
        {
            // Both null and DBNull display as NullText.
            if (target == null || target is DBNull)
            {
                return NullText;
            }
            return target.ToString();
        }
        protected override void SetDataGridInColumn(DataGrid value)
        {
            base.SetDataGridInColumn(value);
            // The editor is moved out of its previous parent and into the new grid's Controls, so
            // it can be laid over the grid's cells. Passing null only detaches it.
            if (editor.Parent != null)
            {
                editor.Parent.Controls.Remove(editor);
            }
            if (value != null)
            {
                value.Controls.Add(editor);
            }
        }
        protected override void ConcedeFocus()
        {
            // Hides the editor when the grid takes focus away from this column.
            editor.Hide();
            base.ConcedeFocus();
        }
        public override int Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = value;
                // Keeps the editor exactly as wide as the column it overlays.
                editor.Width = value;
            }
        }
        protected virtual void editor_tellDataGridStartedEditing(object sender, EventArgs e)
        {
            isEditing = true;
            // Notifies the grid that the user has begun editing, so the grid will later call
            // Commit or Abort for this cell.
            ColumnStartedEditing(editor);
        }
    }
}
