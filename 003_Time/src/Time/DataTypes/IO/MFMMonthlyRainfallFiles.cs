/*
 * Reads a monthly rainfall text file into one monthly TimeSeries; this format can only be loaded,
 * never saved.
 */
using System;
using System.IO;
using TIME.Core.Metadata;

namespace TIME.DataTypes.IO
{
    [WorksWith(typeof(TimeSeries))]
    public class MFMMonthlyRainfallFiles : DataFileIO, IDisposable
    {
        private TimeSeries timeSeries;
        public override bool canSave(string filename)
        {
            // Always false, since save only throws.
            return false;
        }
        protected override void useData(Core.Data d)
        {
            timeSeries = (TimeSeries)d;
        }
        public override TIME.Core.Data[] dataSets
        {
            get { return new TimeSeries[] { timeSeries }; }
        }

        public override TIME.Core.IGeometry geometry
        {
            get { return timeSeries; }
        }

        public override string description()
        {
            return "MFM Monthly Rainfall Files";
        }
        public override string filter()
        {
            return ".mrf";
        }

        /// <summary>
        /// Expected layout: a station line that is skipped, a line whose first token is the year
        /// count, then one line per year holding the year followed by twelve monthly values.
        /// </summary>
        public override void load(FileReader reader)
        {
            timeSeries = null;
            StreamReader sr = null;
            try
            {
                sr = new StreamReader(reader.fileStream());
                string discard = sr.ReadLine(); //StationID
                string line = sr.ReadLine();
                string[] chunks = DataFileIO.splitOnWhitespace(line);
                int yearCount = int.Parse(chunks[0]);

                for (int i = 0; i < yearCount; ++i)
                {
                    string l = sr.ReadLine();
                    string[] cs = DataFileIO.splitOnWhitespace(l);
                    int year = int.Parse(cs[0]);
                    // Only the first year line sets the start date (1 January of that year). Later
                    // year numbers are not checked, so each value is placed by its line position.
                    // Example: the March value on the second year line goes to index 1*12+2 = 14.
                    if (timeSeries == null)
                    {
                        timeSeries = new TimeSeries();
                        timeSeries.init(new DateTime(year, 1, 1), TimeStep.Monthly, 12 * yearCount);
                    }
                    for (int m = 1; m <= 12; ++m)
                    {
                        // cs[1] to cs[12] hold January to December; cs[0] is the year.
                        double rainValue = DataFileIO.stringToValue(cs[m]);
                        this.timeSeries[i * 12 + (m - 1)] = rainValue;
                    }
                }
            }
            finally
            {
                // The stream reader is closed even when parsing fails.
                if (sr != null)
                    sr.Close();
            }
        }

        public override void save(FileWriter writer)
        {
            throw new System.IO.IOException("Cannot save from MFM Monthly Rainfall Files");
        }

        public virtual void Dispose()
        {
        }
    }
}
