using System.IO;
using NUnit.Framework;

namespace TIME.Tests
{
    /// <summary>
    /// Before the tests run, copies the data files that they read (Tests/Data beside the assembly)
    /// into AllTests.BasicDataFolder.
    /// </summary>
    [SetUpFixture]
    public class TestDataSetUp
    {
        [SetUp]
        public void CopyTestData()
        {
            string source = Path.Combine(Path.GetDirectoryName(typeof(AllTests).Assembly.Location), Path.Combine("Tests", "Data"));
            foreach (string file in Directory.GetFiles(source))
                File.Copy(file, AllTests.BasicDataFolder + Path.GetFileName(file), true);
        }
    }
}
