using System.IO;
using NUnit.Framework;

namespace TIME.Amnesia.Tests
{
    [TestFixture]
    public class DiskStreamTests
    {
        [Test]
        public unsafe void ReadsAndWritesAtPositions()
        {
            string path = Path.GetTempFileName();
            DiskStream disk = new DiskStream(path);
            try
            {
                // Longer than the copy buffer, and past the end of the empty file.
                byte[] data = new byte[100000];
                for (int i = 0; i < data.Length; i++)
                    data[i] = (byte)(i % 251 + 1);
                fixed (byte* p = data)
                    disk.Write(7, p, data.Length);
                Assert.AreEqual(100007, disk.Length);

                byte[] back = new byte[100010];
                int read;
                fixed (byte* p = back)
                    read = disk.Read(p, 0, back.Length);
                Assert.AreEqual(100007, read); // stops at the end of the file
                Assert.AreEqual(0, back[6]);
                for (int i = 0; i < data.Length; i++)
                    if (back[i + 7] != data[i])
                        Assert.Fail("Byte " + i + " differs");

                // The Stream side, as CommonShadow.CopyStream uses it, sees the same bytes.
                disk.Position = 8;
                Assert.AreEqual(data[1], disk.ReadByte());
            }
            finally
            {
                disk.Close();
                File.Delete(path);
            }
        }
    }
}
