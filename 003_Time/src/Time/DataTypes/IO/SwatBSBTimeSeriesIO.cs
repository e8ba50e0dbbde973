/*
 * Reads SWAT BSB output, a fixed-width text in which rows for several blocks repeat in a cycle,
 * into one daily series per block and value column; saving is not supported. The static table
 * gives each field's start and width, and splitLine cuts a line by it. Load first learns the cycle
 * length from field 0 of the rows, then files each later row's value fields under its block by
 * position in the cycle. The collected lists become series that replace _dataSets.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace TIME.DataTypes.IO
{
    /// <summary>
    /// Represents a an IO for the time series this class will load.
    /// </summary>
    public class SwatBSBTimeSeriesIO : SwatPCPTimeSeriesIO
    {
        
        private const int NUM_SERIES = 16;
        /// <summary>
        /// Holds a start and a width for each of 19 fields: field 0 at 6 for 4 characters, field 1
        /// at 11 for 8, field 2 at 20 for 4, then 16 fields of 10 characters starting at 24 through
        /// 174. Every split line must therefore be at least 184 characters long.
        /// </summary>
        private static int[,] _format;

        static SwatBSBTimeSeriesIO()
        {
            _format = new int[19, 2];
            _format[0, 0] = 6;
            _format[0, 1] = 4;
            _format[1, 0] = 11;
            _format[1, 1] = 8;
            _format[2, 0] = 20;
            _format[2, 1] = 4;
            int index = 24;
            _format[3, 0] = index;
            _format[3, 1] = 10;
            index += 10;
            _format[4, 0] = index;
            _format[4, 1] = 10;
            index += 10;
            _format[5, 0] = index;
            _format[5, 1] = 10;
            index += 10;
            _format[6, 0] = index;
            _format[6, 1] = 10;
            index += 10;
            _format[7, 0] = index;
            _format[7, 1] = 10;
            index += 10;
            _format[8, 0] = index;
            _format[8, 1] = 10;
            index += 10;
            _format[9, 0] = index;
            _format[9, 1] = 10;
            index += 10;
            _format[10, 0] = index;
            _format[10, 1] = 10;
            index += 10;
            _format[11, 0] = index;
            _format[11, 1] = 10;
            index += 10;
            _format[12, 0] = index;
            _format[12, 1] = 10;
            index += 10;
            _format[13, 0] = index;
            _format[13, 1] = 10;
            index += 10;
            _format[14, 0] = index;
            _format[14, 1] = 10;
            index += 10;
            _format[15, 0] = index;
            _format[15, 1] = 10;
            index += 10;
            // NUM_SERIES is 16, so this fills row 16 of the table.
            _format[NUM_SERIES, 0] = index;
            _format[NUM_SERIES, 1] = 10;
            index += 10;
            _format[17, 0] = index;
            _format[17, 1] = 10;
            index += 10;
            _format[18, 0] = index;
            _format[18, 1] = 10;
        }


        #region DataFileIO Members

        public override string description()
        {
            return "Swat BSB file time series";
        }

        public override string filter()
        {
            return ".bsb";
        }

        #endregion

        #region Load

        #region Load Related Helpers

        /// <summary>
        /// Cuts line into the 19 fixed-width fields from _format without trimming them; a shorter
        /// line makes Substring throw.
        /// </summary>
        protected string[] splitLine(string line)
        {
            List<string> items = new List<string>();
            for (int i = 0; i < _format.GetLength(0); i++)
            {
                items.Add(line.Substring(_format[i, 0], _format[i, 1]));
            }
            return items.ToArray();
        }

        #endregion

        public override void load(FileReader reader)
        {
            double nval = -99;
            string line, trimmedLine;
            List<string> ids = new List<string>();
            List<double> dat;
            List<List<List<double>>> values = new List<List<List<double>>>();
            string[] rowItems, headers;
            bool first = true;
            string previousID;
            int interval = 0;
            int intervalCounter = -1;
            StreamReader sr = new StreamReader(reader.fileStream());
            try
            {
                line = sr.ReadLine();
                trimmedLine = line.Trim();
                // Lines are skipped until one whose trimmed text starts with "SUB"; that line
                // supplies the column headers.
                while ((line != null) && (!trimmedLine.StartsWith("SUB")))
                {
                    line = sr.ReadLine();
                    trimmedLine = line.Trim();
                }
                headers = splitLine(line);
                line = sr.ReadLine();
                rowItems = splitLine(line);
                previousID = "";
                interval = 0;
                intervalCounter = -1;
                while (line != null)
                {
                    rowItems = splitLine(line);
                    intervalCounter++;
                    // While first holds, each new value of field 0 adds a block and raises
                    // interval. When the first block's field 0 appears again, first turns off and
                    // interval stays at the number of blocks.
                    if (first)
                    {
                        if (previousID == "")
                        {
                            interval = 1;
                            ids.Add(rowItems[0]);
                            previousID = rowItems[0];
                        }
                        else if (previousID == rowItems[0])
                        {
                            first = false;
                            //we are done now....don't want to touch first again...
                        }
                        else
                        {
                            interval++;
                            ids.Add(rowItems[0]);
                        }
                    }
                    if (first)
                    {
                        // Adds one list per value field, 16 in all, for the new block.
                        List<List<double>> section = new List<List<double>>();
                        for (int j = 3; j < rowItems.Length; j++)
                        {
                            section.Add(new List<double>());
                        }
                        values.Add(section);
                    }
                    else
                    {
                        // After the first cycle, rows map to blocks by position. For example, with
                        // blocks A, B and C the fourth row gives 3 % 3 = 0 and goes to A, and the
                        // fifth goes to B.
                        intervalCounter = intervalCounter % interval;
                    }
                    //load these guys
                    for (int j = 0; j < rowItems.Length - 3; j++)
                    {
                        dat = values[intervalCounter][j];
                        dat.Add(stringToValue(rowItems[j + 3]));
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
            List<TimeSeries> constructed = new List<TimeSeries>();
            DateTime jan1 = new DateTime(1, 1, 1);
            intervalCounter = 0;
            for (int j = 0; j < values.Count; j++)
            {
                for (int i = 0; i < (rowItems.Length - 3); i++)
                {
                    dat = values[j][i];
                    // Each list becomes a daily series that starts on 1 January of year 1 and runs
                    // for the list's length. It is named by the header field above its column plus
                    // "_" and the block number counted from 1, with -99 as the null value.
                    constructed.Add(buildTimeSeries(jan1, jan1.AddDays(dat.Count - 1), TimeStep.Daily, dat, headers[i + 3] + "_" + (j + 1), nval));
                }
            }
            _dataSets = constructed;
        }

        #endregion


        #region Save

        public override void save(FileWriter writer)
        {
            throw new System.NotSupportedException("Cannot save from SwatBSBTimeSeriesIO");
        }

        #endregion
    }//end scalss
}
