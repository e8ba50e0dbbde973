/*
 * Reads and writes daily time series as text lines of space-separated fields: year, month, day,
 * day of year and value. The COL_ constants give each field's position within a line.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace TIME.DataTypes.IO
{
    public class QDNRTimeSeriesIO : BasicTimeSeriesIO
    {
	    public const int COL_YEAR = 0;
	    public const int COL_MONTH = 1;
	    public const int COL_DAY = 2;
	    public const int COL_DAYI = 3;
	    public const int COL_VAL = 4;


        public override string description()
        {
            return "QDNR SILO Time Series files";
        }

        public override string filter()
        {
            return ".silo5";
        }

        public override void save(FileWriter writer)
        {
            StreamWriter sw = null;

            // Any time step other than daily throws before the stream is opened.
            if (!timeSeries.timeStep.isSameTimeStepAs(TimeStep.Daily)) {
                throw new DataFileIOException(this,
                    "Can save only daily time series, but was given a time series of time step " + timeSeries.timeStep.Name);
            }
            try {
                sw = new StreamWriter(writer.fileStream());
                for (int i = 0; i < timeSeries.count(); i++) {
                    DateTime thisDay = timeSeries.timeForItem(i);
                    // For example, 5 March 2001 with value 2 gives "2001 3 5 64 2", where 64 is 31
                    // + 28 + 5.
                    string s = thisDay.Year.ToString() + " " + thisDay.Month +
                        " " + thisDay.Day + " " + thisDay.DayOfYear + " " +
                        timeSeries[i];
                    sw.WriteLine(s);
                }
            } finally {
                if (sw != null)
                    sw.Close();
            }
        }

        public override void load(FileReader reader)
        {
            string filename = reader.FileName;
            StreamReader input = null;
            try {
                input = new StreamReader(reader.fileStream());
                string row;

                row = input.ReadLine();

                List<int> YEARS = new List<int>(1024), MONTHS = new List<int>(1024), 
                    DAYS = new List<int>(1024);
                List<double> values = new List<double>(1024);

                while (row != null) {
                    // Collapses runs of spaces by replacing double spaces until nothing changes,
                    // so "2001  3   5" becomes "2001 3 5" and Split yields one field per column.
                    string modRow = row.Replace("  ", " ");
                    while (modRow != row) {
                        row = modRow;
                        modRow = row.Replace("  ", " ");
                    }
                    string[] bits = row.Split(' ');
                    YEARS.Add(int.Parse(bits[COL_YEAR]));
                    MONTHS.Add(int.Parse(bits[COL_MONTH]));
                    DAYS.Add(int.Parse(bits[COL_DAY]));
                    values.Add(DataFileIO.stringToValue(bits[COL_VAL]));
                    row = input.ReadLine();
                }
                // The series spans the first to the last date read, and the values are passed in
                // file order. The day-of-year field is never read.
                timeSeries = buildTimeSeries(
                        new DateTime(YEARS[0], MONTHS[0], DAYS[0]),
                        new DateTime(YEARS[YEARS.Count - 1], MONTHS[MONTHS.Count - 1], DAYS[DAYS.Count - 1]),
                        TimeStep.Daily, values, filename, Core.Data.DEFAULT_NULL_VALUE);
            } finally {
                if (input != null)
                    input.Close();
            }
        }
    }
}
