/*
 * Reads and writes one sheet of dates and values through Excel automation. load opens the file in
 * a new Excel instance, copies the used range's values into a 1-based array, reads an optional
 * label row, then one row per date until the first empty date cell, and hands the columns to
 * buildTimeSeries. save writes the same layout from time series that share their dates. Both close
 * the workbook without saving, quit Excel and release the COM objects they took in a finally
 * block, so Excel is closed even when reading or writing fails.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;
using TIME.Core;

namespace TIME.DataTypes.IO
{
    /// <summary>
    /// ExcelFileIO's reading and writing of the workbook, through Excel's automation interface: the
    /// first sheet holds a header row (Date and a label for each series), then a row for each time
    /// step, its date in the first column and the series' values in the others.
    /// </summary>
    public partial class ExcelFileIO
    {
        /// <summary>
        /// Clears data and _labels first, so a reload replaces rather than appends; _lineNumber is
        /// the 1-based sheet row, used in error messages.
        /// </summary>
        private void load(string filePath, TimeStep timeStep)
        {
            data.Clear();
            _labels.Clear();
            Application excel = new Application();
            Workbook book = excel.Workbooks.Open(filePath);
            Worksheet sheet = (Worksheet)book.Worksheets[1];
            Range used = sheet.UsedRange;
            try
            {
                object[,] cells = (object[,])used.Value2;
                int rows = cells.GetUpperBound(0), columns = cells.GetUpperBound(1);
                _lineNumber = 1;
                DateTime date;
                // A date in the top-left cell means the sheet has no header, so data starts on row
                // 1 and no labels are read; otherwise row 1 gives one label per value column and
                // data starts on row 2.
                if (!tryDate(cells[1, 1], out date))
                {
                    for (int c = 2; c <= columns; c++)
                        _labels.Add(Convert.ToString(cells[1, c], CultureInfo.InvariantCulture));
                    _lineNumber = 2;
                }

                List<DateTime> dates = new List<DateTime>();
                List<List<double>> dataLines = new List<List<double>>();
                for (int c = 2; c <= columns; c++)
                    dataLines.Add(new List<double>());
                // Stops at the first row whose date cell is empty or at the end of the used range;
                // value cells that are not numbers, such as blanks or text, become
                // Data.DEFAULT_NULL_VALUE.
                for (; _lineNumber <= rows && cells[_lineNumber, 1] != null; _lineNumber++)
                {
                    if (!tryDate(cells[_lineNumber, 1], out date))
                        throw new DataFileIOException(this, lineNumberPrefix() + " the first column holds no date");
                    dates.Add(date);
                    for (int c = 2; c <= columns; c++)
                        dataLines[c - 2].Add(cells[_lineNumber, c] is double ? (double)cells[_lineNumber, c] : Data.DEFAULT_NULL_VALUE);
                }
                validateDataLinesLengths(dataLines);
                // With no time step given, it is taken from the first two dates, e.g. 1 and 2
                // January give a daily step; fewer than two rows fall back to Daily.
                if (timeStep == null)
                    timeStep = dates.Count > 1 ? TimeTools.getTimeStep(dates[0], dates[1]) : TimeStep.Daily;
                buildTimeSeries(columns - 1, dates, dataLines, timeStep, DataFileIO.GetName(filePath));
            }
            finally
            {
                book.Close(false);
                excel.Quit();
                release(used, sheet, book, excel);
            }
        }

        /// <summary>
        /// Releases each of Excel's objects with NAR; an object that is not a COM object (as under a
        /// stand-in of the interop assembly) holds nothing to release.
        /// </summary>
        private static void release(params object[] objects)
        {
            foreach (object o in objects)
                if (Marshal.IsComObject(o))
                    NAR(o);
        }

        /// <summary>
        /// Excel hands dates back as OLE Automation numbers, e.g. 2.5 is 1 January 1900 at noon;
        /// other cells are parsed as text with the invariant culture, and an empty cell fails.
        /// </summary>
        private static bool tryDate(object cell, out DateTime date)
        {
            date = DateTime.MinValue;
            if (cell is double)
                date = DateTime.FromOADate((double)cell);
            return cell is double || DateTime.TryParse(Convert.ToString(cell, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
        }

        public override void save(FileWriter writer)
        {
            TimeSeries[] series = checkCompatibleTimeSeries((Data[])data.ToArray(typeof(Data)));
            Application excel = new Application();
            Workbook book = excel.Workbooks.Add();
            Worksheet sheet = (Worksheet)book.Worksheets[1];
            try
            {
                sheet.Cells[1, 1] = "Date";
                for (int i = 0; i < series.Length; i++)
                    sheet.Cells[1, i + 2] = i < _labels.Count ? _labels[i] : series[i].name;
                for (int j = 0; j < series[0].count(); j++)
                {
                    // Row j + 2 because row 1 holds the header and Excel counts from 1; every
                    // series uses series[0]'s dates, which checkCompatibleTimeSeries has checked
                    // they share.
                    sheet.Cells[j + 2, 1] = series[0].timeForItem(j);
                    for (int i = 0; i < series.Length; i++)
                        sheet.Cells[j + 2, i + 2] = series[i][j];
                }
                book.SaveAs(writer.FileName, format);
            }
            finally
            {
                book.Close(false);
                excel.Quit();
                release(sheet, book, excel);
            }
        }
    }
}
