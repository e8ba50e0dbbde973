/*
 * Reads and writes SWAT daily precipitation text with one or more series side by side. Loading
 * skips four header lines and takes the series count from the width of the first data line. Each
 * line then gives a 7-digit year and day-of-year date followed by 5-character value fields, and
 * the per-series lists go to buildTimeSeries. Saving writes a four-line header, then date-stamped
 * values from every series.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TIME.Core.Metadata;

namespace TIME.DataTypes.IO
{
    /// <summary>
    /// This IO will read SWAT PCP timeseries files.
    /// </summary>
    public class SwatPCPTimeSeriesIO : BasicTimeSeriesIO
    {   
        #region DataFileIO Members
        public override string description()
        {
            return "Swat Daily Time Series";
        }

        public override string filter()
        {
            return ".pcp";
        }
        #endregion
        #region Data Loading

        #region Load related helper methods

        /// <summary>
        /// Parses a 4-digit year and a 3-digit day of year and strips them from line. For example,
        /// "2001032..." gives 31 December 2000 plus 32 days, which is 1 February 2001. On a parse
        /// failure it returns DateTime.MinValue and leaves line unchanged.
        /// </summary>
        protected DateTime dailyDate(ref string line)
        {
            try
            {
                DateTime dat;
                int year = int.Parse(line.Substring(0, 4));
                int doy = int.Parse(line.Substring(4, 3));
                dat = new DateTime(year - 1, 12, 31);
                dat = dat.AddDays(doy);
                line = line.Substring(7, line.Length - 7);
                return dat;
            }
            catch
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Appends one value to each list, taking consecutive 5-character fields from the line
        /// with trailing blanks removed; an unparsable field, or a line that runs out
        /// early, adds nullval instead.
        /// </summary>
        protected void dailySwatValues(List<double>[] values, string line, double nullval)
        {
            string vals = line;
            string val = "";
            int i = 0;

            vals = vals.TrimEnd();
            for (i = 0; i < values.Length; i++)
            {

                if (vals != "")
                {
                    int w = Math.Min(5, vals.Length);
                    val = vals.Substring(0, w);
                    vals = vals.Substring(w, vals.Length - w);
                    double v;
                    if (_doubleFormatter.tryParse(val, out v))
                    {
                        values[i].Add(v);
                    }
                    else
                    {
                        values[i].Add(nullval);
                    }
                }
                else
                {
                    values[i].Add(nullval);
                }
            }//endfor nSeries
        }
        #endregion

        public override void load(FileReader reader)
        {
            string fname = reader.FileName;
            double nullValue = -99;
            string line;
            List<DateTime> dates = new List<DateTime>();
            List<double>[] values = null;
            StreamReader sr = null;
            try
            {
                sr = new StreamReader(reader.fileStream());
                //read the four header lines
                sr.ReadLine();
                sr.ReadLine();
                sr.ReadLine();
                sr.ReadLine();
                line = sr.ReadLine();
                int nSeries = -1;
                while (line != null)
                {
                    line = line.Trim();
                    if (nSeries == -1)
                    {
                        // The first data line fixes the series count as (length - 7) / 5, so a
                        // trimmed line of 22 characters gives 3 series.
                        nSeries = getNumSeries(line.Trim());
                        values = new List<double>[nSeries];
                        for (int i = 0; i < nSeries; i++)
                        {
                            values[i] = new List<double>();
                        }
                    }
                    // dailyDate removes the date from line before the values are split off.
                    dates.Add(dailyDate(ref line));
                    dailySwatValues(values, line, nullValue);
                    line = sr.ReadLine();
                }
                // Only the first and last dates are passed on, so data lines are taken as
                // consecutive days, and at least one data line is needed for dates[0].
                buildTimeSeries(dates[0], dates[dates.Count - 1], TimeStep.Daily, values, fname, nullValue);
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }
            }
        }
        #endregion
        #region Saving

        protected int getNumSeries(string firstLine)
        {
            return (firstLine.Length - 7) / 5;
        }

        public override void save(FileWriter writer)
        {
            int numSeries = dataSets.Length;
            string floatWid = "00.00";
            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(writer.fileStream());
                // With no data sets the file is left empty.
                if (numSeries == 0)
                {
                    sw.Close();
                    return;
                }
                //rainfall file header
                sw.WriteLine(timeSeries.name);
                // The latitude, longitude and elevation rows carry only placeholder text, one
                // block per series.
                sw.WriteLine("Lati   " + pad(floatWid, numSeries));
                sw.WriteLine("Long   " + pad(floatWid, numSeries));
                sw.WriteLine("Elev   " + pad("  000", numSeries));
                System.Text.StringBuilder line = new System.Text.StringBuilder("");
                string newLine = sw.NewLine;
                int count = timeSeries.count();
                TimeSeries[] all = series;
                for (int i = 0; i < count; i++)
                {
                    DateTime dat = all[0].timeForItem(i);
                    // Each row gets one line of year and day of year followed by every series value
                    // in the form 000.0; for example, 4.2 on 1 February 2001 gives "2001032004.2". The
                    // row count comes from timeSeries and indexes every series.
                    line.Append(dat.Year.ToString("D4") + dat.DayOfYear.ToString("D3"));
                    for (int j=0;j < numSeries;j++) 
                    {
                        TimeSeries ts = all[j];
                        line.Append(ts[i].ToString("000.0"));
                    }//end for each series
                    line.Append(newLine);
                }//end for i
                sw.Write(line.ToString());
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Repeats padding count times; for example, pad("00.00", 3) gives "00.0000.0000.00".
        /// </summary>
        private string pad(string padding, int count)
        {
            System.Text.StringBuilder buffer = new System.Text.StringBuilder();
            for (int i = 0; i < count; i++)
            {
                buffer.Append(padding);
            }
            return buffer.ToString();
        }
        #endregion
    }//end class SwatTimeSeriesPcpIO
}//end namespace
