/*
 * Reads and writes daily time series as text lines holding year, month, day and value, separated
 * by whitespace. Saving walks the current series item by item. Loading first collects every parsed
 * line as an entry, then builds a daily series from the first entry's date to the last entry's
 * date and copies the values in by date. The helpers only wrap the entry list, and load resets
 * that list on each call.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace TIME.DataTypes.IO
{
    /// <summary>
    /// Represents the SpaceDelimitedDailyTimeSeriesIO.  Used as a way for
    /// TIME to access loading and saving with toolbox.
    /// </summary>
    public class SpaceDelimitedDailyTimeSeriesIO : BasicTimeSeriesIO
    {
        /// <summary>
        /// Holds the entries parsed by the latest load, in file order; it is null until load runs,
        /// so the helpers below work only during or after a load.
        /// </summary>
        private List<Entry> _entriesRead;

        /// <summary>
        /// Number of entries read.
        /// </summary>
        private int numReadEntries
        {
            get { return _entriesRead.Count; }
        }

        #region DataFileIO Members

        public override string description()
        {
            return "Space delimited time series";
        }

        public override string filter()
        {
            return ".sdt";
        }

        public override void save(FileWriter writer)
        {
            StreamWriter sw = null;

            // Any step other than daily is rejected before the output stream is opened, so nothing
            // is written.
            if (!timeSeries.timeStep.isSameTimeStepAs(TimeStep.Daily))
            {
                throw new DataFileIOException(this, GetType() + " saves only daily time series. The time " +
                    "series to save has a time step of: " + timeSeries.timeStep.Name);
            }

            try
            {
                sw = new StreamWriter(writer.fileStream());
                {
                    string line;

                    for (int i = 0; i < timeSeries.count(); i++)
                    {
                        DateTime dt = timeSeries.timeForItem(i);
                        // Date parts carry no zero padding, so 1 February 2001 starts the line
                        // "2001 2 1 ", followed by the value text from valueToString.
                        line = dt.Year.ToString() +
                        " " + dt.Month.ToString() +
                        " " + dt.Day.ToString() +
                        " " + valueToString(timeSeries[i]);
                        sw.WriteLine(line);
                    }
                }
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }

        }

        public override void load(FileReader reader)
        {
            string fileName = reader.FileName;
            _entriesRead = new List<Entry>();
            StreamReader sr = null;
            try
            {
                DateTime dat;
                sr = new StreamReader(reader.fileStream());
                string line = sr.ReadLine();
                // Reading stops at end of file or at the first line that is empty before trimming;
                // a line of only spaces trims to empty and is skipped instead.
                while ((line != null) && (line != ""))
                {
                    line = line.Trim();
                    string[] items;
                    if (line != "")
                    {
                        items = splitOnWhitespace(line);
                        // Fields 0 to 2 are year, month and day, and field 3 is the value; extra
                        // fields are ignored.
                        dat = new DateTime(Int32.Parse(items[0]), Int32.Parse(items[1]), Int32.Parse(items[2]), 0, 0, 0);
                        addEntry(dat, stringToValue(items[3]));
                    }
                    line = sr.ReadLine();
                }
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }
            }
            timeSeries = new TimeSeries();
            // The span runs from the first to the last entry in file order, so the lines must be
            // in date order; with no entries, firstEntry fails on the empty list.
            timeSeries.init(firstEntry().when, lastEntry().when, TimeStep.Daily);
            foreach(Entry anEntry in _entriesRead)
            {
                // Values are placed by date, so a repeated day keeps its last value, and days
                // missing from the file keep whatever init gave them.
                timeSeries[anEntry.when] = anEntry.val;
            }
            timeSeries.name = shortName(fileName);
        }
        #endregion

        #region Helper Methods
        
        /// <summary>
        /// Get the item at the given index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private Entry entryAt(int index)
        {
            return _entriesRead[index];
        }

        /// <summary>
        /// Get the last entry.
        /// </summary>
        /// <returns></returns>
        private Entry lastEntry()
        {
            return entryAt(numReadEntries - 1);
        }

        /// <summary>
        /// Get the first entry.
        /// </summary>
        /// <returns></returns>
        private Entry firstEntry()
        {
            return entryAt(0);
        }

        /// <summary>
        /// Add an item to the time series being loaded.
        /// </summary>
        /// <param name="when">Datetime of item.</param>
        /// <param name="value">Value.</param>
        private void addEntry(DateTime when, double value)
        {
            _entriesRead.Add(new Entry(when, value));
        }

        #endregion
    }
}
