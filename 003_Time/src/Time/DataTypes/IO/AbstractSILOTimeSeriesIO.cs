using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using TIME.Core;

namespace TIME.DataTypes.IO
{
    /// <summary>
    /// Base of the SILO daily climate formats. A file has header lines, the last of which names
    /// the columns ("Date Day T.Max T.Min Rain ..."), then one line per day that starts with the
    /// date as yyyyMMdd. Each numeric column other than Date and Day becomes a daily time series
    /// named after its column.
    /// </summary>
    public abstract class AbstractSILOTimeSeriesIO : BasicTimeSeriesIO
    {
        private const string DATE_FORMAT = "yyyyMMdd";

        /// <summary>
        /// The first series whose name, in lower case, starts with prefix; null when none does.
        /// </summary>
        protected TimeSeries TimeSeriesLowerCaseStarting(string prefix)
        {
            foreach (TimeSeries ts in _dataSets)
            {
                if (ts.name != null && ts.name.ToLower().StartsWith(prefix))
                    return ts;
            }
            return null;
        }

        private static bool isDataLine(string[] bits)
        {
            DateTime d;
            return bits.Length > 0 && DateTime.TryParseExact(bits[0], DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out d);
        }

        public override void load(FileReader reader)
        {
            _dataSets.Clear();
            StreamReader sr = new StreamReader(reader.fileStream());
            string[] names = new string[0];
            string line;
            string[] bits = null;
            while ((line = sr.ReadLine()) != null)
            {
                bits = splitOnWhitespace(line.Trim('"', ' ', '\t'));
                if (isDataLine(bits))
                    break;
                if (bits.Length > 0)
                    names = bits;
            }
            if (line == null)
                throw new LoadDataFileIOException(this, "No data found in " + reader.FileName, "");

            DateTime start = DateTime.ParseExact(bits[0], DATE_FORMAT, CultureInfo.InvariantCulture);
            List<int> columns = new List<int>();
            for (int i = 1; i < bits.Length; i++)
            {
                double v;
                bool isDay = i < names.Length && names[i].ToLower() == "day";
                if (!isDay && _doubleFormatter.tryParse(bits[i], out v))
                    columns.Add(i);
            }
            List<double>[] values = new List<double>[columns.Count];
            for (int c = 0; c < columns.Count; c++)
                values[c] = new List<double>();

            DateTime date = start;
            int lineNumber = 0;
            while (line != null)
            {
                bits = splitOnWhitespace(line);
                if (bits.Length > 0)
                {
                    lineNumber++;
                    if (DateTime.ParseExact(bits[0], DATE_FORMAT, CultureInfo.InvariantCulture) != date)
                        throw new LoadDataFileIOException(this, "Days missing or out of order",
                            "data line " + lineNumber + " is: " + truncateLine(line));
                    for (int c = 0; c < columns.Count; c++)
                        values[c].Add(stringToValue(bits[columns[c]]));
                    date = date.AddDays(1);
                }
                line = sr.ReadLine();
            }

            for (int c = 0; c < columns.Count; c++)
            {
                TimeSeries ts = new TimeSeries(start, TimeStep.Daily, values[c].ToArray());
                int col = columns[c];
                ts.name = col < names.Length ? names[col] : shortName(reader.FileName) + "-Column" + col;
                _dataSets.Add(ts);
            }
        }

        /// <summary>
        /// Writes the daily series given through use side by side, from the first series' start,
        /// with a header line of their names.
        /// </summary>
        public override void save(FileWriter writer)
        {
            TimeSeries[] all = series;
            foreach (TimeSeries ts in all)
            {
                if (!ts.timeStep.isSameTimeStepAs(TimeStep.Daily))
                    throw new DataFileIOException(this, "SILO files hold daily time series; " + ts.name + " has time step " + ts.timeStep.Name);
            }
            StreamWriter sw = new StreamWriter(writer.fileStream());
            sw.Write("Date Day");
            foreach (TimeSeries ts in all)
                sw.Write(" " + (string.IsNullOrEmpty(ts.name) ? "Value" : ts.name.Replace(' ', '_')));
            sw.Write(_newLine);
            for (int i = 0; i < all[0].count(); i++)
            {
                DateTime date = all[0].timeForItem(i);
                sw.Write(date.ToString(DATE_FORMAT, CultureInfo.InvariantCulture) + " " + date.DayOfYear);
                foreach (TimeSeries ts in all)
                    sw.Write(" " + valueToString(ts[date]));
                sw.Write(_newLine);
            }
            sw.Flush();
        }
    }
}
