/*
 * Converts between AWBM text files and daily TimeSeries objects, where each line holds one
 * calendar month: a day count, that many values, then the year and month. Loading first opens the
 * file on its own to take the start date from the year and month at the end of the first line. It
 * then rereads the file through the reader's stream and joins every line's values, in order, into
 * one daily series starting on that date. Saving pads a copy of the series to whole months and
 * writes one line per month in the same layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TIME.Core;
using TIME.Core.Exceptions;
using TIME.Core.Metadata;

namespace TIME.DataTypes.IO
{
    /// <summary>
    /// Reads/Writes AWBM files into and out of TimeSeries objects.
    /// </summary>
    [Ignore]
    public class AWBMDailyTimeSeriesIO : BasicTimeSeriesIO
    {

        public override string description()
        {
            return "AWBM Daily Time Series";
        }

        public override string filter()
        {
            return ".awb";
        }

        /// <summary>
        /// Reads only the first line and returns the first day of its month. The token count must
        /// equal the day count plus three (the count, the values, the year and the month), so a
        /// January line such as '31 v1 … v31 2001 1' has 34 tokens. A non-numeric first token
        /// throws from int.Parse, not as a LoadDataFileIOException.
        /// </summary>
        private DateTime tryFindDates(string filename)
        {
            StreamReader sr = null;
            string firstLine = string.Empty;
            try
            {
                sr = File.OpenText(filename);
                firstLine = sr.ReadLine();
            }
            finally
            {
                if (sr != null)
                    sr.Close();
            }

            string[] sy = StringHelper.split(firstLine, " ", true);
            int daysInMonth = int.Parse(sy[0]);

            if (sy.Length == daysInMonth + 3)
            {
                // the year and month are the last two entries of the first line

                DateTime dt;
                int n = sy.Length;
                string o = "Year: '" + sy[n - 2] + "' month: '" + sy[n - 1] + "'";
                try
                {
                    dt = new DateTime(int.Parse(sy[n - 2]), int.Parse(sy[n - 1]), 1);
                }
                catch
                {
                    throw new LoadDataFileIOException(this,
                        "Incorrect year and month specifications on the first line", o);
                }
                // Rejects a first line whose day count disagrees with the calendar; for example,
                // '28 … 2000 2' fails because February 2000 has 29 days.
                if (DateTime.DaysInMonth(dt.Year, dt.Month) != daysInMonth)
                    throw new LoadDataFileIOException(this,
                        "Inconsistent date specifications on first line",
                        o + " but number of days is " + daysInMonth);
                return dt;
            }
            else
                throw new LoadDataFileIOException(this,
                    "Missing year/month specification on the first line, or ill-formed line",
                    firstLine);
        }
        public override void load(FileReader reader)
        {
            string filename = reader.FileName;
            // A missing file returns silently and leaves any series already held unchanged.
            if (!File.Exists(filename))
                return;
            DateTime start = this.tryFindDates(filename);
            StreamReader sr = null;
            try
            {
                sr = new StreamReader(reader.fileStream());
                List<double> dtList = new List<double>(365);
                string ln = sr.ReadLine();
                // Reading stops at the end of the stream, at the first empty line or at an '<EOF>'
                // line. The year and month at the end of later lines are never read, so the months
                // are taken to follow one another without gaps from the start date.
                while (ln != null && ln.Length > 0 && ln != "<EOF>")
                {
                    string[] a = DataFileIO.splitOnWhitespace(ln);
                    // Only the n tokens after the count are values; the trailing year and month
                    // tokens are skipped.
                    int n = int.Parse(a[0]);
                    for (int i = 1; i <= n; i++)
                        dtList.Add(DataFileIO.stringToValue(a[i]));
                    ln = sr.ReadLine();
                }
                this.timeSeries = new TimeSeries(dtList.Count);
                this.timeSeries.init(start, TimeStep.Daily, dtList.Count);
                for (int i = 0; i < dtList.Count; i++)
                    this.timeSeries[i] = dtList[i];
                this.timeSeries.name = DataFileIO.shortName(filename);
            }
            finally
            {
                if (sr != null)
                    sr.Close();
            }
        }

        private string missingDatesMsg(string filename)
        {
            return "AWBM file (" + DataFileIO.shortName(filename) + "): missing dates specifications";
        }

        public override void save(FileWriter writer)
        {
            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(writer.fileStream());
                TimeSeries o = this.timeSeries;
                if (o == null) throw new NullReferenceException(".awb file time series is a null reference");
                if (!o.timeStep.isSameTimeStepAs(TimeStep.Daily))
                    throw new DataFileIOException(this, "Can save only daily time series, but was given a time series " +
                        "of time step " + o.timeStep.Name);

                // pad out to whole months
                DateTime start = TimeTools.FirstDayOfMonth(o.Start);
                DateTime end = TimeTools.LastDayOfMonth(o.End);
                // Padding works on a copy, so the caller's series is not extended; a series
                // running from 15 Jan to 10 Feb 2001 is written as 1 Jan to 28 Feb.
                o = (TimeSeries)o.copy();
                o.pad(start, end);

                // If we have filled in time series, then first date on the first line should
                // be the first of a month. We will just write out everything at ASCII double precision,
                // since everything is in terms of double anyway.
                DateTime dt = o.Start;
                sw.Write(this.startLine(dt));
                int n = o.itemCount();
                for (int i = 0; i < n; i++)
                {
                    dt = o.timeForItem(i);
                    sw.Write(DataFileIO.valueToString(o[i]) + " ");
                    // Each value is followed by a space, so at a month end the 'yyyy MM' tag is
                    // appended after it and the line is closed.
                    if (this.isLastDayOfMonth(dt))
                    {
                        sw.Write((this.endLine(dt) + Environment.NewLine));
                        // A new line with its day count is opened only if days remain, so the file
                        // never ends with a bare count.
                        if (dt < o.End)
                            sw.Write(this.startLine(dt.AddDays(1)));
                    }
                }
            }
            finally
            {
                if (sw != null)
                    sw.Close();
            }
        }

        /// <summary>
        /// Adding one day changes the month only on a month's last day; for example, 31 Jan becomes
        /// 1 Feb.
        /// </summary>
        private bool isLastDayOfMonth(DateTime d)
        {
            DateTime d2 = d.AddDays(1.0);
            return (d2.Month != d.Month);
        }

        private string startLine(DateTime d)
        {
            return DateTime.DaysInMonth(d.Year, d.Month) + " ";
        }

        /// <summary>
        /// The "yyyy MM" format gives the year and the zero-padded month as two tokens, which
        /// tryFindDates parses back with int.Parse.
        /// </summary>
        private string endLine(DateTime d)
        {
            return d.ToString("yyyy MM");
        }
    }
}
