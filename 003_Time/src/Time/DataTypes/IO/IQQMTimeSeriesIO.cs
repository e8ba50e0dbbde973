/*
 * Reads and writes time series as fixed-width text: a header of keyed lines (Title, Units, Date
 * with Interval), then daily year blocks, one row per year for monthly data, or year/value lines
 * for annual data. On load, parseHeader consumes lines up to and including the one after the Date
 * line and yields units, title, step and date range. One of three readers then turns the remaining
 * lines into a flat list of values, which copy places into a TimeSeries starting at the header
 * start date. On save, nulls and negatives become -1, header() is written, then the year sections
 * are built; daily and monthly sections each get a power-of-ten factor from
 * findNecessaryMultiplier that values are divided by, written as "Factor=" so the reader
 * multiplies them back. The instance field _multiplier, taken from a "*" in the Units line, is the
 * fallback factor for rows and year lines that carry none.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Text;
using TIME.Core;
using TIME.Core.Exceptions;
using TIME.Core.Units;

namespace TIME.DataTypes.IO
{
    /// <summary>
    /// The timeSeries field that load sets and save reads, and the shared _newLine and
    /// _doubleFormatter, come from BasicTimeSeriesIO.
    /// </summary>
    public class IQQMTimeSeriesIO : BasicTimeSeriesIO
    {
        // Format: FORTRAN-generated EXE
        // Site: Berembed EXE
        // Type: BORE
        // Units: M
        // Date : 1/01/1918  to 19/10/2004  Interval :Daily (DAILY = 0)
        // Title: 042085 Vale of Clwyd 1918-2004   (Exist-44   OOS- 49.)
        //
        //   1918
        // Jan      1      2      3      4      5      6      7      8      9     10     11     12     13     14     15     16     17     18     19     20     21     22     23     24     25     26     27     28     29     30     31  Total
        // NOV 1994=     24.50    24.50    24.51    24.51    24.52    24.53    24.53    24.54    24.55    24.56    24.56    24.57    24.58    24.59    24.60    24.60    24.61    24.60    24.60    24.61    24.61    24.61    24.61    24.62    24.62    24.63    24.63    24.64    24.64    24.64    24.65     734.09
        // DEC 1994=     24.65    24.66    24.67    24.67    24.68    24.69    24.69    24.70    24.71    24.72    24.72    24.73    24.73    24.74    24.74    24.63    24.76    24.76    24.77    24.77    24.78    24.78    24.79    24.79    24.79    24.80    24.80    24.81    24.81    24.81    24.82    764.48
        protected static readonly CultureInfo _australianCulture;
        /// <summary>
        /// Custom exponent format for the written factor: 0.01 prints as "1.0E-02" and 1000000 as
        /// "1.0E06".
        /// </summary>
        protected static string _customFactorFormat;
        /// <summary>
        /// Column widths for a daily month row: 3 for the month label, 7 for each of the 31 day
        /// columns, 9 for the total. The 33 entries match the 33 columns arrayForYear allocates per
        /// row.
        /// </summary>
        protected static int[] _dailyTabulation;
        /// <summary>
        /// Header row of the daily table: a blank label cell, day numbers 1 to 31 and "Total",
        /// right-aligned with _dailyTabulation.
        /// </summary>
        protected static string _daysHeader;
        /// <summary>
        /// Matches a '?' anywhere in a token, so valueFor treats both "-1?" and any other
        /// '?'-marked token as missing.
        /// </summary>
        protected static Regex _missingValue;
        /// <summary>
        /// Header row of the monthly table: a blank cell, the twelve month labels and "Total", laid
        /// out with _mthlyTabulation.
        /// </summary>
        protected static string _monthsHeader;
        /// <summary>
        /// Month labels written as the first cell of each daily row; readYearAndPutIn looks for the
        /// row that starts with "jan" to begin reading a year.
        /// </summary>
        protected static string[] _monthStr;
        /// <summary>
        /// Column widths for a monthly row: 4 for the year, 7 for each of the 12 months, 9 for the
        /// total, and 16 for the optional factor text.
        /// </summary>
        protected static int[] _mthlyTabulation;
        protected static Regex _oneMthLine;
        /// <summary>
        /// Matches a line whose first character is a digit; readMonthlyTimeSeries skips lines until
        /// one matches, since each monthly data row begins with its year.
        /// </summary>
        protected static Regex _oneYearLine;
        /// <summary>
        /// Dashed rule written above and below each table header and below the daily rows: four
        /// spaces, 227 dashes, then _newLine.
        /// </summary>
        protected static string _separator;
        /// <summary>
        /// Case-insensitive match for a line beginning with "year", which newYearSection treats as
        /// the start of a daily year block.
        /// </summary>
        protected static Regex _yearSection;

        /// <summary>
        /// Fallback scale factor for findFactor. getUnits sets it from a Units line such as
        /// "ML/d*1000"; it stays 1 when the Units line has no "*" or the number after it fails to
        /// parse.
        /// </summary>
        protected double _multiplier = 1;

        /// <summary>
        /// Width of the title field: header pads or cuts the name to exactly this many characters,
        /// and getTitle keeps at most this many.
        /// </summary>
        public const int LENGTH_TITLE_FIELD = 46;

        /// <summary>
        /// Cap on the refining steps for a single value in findNecessaryMultiplier before it
        /// throws.
        /// </summary>
        public const int MAX_LOOP_LOOKING_FACTOR = 400;

        /// <summary>
        /// Values below zero are missing: preProcessForIQQMFile writes them as -1, and valueFor
        /// returns the null value for plain negative numbers.
        /// </summary>
        public const double MISSING_BELOW_THRESHOLD = 0.0;

        /// <summary>
        /// Scale factor meaning "no scaling"; findNecessaryMultiplier returns it, and
        /// monthlySectionForYear omits the factor column when the multiplier equals it.
        /// </summary>
        public const double ONE = 1.0;

        /// <summary>
        /// Builds the shared regexes, column widths, header rows and separator once, before any
        /// instance is used.
        /// </summary>
        static IQQMTimeSeriesIO()
        {
            _australianCulture = new CultureInfo("en-AU");
            _customFactorFormat = "0.0E00";
            _dailyTabulation = new int[33];
            _dailyTabulation[0] = 3;
            for (int i = 1; i < 32; i++)
            {
                _dailyTabulation[i] = 7;
            }

            _dailyTabulation[32] = 9;

            _mthlyTabulation = new int[15];
            _mthlyTabulation[0] = 4;
            for (int j = 1; j < 13; j++)
            {
                _mthlyTabulation[j] = 7;
            }

            _mthlyTabulation[13] = 9;
            _mthlyTabulation[14] = 16;

            _monthStr = new[] {"Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec"};

            List<string> headerElements = new List<string>();
            headerElements.Add(" ");
            for (int i = 1; i < 32; i++)
            {
                headerElements.Add(i.ToString());
            }

            headerElements.Add("Total");
            string[] firstSubArray = headerElements.ToArray();
            var arrayOfArrays = new[] {firstSubArray};
            // Renders the single header row through the same tabular helper and widths as the data
            // rows, so the day numbers line up over their columns.
            _daysHeader = StringHelper.ToStringTabular(arrayOfArrays, TextAlign.Right, _dailyTabulation);

            headerElements.Clear();
            headerElements.Add(" ");
            for (int i = 0; i < _monthStr.Length; i++)
            {
                headerElements.Add(_monthStr[i]);
            }

            headerElements.Add("Total");
            firstSubArray = headerElements.ToArray();
            arrayOfArrays = new [] {firstSubArray};
            _monthsHeader = StringHelper.ToStringTabular(arrayOfArrays, TextAlign.Right, _mthlyTabulation);

            _separator = "    ";
            // The 227 dashes give the length of the rule line written around each table.
            for (int i = 0; i < 227; i++)
            {
                _separator += "-";
            }

            _separator += _newLine;

            _missingValue = new Regex(@"\?");

            _oneMthLine = new Regex("^[(Jan)(Feb)(Mar)(Apr)(May)(Jun)(Jul)(Aug)(Sep)(Oct)(Nov)(Dec)]",
                                    RegexOptions.IgnoreCase);
            _yearSection = new Regex(@"^year", RegexOptions.IgnoreCase);
            _oneYearLine = new Regex(@"(^[0-9])+");
        }

        public IQQMTimeSeriesIO()
        {
            // Sets the line ending used by header, the section builders and strYearlyTotal.
            _newLine = Environment.NewLine; 
        }

        public static string separator
        {
            get { return _separator; }
        }

        #region IIO Members

        /// <summary>
        /// Resets the result, reads the header, picks a reader by the interval it found, then
        /// attaches units and title. The stream is closed in the finally block even if parsing
        /// throws.
        /// </summary>
        public override void load(FileReader reader)
        {
            Unit u = null;
            // Resetting first means a file that ends inside its header leaves an empty series, not
            // one left over from an earlier load.
            timeSeries = new TimeSeries();
            TimeSeries ts = new TimeSeries();
            StreamReader sr = null;
            try
            {
                sr = new StreamReader(reader.fileStream());

                TimeStep tstep;
                string title;
                DateTime sDate;
                DateTime eDate;
                // A null result means the stream ended before a line followed the Date line, so
                // there is no data to read.
                string strTS = parseHeader(sr, out u, out tstep, out title, out sDate, out eDate);
                if (strTS == null)
                {
                    return;
                }

                // An interval the header parser does not map leaves it at Daily, so one of these
                // three branches always runs.
                if (tstep.Equals(TimeStep.Daily))
                {
                    ts = readDailyTimeSeries(sr, ref ts, sDate, eDate);
                }
                else if (tstep.Equals(TimeStep.Monthly))
                {
                    ts = readMonthlyTimeSeries(sr, ref ts, sDate);
                }
                else if (tstep.Equals(TimeStep.Annual))
                {
                    ts = readAnnualTimeSeries(sr, ref ts, sDate);
                }

                ts.units = u;
                ts.name = title;
                timeSeries = ts;
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }
            }
        }

        /// <summary>
        /// Writes the header and then the sections for the series' step; does nothing when no
        /// series has been given through useData.
        /// </summary>
        public override void save(FileWriter writer)
        {
            if (timeSeries == null)
            {
                return;
            }

            // Works on a copy in which null and negative values are already -1. The header still
            // reads name, units and dates from the unmodified series.
            TimeSeries ts = preProcessForIQQMFile(timeSeries);

            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(writer.fileStream());
                StringBuilder sb = new StringBuilder();
                sb.Append(header());

                // The branch is chosen from the unmodified series; the copy from blankData is
                // assumed to share its step.
                if (timeSeries.timeStep.Equals(TimeStep.Daily))
                {
                    buildDaily(sb, ts);
                }
                else if (timeSeries.timeStep.Equals(TimeStep.Monthly))
                {
                    buildMonthly(sb, ts);
                }
                else if (timeSeries.timeStep.Equals(TimeStep.Annual))
                {
                    buildYearly(sb, ts);
                }

                sw.WriteLine(sb.ToString());
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }
        }

        protected override void useData(Data d)
        {
            if (d is TimeSeries)
            {
                timeSeries = (TimeSeries)d;
            }
        }

        #endregion

        #region IFileIO Members

        public override string description()
        {
            return "IQQM Time Series";
        }

        public override string filter()
        {
            return ".iqqm";
        }

        #endregion

        #region private write methods

        /// <summary>
        /// Copies the series, writing -1 for every value that is negative or equals the null value.
        /// For example, with null value -9999, the values 5, -9999 and -3 become 5, -1 and -1.
        /// </summary>
        private TimeSeries preProcessForIQQMFile(TimeSeries timeSeries)
        {
            double val;
            double nullVal = timeSeries.NullValue;
            int iqqmNullVal = -1;
            TimeSeries newTs = (TimeSeries)timeSeries.blankData();

            int count = newTs.count();
            for (int i = 0; i < count; i++)
            {
                val = timeSeries[i];
                if ((val < MISSING_BELOW_THRESHOLD) || (val == nullVal))
                {
                    newTs[i] = iqqmNullVal;
                }
                else
                {
                    newTs[i] = val;
                }
            }

            return newTs;
        }

        /// <summary>
        /// Emits one complete Jan–Dec block per calendar year touched by the series; for a series
        /// spanning parts of three years that is three blocks. Days outside the series are written
        /// as "-1?".
        /// </summary>
        private void buildDaily(StringBuilder sb, TimeSeries timeSeries)
        {
            if (sb == null)
            {
                return;
            }

            DateTime sDate = timeSeries.Start;
            DateTime eDate = timeSeries.End;

            DateTime currentStart = new DateTime(sDate.Year, 1, 1);
            while (currentStart <= eDate)
            {
                // Each block is built for the whole calendar year, whatever day of that year the
                // series starts on.
                DateTime tempStart = new DateTime(currentStart.Year, 1, 1);
                sb.Append(dailySectionForYear(tempStart.Year, timeSeries));
                currentStart = currentStart.AddYears(1);
            }
        }

        /// <summary>
        /// Writes a single "Year:" range line, the month header between separators, then one row
        /// per calendar year from the start year to the end year inclusive.
        /// </summary>
        private void buildMonthly(StringBuilder sb, TimeSeries timeSeries)
        {
            if (sb == null)
            {
                return;
            }

            DateTime start = timeSeries.Start;
            DateTime end = timeSeries.End;

            int sYear = start.Year;
            int eYear = end.Year;

            sb.Append("Year:" + start.Year + " to " + end.Year + _newLine);
            sb.Append(_separator);
            sb.Append(_monthsHeader);
            sb.Append(_separator);
            for (int i = sYear; i <= eYear; i++)
            {
                sb.Append(monthlySectionForYear(i, timeSeries));
            }
        }

        /// <summary>
        /// Writes one "year value" line per item. Null values become "-1", and the text is then
        /// tabulated right-aligned.
        /// </summary>
        private void buildYearly(StringBuilder sb, TimeSeries timeSeries)
        {
            if (sb == null)
            {
                return;
            }

            StringBuilder sb1 = new StringBuilder();
            double val;
            int count = timeSeries.count();
            for (int i = 0; i < count; i++)
            {
                val = timeSeries[i];
                // Values go through DataFileIO.valueToString unscaled, which is why
                // readAnnualTimeSeries reads them with a factor of 1.
                sb1.Append(timeSeries.timeForItem(i).Year + " " + ((val == timeSeries.NullValue) ? "-1" : DataFileIO.valueToString(val)) + Environment.NewLine);
            }

            string str = StringHelper.ToStringTabular(sb1.ToString(), Environment.NewLine, " ", TextAlign.Right, true);
            // The replace works on the whole tabulated text, so every "-1" in it, not only those
            // in value cells, gains the trailing '?'.
            str = str.Replace("-1", "-1?"); // adding extra character denotes 'missing' in IQQM
            sb.Append(str);
        }

        #endregion

        #region private methods - loading data

        /// <summary>
        /// Returns the first line after the Date line, or null if the stream ends first. Defaults
        /// remain when a key is absent: Daily step, no unit, empty title, DateTime.MinValue to
        /// DateTime.MaxValue.
        /// </summary>
        protected string parseHeader(TextReader sr, out Unit units, out TimeStep tstep, out string title, out DateTime startDate, out DateTime endDate)
        {
            tstep = TimeStep.Daily;
            title = "";
            units = Unit.PredefinedUnit(CommonUnits.none);
            startDate = DateTime.MinValue;
            endDate = DateTime.MaxValue;

            // Seeds the loop with text that matches no key, so the first pass only reads a line.
            string line = "nothing";
            line = line.Trim();
            string last;
            do
            {
                last = line;
                // About example. These lines can be in any order.
                // Title: 042085 Vale of Clwyd 1918-2004   (Exist-44   OOS- 49.)
                if (line.ToLower().StartsWith("title"))
                {
                    title = getTitle(line);
                    // Units: M
                }
                else if (line.ToLower().StartsWith("units"))
                {
                    units = getUnits(line);
                    // Date : 1/01/1918  to 19/10/2004  Interval :Daily (DAILY = 0)
                }
                else if (line.ToLower().StartsWith("date"))
                {
                    startDate = getStartTS(line);
                    endDate = getEndTS(line);
                    tstep = getTimeStep(line);
                }

                // The line is read before the loop test, and the test looks at the line just
                // handled. The loop therefore stops after reading the line that follows "Date";
                // header() writes that line blank.
                line = sr.ReadLine();
                if (line == null)
                {
                    return line;
                }

                // read until we find the line starting with date - the next will be some data
                // break if the last line we read starts with date
            } while (!last.ToLower().StartsWith("date"));

            return line;
        }

        /// <summary>
        /// Lowercases the line, strips "units" and colons, and splits off an optional "*factor"
        /// into _multiplier. For "Units: ML/d*1000" this gives _multiplier 1000 and unit text
        /// "ml/d", which maps to ML/day.
        /// </summary>
        private Unit getUnits(string line)
        {
            line = line.ToLower();
            Unit u;
            string unitString = line.Replace("units", "");
            unitString = unitString.Replace(":", "");
            unitString = unitString.Trim();

            // NoUnit.instance is the unit before parsing; what remains after a failed
            // UnitParser.tryParse depends on that method.
            u = NoUnit.instance;
            //extract multiplier value.
            if (unitString.IndexOf("*") != -1)
            {
                _multiplier = 1;
                string[] split = StringHelper.split(unitString, @"\*");

                if (!_doubleFormatter.tryParse(split[1], out _multiplier))
                {
                    _multiplier = 1;
                }

                unitString = split[0];
            }

            // Prefix checks map the lowercased daily rates to fixed spellings. Any other text goes
            // to UnitParser lowercased, so case-sensitive unit names may not round-trip.
            if (unitString.ToLower().StartsWith("mm/d"))
            {
                UnitParser.tryParse("mm/day", out u);
            }
            else if (unitString.ToLower().StartsWith("ml/d"))
            {
                UnitParser.tryParse("ML/day", out u);
            }
            else
            {
                UnitParser.tryParse(unitString, out u);
            }

            return u;
        }

        /// <summary>
        /// Lowercases and strips every "title" and ':' before cutting to 46 characters. For a
        /// header line "Title: " + name padded to 46 + "Date:...", this leaves the padded name
        /// followed by "Date...". The 46-character cut then drops the trailing timestamp, and Trim
        /// removes the padding.
        /// </summary>
        private string getTitle(string line)
        {
            line = line.ToLower();
            string title = line.Replace("title", "");
            title = title.Replace(":", "");
            title = title.Trim();
            // a title cannot be more than 46 chars
            // only take the first 46 characters
            title = title.Substring(0, Math.Min(title.Length, LENGTH_TITLE_FIELD));
            // If while extracting first four characters from title one ends up cutting of the 'space', then 'trim' extra space.
            title = title.Trim();
            return title;
        }

        /// <summary>
        /// After "date" and colons are removed, the line reads like "1/01/yyyy  to d/mm/yyyy
        /// Interval Daily ..."; the first space-separated token is parsed as the start. A token
        /// that does not parse leaves DateTime.MinValue.
        /// </summary>
        private DateTime getStartTS(string line)
        {
            line = line.ToLower();
            string startStr = line.Replace("date", "");
            startStr = startStr.Replace(":", "");
            startStr = startStr.Trim();
            string[] split = StringHelper.split(startStr, " ");
            DateTime start = DateTime.MinValue;

            try
            {
                start = DateTime.Parse(split[0], _australianCulture);
            }
            catch
            {
            }

            return start;
        }

        /// <summary>
        /// Takes the third space-separated token, the one after "to", as the end date. Any parse
        /// failure, or a missing token, is swallowed and leaves DateTime.MaxValue.
        /// </summary>
        private DateTime getEndTS(string line)
        {
            line = line.ToLower();
            string endStr = line.Replace("date", "");
            endStr = endStr.Replace(":", "");
            endStr = endStr.Trim();
            string[] split = StringHelper.split(endStr, " ");
            DateTime end = DateTime.MaxValue;

            try
            {
                end = DateTime.Parse(split[2], _australianCulture);
            }
            catch
            {
            }

            return end;
        }

        /// <summary>
        /// Reads the word after "interval", with colons turned into spaces: "Interval :Monthly"
        /// becomes "interval  monthly" and yields Monthly. A missing or unrecognised interval, or
        /// "yearly" being absent, gives Daily; "yearly" maps to Annual.
        /// </summary>
        private TimeStep getTimeStep(string line)
        {
            if (line == null)
            {
                return TimeStep.Daily;
            }

            string lowerLine = line.ToLower();
            lowerLine = lowerLine.Replace(":", " ");

            if (lowerLine.IndexOf("interval", 0) == -1)
            {
                return TimeStep.Daily;
            }

            lowerLine = lowerLine.Substring(lowerLine.IndexOf("interval", 0));
            string[] split = StringHelper.split(lowerLine, " ");

            if (split.Length < 2)
            {
                return TimeStep.Daily;
            }

            string ts = split[1];
            if (ts.IndexOf("daily") != -1)
            {
                return TimeStep.Daily;
            }

            if (ts.IndexOf("monthly") != -1)
            {
                return TimeStep.Monthly;
            }

            if (ts.IndexOf("yearly") != -1)
            {
                return TimeStep.Annual;
            }

            return TimeStep.Daily;
        }

        /// <summary>
        /// Reinitialises ts to start at the header start date with one item per value, in list
        /// order. The readers must therefore produce exactly one value per step from that date on.
        /// </summary>
        private TimeSeries copy(List<double> values, ref TimeSeries ts, TimeStep tstep, DateTime start)
        {
            var count = values.Count;
            ts.init(start, tstep, count);
            for (int i = 0; i < count; i++)
            {
                ts[i] = values[i];
            }

            return ts;
        }

        protected TimeSeries readDailyTimeSeries(StreamReader sr, ref TimeSeries ts, DateTime startDate, DateTime endDate)
        {
            if (ts == null)
            {
                ts = new TimeSeries();
            }

            // readYearAndPutIn returns false only when the stream ends while a new "Year" line is
            // being sought, so this loop reads every year block in turn.
            List<double> daily = new List<double>();
            bool finalRow;
            do
            {
                finalRow = readYearAndPutIn(sr, daily, ts.NullValue, startDate, endDate);
            } while (finalRow);

            return copy(daily, ref ts, TimeStep.Daily, startDate);
        }

        /// <summary>
        /// Skips to the first line that starts with a digit, then turns every non-blank line into
        /// twelve values. Tokens 1 to 12 after the year are the months; rows with fewer tokens are
        /// padded with the null value.
        /// </summary>
        protected TimeSeries readMonthlyTimeSeries(TextReader sr, ref TimeSeries ts, DateTime startDate)
        {
            if (ts == null)
            {
                ts = new TimeSeries();
            }

            List<double> monthly = new List<double>();
            string line = "";
            double factor;
            string[] split;
            double nullValue = ts.NullValue;
            while (!_oneYearLine.Match(line).Success)
            {
                line = sr.ReadLine();
                if (line == null)
                {
                    // If no row begins with a digit, ts is returned without init, so it keeps
                    // whatever it held before.
                    return ts;
                }
            }

            while (line != null)
            {
                line = line.Trim();
                if (line != "")
                {
                    // Each row may carry its own "Factor=" text; without it the Units-line
                    // fallback _multiplier applies.
                    factor = findFactor(line);
                    split = StringHelper.split(line, " ");
                    // Starting at 1 skips the year token. The total in token 13 and any factor
                    // text after it are ignored.
                    for (int i = 1; i <= 12; i++)
                    {
                        if (i < split.Length)
                        {
                            monthly.Add(valueFor(split[i], factor, nullValue));
                        }
                        else
                        {
                            monthly.Add(nullValue);
                        }
                    }
                }

                line = sr.ReadLine();
            }

            return copy(monthly, ref ts, TimeStep.Monthly, startDate);
        }

        /// <summary>
        /// Takes the second space-separated token of every non-blank line as one year's value, read
        /// unscaled. Lines with fewer than two tokens are skipped and add no value.
        /// </summary>
        protected TimeSeries readAnnualTimeSeries(TextReader sr, ref TimeSeries ts, DateTime startDate)
        {
            List<double> yearly = new List<double>();
            string line = "";
            string[] split;
            double nullValue = ts.NullValue;
            // Starts from an empty line, so the first pass only reads. This reader reads on from
            // where parseHeader stopped.
            while (line != null)
            {
                line = line.Trim();
                if (line != "")
                {
                    split = StringHelper.split(line, " ");
                    if (split.Length >= 2)
                    {
                        yearly.Add(valueFor(split[1], 1, nullValue));
                    }
                }

                line = sr.ReadLine();
            }

            return copy(yearly, ref ts, TimeStep.Annual, startDate);
        }

        // Read each year in IQQM file format and transform it to a data type that can be manipulated and store the values in
        // values. the actual file is traversed as each year is loaded.
        protected bool readYearAndPutIn(StreamReader sr, List<double> values, double nullValue, DateTime startDate,
                                        DateTime endDate)
        {
            // Returns false only at end of stream before a new year block; any year that was
            // started returns true, even if it ends early.
            bool finalRow = false;
            bool found;
            bool eof;
            double multiplier = 0.0;
            int year;
            string line = "";
            do
            {
                // Lines that are not "Year" lines are consumed and discarded until one is found.
                // The year's factor comes from that line, or from _multiplier when it has none.
                found = newYearSection(sr, out line, out year, ref multiplier, out eof);
                if (eof)
                {
                    return finalRow;
                }
            } while (!found);

            string val;
            int month = 1;
            int daysInMonth = 0;

            // Skips the header and separator rows to the January row.
            while (!line.Trim().ToLower().StartsWith("jan"))
            {
                line = sr.ReadLine();
            }

            month = 1;
            while (month <= 12)
            {
                // Drops the month label and the row total, leaving one token per day.
                string[] split = getDailyValStr(line);
                daysInMonth = DateTime.DaysInMonth(year, month);

                for (int i = 0; i < daysInMonth; i++)
                {
                    if (i >= split.Length)
                    {
                        values.Add(nullValue);
                    }
                    else
                    {
                        val = split[i];
                        // "-1?" marks a day outside the written series. Such days are kept only
                        // strictly inside the header start and end dates. Days before the start
                        // are dropped, so the list stays aligned with the series, which begins at
                        // the start date.
                        if (val != "-1?")
                        {
                            // add
                            values.Add(valueFor(val, multiplier, nullValue));
                        }
                        else
                        {
                            // only add a null value when this date lies strictly
                            // between the start time and the end time
                            DateTime current = new DateTime(year, month, i + 1);
                            if (current.CompareTo(endDate) < 0 && startDate.CompareTo(current) < 0)
                            {
                                values.Add(nullValue);
                            }
                        }                                            
                    }
                }

                // The next line must be the next month's row. If it is not (for example, the
                // separator after December comes early), the remaining months of the year are
                // filled with null values.
                line = sr.ReadLine();
                line = line.Trim();

                month++;

                if (month <= 12)
                {
                    if (!_oneMthLine.Match(line).Success)
                    {
                        padRestYear(values, year, month, nullValue);
                        return true;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Appends one value per remaining day of the year from the first of month. Starting at
        /// month 11 of a non-leap year adds 61 values (30 + 31).
        /// </summary>
        private void padRestYear(List<double> a, int year, int month, double val)
        {
            // Pad the rest of the year
            DateTime monthStart = new DateTime(year, month, 1);
            DateTime endYear = new DateTime(year + 1, 1, 1);
            for (DateTime dt = monthStart; dt < endYear; dt = dt.AddDays(1))
            {
                a.Add(val);
            }
        }

        /// <summary>
        /// Reads one line and, when it starts with "year", parses the year and factor from it and
        /// then reads one more line into line. For "Year:1994   Factor= 1.0E-02", the text left
        /// after removing "year" and ':' yields factor 0.01 (if the formatter parses it), and
        /// split[0] gives 1994.
        /// </summary>
        private bool newYearSection(StreamReader sr, out string line, out int year, ref double multiplier, out bool eof)
        {
            bool found = false;
            year = 0;
            // The ref multiplier is reset to 1 on every call, so a line that is not a year line
            // reports a factor of 1 and found false.
            multiplier = 1;
            eof = false;

            line = sr.ReadLine();
            if (line == null)
            {
                eof = true;
                return false;
            }

            string tempLine = line.Trim();
            if (_yearSection.Match(tempLine).Success)
            {
                tempLine = tempLine.ToLower();
                tempLine = tempLine.Replace("year", "");
                tempLine = tempLine.Replace(":", "");
                multiplier = findFactor(tempLine);
                // '=' is turned into a space so that "1994=" forms as well give a clean year
                // token.
                tempLine = tempLine.Replace("=", " ");
                string[] split = StringHelper.split(tempLine, " ");
                if (split.Length == 0)
                {
                    return false;
                }

                try
                {
                    year = int.Parse(split[0]);
                    found = true;
                }
                catch
                {
                    return false;
                }

                line = sr.ReadLine();
            }

            return found;
        }

        /// <summary>
        /// look for pattern 'Factor= ' and convert the remainder
        /// </summary>
        private double findFactor(string str)
        {
            // Matched case-insensitively. Whatever follows "factor=" must parse as a whole number
            // string for the factor to be used.
            string toFind = "factor=";
            string workStr = str.ToLower();
            int index = workStr.IndexOf(toFind);
            if (index > -1)
            {
                workStr = workStr.Substring(index + toFind.Length);
                double factor;
                if (_doubleFormatter.tryParse(workStr.Trim(), out factor))
                {
                    return factor;
                }
            }

            // With no parsable factor, the Units-line multiplier applies; it is 1 unless a "*"
            // factor was read.
            return _multiplier;
        }

        /// <summary>
        /// Decodes one cell: a token containing '?' is null; suffixes '*' or 'N' mean thousands
        /// (positive or negative), 'n' means negated; a plain negative number is null. The result
        /// is multiplied by the row factor, so "12*" with factor 0.01 gives 12 × 1000 × 0.01 = 120.
        /// </summary>
        private double valueFor(string str, double multiplier, double nullValue)
        {
            if (str == null)
            {
                return nullValue;
            }

            if (_missingValue.Match(str).Success)
            {
                return nullValue;
            }

            double ret;
            // The test is case-insensitive, but only lowercase 'e' is removed; parsing uses the
            // invariant culture rather than _doubleFormatter.
            if (str.ToLower().EndsWith("e"))
            {
                str = str.Replace("e", "");
                // The regular XXXXXe
                if (!double.TryParse(str, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out ret))
                {
                    ret = nullValue;
                }
            }
            else if (str.EndsWith("*"))
            {
                // The scale-by-1000 branches return the null value as soon as the remaining text
                // fails to parse.
                str = str.Replace("*", "");
                if (!_doubleFormatter.tryParse(str, out ret))
                {
                    return nullValue;
                }

                // If a value is followed by an asterisk (*) it means that it is in GL, so needs to convert to ML when importing
                ret *= 1000;
            }
            else if (str.EndsWith("E"))
            {
                str = str.Replace("E", "");
                if (!_doubleFormatter.tryParse(str, out ret))
                {
                    return nullValue;
                }

                // If a value is followed by an 'E' it means that it is in GL, so needs to convert to ML when importing
                ret *= 1000;
            }
            else if (str.EndsWith("N"))
            {
                str = str.Replace("N", "");
                if (!_doubleFormatter.tryParse(str, out ret))
                {
                    return nullValue;
                }

                // If a value is followed by 'N' it means it is GL and is negative volume, convert to ML negative volume.
                ret *= -1000;
            }
            else if (str.EndsWith("n"))
            {
                str = str.Replace("n", "");
                if (!_doubleFormatter.tryParse(str, out ret))
                {
                    return nullValue;
                }

                // If a value is followed by 'n' it means it is ML and is negative volume, convert to ML negative volume.
                ret = -ret;
            }
            else if (!_doubleFormatter.tryParse(str, out ret))
            {
                // Plain values go through the shared formatter; negatives are missing only in this
                // plain branch, not after a suffix.
                return nullValue;
            }
            else if (ret < MISSING_BELOW_THRESHOLD)
            {
                return nullValue;
            }

            // Every parsed cell, suffixed or plain, is scaled by the row or year factor, undoing
            // the division stringForValue applied when writing.
            return ret*multiplier;
        }

        #endregion

        /// <summary>
        /// Keeps the tokens between the first and the last. For "Jan 5 6 7 ... 180" that removes
        /// "Jan" and the month total. A row shorter than two tokens yields an empty array, so every
        /// day in it becomes null.
        /// </summary>
        private string[] getDailyValStr(string line)
        {
            string[] split = splitIQQMSpecific(line);
            List<string> result = new List<string>();
            for (int i = 1; i < split.Length - 1; i++)
            {
                result.Add(split[i]);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Splits on whitespace, and also splits tokens run together by marker characters when the
        /// line contains any.
        /// </summary>
        protected string[] splitIQQMSpecific(string line)
        {
            string[] split = DataFileIO.splitOnWhitespace(line);
            if (!hasOddities(line))
            {
                return split;
            }

            return unjammed(split);
        }

        /// <summary>
        /// True when the line contains '?', 'e' or '*', the characters after which two values can
        /// abut without a space.
        /// </summary>
        protected bool hasOddities(string line)
        {
            if (line == null)
            {
                return false;
            }

            if ((line.IndexOf('?') != -1) || (line.IndexOf('e') != -1) || (line.IndexOf('*') != -1))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Cuts each token after every '?', 'e' or '*' that is not its last character. "-1?-1?5"
        /// becomes "-1?", "-1?" and "5". The first token, the month label, is kept whole even if it
        /// contains one of them.
        /// </summary>
        protected string[] unjammed(string[] elements)
        {
            char[] splitter = new char[] {'?', 'e', '*'};
            if ((elements == null) || (elements.Length == 0))
            {
                return elements;
            }

            string element;
            string start;
            string end;
            int index;
            int count = elements.Length;
            var fixedQueue = new List<string>(count);
            fixedQueue.Add(elements[0]);
            for (int i = 1; i < count; i++)
            {
                element = elements[i];
                index = element.IndexOfAny(splitter);
                // A marker in the last position ends the token, so the loop stops and the rest is
                // added as one cell.
                while ((index != -1) && (index != element.Length - 1))
                {
                    start = element.Substring(0, index + 1);
                    end = element.Substring(index + 1, element.Length - 1 - index);
                    fixedQueue.Add(start);
                    element = end;
                    index = element.IndexOfAny(splitter);
                }

                if (element != "")
                {
                    fixedQueue.Add(element);
                }
            }

            return fixedQueue.ToArray();
        }

        public string header()
        {
            // The title occupies exactly 46 characters, so getTitle's 46-character cut on load
            // drops the "Date:...Time:" text that follows it on the same line.
            string ret = "";
            // Title is the 'name', truncated to LENGTH_TITLE_FIELD
            ret += "Title: " + truncatedTitle();

            // Generation time, written unpadded with a two-digit year; only the later "Date :"
            // line is parsed on load.
            DateTime now = DateTime.Now;
            string date;
            string time;
            string yearStr = now.Year.ToString();
            date = now.Day + "/" + now.Month + "/" + yearStr.Substring(yearStr.Length - 2, 2) + "  ";
            time = now.Hour + ":" + now.Minute + ":" + now.Second + ".";

            ret += "Date:" + date + "Time:" + time + _newLine;

            //Site : Not specified.
            ret += "Site : Not specified." + _newLine;

            //Type : Not specified.
            ret += "Type : Not specified." + _newLine;

            //Units: ML
            ret += "Units: " + iqqmUnits(timeSeries.units) + _newLine;

            DateTime d = timeSeries.Start;
            string day = d.Day.ToString();
            string month = d.Month.ToString();
            // Pads day and month to two digits, so the 7th day becomes "07"; the year is written
            // in full.
            date = (day.Length == 1 ? "0" + day : day) + "/" + (month.Length == 1 ? "0" + month : month) +"/" + d.Year + " ";
            ret += "Date : " + date;
            d = timeSeries.End;
            day = d.Day.ToString();
            month = d.Month.ToString();
            date = (day.Length == 1 ? "0" + day : day) + "/" + (month.Length == 1 ? "0" + month : month) + "/" + d.Year + "    ";
            ret += "to " + date;

            ret += "Interval : ";
            // Annual series are written as "Yearly", the word getTimeStep maps to Annual. Other
            // steps use their Name, which the reader recognises only if it contains "daily" or
            // "monthly".
            if (timeSeries.timeStep.Equals(TimeStep.Annual))
            {
                ret += "Yearly";
            }
            else
            {
                ret += timeSeries.timeStep.Name;
            }

            ret += _newLine + _newLine;

            return ret;
        }

        /// <summary>
        /// Pads the name with spaces to 46 characters, then cuts it to 46. A null name appends
        /// nothing, giving 46 spaces.
        /// </summary>
        private string truncatedTitle()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(timeSeries.name);
            while (sb.Length < LENGTH_TITLE_FIELD)
            {
                sb.Append(" ");
            }

            return sb.ToString().Substring(0, LENGTH_TITLE_FIELD);
        }

        /// <summary>
        /// Writes the unit's short name; on load, getUnits lowercases it and maps the mm/d and ml/d
        /// prefixes.
        /// </summary>
        private string iqqmUnits(Unit unit)
        {
            return unit.ShortName;
        }

        /// <summary>
        /// One row per month, 33 cells each: label, 31 day cells and total.
        /// </summary>
        private string[][] arrayForYear()
        {
            var ar = new string[12][];            
            for (int i = 0; i < 12; i++)
            {
                ar[i] = new string[33];
            }

            return ar;
        }

        /// <summary>
        /// Returns "-1" for a value the preprocessing marked missing and "-1?" for a date outside
        /// the series. Otherwise it divides by the multiplier, adds the result to total, and writes
        /// it truncated. With multiplier 0.01, a value of 2.25 is written as 225 and adds 225 to
        /// the total.
        /// </summary>
        private string stringForValue(double multiplier, DateTime dt, ref double total, TimeSeries ts)
        {
            if (ts == null)
            {
                return "";
            }

            if ((dt <= ts.End) && (dt >= ts.Start))
            {
                double val = ts[dt];
                // -1 is the value preProcessForIQQMFile stores for missing items, so it is written
                // without scaling and left out of the total.
                if (val == -1)
                {
                    return "-1";
                }

                double newval = val/multiplier;
                total += newval;
                return stringForValue(newval);
            }

            return "-1?"; // a day outside the series: the extra character denotes 'missing' in IQQM
        }

        /// <summary>
        /// The cast truncates toward zero, so 225.7 is written as "225". Any fraction that the
        /// multiplier has not turned into integer digits is lost.
        /// </summary>
        private string stringForValue(double val)
        {
            return ((int) val).ToString();
        }

        /// <summary>
        /// create a daily IQQM formated string for the given year.
        /// </summary>
        public string dailySectionForYear(int year, TimeSeries timeSeries)
        {
            // Each month total is kept in scaled units and then summed into the year total.
            double ourTotalPerMonth = 0;
            DateTime dt = new DateTime(year, 1, 1);
            // One factor per year block, chosen from that year's values; the factor text is always
            // written, "1.0E00" when no scaling is needed.
            double multiplier = findNecessaryMultiplier(year, timeSeries);
            string ret = "Year:" + year + "                    " + factorString(multiplier) + _newLine;
            ret += _separator;
            ret += _daysHeader;
            ret += _separator;

            string[][] ar = arrayForYear();
            int days;
            int i;
            double total = 0;
            // Cells past the month's last day are left blank, so February rows have empty cells
            // 29–31 (30–31 in a leap year).
            for (int k = 0; k < 12; k++)
            {
                ourTotalPerMonth = 0;
                ar[k][0] = _monthStr[k];
                days = DateTime.DaysInMonth(year, k + 1);
                for (i = 0; i < 31; i++)
                {
                    if (i < days)
                    {
                        dt = new DateTime(year, k + 1, i + 1);
                        ar[k][i + 1] = stringForValue(multiplier, dt, ref ourTotalPerMonth, timeSeries);
                    }
                    else
                    {
                        ar[k][i + 1] = "";
                    }
                }

                // The month total is truncated the same way as the day cells.
                ar[k][32] = stringForValue(ourTotalPerMonth);
                total += ourTotalPerMonth;
            }

            // Lays the 12 rows out with the same widths as the header row built in the static
            // constructor.
            ret += StringHelper.ToStringTabular(ar, TextAlign.Right, _dailyTabulation);
            ret += _separator;
            // The year total is indented by 220 spaces and formatted with valueToString, so,
            // unlike the cells, it keeps its fraction.
            ret += strYearlyTotal(total);
            ret += _newLine;

            return ret;
        }

        private string factorString(double multiplier)
        {
            return "Factor= " + multiplier.ToString(_customFactorFormat);
        }

        /// <summary>
        /// Twenty-two ten-space blocks push the year total toward the right of the table, followed
        /// by a line break.
        /// </summary>
        private string strYearlyTotal(double total)
        {
            string str = "";
            for (int i = 0; i < 22; i++)
            {
                str += "          ";
            }

            str += DataFileIO.valueToString(total) + _newLine;
            return str;
        }

        /// <summary>
        /// Finds the power of ten that makes every non-missing value in the year's range an
        /// integer. Values 3.5 and 2.25 (max 3.5) start at exponent -1 and, in exact arithmetic,
        /// climb to 2, giving multiplier 0.01. Returns 1 when the series ends at or before the
        /// year's first day.
        /// </summary>
        private double findNecessaryMultiplier(int year, TimeSeries ts)
        {
            DateTime s1 = new DateTime(year, 1, 1);
            DateTime s = TimeTools.max(s1, ts.Start);
            // When the series ends on or before the clamped start, there are no items in this year
            // to scale.
            if (ts.End <= s)
            {
                return ONE;
            }

            DateTime e = TimeTools.min(s1.AddYears(1).AddDays(-1), ts.End);

            int start = ts.itemForTime(s);

            int end = ts.itemForTime(e);

            double val;
            double max = 0;
            int i;
            // Null values are skipped when finding the largest value; if none is positive, the
            // exponent stays 0 and the multiplier is 1.
            for (i = start; i <= end; i++)
            {
                if (ts.NullValue != ts[i])
                {
                    max = Math.Max(max, ts[i]);
                }
            }

            double valToUse;
            double valToUseInc;
            int currentPlace = 0;
            int bestExponent = 0;
            int bestExponentForLoop = 0;
            int maxLoops;
            if (max > 0)
            {
                // The starting exponent brings the largest value just under 1. A max of 3.5 gives
                // floor(-0.544) = -1, a max of 0.05 gives floor(1.301) + 1 = 2, and a max of 0.01
                // gives exactly 2.
                double log10 = Math.Log10(max);
                if (log10 < 0 && Math.Abs(log10 - Math.Floor(log10)) > 0)
                {
                    currentPlace = (int) (Math.Floor(-log10) + 1);
                }
                else
                {
                    currentPlace = (int) Math.Floor(-log10);
                }

                bestExponentForLoop = currentPlace;
                // The exponent carries over from value to value, so it only rises and ends at the
                // largest any value needed.
                for (i = start; i <= end; i++)
                {
                    if (ts[i] < MISSING_BELOW_THRESHOLD)
                    {
                        continue;
                    }

                    val = Math.Abs(ts[i]);
                    valToUse = val*Math.Pow(10, bestExponentForLoop);
                    // double.Epsilon is the smallest positive double, so this tolerance is at most
                    // a tiny fraction of the value; Math.Max against double.MinValue, the most
                    // negative double, leaves it unchanged.
                    valToUseInc = Math.Max(double.MinValue, valToUse*double.Epsilon);
                    maxLoops = 0;
                    // Raises the exponent until the scaled value is whole, but by at most five
                    // steps above the starting exponent, so values with long fractions keep only
                    // about five extra digits.
                    while (Math.Abs(valToUse - Math.Floor(valToUse + valToUseInc)) > valToUseInc &&
                           bestExponentForLoop < currentPlace + 5)
                    {
                        bestExponentForLoop++;
                        valToUse *= 10;
                        valToUseInc *= 10;
                        maxLoops++;
                        if (maxLoops > MAX_LOOP_LOOKING_FACTOR)
                        {
                            throw new DataFileIOException(this, "Maximum loop count in findNecessaryMultiplier reached");
                        }
                    }
                }

                // The exponent is kept only when the values needed fractional digits, or when the
                // max is at least 10^6. A max of 2,000,000 starts at exponent -7, settles at -6,
                // and gives multiplier 10^6, writing 2. Integer data below 10^6, such as a max of
                // 500, ends at exponent -2 and keeps multiplier 1.
                if (currentPlace < -5 || bestExponentForLoop > 0)
                {
                    bestExponent = bestExponentForLoop;
                }
            }

            double multiplier;
            if (bestExponent != 0)
            {
                // The multiplier is 10 to the minus exponent; stringForValue divides by it, and
                // the reader multiplies it back.
                multiplier = ONE/(Math.Pow(10, bestExponent));
            }
            else
            {
                multiplier = ONE;
            }

            return multiplier;
        }

        /// <summary>
        /// Returns the larger of bestExponent and the number of digits by which val's integer text
        /// exceeds six. For example, "12345678.9" has its dot at index 8, giving 2; negative values
        /// return bestExponent unchanged.
        /// </summary>
        private int findBestExpo(int bestExponent, double val)
        {
            int maxSpace = 6;
            int toReturn = bestExponent;
            if (val < 0)
            {
                return toReturn;
            }

            string str = DataFileIO.valueToString(val);
            if (str.IndexOf(".") != -1)
            {
                int dot = str.IndexOf(".");
                toReturn = Math.Max(toReturn, dot - maxSpace);
            }
            else
            {
                int length = str.Length;
                toReturn = Math.Max(toReturn, length - maxSpace);
            }

            return toReturn;
        }

        /// <summary>
        /// Builds one tabulated row: year, twelve scaled monthly cells, the truncated total, and
        /// factor text when scaling applies. Months outside the series are written as "-1", and the
        /// total is then "-1" as well.
        /// </summary>
        private string monthlySectionForYear(int year, TimeSeries timeSeries)
        {
            double multiplier = findNecessaryMultiplier(year, timeSeries);
            List<string> ret = new List<string>();
            ret.Add(year.ToString());

            double yearlyTotal = 0;
            bool hasMissingMonth = false;
            DateTime dt = new DateTime(year, 1, 1);
            int i;
            for (i = 0; i < 12; i++)
            {
                // The month is tested by its first day, so a series starting mid-month writes that
                // month as "-1".
                if ((dt <= timeSeries.End) && (dt >= timeSeries.Start))
                {
                    ret.Add(stringForValue(multiplier, dt, ref yearlyTotal, timeSeries));
                }
                else
                {
                    ret.Add("-1");
                    hasMissingMonth = true;
                }

                dt = dt.AddMonths(1);
            }

            // One month outside the series makes the whole row total "-1". Months that are missing
            // inside the series write "-1" but leave the total computed.
            if (hasMissingMonth)
            {
                ret.Add("-1");
            }
            else
            {
                ret.Add(((int) yearlyTotal).ToString());
            }

            // Rows without scaling get an empty factor cell, keeping every row at 15 columns for
            // the tabulation widths.
            if (multiplier != ONE)
            {
                ret.Add(" " + factorString(multiplier));
            }
            else
            {
                ret.Add("");
            }

            var total = new[] {ret.ToArray()};
            return StringHelper.ToStringTabular(total, TextAlign.Right, _mthlyTabulation);
        }
    }
}
