/*
 * Computes the standard CRC-32 checksum of a stream. The constructor builds a 256-entry lookup
 * table once, and GetCrc32 reads the stream in 1024-byte blocks and folds each byte through that
 * table.
 */
using System.IO;
namespace TIME.Tools.FileTools
{
	/// <summary>
	/// CRC32 CRC32校验码类
	/// </summary>
	public class CRC32
	{
		private readonly uint[] crc32Table;
		private const int BUFFER_SIZE = 1024;

		/// <summary>
		/// 构造函数： 生成CRC32表
		/// </summary>
		public CRC32()
		{
			uint Crc;
            // Reflected form of the CRC-32 polynomial, which suits the right-shifting loop below.
            uint poly = 0xedb88320;
			crc32Table = new uint[256];
			for (uint n = 0; n < 256; n++)
			{
				Crc = n;
				for (uint m = 8; m > 0; m--)
				{
					if ((Crc & 1) == 1)
						Crc = (Crc >> 1) ^ poly;
					else
						Crc >>= 1;
				}
				crc32Table[n] = Crc;
			}
		}

		/// <summary>
		/// 获取流的CRC32校验值
		/// </summary>
		/// <param name="stream"></param>
		/// <returns></returns>
		public uint GetCrc32(Stream stream)
		{
			uint value = 0xffffffff;
			int count = BUFFER_SIZE;
			byte[] bytes = new byte[BUFFER_SIZE];
			int readsize = stream.Read(bytes, 0, count);
			while (readsize > 0)
			{
				for (int i = 0; i < readsize; i++)
				{
                    // The running value's low byte XOR the input byte picks a table entry, which
                    // replaces eight single-bit steps.
                    value = (value >> 8) ^ crc32Table[(bytes[i]) ^ (value & 0xff)];
				}

				readsize = stream.Read(bytes, 0, count);
			}
			// The value starts at all ones and is inverted at the end, so an empty stream returns
			// 0.
			return ~value;
		}
	}
}
