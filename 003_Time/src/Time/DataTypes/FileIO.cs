using System.IO;

namespace TIME.DataTypes
{
    /// <summary>
    /// Base of the file format plug-ins: a format reads a file (load) and writes one (save).
    /// IOFinder finds the formats by searching for subclasses of this class.
    /// </summary>
    public abstract class FileIO
    {
        public abstract void load(string filename);

        public abstract void save(string filename);

        /// <summary>
        /// The file name without folder and extension; "c:\runs\model.gms" gives "model".
        /// </summary>
        public static string getShortName(string filename)
        {
            return Path.GetFileNameWithoutExtension(filename);
        }
    }
}
