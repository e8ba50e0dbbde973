using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace TIME.Winforms.Utils
{
    /// <summary>
    /// Pasting tables of numbers (e.g. copied from a spreadsheet) into controls
    /// </summary>
    public static class ClipboardHelper
    {
        /// <summary>
        /// True for the paste keystroke Ctrl+V
        /// </summary>
        public static bool isControlV(KeyEventArgs e)
        {
            return e.Control && e.KeyCode == Keys.V;
        }

        /// <summary>
        /// Reads the clipboard's text as a table: one row a line, cells split by tabs, commas or
        /// spaces. Returns null when there is no text, a cell is not a number or the rows differ
        /// in length.
        /// </summary>
        public static double[,] getTableFromClipboard()
        {
            if (!Clipboard.ContainsText())
                return null;
            return parseTable(Clipboard.GetText());
        }

        private static double[,] parseTable(string text)
        {
            List<string[]> rows = new List<string[]>();
            foreach (string line in text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] cells = line.Split(new char[] { '\t', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (cells.Length > 0)
                    rows.Add(cells);
            }
            if (rows.Count == 0)
                return null;
            int columns = rows[0].Length;
            double[,] result = new double[rows.Count, columns];
            for (int r = 0; r < rows.Count; r++)
            {
                if (rows[r].Length != columns)
                    return null;
                for (int c = 0; c < columns; c++)
                    if (!double.TryParse(rows[r][c], NumberStyles.Float, CultureInfo.InvariantCulture, out result[r, c]))
                        return null;
            }
            return result;
        }
    }
}
