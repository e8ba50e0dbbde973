/*
 * Converts time series between CSV files and one binary file layout, and loads and saves that
 * layout as a file format. A file in this layout starts with an int magic cookie and an sbyte
 * series count. Next comes, for each series, a short label length, the ASCII label bytes, and the
 * start and end dates as DateTime.ToBinary longs. The TimeSeries array written by BinaryFormatter
 * follows. The static CSV methods and the instance save write this same layout, so load reads
 * files from either. Labels sit in _labels beside the series in data, index for index, and the
 * cookie of the last loaded file is kept for a later save(filename).
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using TIME.Core.Metadata;
using TIME.Core;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;

namespace TIME.DataTypes.IO
{
    [WorksWith(typeof(TimeSeries))]
    [Ignore]
    public class MultiBinaryTimeSeriesIO : MultiTimeSeriesIO
    {
        /// <summary>
        /// Turns every *.csv directly inside sourceFolder into a .mbt file in destFolder. With
        /// fieldNames null, each file's own first line supplies its labels; otherwise the same
        /// fieldNames are used for every file.
        /// </summary>
        public static void ParseCsvFiles(string sourceFolder, string destFolder, string[] fieldNames, int magicCookie)
        {
            if (!Directory.Exists(sourceFolder))
                throw new Exception("Error: source folder \"" + sourceFolder + "\" doesn't exist!");
            if (!Directory.Exists(destFolder))
                throw new Exception("Error: destination folder \"" + destFolder + "\" doesn't exist!");

            string[] csvFiles = Directory.GetFiles(sourceFolder, "*.csv");

            foreach (string csv in csvFiles)
                if (fieldNames == null)
                    ParseCsvFile(csv, destFolder, magicCookie);
                else
                    ParseCsvFile(csv, destFolder, fieldNames, magicCookie);
        }

        /// <summary>
        /// Takes the labels from the file's first line, split on commas. If the first field parses
        /// as a DateTime, the first line is data rather than a header, and an exception is thrown.
        /// </summary>
        public static void ParseCsvFile(string filePath, string destFolder, int magicCookie)
        {
            if (!File.Exists(filePath))
                throw new Exception("Error: source file \"" + filePath + "\" doesn't exist!");

            string[] fieldNames;
            using (StreamReader sr = File.OpenText(filePath))
                fieldNames = sr.ReadLine().Split(',');

            DateTime dt = new DateTime();

            // the first line must hold the field names, not a date
            if (DateTime.TryParse(fieldNames[0], out dt))
                throw new Exception("Error: fieldNames array cannot be null!");

            ParseCsvFile(filePath, destFolder, fieldNames, magicCookie);
        }

        public static void ParseCsvFile(string filePath, string destFolder, string[] fieldNames, int magicCookie)
        {
            if (!File.Exists(filePath))
                throw new Exception("Error: source file \"" + filePath + "\" doesn't exist!");
            if (fieldNames == null)
                throw new Exception("Error: fieldNames array cannot be null!");

            // The kept tail starts at the last backslash: "C:\in\flows.csv" with destFolder
            // "D:\out" gives "D:\out\flows.csv", and the next line swaps the extension to give
            // "D:\out\flows.mbt".
            string destFile = destFolder + filePath.Remove(0, filePath.LastIndexOf("\\"));
            destFile = destFile.Remove(destFile.LastIndexOf('.')) + ".mbt";

            CSVFileIO csvIO = new CSVFileIO();
            csvIO.load(filePath);
            TimeSeries[] multiTs = csvIO.dataSets as TimeSeries[];

            // The first CSV column holds dates, so a header "Date,A,B" must match exactly two
            // series, and label i comes from fieldNames[i+1].
            if (multiTs.Length != fieldNames.Length - 1)
                throw new Exception("Error: field names don't match the number of time series in file \"" + filePath + "\"!");

            FileStream fs = new FileStream(destFile, FileMode.Create);
            
            BinaryWriter bw = new BinaryWriter(fs);

            try
            {
                // write magic cookie
                bw.Write(magicCookie);

                // write number of entries
                sbyte numberOfEntries = (sbyte)multiTs.Length;
                bw.Write(numberOfEntries);

                for (int i = 0; i < numberOfEntries; i++)
                {
                    // write label length and label (field names start after the date column)
                    byte[] label = new ASCIIEncoding().GetBytes(fieldNames[i+1]);
                    short labelLength = (short)label.Length;
                    bw.Write(labelLength);
                    bw.Write(label);

                    // write start and end dates as long
                    DateTime dt = multiTs[i].Start;
                    bw.Write(dt.ToBinary());
                    dt = multiTs[i].End;
                    bw.Write(dt.ToBinary());
                }

                // The serialized array follows the header directly on the same stream, which is
                // where load starts deserializing once readHeader has consumed the header.
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(fs, multiTs);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // Closing the BinaryWriter also closes fs, the stream under it.
                if (bw != null)
                    bw.Close();

                if (fs != null)
                    fs.Close();
            }
        }

        /// <summary>
        /// Holds one label per series in data, by position. readHeader fills it on load, use
        /// appends to it, and saveHeader writes it only when its count equals data.Count.
        /// </summary>
        private List<String> _labels;
        public MultiBinaryTimeSeriesIO()
        {
            _labels = new List<string>(5);
        }

        public override void clearData()
        {
            base.clearData();
            _labels.Clear();
        }

        /// <summary>
        /// Holds the cookie read by the most recent load, or 0 if nothing has been loaded;
        /// save(filename) writes this value.
        /// </summary>
        private int _magicCookie;

        public override void save(string filename)
        {
            // last used magic cookie
            save(filename, _magicCookie);
        }

        /// <summary>
        /// Throws DataFileIOException when data is empty. Everything after the cookie runs inside
        /// the try, so a failure while writing the header or serializing closes the writer, deletes
        /// the partial file and rethrows.
        /// </summary>
        public void save(string filename, int magicCookie)
        {
            if (data.Count == 0)
                throw new DataFileIOException(this, "Found no data to save to " + filename);

            FileStream fs = new FileStream(filename, FileMode.Create);

            BinaryWriter bw = new BinaryWriter(fs);

            TimeSeries[] multiTs = dataSets as TimeSeries[];

            // WRITE HEADER TO FILE
            // MAGIC COOKIE
            bw.Write(magicCookie);

            // BODY

            try
            {
                saveHeader(bw);

                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(fs, multiTs);
            }
            catch (Exception e)
            {
                if (File.Exists(filename))
                {
                    if (bw != null)
                        bw.Close();

                    File.Delete(filename);
                }

                throw e;
            }
            finally
            {

                if (bw != null)
                    bw.Close();
            }
        }

        private void saveHeader(BinaryWriter bw)
        {
            // FORMAT
            // number of series objects (byte)
            // for each series :
            //   label char[] length (short)
            //   label (ascii encoded byte[])
            //   start date (long)
            //   end date (long)

            sbyte numberOfEntries = (sbyte)data.Count;
            bw.Write(numberOfEntries);

            // Get from object into array of strings
            string[] label_arr = null;
            // Labels are used only when there is exactly one per series. With 3 series and 2
            // labels, every series gets the one-space label " " instead, so each length field then
            // holds 1.
            if (_labels.Count == numberOfEntries)
                label_arr = _labels.ToArray();

            for (int i = 0; i < numberOfEntries; i++)
            {
                //label length and encoding
                byte[] label = null;
                if (label_arr != null)
                    label = new ASCIIEncoding().GetBytes(label_arr[i]);
                else
                    label = new ASCIIEncoding().GetBytes(" ");
                short labelLength = (short)label.Length;
                bw.Write(labelLength);
                bw.Write(label);

                //start date
                DateTime dt = (dataSets[i] as TimeSeries).Start;
                bw.Write(dt.ToBinary());
                //end date
                dt = (dataSets[i] as TimeSeries).End;
                bw.Write(dt.ToBinary());
            }
        }

        /// <summary>
        /// True only when there is data and the folder of the target path exists; the file itself
        /// is not checked.
        /// </summary>
        public override bool canSave(string fn)
        {
            FileInfo fi = new FileInfo(fn);

            return data.Count > 0 && fi.Directory.Exists;
        }

        /// <summary>
        /// Pads _labels with empty strings to data.Count - 1 entries and then appends, so the label
        /// lands at index data.Count - 1, the last series when use(d) has just added d. For
        /// example, with 4 series and 1 label, two "" entries are added and then the label, giving
        /// 4 labels.
        /// </summary>
        public override void use(string label, Core.Data d)
        {           
            use(d);
            while (_labels.Count < data.Count - 1)
                _labels.Add("");
            _labels.Add(label);
        }
 

        public override string description()
        {
            return "Serialised TimeSeries array object";
        }

        public override string filter()
        {
            return ".mbt";
        }

        /// <summary>
        /// Passing -9999 tells the two-argument load to accept any cookie.
        /// </summary>
        public override void load(string filename)
        {
            load(filename, -9999);
        }

        /// <summary>
        /// The file's cookie must equal magicCookie unless magicCookie is -9999. data and _labels
        /// are cleared only after the cookie check passes, so a rejected file leaves the current
        /// contents in place. Deserialize then runs on fs right after readHeader has consumed the
        /// header through br.
        /// </summary>
        public void load(string filename, int magicCookie)
        {
            FileStream fs = new FileStream(filename, FileMode.Open);
            BinaryReader br = new BinaryReader(fs);
            
            int rm = br.ReadInt32();
            if (magicCookie != -9999 && rm != magicCookie)
            {
                br.Close();
                throw new DataFileIOException(this, "Error: File \" " + filename + "'s magic cookie is invalid!");
            }

            _magicCookie = rm;
            // delete data when loading raw data
            data.Clear();
            _labels.Clear();
                      
            readHeader(br);

            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new TimeSeriesBinder();
            try
            {
                // If the object is not a TimeSeries[], entries is null and AddRange throws. The
                // catch handles that like any other failure and leaves data empty.
                Object obj = formatter.Deserialize(fs);
                TimeSeries[] entries = obj as TimeSeries[];

                data.AddRange(entries);
            }
            catch (Exception e)
            {
                data.Clear();

                throw e;
            }
            finally
            {
                if (br != null)
                    br.Close();

                if (fs != null)
                    fs.Close();
            }
        }

        /// <summary>
        /// Fills _labels from the header; the two dates are read only to move past them. On failure
        /// it closes the reader, which also closes the stream, before rethrowing.
        /// </summary>
        private void readHeader(BinaryReader br)
        {           
            try
            {
                sbyte entries = br.ReadSByte();
                for (int i = 0; i < entries; i++)
                {
                    // read label length and label
                    short label = br.ReadInt16();
                    byte[] label_arr = br.ReadBytes(label);
                    _labels.Add(Encoding.ASCII.GetString(label_arr));
                    // read start and end dates as long
                    br.ReadInt64();
                    br.ReadInt64();
                }
            }
            catch (Exception e)
            {
                if (br != null)
                    br.Close();

                throw e;
            }
        }

        public override void save(FileWriter writer)
        {
            throw new NotSupportedException("Saving through a FileWriter is not supported by this format.");
        }

        /// <summary>
        /// Opens reader.FileName itself instead of the reader's stream. Unlike load(filename,
        /// magicCookie), it accepts any cookie, and it also closes reader when done.
        /// </summary>
        public override void load(FileReader reader)
        {
            string filename = reader.FileName;
            FileStream fs = null;
            int attempts = 0;
            bool retry = true;
            // Retries only on IOException: attempts 1 to 19 each wait 1000 ms, and the 20th
            // failure rethrows, so it gives up after about 19 seconds of waiting.
            while (retry && attempts < 20)
            {
                try
                {
                    fs = new FileStream(filename, FileMode.Open);
                    retry = false;
                }
                catch (IOException)
                {
                    attempts++;
                    if (attempts >= 20)
                        throw;
                    System.Threading.Thread.Sleep(1000);
                }
            }
            BinaryReader br = new BinaryReader(fs);

            int rm = br.ReadInt32();
            _magicCookie = rm;
            
            // delete data when loading raw data
            data.Clear();
            _labels.Clear();
            
            readHeader(br);

            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new TimeSeriesBinder();
            try
            {
                Object obj = formatter.Deserialize(fs);
                TimeSeries[] entries = obj as TimeSeries[];

                data.AddRange(entries);
            }
            catch (Exception e)
            {
                data.Clear();

                throw e;
            }
            finally
            {
                if (br != null)
                    br.Close();

                if (fs != null)
                    fs.Close();

                if (reader != null)
                    reader.Close();
            }
        }

        /// <summary>
        /// Builds only the types that a saved TimeSeries array holds: this library's own types and
        /// the plain values and collections of mscorlib; any other type in a file is refused.
        /// </summary>
        private class TimeSeriesBinder : SerializationBinder
        {
            /// <summary>
            /// BinaryFormatter calls this for each type named in the stream. A name that doesn't
            /// resolve or isn't allowed throws SerializationException, so Deserialize fails and
            /// load clears data.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !allowed(type))
                    throw new SerializationException("Type " + typeName + " is not part of a saved time series");
                return type;
            }

            /// <summary>
            /// Arrays are judged by their element type and generics by every type argument,
            /// recursively, before the type's own assembly is checked. List&lt;DateTime&gt; passes,
            /// because DateTime passes and List&lt;T&gt; lives in System.Collections.Generic in the
            /// assembly of object. Dictionary&lt;string, X&gt; fails when X comes from neither that
            /// assembly nor the one of TimeSeries.
            /// </summary>
            private static bool allowed(Type type)
            {
                if (type.IsArray)
                    return allowed(type.GetElementType());
                foreach (Type argument in type.GetGenericArguments())
                    if (!allowed(argument))
                        return false;
                if (type.Assembly == typeof(TimeSeries).Assembly)
                    return true;
                return type.Assembly == typeof(object).Assembly && (type.IsPrimitive || type.IsEnum ||
                    type.Namespace == "System.Collections" || type.Namespace == "System.Collections.Generic" ||
                    type == typeof(object) || type == typeof(string) || type == typeof(decimal) ||
                    type == typeof(DateTime) || type == typeof(TimeSpan));
            }
        }

        /// <summary>
        /// Typed list of ArrayList over CollectionBase: the indexer casts each stored item back to
        /// ArrayList, and Add returns the new item's index.
        /// </summary>
        private class ArrayListList : CollectionBase
        {

            public ArrayList this[int i]
            {
                get { return ((ArrayList)List[i]); }
            }

            public int Add(ArrayList a)
            {
                return (List.Add(a));
            }
        }
    }
}
