/*
 * Reads and writes monthly time series as text: a header line, then one line per month with the
 * year in characters 0–3, the month in 4–5 and the value from character 9 on. Loading sizes the
 * series from the first and last kept lines and places each value by its month offset. Saving
 * accepts only a monthly series and writes the same positions back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TIME.Core.Metadata;
using System.IO;

namespace TIME.DataTypes.IO
{
    [WorksWith(typeof(TimeSeries))]
    public class NSFMMonthlyTimeSeriesIO : BasicTimeSeriesIO
    {
        #region Properties

        /// <summary>
        /// Holds the name of the last file loaded; header holds that file's first line, which also
        /// becomes the series name.
        /// </summary>
        public string sourcefile
        {
            get { return _sourcefile; }
        }

        public string header
        {
            get { return _header; }
        }

	    #endregion

        #region Fields
        private string _header = "";
        private string _sourcefile = "";

        #endregion

        #region DataFileIO Members

        public override string description()
        {
            return "NSFM Monthly Timeseries";
        }

        public override string filter()
        {
            return ".dat";
        }

        public override void load(FileReader reader)
        {
            _sourcefile = reader.FileName;
            timeSeries = null;
            StreamReader sr = new StreamReader(reader.fileStream());

            try
            {
                _header = sr.ReadLine();

                List<string> lines = new List<string>();
                while (sr.Peek() >= 0)
                {
                    string line = sr.ReadLine();

                    // filter values with value = -999.9
                    if (Convert.ToDouble(line.Substring(9)) != -999.9)
                        lines.Add(line);
                }

                int startYear = 0;
                int startMonth = 0;
                for (int i = 0; i < lines.Count; i++)
                {
                    string line = lines[i];

                    int year = Convert.ToInt32(line.Substring(0, 4));
                    int month = Convert.ToInt32(line.Substring(4, 2));
                    double val = DataFileIO.stringToValue(line.Substring(9));

                    // The series is created on the first kept line. For example, a first line of
                    // 1990-11 and a last of 1991-02 give (1991 - 1990) * 12 + 2 - 11 + 1 = 4
                    // months. If every line was dropped, timeSeries stays null.
                    if (timeSeries == null)
                    {
                        timeSeries = new TimeSeries();
                        string lastLine = lines[lines.Count - 1];
                        int lastYear = Convert.ToInt32(lastLine.Substring(0, 4));
                        int lastMonth = Convert.ToInt32(lastLine.Substring(4, 2));
                        startYear = year;
                        startMonth = month;
                        timeSeries.init(new DateTime(year, month, 1), TimeStep.Monthly, (lastYear - year) * 12 + lastMonth - month + 1);
                    }

                    // This is the offset in months from the start: 1991-02 gives 12 + 2 - 11 = 3.
                    // Months that were dropped get no value here.
                    timeSeries[(year - startYear) * 12 + month - startMonth] = val;

                    timeSeries.name = _header;
                }
            }

            finally
            {
                sr.Close();
            }
        }

        //constraint: data must be monthly
        public override void save(FileWriter writer)
        {
            // Both checks run before anything is written, so a missing or non-monthly series
            // throws with no output.
            string filename = writer.FileName;

            checkHasTimeSeries();
            checkTimeStep();

            StreamWriter sw = null;

            try
            {
                sw = new StreamWriter(writer.fileStream());
                writeHeader(sw, DataFileIO.shortName(filename));

                StringBuilder sb = new StringBuilder("");

                string nl = sw.NewLine;

                for (int i = 0; i < timeSeries.count(); i++)
                {
                    string monthLine = "";
                    DateTime thisMonth = timeSeries.timeForItem(i);
                    // For example, November 1990 gives "1990 11      " followed by the value.
                    // Months 1–9 get an extra space, so the value always starts at the same
                    // column.
                    monthLine = thisMonth.Year.ToString();

                    if (thisMonth.Month <= 9)
                        monthLine += " ";
                    monthLine += thisMonth.Month.ToString();
                    monthLine += "      ";
                    monthLine += DataFileIO.valueToString(timeSeries[i]);

                    sb.Append(monthLine + nl);
                }
                sw.Write(sb.ToString());
            }
            finally
            {
                if (sw != null)
                    sw.Close();
            }
        }
        /// <summary>
        /// Writes "Date  " followed by the file's short name; load reads this line back as the
        /// series name.
        /// </summary>
        private void writeHeader(StreamWriter sw, String fileName)
        {
            StringBuilder headerBlob = new StringBuilder("Date  " + fileName);
            headerBlob.Append(Environment.NewLine);
            sw.Write(headerBlob.ToString());
        }

        private void checkTimeStep()
        {
            if (timeSeries.timeStep != TimeStep.Monthly)
            {
                throw new System.ArgumentException(
                    "NSFM time series I/O cannot save time step " + timeSeries.timeStep.Name,
                    "timeSeries"
                    );
            }
        }

        private void checkHasTimeSeries()
        {
            if (timeSeries == null)
            {
                throw new System.ArgumentNullException(
                    "timeSeries",
                    "The NSFM time series I/O has no time series to save"
                    );
            }
        }

        #endregion
    }

}
