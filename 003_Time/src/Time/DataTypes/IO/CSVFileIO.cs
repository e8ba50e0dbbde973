using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using TIME.Core;
using TIME.Core.Metadata;
using TIME.Management;
using TIME.Tools;

using TIME.DataTypes.IO;

namespace TIME.DataTypes.IO
{
    /// <summary>
    /// Represents a Comma Delimited Column Time Series(*.cdt, *.csv) data type 
    /// </summary>
    [WorksWith(typeof(TimeSeries))]
    public class CSVFileIO : MultiTimeSeriesIO
    {
        private List<string> _labels;
        private int _lineNumber;
        private CultureDateTimeFormatter _formatterForUnitTests;
        /// <summary>
        /// Used to handle CSV files with dates written in legacy (unambiguous but
        /// non-ISO) format.
        /// On output: if *useISODateTimeNotation* is false, we use this.
        /// This is mostly for unit tests to prove backwards compatibility.
        /// Default is invariant culture.
        /// </summary>
        public CultureDateTimeFormatter formatterForUnitTests
        {
            get
            {
                return _formatterForUnitTests;
            }
            set
            {
                if (value == null)
                {
                    var msg = "CSVFileIO.formatterForUnitTests cannot be set to null";
                    throw new ArgumentNullException("value", msg);
                }
                _formatterForUnitTests = value;
            }
        }
        /// <summary>
        /// If set, we write CSV files using ISO date-time format
        /// (for example, `2011-01-06T23:00+10:00'),
        /// omitting parts of the time representation that are absent
        /// from the time series.
        ///
        /// If not set, we use `CSVFileIO.formatterForUnitTests`.
        /// </summary>
        public bool useISODateTimeNotation
        {
            get
            {
                return _useISODateTimeNotation;
            }
            set
            {
                _useISODateTimeNotation = value;
            }
        }

        private bool _useISODateTimeNotation = true;

        public CSVFileIO()
        {
            _labels = new List<string>(5);
            _formatterForUnitTests = new CultureDateTimeFormatter(System.Globalization.CultureInfo.InvariantCulture);
        }

        public override void clearData()
        {
            base.clearData();
            _labels.Clear();
        }

        public override void save(FileWriter writer)
        {
            string fn = writer.FileName;
            if (data.Count == 0)
            {
                throw new DataFileIOException(this, "Found no data to save to " + fn);
            }

            StreamWriter sw = null;

            DateTimeFormatter formatter = null;

            try
            {
                StringBuilder sb = new StringBuilder();

                TimeSeries[] dts = checkCompatibleTimeSeries(data.ToArray(typeof (Data)) as Data[]);

                sw = new StreamWriter(writer.fileStream());

                int itemCount = dts[0].itemCount();

                if (itemCount == 0)
                {
                    throw new DataFileIOException(this, "Time series to save to " + fn + " are empty");
                }
                    
                if (_useISODateTimeNotation)
                {
                    string preferredFormat = IsoDateTime.preferredFormat(dts[0].timeForItem(0), dts[0].timeStep);
                    formatter = new ExactDateTimeFormatter (preferredFormat);
                }
                else
                {
                    formatter = formatterForUnitTests;
                }

                if (_labels.Count > 0)
                {
                    // start by writing a header.
                    string seriesName = "Date,";

                    for (int i =0; i < _labels.Count; i++)
                    { // No check is performed here about consistency of labels/use of comma
                        string label = _labels[i];

                        string cleanHeading;
                        if (label.Contains(":") && label.IndexOf(' ') >= 0)
                        {
                            cleanHeading = label.Substring(label.IndexOf(' ')).Trim();
                        }
                        else
                        {
                            cleanHeading = label;
                        }

                        seriesName += cleanHeading;
                        seriesName += ",";
                    }

                    seriesName = seriesName.TrimEnd(new char[] { ',' }); // remove the last comma
                    sb.Append(seriesName);
                    sb.Append(Environment.NewLine);

                }
                    
                for (int j = 0; j < itemCount; j++)
                {
                    sb.Append(formatter.toString (dts[0].timeForItem (j)));
                    for (int i = 0; i < data.Count; i++)
                    {
                        sb.Append(",");
                        double val = ((Data) dts[i])[j];
                        sb.Append(valueToString(val));
                    }
                    sb.Append(Environment.NewLine);
                }

                sw.Write(sb.ToString());

            }
            finally
            {
                if (sw != null) sw.Close();
            }
        }

