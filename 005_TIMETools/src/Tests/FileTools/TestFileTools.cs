/*
 * Tests file helpers against a small temporary tree built fresh for each test: folders a, a/b and
 * c, and the file a/one.txt holding "123456789". The tests check checksums and hashes against
 * fixed expected values, recursive listing, a zip round trip and an edit distance.
 */
using System.IO;
using System.Text;
using NUnit.Framework;
using TIME.Tools.FileTools;
using TIME.Tools.StringTools;

namespace TIME.Tools.Tests.FileTools
{
    [TestFixture]
    public class TestFileTools
    {
        private string root;

        [SetUp]
        public void SetUp()
        {
            // A random name under the temp folder keeps each test run apart from the others.
            root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(root, Path.Combine("a", "b")));
            Directory.CreateDirectory(Path.Combine(root, "c"));
            File.WriteAllText(Path.Combine(root, Path.Combine("a", "one.txt")), "123456789");
        }

        [TearDown]
        public void TearDown()
        {
            // The recursive delete also removes the zip archive and the out folder that the zip
            // test creates.
            Directory.Delete(root, true);
        }

        [Test]
        public void testChecksumsGiveStandardValues()
        {
            Assert.AreEqual(0xCBF43926u, new CRC32().GetCrc32(new MemoryStream(Encoding.ASCII.GetBytes("123456789"))));
            Assert.AreEqual("900150983cd24fb0d6963f7d28e17f72", Hash.hashString("abc", Hash.hashTypeToUse.MD5).ToLower());
            // The input is a single non-ASCII character, and this expected value is compared
            // without lower-casing.
            Assert.AreEqual("bca53fde466a76b7bee3e18997e94a7a", Hash.hashString("\u20ac", Hash.hashTypeToUse.MD5));
            Assert.AreEqual("1b6cc657469e2cb8772227e50df0e7300a23ac0359e2dc0c2163c3dd5c8480e8d6193b6c54678263f2ff7a54cb905cc49c42cdecb544b6647be470c1e2d14b4d",
                            Hash.hashString("\u20ac", Hash.hashTypeToUse.SHA512));
            Assert.AreEqual("f7c3bc1d808e04732adf679965ccc34ca7ae3441",
                            Hash.hashFile(Path.Combine(root, Path.Combine("a", "one.txt")), Hash.hashTypeToUse.SHA1).ToLower());
        }

        [Test]
        public void testListZipAndDistance()
        {
            // Only a, a/b and c are created, so the count of 4 must include one more entry, which
            // can only be root itself.
            Assert.AreEqual(4, RecursiveList.recursiveDirectoryList(root).Count);
            string[] files = RecursiveList.recursiveFileList(root);
            Assert.AreEqual(1, files.Length);

            string zipName = Path.Combine(root, "all.zip");
            new Zip {FileName = zipName, FilesToZip = files}.ZipFiles();
            string outDir = Path.Combine(root, "out");
            new Zip {FileName = zipName, Directory = outDir}.UnZipFile();
            // The test expects the extracted file at the top of outDir, without its a folder.
            Assert.AreEqual("123456789", File.ReadAllText(Path.Combine(outDir, "one.txt")));

            // kitten becomes Sitting in three edits: k to S, e to i, and an added g.
            Assert.AreEqual(3, PatternMatching.LevenshteinDistance("kitten", "Sitting", false));
        }
    }
}
