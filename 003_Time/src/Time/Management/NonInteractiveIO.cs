using System;
using System.IO;
using TIME.Core;
using TIME.DataTypes;

namespace TIME.Management
{
    /// <summary>
    /// Loads and saves data files without asking the user anything: the format is the one
    /// IOFinder knows for the file's extension.
    /// </summary>
    public static class NonInteractiveIO
    {
        private static IOFinder finder;

        /// <summary>
        /// The data sets of the file
        /// </summary>
        public static Data[] Load(string filename)
        {
            DataFileIO io = formatFor(filename);
            io.load(filename);
            return io.dataSets;
        }

        public static void Save(string filename, Data data)
        {
            DataFileIO io = formatFor(filename);
            io.use(data);
            io.save(filename);
        }

        /// <summary>
        /// The first time series of the file (an error when it holds none)
        /// </summary>
        public static TimeSeries LoadSingleTimeSeries(string filename)
        {
            foreach (Data d in Load(filename))
            {
                TimeSeries ts = d as TimeSeries;
                if (ts != null) return ts;
            }
            throw new ArgumentException("No time series in file " + filename);
        }

        private static DataFileIO formatFor(string filename)
        {
            if (finder == null) finder = new IOFinder();
            DataFileIO io = finder.filterFor(Path.GetExtension(filename));
            if (io == null) throw new ArgumentException("No known file format for " + filename);
            return io;
        }
    }
}