        public override void load(FileReader reader)
        {
            // There's no need here to load data using the FileReader datastream. 
            string filename = reader.FileName;
            load(filename, null);
        }

        // Here we read in the whole file as Strings, then parse.

        public void load(string filename, TimeStep givenTimeStep)
        {
            data.Clear ();
            //first open data values, determine behaviour, then rewind.
            StreamReader sr = null;
            try
            {
                try
                {
                    sr = File.OpenText (filename);
                    TimeStep firstTimeStep;
                    DateTimeFormatter formatter;
                    detectDates (sr, out firstTimeStep, out formatter);
                    //detect the timestep, and if one is provided then override this 
                    //determination. The givenTimeStep will either be null, or the TimeStep
                    //passed in by the function call
                    if (givenTimeStep != null) {
                        firstTimeStep = givenTimeStep;
                    }
                    // ok, now wind back and read them for real.
                    sr.Close ();
                    sr = File.OpenText (filename);
                    load (sr, firstTimeStep, formatter, DataFileIO.GetName (filename));
                } catch {
                    data.Clear ();
                    throw;
                }
            }
            finally
            {
                if (sr != null) sr.Close();
            }
        }

        protected void load(TextReader sr, TimeStep timeStep, DateTimeFormatter formatter, string rootDataName)
        {
            List<List<double>> dataLines = new List<List<double>>();
            List<DateTime> dates = new List<DateTime>();

            data.Clear();
            _labels.Clear();

            int maxDataColumns = 0;
            _lineNumber = 0;
            // Read first data line
            string line = sr.ReadLine();
            _lineNumber++;
            if (line == null) return;

            string[] components = DataFileIO.splitCSVLine(line);
            int colsNoData = components.Length - 1; //when the metadata is less than the actual data

            if (!isDataLine(components, formatter))
            {
                colsNoData = components.Length - 1;
                // put name in metadata
                for (int i = 1; i < components.Length; i++)
                {
                    _labels.Add(components[i]);
                }

                //then read next line (which should be the first data line)
                line = sr.ReadLine();
                _lineNumber++;
            }

            components = DataFileIO.splitCSVLine(line);

            maxDataColumns = Math.Max(components.Length - 1, colsNoData);

            // add lists to hold the data
            for (int i = 0; i < maxDataColumns; i++)
                dataLines.Add(new List<double>());


            while (!string.IsNullOrEmpty (line))
            {

                // Split line
                components = DataFileIO.splitCSVLine(line);

                if (components[0] == string.Empty || !char.IsDigit (components[0][0])) {
                    line = sr.ReadLine ();
                    _lineNumber++;
                    continue;
                }

                if (components.Length == 0) {
                    throwUnrecognisedLine (line);
                }

                maxDataColumns = maintainCorrectMaxColumns (dataLines, components, maxDataColumns);

                //check to see if we have irregular time series, and act accordingly
                DateTime dt = parseDate (components[0], formatter);
                if (dates.Count > 0 && !timeStep.Equals(TimeStep.Irregular)) {
                    // (a) maintain a regular time interval if required
                    // (b) reject invalid dates/times
                    timeStep.add (dates[dates.Count-1], 1);
                    maintainEvenTimeStepping (timeStep, dataLines, dates, dt);
                }

                // convert to dates
                dates.Add (dt);

                //add data values
                appendDataToDataLines (dataLines, components, maxDataColumns);

                // check all dataLine lengths
                validateDataLinesLengths (dataLines);

                line = sr.ReadLine();
                _lineNumber++;
            }//end goes through each line of data file

            buildTimeSeries (maxDataColumns, dates, dataLines, timeStep, rootDataName);
        }

        private void validateDataLinesLengths (List<List<double>> dataLines)
        {
            int numCol = dataLines[0].Count;
            for (int i = 0; i < dataLines.Count; i++)
                if (numCol != dataLines[i].Count)
                    throw new Exception("Data error, please check your file for inconsistancies on line " + _lineNumber + ".");
        }

