/*
 * Reads a daily file that has several value columns into daily time series. The first line is
 * skipped, and each following line, up to a blank line or the end, gives one date and one value
 * per column. Dates go into dates and values into one list per column, and buildTimeSeries turns
 * them into series that span the first to the last date.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TIME.Core.Metadata;
using TIME.Core;

namespace TIME.DataTypes.IO
{
    [Ignore]
    public class MultipleDailyTimeSeriesIO : BasicTimeSeriesIO, IDisposable
    {
        List<DateTime> dates = new List<DateTime>();
        int lineNumber;
        StreamReader sr;
        List<double>[] values;

        public override string description()
        {
            return "Multiple Daily TimeSeries IO";
        }

        public override string filter()
        {
            return ".mddat";
        }

        public override void load(FileReader reader)
        {
            string filename = reader.FileName;
            sr = new StreamReader(reader.fileStream());
            sr.ReadLine();

            string line = sr.ReadLine();
            line = line.Trim();

            do
            {
                readDate(line);

                readData(stripDateOffLine(line));

                lineNumber++;
                line = sr.ReadLine();
                if (line == null) break;
                line = line.Trim();
            } while (line != "");

            DateTime timeStart = dates[0];
            DateTime timeEnd = dates[dates.Count - 1];
            buildTimeSeries(timeStart, timeEnd, TimeStep.Daily, values, filename, Data.DEFAULT_NULL_VALUE);
        }

        /// <summary>
        /// Drops the first eight characters, which hold the four-digit year and the two-digit month
        /// and day that readDate parses.
        /// </summary>
        private string stripDateOffLine(string line)
        {
            line = line.Substring(8);
            return line.Trim();
        }

        /// <summary>
        /// The first line fixes the column count at one less than its field count, so with fields
        /// "1.2 3.4 5.6" only the first two columns are kept. A field that fails to parse adds
        /// nothing to its column for that line.
        /// </summary>
        private void readData(string line)
        {
            string[] bits = splitOnWhitespace(line);
            if (values == null)
                values = new List<double>[bits.Length - 1];
            for (int i = 0; i < values.Length; i++)
            {
                double val;
                if (double.TryParse(bits[i], out val))
                {
                    if (values[i] == null)
                        values[i] = new List<double>();
                    values[i].Add(val);
                }
            }
        }

        /// <summary>
        /// For example, "20010315 ..." gives 15 March 2001.
        /// </summary>
        private void readDate(string line)
        {
            DateTime thisDate = new DateTime(
                int.Parse(line.Substring(0, 4)),
                int.Parse(line.Substring(4, 2)),
                int.Parse(line.Substring(6, 2))
                );
            dates.Add(thisDate);
        }

        public override void save(FileWriter writer)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual void Dispose()
        {
        }
    }
}
