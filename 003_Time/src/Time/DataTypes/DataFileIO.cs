using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using TIME.Core;
using TIME.DataTypes.Utils;
using TIME.Management;

namespace TIME.DataTypes
{
    /// <summary>
    /// Base of the readers and writers of data files. A subclass reads a file into its data sets
    /// (load) and writes the data it was given (save); this class opens and closes the file.
    /// </summary>
    public abstract class DataFileIO : FileIO
    {
        private static DoubleNumericValueFormatter _sharedDoubleFormatter = new DoubleNumericValueFormatter();

        /// <summary>
        /// Line ending written by the formats; Windows files keep their CR LF.
        /// </summary>
        protected static string _newLine = Environment.NewLine;

        /// <summary>
        /// The formatter every format reads and writes numbers with (see doubleFormatter).
        /// </summary>
        protected DoubleNumericValueFormatter _doubleFormatter
        {
            get { return doubleFormatter; }
        }

        /// <summary>
        /// Reads and writes the numbers of all formats; replacing it changes how every format
        /// writes numbers from then on.
        /// </summary>
        public static DoubleNumericValueFormatter doubleFormatter
        {
            get { return _sharedDoubleFormatter; }
            set { _sharedDoubleFormatter = value; }
        }

        /// <summary>
        /// A short description of the file format.
        /// </summary>
        public abstract string description();

        /// <summary>
        /// The file name pattern (extension) of the format.
        /// </summary>
        public abstract string filter();

        public abstract Data[] dataSets { get; }

        public abstract IGeometry geometry { get; }

        public abstract bool canSave(string filename);

        public abstract void load(FileReader reader);

        public abstract void save(FileWriter writer);

        /// <summary>
        /// Raised as a long load or save goes along.
        /// </summary>
        public event ProgressDelegate UpdateProgress;

        /// <param name="percentComplete">How far the load or save has got, 0 to 100.</param>
        protected void OnUpdateProgress(double percentComplete)
        {
            if (UpdateProgress != null)
                UpdateProgress(this, new ProgressEventArgs(percentComplete));
        }

        /// <param name="percentComplete">How far the load or save has got, 0 to 100.</param>
        /// <param name="action">What is being done, e.g. "Loading".</param>
        /// <param name="filename">The file loaded or saved.</param>
        protected void OnUpdateIO(double percentComplete, string action, string filename)
        {
            if (UpdateProgress != null)
                UpdateProgress(this, new ProgressEventArgs(percentComplete, action + " " + filename));
        }

        /// <summary>
        /// Takes d as data to save.
        /// </summary>
        protected abstract void useData(Data d);

        public override void load(string filename)
        {
            FileReader reader = new FileReader(filename);
            try
            {
                load(reader);
            }
            finally
            {
                reader.Close();
            }
        }

        public override void save(string filename)
        {
            FileWriter writer = new FileWriter(filename);
            try
            {
                save(writer);
            }
            finally
            {
                writer.Close();
            }
        }

        /// <summary>
        /// The file name without folder and extension, used to name the data read from it.
        /// </summary>
        public static string shortName(string filename)
        {
            return getShortName(filename);
        }

        /// <summary>
        /// The name given to the data read from filename (see shortName).
        /// </summary>
        public static string GetName(string filename)
        {
            return getShortName(filename);
        }

        /// <summary>
        /// The name of file without folder and extension.
        /// </summary>
        public static string filenameOnly(FileInfo file)
        {
            return getShortName(file.Name);
        }

        /// <summary>
        /// The dialog filter entry of the format: "description (*.ext)|*.ext".
        /// </summary>
        public string FilterString
        {
            get { return description() + " (*" + filter() + ")|*" + filter(); }
        }

        /// <summary>
        /// Whether the format can save data of type t, as its WorksWith attributes say.
        /// </summary>
        public bool worksWith(Type t)
        {
            return Finder.compatibleType(t, GetType());
        }

        /// <summary>
        /// Gives d to the format as data to save.
        /// </summary>
        public void use(Data d)
        {
            useData(d);
        }

        /// <summary>
        /// Formats are equal when they are of the same type, so a list of formats holds each
        /// format once.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj != null && obj.GetType() == GetType();
        }

        public override int GetHashCode()
        {
            return GetType().GetHashCode();
        }

        public static double stringToValue(string s)
        {
            return doubleFormatter.parse(s);
        }

        public static string valueToString(double value)
        {
            return doubleFormatter.toString(value);
        }

        /// <summary>
        /// The fields of a comma separated line. A field in double quotes may hold commas; its
        /// quotes are removed and a doubled quote inside it stands for one quote.
        /// </summary>
        public static string[] splitCSVLine(string line)
        {
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (c == '"')
                {
                    if (quoted && i + 1 < line.Length && line[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else
                    {
                        quoted = !quoted;
                    }
                }
                else if (c == ',' && !quoted)
                {
                    fields.Add(field.ToString());
                    field.Length = 0;
                }
                else
                {
                    field.Append(c);
                }
            }
            fields.Add(field.ToString());
            return fields.ToArray();
        }

        /// <summary>
        /// line cut to its first 80 characters, followed by "..." when it was longer, for error
        /// messages.
        /// </summary>
        public static string truncateLine(string line)
        {
            const int MAX_LENGTH = 80;
            if (line.Length <= MAX_LENGTH)
                return line;
            return line.Substring(0, MAX_LENGTH) + "...";
        }

        /// <summary>
        /// Writes a header line "key value", as in ASCII grid headers.
        /// </summary>
        public static void writeKeyedDouble(StreamWriter sw, string key, double value)
        {
            sw.WriteLine(key + " " + valueToString(value));
        }

        public static void writeKeyedInt(StreamWriter sw, string key, int value)
        {
            sw.WriteLine(key + " " + value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The words of line, split at runs of spaces and tabs.
        /// </summary>
        public static string[] splitOnWhitespace(string line)
        {
            return line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Splits the line into at most count words; the last word keeps the rest of the line.
        /// </summary>
        public static string[] splitOnWhitespace(string line, int count)
        {
            string[] words = line.Trim().Split(new[] { ' ', '\t' }, count, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < words.Length; i++)
                words[i] = words[i].Trim();
            return words;
        }
    }
}
