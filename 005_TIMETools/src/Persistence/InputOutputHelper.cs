/*
 * Reads and writes simulation data files: generic XML serialization through XmlSerializer,
 * parameter sets parsed from text files, and time series saved through a file writer chosen by the
 * file's extension. SaveAllTimeSeries turns each distinct series into a CSV path under a root
 * directory and saves it through SaveTimeSeries. SaveTimeSeries gets its writer from fileIO, which
 * lazily creates the shared IOFinder held in a static field and asks it for a handler matching the
 * extension.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using TIME.DataTypes;
using TIME.Management;
using TIME.Tools.Optimisation;

namespace TIME.Tools.Persistence
{
    public static class InputOutputHelper
    {
        /// <summary>
        /// Created on the first fileIO call and reused for every later extension lookup.
        /// </summary>
        private static IOFinder finder;

        public static void SerializeAsXML<T>(T obj, string fullPath)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            // StreamWriter creates the file or overwrites an existing one at fullPath.
            using (StreamWriter streamWriter = new StreamWriter(fullPath))
            {
                xmlSerializer.Serialize(streamWriter, obj);
            }
        }

        public static T DeserialiseFromXML<T>(string fullPath)
        {
            // Checking first turns a missing file into an ArgumentException that names the path,
            // before any reader is opened.
            if (!File.Exists(fullPath))
            {
                throw new ArgumentException("File does not exist: " + fullPath);
            }
            var result = default(T);
            using (StreamReader streamReader = new StreamReader(fullPath))
            {
                result = DeserialiseFromXML<T>(streamReader);
            }
            return result;
        }

        public static T DeserialiseFromXML<T>(StreamReader streamReader)
        {
            var xmlSerializer = new XmlSerializer(typeof(T));
            // With DTD processing prohibited, a document containing a DTD makes the reader throw
            // an XmlException. The null resolver means no external resource is fetched while
            // reading.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            using (XmlReader xmlReader = XmlReader.Create(streamReader, settings))
            {
                return (T) xmlSerializer.Deserialize(xmlReader);
            }
        }

        public static TimeSeries LoadTimeSeries(string fileName)
        {
            return NonInteractiveIO.LoadSingleTimeSeries(fileName);
        }

        public static ParameterSet LoadParameterSet(string textFileName, Type modelType)
        {
            ParameterSet parameterSet = null;
            using (StreamReader streamReader = new StreamReader(textFileName))
            {
                string text = streamReader.ReadToEnd();
                // A false result from tryParse is turned into an ArgumentException naming the
                // file, so callers never receive a null set.
                if (!ParameterSet.tryParse(out parameterSet, text, modelType))
                {
                    throw new ArgumentException("Could not parse parameter set from file " + textFileName);
                }
            }
            return parameterSet;
        }

        public static void SaveTimeSeries(TimeSeries timeSeries, string longFileName)
        {
            // The existence check is off because the target is about to be written and may not
            // exist yet.
            DataFileIO dataFileIO = fileIO(longFileName, false);
            if (dataFileIO == null)
            {
                throw new ArgumentException("No known file loader for file " + longFileName);
            }
            dataFileIO.use(timeSeries);
            // The target's parent directory is created first so nested output paths can be saved;
            // CreateDirectory does nothing when it already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(longFileName)));
            dataFileIO.save(longFileName);
        }

        public static string RemoveFileExtension(string filename)
        {
            // For example, "runs/model.xml" gives "runs/model". A bare "model.xml" has an empty
            // directory name, so the result is just "model".
            string directoryName = Path.GetDirectoryName(filename);
            return Path.Combine(directoryName, Path.GetFileNameWithoutExtension(filename));
        }

        internal static string BuildCsvFilename(string inputDir, string varName)
        {
            // For example, inputDir "runs/model" and varName "rain" give "runs/model/rain.csv".
            return Path.Combine(inputDir, varName + ".csv");
        }

        public static string[] SaveAllTimeSeries(TimeSeries[] data, string rootDirData)
        {
            var result = new string[data.Length];
            // Maps each series already written to its path, so a series that appears several times
            // is saved once. For example, [a, b, a] writes two files, and the third entry reuses
            // a's path.
            Dictionary<TimeSeries, string> dictionary = new Dictionary<TimeSeries, string>();
            for (int i = 0; i < data.Length; i++)
            {
                if (dictionary.ContainsKey(data[i]))
                {
                    result[i] = dictionary[data[i]];
                }
                else
                {
                    string timeSeries_name = data[i].name;
                    string text = BuildCsvFilename(rootDirData, timeSeries_name);
                    SaveTimeSeries(data[i], text);
                    dictionary[data[i]] = text;
                    result[i] = text;
                }
            }
            return result;
        }

        private static DataFileIO fileIO(string longFileName, bool checkFileExists)
        {
            if (finder == null)
            {
                finder = new IOFinder();
            }
            FileInfo fileInfo = new FileInfo(longFileName);
            if (checkFileExists && !fileInfo.Exists)
            {
                throw new ArgumentException("File does not exist: " + fileInfo.FullName);
            }
            // FileInfo.Extension includes the leading dot, for example ".csv", and that is the key
            // the finder looks up.
            DataFileIO dataFileIO = finder.filterFor(fileInfo.Extension);
            if (dataFileIO == null)
            {
                throw new ArgumentException("No known file loader for file " + fileInfo.FullName);
            }
            return dataFileIO;
        }
    }
}
