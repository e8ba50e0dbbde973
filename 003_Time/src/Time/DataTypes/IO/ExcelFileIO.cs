/*
 * Turns per-column value lists into named TimeSeries objects and appends them to the inherited
 * data list, for Excel workbook files. Loading from a FileReader just passes the path on to a
 * path-based load with no time step. Saving is allowed only when there is data and the target
 * directory exists. validateDataLinesLengths checks that the column lengths agree, and
 * buildTimeSeries makes each column a series that starts at the first date, named from _labels
 * where a label exists.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;
using System.IO;
using TIME.DataTypes;
using TIME.Core.Metadata;
using TIME.Core;

namespace TIME.DataTypes.IO
{
    [WorksWith(typeof(TimeSeries))]
    public partial class ExcelFileIO : MultiTimeSeriesIO
    {
        private List<string> _labels;
        /// <summary>
        /// Workbook save format handed to Excel; a subclass overwrites it after this constructor
        /// runs, as the .xlsx variant does.
        /// </summary>
        protected object format;
        private int _lineNumber;

        public ExcelFileIO()
        {
            _labels = new List<string>(5);
            format = XlFileFormat.xlWorkbookNormal;
        }

        public override string description()
        {
            return "Excel Time Series";
        }

        public override string filter()
        {
            return ".xls";
        }

        public override void load(FileReader reader)
        {
            string filePath = reader.FileName;

            this.load(filePath, (TimeStep)null);
        }

        public override bool canSave(string filename)
        {
            FileInfo info = new FileInfo(filename);
            return data.Count > 0 && info.Directory.Exists;
        }

        /// <summary>
        /// Only logs a failed release to the console; setting o to null affects just the local
        /// parameter, not the caller's variable.
        /// </summary>
        private static void NAR(object o)
        {
            try { Marshal.ReleaseComObject(o); }
            catch (Exception exc) { Console.WriteLine(exc.ToString()); }
            finally { o = null; }
        }

        private string lineNumberPrefix()
        {
            return "Line " + _lineNumber + ":";
        }

        /// <summary>
        /// Needs at least one list, since it reads dataLines[0]; each later list must match that
        /// count, and the first mismatch at index i is reported as line i+1.
        /// </summary>
        private void validateDataLinesLengths(List<List<double>> dataLines)
        {
           
            int lineLength = dataLines[0].Count;
            for (int i = 1; i < dataLines.Count; i++)
                if (lineLength != dataLines[i].Count)
                    throw new Exception("Data error, please check your file for inconsistancies on line " + (i + 1) + ".");
        }

        /// <summary>
        /// Each dataLines[i] holds one column's values, so dataLines needs at least maxDataColumns
        /// entries and dates needs at least one. Naming with root "Flow": label "mm" gives
        /// "Flow-mm" plus mm units if Unit.tryParse accepts it; an unlabelled third column of
        /// several gives "Flow-Column03"; a lone unlabelled column stays "Flow".
        /// </summary>
        private void buildTimeSeries(int maxDataColumns, List<DateTime> dates,
                                List<List<double>> dataLines, TimeStep timeStep,
                                string rootDataName)
        {
            TimeSeries[] temp = new TimeSeries[maxDataColumns];
            for (int i = 0; i < maxDataColumns; i++)
            {
                if (timeStep is IrregularTimeStep)
                {
                    ((IrregularTimeStep)timeStep).Steps = dates.ToArray();
                }

                TimeSeries timeSeries = new TimeSeries(dates[0], timeStep, dataLines[i].ToArray());

                string timeSeriesName = rootDataName;
                if (i < _labels.Count)
                {
                    timeSeriesName = timeSeriesName + "-" + _labels[i];
                    Unit u;
                    if(Unit.tryParse(_labels[i],out u))
                    {
                        timeSeries.units = u;
                    }
                }
                else if (maxDataColumns > 1)
                {
                    timeSeriesName = timeSeriesName + "-Column" + (i + 1).ToString("D2");
                }
                timeSeries.name = timeSeriesName;
                temp[i] = timeSeries;
            }
            data.AddRange(temp);
        }
    }
}
