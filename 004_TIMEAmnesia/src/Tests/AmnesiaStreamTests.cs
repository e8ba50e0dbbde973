/*
 * Exercises AmnesiaStream through its public calls. A large in-memory stream must read back intact
 * after its windows are swapped out, and a file-backed stream must keep a value across closing and
 * read-only reopening.
 */
using System.IO;
using NUnit.Framework;

namespace TIME.Amnesia.Tests
{
    [TestFixture]
    public class AmnesiaStreamTests
    {
        [Test]
        public void ReadsBackWhatWasWrittenAcrossWindows()
        {
            // Longer than the largest window (8 MiB), so the data spans at least two windows.
            byte[] data = new byte[9000000];
            for (int i = 0; i < data.Length; i++)
                data[i] = (byte)(i * 7 + i / 251);
            // The counter is static and shared, so only its growth during this test is checked.
            long flushed = AmnesiaStats.WindowsFlushed;
            AmnesiaStream stream = new AmnesiaStream();
            try
            {
                stream.Write(data, 0, data.Length);
                stream.SwapOutAllWindows(); // the windows go to the temp shadow files
                Assert.GreaterOrEqual(AmnesiaStats.WindowsFlushed - flushed, 2);

                byte[] back = new byte[data.Length];
                stream.Position = 0;
                // A single Read call must return all 9000000 bytes, across the window boundary.
                Assert.AreEqual(data.Length, stream.Read(back, 0, back.Length));
                for (int i = 0; i < data.Length; i++)
                    if (back[i] != data[i])
                        Assert.Fail("Byte " + i + " differs");
            }
            finally
            {
                stream.Close();
            }
        }

        [Test]
        public void FileStreamKeepsItsDataAfterReopening()
        {
            string path = Path.GetTempFileName();
            try
            {
                AmnesiaStream stream = new AmnesiaStream(path);
                stream.Write(100, 12345.5);
                stream.Close();
                // 100 bytes of offset plus the 8 bytes of a double.
                Assert.AreEqual(108, new FileInfo(path).Length);

                stream = new AmnesiaStream(path, FileAccess.Read);
                Assert.IsFalse(stream.CanWrite);
                Assert.AreEqual(12345.5, stream.ReadDouble(100));
                Assert.AreEqual(0, stream.ReadLong(0)); // never written
                stream.Close();
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
