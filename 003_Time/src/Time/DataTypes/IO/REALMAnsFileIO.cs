/*
 * Loads a fixed-layout control file into fields, exposes its reservoir levels, time span and a few
 * file names for change, and writes it back in the same layout. load must succeed before save or
 * any reservoir accessor can run, which FileWasLoaded enforces: load sets it false first and true
 * only after the whole file has parsed. Lines this class does not interpret are kept as read. The
 * tail of the file is stored whole in RestOfFile, except that save writes scnFileName in place of
 * its fourth-last line.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace TIME.DataTypes.IO
{
    /// <summary>
    /// One reservoir line: the name is the first 20 characters with trailing spaces removed, and
    /// the amount is the next 10.
    /// </summary>
    internal class ReservoirAmount
    {
        public string Name;
        public int Amount;
    }
    public class REALMAnsFileIO
    {
        //keep track of the format of the ans file
        //so we can re-write it later
        private string Header1;
        private string Header2;
        private string LogFileLine;
        private string EndStorsLine;
        private string CountLineA;
        /// <summary>
        /// Holds as many lines as the last character of CountLineA says.
        /// </summary>
        private List<string> OptionalLinesA;
        // list of input files, anything before the count line is an input file name
        private List<string> fileInputLines = new List<string>();
        /// <summary>
        /// Its first five characters hold the reservoir count; save rewrites those five and keeps
        /// the rest of the line.
        /// </summary>
        private string CountLineB;
        /// <summary>
        /// Holds three six-character integer fields: start period, start year and number of
        /// periods.
        /// </summary>
        private string TimeSpanLine;
        private string SystemFileLine;
        //The rest of the file stays the same, we just store it in a block here.
        private List<string> RestOfFile;

        const int ScnFileName_Offset_From_EOF = 4; // it is the 4th last line in the RestOfFile
        
        /// <summary>
        /// These defaults show before any load, and load replaces all three from TimeSpanLine.
        /// </summary>
        private int _startperiod = 1;
        private int _startyear = 1980;
        private int _numperiods = 12;
        private const int RES_NAME_LENGTH = 20;
        private const int RES_VALUE_LENGTH = 10;
        /// <summary>
        /// Holds the number of reservoir lines read, which equals ReservoirAmounts.Count after a
        /// load; save writes that many lines.
        /// </summary>
        private int _reservoircount;
        //Reservoir levels...
        List<ReservoirAmount> ReservoirAmounts = new List<ReservoirAmount>();


        bool FileWasLoaded = false;

        public bool canSave(string fn)
        {
            return FileWasLoaded;
        }

        public string description()
        {
            return "REALM ans_file.dat";
        }

        public string filter()
        {
            return ".dat";
        }

        public void load(string filename)
        {
            // Reset first, so a load that throws part-way leaves the object unable to save even
            // after an earlier successful load. A failure to open the file is reported as
            // FileLoadException without the original exception.
            FileWasLoaded = false;
            StreamReader sr;
            try
            {
                sr = File.OpenText(filename);
            }
            catch (Exception)
            {
                throw new FileLoadException("Could Not load " + filename + " in REALM File IO");
            }

            try
            {
            OptionalLinesA = new List<string>();

            RestOfFile = new List<string>();

            fileInputLines.Clear();
            ReservoirAmounts.Clear();

            Header1 = GetRequiredLine(sr, "header1");
            Header2 = GetRequiredLine(sr, "header2");
            LogFileLine = GetRequiredLine(sr, "log file");
            EndStorsLine = GetRequiredLine(sr, "reservoir levels file");
            CountLineA = GetRequiredLine(sr, "countA");
            // Only the last character is read, so a line ending in "3" gives three optional lines.
            int len = int.Parse(CountLineA.Substring(CountLineA.Length - 1));
            for (int i = 0; i < len; i++)
            {
                OptionalLinesA.Add(GetRequiredLine(sr, "optional" + i.ToString()));
            }

            // loop for "Input File"; CountLineB is never an input file since it starts with a number, e.g. 11        1
            string s = GetRequiredLine(sr, "Input File");
            // Lines count as input files until one starts with optional spaces followed by a
            // digit; that line becomes CountLineB.
            while (!(Regex.Match(s, "^( )*[0-9].*").Success))  {
                fileInputLines.Add(s);
                s = GetRequiredLine(sr, "Input File or Count Line");
            }
            CountLineB = s;
            TimeSpanLine = GetRequiredLine(sr, "timespan");
            SystemFileLine = GetRequiredLine(sr, "system file");

            // For example, a CountLineB starting "   11" gives 11 reservoirs.
            s = CountLineB.Substring(0, 5);

            _reservoircount = int.Parse(s.Trim());

            len = _reservoircount;
            for (int i = 0; i < len; i++)
            {
                // Each reservoir line needs at least 30 characters for both fixed-width fields; a
                // shorter line makes Substring throw and the load fail.
                string ResLine = GetRequiredLine(sr, "reservoir" + i.ToString());
                ReservoirAmount ra = new ReservoirAmount();
                ra.Name = ResLine.Substring(0, RES_NAME_LENGTH).TrimEnd();
                ra.Amount = int.Parse(ResLine.Substring(RES_NAME_LENGTH, RES_VALUE_LENGTH).Trim());
                ReservoirAmounts.Add(ra);
            }

            // Everything after the reservoir lines goes into RestOfFile. With fewer than four such
            // lines the scnFileName index is negative and the load throws.
            s = sr.ReadLine();
            while (s != null)
            {
                RestOfFile.Add(s);
                s = sr.ReadLine();
            }
            //The SCN-file name line is the 4th last line
            scnFileName = RestOfFile[RestOfFile.Count - ScnFileName_Offset_From_EOF];

            //extract the timespan data
            s = TimeSpanLine.Substring(0, 6);
            // For example, "     1  1980    12" gives period 1, year 1980 and 12 periods.
            _startperiod = int.Parse(s.Trim());
            s = TimeSpanLine.Substring(6, 6);
            _startyear = int.Parse(s.Trim());
            s = TimeSpanLine.Substring(12, 6);
            _numperiods = int.Parse(s.Trim());
            }
            finally
            {
                sr.Close();
            }
            //Set only to vital information if no exceptions were thrown
            FileWasLoaded = true;


        }

        /// <summary>
        /// File.CreateText replaces any existing file. Lines are written in load's order:
        /// CountLineB's count, the time span and the reservoir lines are rebuilt from the current
        /// fields, and every other line is written as stored.
        /// </summary>
        public void save(string filename)
        {
            if (!FileWasLoaded)
                throw new LoadDataFileIOException(null, "Cannot save a file, without loading data first.", "");

            StreamWriter file = File.CreateText(filename);
            try
            {
            file.WriteLine(Header1);
            file.WriteLine(Header2);
            file.WriteLine(LogFileLine);
            file.WriteLine(EndStorsLine);
            file.WriteLine(CountLineA);
            int len = int.Parse(CountLineA.Substring(CountLineA.Length - 1));
            for (int i = 0; i < len; i++)
            {
                file.WriteLine(OptionalLinesA[i]);
            }

            foreach (string line in fileInputLines)
            {
                file.WriteLine(line);
            }

            // The count is right-justified in five characters, so 11 gives "   11".
            file.WriteLine(FormatInteger(5, _reservoircount) + CountLineB.Substring(5));



            // For example, 1, 1980 and 12 give "     1  1980    12", the same layout load parses.
            string TimeSpanLine = FormatInteger(6, _startperiod) + FormatInteger(6, _startyear) + FormatInteger(6, _numperiods);
            file.WriteLine(TimeSpanLine);
            file.WriteLine(SystemFileLine);
            len = _reservoircount;
            for (int i = 0; i < len; i++)
            {
                // The name is padded to 20 characters and the level right-justified in 10,
                // matching RES_NAME_LENGTH and RES_VALUE_LENGTH. A name longer than 20 is written
                // in full.
                file.WriteLine(GetReservoirName(i).PadRight(RES_NAME_LENGTH) + FormatInteger(RES_VALUE_LENGTH, GetReservoirLevel(i)));
            }
            for (int i = 0; i < RestOfFile.Count - ScnFileName_Offset_From_EOF; i++)
            {
                //writes everything before the scn file name
                file.WriteLine(RestOfFile[i]);
            }
            // scnFileName takes the place of the fourth-last stored line, and the loops on either
            // side skip that index.
            file.WriteLine(scnFileName);
            //now the last bits
            for (int i = RestOfFile.Count - ScnFileName_Offset_From_EOF + 1; i < RestOfFile.Count; i++)
            {
                //writes everything after the scn file name
                file.WriteLine(RestOfFile[i]);
            }
            }
            finally
            {
                file.Close();
            }
        }

        /// <summary>
        /// Throws if no load has succeeded or if the index is outside 0 to ReservoirAmounts.Count -
        /// 1.
        /// </summary>
        private void ValidateReservoirLevelIndex(int ReservoirNumber)
        {
            if (!FileWasLoaded)
                throw new LoadDataFileIOException(null, "Cannot access ReservoirLevel, without loading data first.", "");

            if (ReservoirNumber < 0 || ReservoirNumber >= ReservoirAmounts.Count)
                throw new Exception("Reservoir Line number, " + ReservoirNumber.ToString() + ", is not within range 0 to " + (ReservoirAmounts.Count - 1).ToString());

        }

        public void SetReservoirLevel(int ReservoirNumber, int ReservoirLevel)
        {
            ValidateReservoirLevelIndex(ReservoirNumber);
            ReservoirAmounts[ReservoirNumber].Amount = ReservoirLevel;

        }
        public int GetReservoirLevel(int ReservoirNumber)
        {
            ValidateReservoirLevelIndex(ReservoirNumber);
            return ReservoirAmounts[ReservoirNumber].Amount;
        }
        public string GetReservoirName(int ReservoirNumber)
        {
            ValidateReservoirLevelIndex(ReservoirNumber);
            return ReservoirAmounts[ReservoirNumber].Name;
        }

        public void SetReservoirLevel(string reservoirName, int reservoirLevel)
        {
            int ResfileLine = ReservoirLine(reservoirName);
            if (ResfileLine == -1)
                throw new Exception("Reservoir Name (" + reservoirName + ") not found in Ans file input");
            SetReservoirLevel(ResfileLine, reservoirLevel);
        }

        public int GetReservoirLevel(string reservoirName)
        {
            int ResfileLine = ReservoirLine(reservoirName);
            if (ResfileLine == -1)
                throw new Exception("Reservoir Name (" + reservoirName + ") not found in Ans file input");
            return GetReservoirLevel(ResfileLine);
        }


        /// <summary>
        /// Matches names exactly and case-sensitively, and the first reservoir with that name wins.
        /// -1 means no match, which both name-based accessors turn into an exception.
        /// </summary>
        private int ReservoirLine(string reservoirName)
        {
            for (int i = 0; i < ReservoirAmounts.Count; i++)
            {
                if (ReservoirAmounts[i].Name == reservoirName)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Turns an end of file into LoadDataFileIOException naming the missing line, which stops
        /// load before FileWasLoaded is set.
        /// </summary>
        private static string GetRequiredLine(StreamReader sr, string which_line)
        {
            string s = sr.ReadLine();
            if (s == null)
            {
                throw new LoadDataFileIOException(null, "Data file is missing the " + which_line, "");
            }
            return s;
        }

        /// <summary>
        /// For example, width 6 and 1980 give "  1980". 1234567 is seven characters and throws
        /// ArgumentException, which stops save at that line.
        /// </summary>
        private static string FormatInteger(int width, int value)
        {
            string s = value.ToString("#0");
            if (s.Length > width)
            {
                // throw error when number is too large for format
                throw new ArgumentException(
                    "Value: " + s + "is wider than " + width + " characters and does not fit in space reserved");
            }

            // right justify integers
            return s.PadLeft(width);
        }

        /// <summary>
        /// The getter returns the line's first space-separated token; the setter replaces the whole
        /// line, which save writes as given.
        /// </summary>
        public string SystemFile
        {
            get
            {
                return SystemFileLine.Split(' ')[0].Trim();
            }
            set
            {
                SystemFileLine = value;
            }
        }

        /// <summary>
        /// The getter trims the stored line; the setter replaces the whole line, which save writes
        /// unchanged.
        /// </summary>
        public string LogFile
        {
            get
            {
                return LogFileLine.Trim();
            }
            set
            {
                LogFileLine = value;
            }

        }

        public string ReservoirLevelsFile
        {
            get
            {
                return EndStorsLine.Trim();
            }

        }


        /// <summary>
        /// Setting these changes only what save writes; each must fit six characters, which
        /// FormatInteger checks at save time.
        /// </summary>
        public int TimeSpanStart
        {
            get
            {
                return _startperiod;
            }
            set
            {
                _startperiod = value;
            }
        }
        public int TimeSpanStartYear
        {
            get
            {
                return _startyear;
            }
            set
            {
                _startyear = value;
            }
        }
        public int TimeSpanNumberOfPeriods
        {
            get
            {
                return _numperiods;
            }
            set
            {
                _numperiods = value;
            }
        }

        public int ReservoirCount
        {
            get
            {
                return _reservoircount;
            }
        }

        /// <summary>
        /// Set by load from the fourth-last line of the tail, and written back in that position by
        /// save.
        /// </summary>
        public string scnFileName;

    }
}
