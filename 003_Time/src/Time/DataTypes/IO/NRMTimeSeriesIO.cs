/*
 * Reads and writes a text format with one value per day and one line per day. Each line holds the
 * year, month and day, with a space before a one-digit month or day, then six spaces and the
 * value.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace TIME.DataTypes.IO
{
    public class NRMTimeSeriesIO : BasicTimeSeriesIO
    {

        #region DataFileIO Members

        public override string description()
        {
            return "J. Doe Time Series files";
        }

        public override string filter()
        {
            return ".dat";
        }
        
	    public override void save(FileWriter writer) {
		    StreamWriter sw = null;
		    try {
			    sw = new StreamWriter(writer.fileStream());
			    // For example, 5 March 2001 gives "2001 3 5      " followed by the value text,
			    // which keeps the date at eight characters so that load can cut it by position.
			    for (int i = 0; i < timeSeries.count(); i++) {
                    DateTime thisDay = timeSeries.timeForItem(i);
				    string s = thisDay.Year.ToString();
                    if (thisDay.Month <= 9)
                        s += " ";
                    s += thisDay.Month.ToString();
                    if (thisDay.Day <= 9)
                        s += " ";
                    s += thisDay.Day.ToString();
                    s += "      ";
                    s += DataFileIO.valueToString(timeSeries[i]);
				    sw.WriteLine(s);
			    }
		    } finally {
			    if (sw != null)	sw.Close();
		    }
	    }

	    public override void load(FileReader reader) {
		    string filename = reader.FileName;
		    List<Entry> lines = new List<Entry>(2048);
            Entry e;
		    DateTime thisDate;
		    StreamReader input = null;
		    try {
			    input = new StreamReader(reader.fileStream());
                string row;
			    row = input.ReadLine();
			    string[] lineBits = new string[4];
			    while (row != null) {
				    row = row.Trim();
				    lineBits[0] = row.Substring(0, 4);
				    lineBits[1] = row.Substring(4, 2);
				    lineBits[2] = row.Substring(6, 2);
				    // The date is cut by position, and int.Parse reads " 3" as 3. Removing that
				    // same text and trimming leaves the value as the first space-separated token.
				    string stringDate = lineBits[0]+lineBits[1]+lineBits[2];
				    row = row.Replace(stringDate, "");
				    row = row.Trim();
				    lineBits[3] = row.Split(' ')[0];
				    thisDate = new DateTime(
						    int.Parse(lineBits[0]),
						    int.Parse(lineBits[1]),
						    int.Parse(lineBits[2]),
						    0, 0, 0);
                    e = new Entry();
				    e.when = thisDate;
				    e.val = DataFileIO.stringToValue(lineBits[3]);
				    lines.Add(e);
				    row = input.ReadLine();
			    }
		    } finally {
			    if (input != null)
				    input.Close();
		    }
		    timeSeries = new TimeSeries();
		    timeSeries.init(lines[0].when, lines[lines.Count-1].when, TimeStep.Daily);
		    // Line i fills the i-th day after the first date, so the file needs one line per day
		    // with no gaps. Any negative value becomes the series' null value.
		    for (int i = 0; i < lines.Count; i++) {
			    if (lines[i].val < 0) {
				    timeSeries[i] = timeSeries.NullValue;
			    } else {
				    timeSeries[i] = lines[i].val;
			    }
		    }
		    timeSeries.name = DataFileIO.shortName(filename);
	    }


        #endregion
    }
}
