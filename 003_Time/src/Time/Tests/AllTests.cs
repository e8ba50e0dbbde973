using System.IO;

namespace TIME.Tests
{
    /// <summary>
    /// Where the TIME tests write and read their data files: a folder in the temporary directory.
    /// </summary>
    public static class AllTests
    {
        public static string BasicDataFolder
        {
            get
            {
                string folder = Path.Combine(Path.GetTempPath(), "TIME.Tests");
                Directory.CreateDirectory(folder);
                return folder + Path.DirectorySeparatorChar;
            }
        }
    }
}
