/*
 * Wraps one FileStream. The Stream overrides forward to it unchanged, while the pointer overloads
 * set Position and copy between unmanaged memory and the file in chunks of at most BufferSize.
 * Those chunks pass through one managed buffer, allocated on first use. Both pointer methods move
 * the shared file position and reuse that buffer, so calls on one instance must not overlap.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace TIME.Amnesia
{
    /// <summary>
    /// A stream over one file that can also read and write straight to and from unmanaged
    /// memory at a given position.
    /// </summary>
    internal sealed unsafe class DiskStream : Stream
    {
        private const int BufferSize = 65536;

        private string _address;
        private FileStream _file;
        /// <summary>
        /// Created lazily, so an instance used only through the Stream members never allocates it.
        /// </summary>
        private byte[] _buffer;

        /// <summary>
        /// Opens the file for reading and writing, creating it when missing.
        /// </summary>
        internal DiskStream(string address)
            : this(address, FileAccess.ReadWrite)
        {
        }

        /// <summary>
        /// Read opens an existing file, ReadWrite opens or creates one, and Write starts an
        /// empty file.
        /// </summary>
        internal DiskStream(string address, FileAccess access)
        {
            FileMode mode;
            switch (access)
            {
                case FileAccess.Read:
                    mode = FileMode.Open;
                    break;
                case FileAccess.Write:
                    mode = FileMode.Create;
                    break;
                default:
                    mode = FileMode.OpenOrCreate;
                    break;
            }
            // FileStream throws here when the mode does not fit the file, for example Read on a
            // missing file, and then no DiskStream is made.
            _file = new FileStream(address, mode, access);
            _address = address;
        }

        internal string Address
        {
            get { return _address; }
        }

        public override bool CanRead
        {
            get { return _file.CanRead; }
        }

        public override bool CanSeek
        {
            get { return _file.CanSeek; }
        }

        public override bool CanWrite
        {
            get { return _file.CanWrite; }
        }

        public override long Length
        {
            get { return _file.Length; }
        }

        public override long Position
        {
            get { return _file.Position; }
            set { _file.Position = value; }
        }

        public override void Flush()
        {
            _file.Flush();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return _file.Seek(offset, origin);
        }

        public override void SetLength(long value)
        {
            _file.SetLength(value);
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return _file.Read(buffer, offset, count);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            _file.Write(buffer, offset, count);
        }

        /// <summary>
        /// Reads up to count bytes from position; fewer only at the end of the file.
        /// </summary>
        internal int Read(byte* buffer, long position, int count)
        {
            if (_buffer == null)
                _buffer = new byte[BufferSize];
            // Each call starts from the given position, not from wherever the previous call left
            // the stream.
            _file.Position = position;
            int total = 0;
            while (total < count)
            {
                int read = _file.Read(_buffer, 0, Math.Min(count - total, BufferSize));
                // Zero means end of file. Reading 100010 bytes from 0 in a 100007-byte file takes
                // chunks of 65536 and 34471, then gets 0, so 100007 is returned.
                if (read == 0)
                    break;
                Marshal.Copy(_buffer, 0, (IntPtr)(buffer + total), read);
                total += read;
            }
            return total;
        }

        internal void Write(long position, byte* buffer, int count)
        {
            if (_buffer == null)
                _buffer = new byte[BufferSize];
            _file.Position = position;
            int total = 0;
            while (total < count)
            {
                // Writing 100000 bytes takes chunks of 65536 and 34464; a position past the end
                // makes the file grow.
                int size = Math.Min(count - total, BufferSize);
                Marshal.Copy((IntPtr)(buffer + total), _buffer, 0, size);
                _file.Write(_buffer, 0, size);
                total += size;
            }
        }

        public override void Close()
        {
            // Closes the file before the base Stream's own close; the managed buffer is simply
            // left to the collector.
            _file.Close();
            base.Close();
        }
    }
}
