using System;
using System.IO;
using TIME.Core;

namespace TIME.DataTypes
{
    /// <summary>
    /// Base of the readers and writers of data files. A subclass reads a file into its data sets
    /// (load) and writes the data it was given (save); this class opens and closes the file.
    /// </summary>
    public abstract class DataFileIO
    {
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
        /// Takes d as data to save.
        /// </summary>
        protected abstract void useData(Data d);

        public void load(string filename)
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

        public void save(string filename)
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
            return Path.GetFileNameWithoutExtension(filename);
        }

        /// <summary>
        /// The words of line, split at runs of spaces and tabs.
        /// </summary>
        public static string[] splitOnWhitespace(string line)
        {
            return line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
