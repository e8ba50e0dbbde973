/*
 * Declares a callback that returns a Color for a row and column.
 */
using System.Drawing;
using Color = System.Drawing.Color;

namespace TIME.Winforms.DataGridColumns
{
    public delegate Color ColorForCell(object sender, int row, int col);
}
