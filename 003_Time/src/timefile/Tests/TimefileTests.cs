/*
 * Runs the program's entry point in a fresh temporary directory and checks the validation.dat it
 * leaves there. The file must hold a BinaryReader string equal to Encode of a time near the run,
 * and a second run must change neither its bytes nor its last write time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NUnit.Framework;

namespace timefile.Tests
{
    [TestFixture]
    public class TimefileTests
    {
        // The program's encoding of a time: each digit of yyyyMMddHHmmss plus 9, as four hex digits.
        private static string Encode(DateTime t)
        {
            string s = "";
            foreach (char c in t.ToString("yyyyMMddHHmmss"))
                s += (c - '0' + 9).ToString("x4");
            return s;
        }

        private static void RunIn(string dir)
        {
            string old = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            try
            {
                // Runs the program in-process with no arguments; the finally block restores the
                // current directory even when the program throws.
                typeof(TimefileTests).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                Environment.CurrentDirectory = old;
            }
        }

        [Test]
        public void WritesValidationFileOnceWithTheCurrentTime()
        {
            string dir = Path.Combine(Path.GetTempPath(), "timefile" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                DateTime before = DateTime.Now.AddSeconds(-1);
                RunIn(dir);
                DateTime after = DateTime.Now;

                string file = Path.Combine(dir, "validation.dat");
                string written;
                using (BinaryReader r = new BinaryReader(File.OpenRead(file)))
                    written = r.ReadString();
                var expected = new List<string>();
                // Accepts every whole second from one before the run to one after it, so a second
                // boundary crossed during the run does not fail the test.
                for (DateTime t = before; t <= after.AddSeconds(1); t = t.AddSeconds(1))
                    expected.Add(Encode(t));
                CollectionAssert.Contains(expected, written);

                byte[] first = File.ReadAllBytes(file);
                // An old timestamp that any rewrite would replace, so the asserts below show that
                // the second run left the file alone.
                File.SetLastWriteTime(file, new DateTime(2000, 1, 1));
                RunIn(dir);
                CollectionAssert.AreEqual(first, File.ReadAllBytes(file));
                Assert.AreEqual(new DateTime(2000, 1, 1), File.GetLastWriteTime(file));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