        private void appendDataToDataLines (List<List<double>> dataLines,
            string[] components, int maxDataColumns)
        {
            for (int i = 1; i <= maxDataColumns; i++) {
                if (components.Length - 1 < i) {
                    dataLines[i - 1].Add (Data.DEFAULT_NULL_VALUE);
                } else if (components[i].Trim().Length == 0) {
                    dataLines[i - 1].Add (Data.DEFAULT_NULL_VALUE);
                } else if (isDouble (components[i])) {
                    double val = DataFileIO.stringToValue(components[i]);
                    dataLines[i - 1].Add(val);
                } else {
                    throw new LoadDataFileIOException (this, lineNumberPrefix () + " unrecognised number '" + components [i] + "'", "");
                }
            }
        }

        private void maintainEvenTimeStepping (TimeStep timeStep, List<List<double>> dataLines,
            List<DateTime> dates, DateTime dt)
        {
            //add null values for data that is not there
            DateTime nextDate = timeStep.next (dates[dates.Count - 1]);
            // if there is a gap before dt, fill it with null values
            if (nextDate < dt) {
                DateTime nxtDate = timeStep.next (dates[dates.Count - 1]);
                DateTime d = DateTime.MinValue;
                for (d = nxtDate; d < dt; d = timeStep.next (d)) {
                    dates.Add (d);
                    for (int j = 0; j < dataLines.Count; j++) {
                        dataLines[j].Add (Data.DEFAULT_NULL_VALUE);
                    }
                }
                if (dt != d) {
                    throwUnexpectedDateTime (dt, nextDate, timeStep);
                }
            } else if (nextDate > dt) { //do not allow backwards time
                throwUnexpectedDateTime (dt, nextDate, timeStep);
            }
        }

        private int maintainCorrectMaxColumns (List<List<double>> dataLines, string[] components, int maxDataColumns)
        {
            // If this line had more columns than we've seen in earlier lines, we need to add more time series
            // Add empty Data values for earlier lines, and null values for this line (we do that next).
            int numExtraCols = components.Length - 1 - maxDataColumns;

            if (numExtraCols > 0) {
                addAdditionalSeries (dataLines, numExtraCols);
            }
            maxDataColumns = Math.Max(components.Length - 1, maxDataColumns);
            return maxDataColumns;
        }

        private void addAdditionalSeries (List<List<double>> dataLines, int columnDiff)
        {
            int existingRows = dataLines.Count > 0 ? dataLines[0].Count : 0;
            for (int i = 0; i < columnDiff; i++) {
                List<double> newDataLine = new List<double>();
                for (int j = 0; j < existingRows; j++) {
                    newDataLine.Add (Data.DEFAULT_NULL_VALUE);
                }
                dataLines.Add (newDataLine);
            }
        }

        private void buildTimeSeries (int maxDataColumns, List<DateTime> dates,
            List<List<double>> dataLines, TimeStep timeStep, string rootDataName)
        {
            // Make the time series for each column of data
            TimeSeries[] dts = new TimeSeries[maxDataColumns];

            for (int i = 0; i < maxDataColumns; i++) {
                if (timeStep is IrregularTimeStep) {
                    (timeStep as IrregularTimeStep).Steps = dates.ToArray ();
                }
                TimeSeries ts = new TimeSeries (dates[0], timeStep, dataLines[i].ToArray ());

                // data name
                string name = rootDataName;

                if (i < _labels.Count) {
                    name = name + "-" + _labels[i];

                    Unit unit;
                    if (Unit.tryParse (_labels[i], out unit)) {
                        ts.units = unit;
                    }
                } else if (maxDataColumns > 1) {
                    name = name + "-Column" + ((i + 1).ToString ("D2"));
                }
                ts.name = name;
                dts[i] = ts;
            }
            data.AddRange (dts);
        }

        //
        // MultiTimeSeriesIO methods
        //

        /// Return the label attached to the given time series
        public string label(TimeSeries ts)
        {
            if (!data.Contains(ts))
            {
                throw new ArgumentException("Time Series must be contained in CSV file", "ts");
            }

            int index = data.IndexOf(ts);
            if (index < _labels.Count)
            {
                return _labels[index];
            }
            return "";
        }

        public override bool canSave(string fn) {
            FileInfo f = new FileInfo (fn);
            return data.Count > 0 && f.Directory.Exists;
        }

        public override void use(string label, Data d)
        {
            use(d);
            // Just making sure there's enough space in the List to add the label.
            while (_labels.Count < data.Count - 1)
            {
                _labels.Add("");
            }
            _labels.Add(label);
        }

        public override string description()
        {
            return "Comma Delimited Column Time Series";
        }

