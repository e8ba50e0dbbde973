// Stands in for Microsoft.Office.Interop.Excel (Excel's automation interface; Excel is a host program
// and not rebuilt): an application without a window whose workbooks are opened from and saved to
// .xls and .xlsx files by NPOI. Only the members TIME's ExcelFileIO calls are here.
using System;
using System.Collections.Generic;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlFileFormat
    {
        xlWorkbookNormal,
        xlOpenXMLWorkbook
    }

    public class Application
    {
        public Application()
        {
            Workbooks = new Workbooks();
        }

        public Workbooks Workbooks { get; private set; }

        public void Quit()
        {
        }
    }

    public class Workbooks
    {
        /// <summary>A new workbook of one empty sheet.</summary>
        public Workbook Add()
        {
            return new Workbook(new[] { new Worksheet() });
        }

        public Workbook Open(string Filename)
        {
            List<Worksheet> sheets = new List<Worksheet>();
            using (FileStream stream = File.OpenRead(Filename))
            {
                IWorkbook book = WorkbookFactory.Create(stream);
                for (int i = 0; i < book.NumberOfSheets; i++)
                    sheets.Add(new Worksheet(book.GetSheetAt(i)));
            }
            return new Workbook(sheets);
        }
    }

    public class Sheets
    {
        private readonly IList<Worksheet> sheets;

        internal Sheets(IList<Worksheet> sheets)
        {
            this.sheets = sheets;
        }

        /// <summary>The sheet of that number, counting from 1.</summary>
        public object this[object Index]
        {
            get { return sheets[Convert.ToInt32(Index) - 1]; }
        }
    }

    public class Workbook
    {
        private readonly IList<Worksheet> sheets;

        internal Workbook(IList<Worksheet> sheets)
        {
            this.sheets = sheets;
            Worksheets = new Sheets(sheets);
        }

        public Sheets Worksheets { get; private set; }

        /// <summary>Writes the workbook to a file: .xls for xlWorkbookNormal, .xlsx for xlOpenXMLWorkbook.</summary>
        public void SaveAs(object Filename, object FileFormat)
        {
            IWorkbook book = FileFormat is XlFileFormat && (XlFileFormat)FileFormat == XlFileFormat.xlOpenXMLWorkbook
                ? (IWorkbook)new XSSFWorkbook() : new HSSFWorkbook();
            ICellStyle date = book.CreateCellStyle();
            date.DataFormat = book.CreateDataFormat().GetFormat("yyyy-mm-dd hh:mm");
            for (int i = 0; i < sheets.Count; i++)
                sheets[i].writeTo(book.CreateSheet("Sheet" + (i + 1)), date);
            using (FileStream stream = File.Create((string)Filename))
                book.Write(stream);
        }

        public void Close(object SaveChanges)
        {
        }
    }

    public class Worksheet
    {
        // the cells' values by row and column, counting from 1
        private readonly SortedDictionary<int, SortedDictionary<int, object>> cells = new SortedDictionary<int, SortedDictionary<int, object>>();

        internal Worksheet()
        {
        }

        internal Worksheet(ISheet sheet)
        {
            foreach (IRow row in sheet)
                foreach (ICell cell in row)
                {
                    CellType type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
                    if (type == CellType.Numeric)
                        this[row.RowNum + 1, cell.ColumnIndex + 1] = cell.NumericCellValue;
                    else if (type == CellType.String)
                        this[row.RowNum + 1, cell.ColumnIndex + 1] = cell.StringCellValue;
                    else if (type == CellType.Boolean)
                        this[row.RowNum + 1, cell.ColumnIndex + 1] = cell.BooleanCellValue;
                }
        }

        internal object this[int row, int column]
        {
            get
            {
                SortedDictionary<int, object> r;
                object value;
                return cells.TryGetValue(row, out r) && r.TryGetValue(column, out value) ? value : null;
            }
            set
            {
                if (!cells.ContainsKey(row))
                    cells[row] = new SortedDictionary<int, object>();
                cells[row][column] = value;
            }
        }

        /// <summary>The cells from A1 to the last row and column that hold a value.</summary>
        public Range UsedRange
        {
            get
            {
                int rows = 0, columns = 0;
                foreach (KeyValuePair<int, SortedDictionary<int, object>> row in cells)
                {
                    rows = Math.Max(rows, row.Key);
                    foreach (int column in row.Value.Keys)
                        columns = Math.Max(columns, column);
                }
                return new Range(this, Math.Max(rows, 1), Math.Max(columns, 1));
            }
        }

        /// <summary>All the sheet's cells, each set as Cells[row, column]; their values are those of UsedRange.</summary>
        public Range Cells
        {
            get { return UsedRange; }
        }

        internal void writeTo(ISheet sheet, ICellStyle date)
        {
            foreach (KeyValuePair<int, SortedDictionary<int, object>> r in cells)
            {
                IRow row = sheet.CreateRow(r.Key - 1);
                foreach (KeyValuePair<int, object> c in r.Value)
                {
                    ICell cell = row.CreateCell(c.Key - 1);
                    if (c.Value is DateTime)
                    {
                        cell.SetCellValue((DateTime)c.Value);
                        cell.CellStyle = date;
                    }
                    else if (c.Value is string)
                        cell.SetCellValue((string)c.Value);
                    else if (c.Value is bool)
                        cell.SetCellValue((bool)c.Value);
                    else if (c.Value != null)
                        cell.SetCellValue(Convert.ToDouble(c.Value));
                }
            }
        }
    }

    /// <summary>A block of a sheet's cells, from A1 to a last row and column.</summary>
    public class Range
    {
        private readonly Worksheet sheet;
        private readonly int rows;
        private readonly int columns;

        internal Range(Worksheet sheet, int rows, int columns)
        {
            this.sheet = sheet;
            this.rows = rows;
            this.columns = columns;
        }

        /// <summary>Sets the value of the cell at a row and column, counting from 1.</summary>
        public object this[object RowIndex, object ColumnIndex]
        {
            set { sheet[Convert.ToInt32(RowIndex), Convert.ToInt32(ColumnIndex)] = value; }
        }

        /// <summary>
        /// The values, as Excel gives them: an array counting from 1 (dates as OLE Automation dates,
        /// other numbers as double, text as string, empty cells null).
        /// </summary>
        public object Value2
        {
            get
            {
                object[,] values = (object[,])Array.CreateInstance(typeof(object), new[] { rows, columns }, new[] { 1, 1 });
                for (int r = 1; r <= rows; r++)
                    for (int c = 1; c <= columns; c++)
                    {
                        object v = sheet[r, c];
                        values[r, c] = v is DateTime ? ((DateTime)v).ToOADate() : v;
                    }
                return values;
            }
        }
    }
}