        public override string filter()
        {
            return ".cdt";
        }

        //
        // Actual file parsing methods.
        //

        private void detectDates(StreamReader sr, out TimeStep timeStep, out DateTimeFormatter formatter)
        {
            timeStep = null;
            formatter = null;
            List<string> firstDates = new List<string>();
            string line = "";

            // read the first line 
            line = sr.ReadLine();
            // just in case the file only has one line
            string[] components = DataFileIO.splitCSVLine(line);

            while (!string.IsNullOrEmpty(line)) {
                // Skip blank lines and header line
                if (!tryParseDateTime(components[0]))
                {
                    line = sr.ReadLine();
                    // Equally imporantly, don't _read_ empty lines; splitLine would crash
                    if (!string.IsNullOrEmpty(line))
                        components = DataFileIO.splitCSVLine(line);
                }
                else
                    break;
            }

            // we add the first element of each line to firstDates and then read the next
            // line until we have 13 values - or until the end of file
            while (!string.IsNullOrEmpty(line) && firstDates.Count < 13) {
                components = DataFileIO.splitCSVLine (line);
                line = sr.ReadLine ();

                // Only lines that start with a digit are taken as dates
                if (components.Length != 0 && components [0] != string.Empty && char.IsDigit (components [0] [0])) {
                    firstDates.Add (components [0]);
                }
            }

            sr.Close();

            // here we will have a string[] of all the different dates
            // from which we will determine the TimeStep and dateFormat
            CsvDateTimeDetection.inspect(this, firstDates.ToArray(), out timeStep, out formatter);

            if (formatter == null) { //then unsupported time step or date format settings
                throw new Exception("Unsupported or invalid date format detected.");
            }


        }

        private string lineNumberPrefix()
        {
            return "Line " + _lineNumber + ":";
        }

        protected void throwUnrecognisedLine(string line)
        {
            throw new LoadDataFileIOException(this, "Unrecognised line number " + _lineNumber,
                "line is: " + line + "'");
        }

        private void throwUnexpectedDateTime(DateTime parsedDate, DateTime expectedDate,
            TimeStep timeStep)
        {
            throw new LoadDataFileIOException(this, "Apparent inconsistency in dates",
                String.Format("{0}: unexpected date found after gaps ({1}), expected {2} given the time step that was detected: {3}",
                    lineNumberPrefix(), parsedDate, expectedDate, timeStep.Name));
        }

        private DateTime parseDate(string dateStr, DateTimeFormatter formatter)
        {
            try
            {
                return formatter.parse(dateStr);
            }
            catch (Exception e)
            {
                throw new LoadDataFileIOException(this,
                    "Error parsing Date", lineNumberPrefix() + " error parsing Date '" + dateStr + "'", e);
            }
        }

        // tryParseDateTime - helper method to let us know which lines
        // contain datetime information in our CSV files
        private bool tryParseDateTime(string dateTimeString)
        {
            DateTime dateAndTime;
            return DateTime.TryParse(dateTimeString, out dateAndTime);
        }


        public bool isDataLine(string[] components, DateTimeFormatter formatter)
        {
            // A data line is one where the first element is a date and the rest are doubles

            if (components.Length < 1)
            {
                throw new LoadDataFileIOException(this, "The file must have at least 1 column",
                    "CSV time series file must have at least one column (" + lineNumberPrefix() + ")");
            }

            if (!formatter.tryParse(components[0]))
            {
                return false;
            }

            for (int i = 1; i < components.Length; i++)
            {
                if (!isDouble(components[i]) && (components[i].Replace(" ", "").CompareTo("") != 0))
                {
                    return false;
                }
            }
            return true;


        }



    }


    /// <summary>
    /// Class <c>RealCSVFileReader</c> loads CSV column-based time series files using the .csv filter.
    /// </summary>
    public class RealCSVFileReader : CSVFileIO
    {
        public const string FILTER = ".csv";
        public static string Filter { get { return FILTER; } }

        public override string filter()
        {
            return Filter;
        }

        /// <summary>
        ///  Saving is not supported by this reader
        /// </summary>
        /// <param name="filename"></param>
        public override bool canSave(string filename)
        {
            return false;
        }

        /// <summary>
        /// Create an instance of <c>RealCSVFileReader</c>
        /// </summary>
        public RealCSVFileReader()
            : base()
        {
        }

    }
}
