/*
 * Hands out FileStream objects for one default file name or for other names, opening each through
 * the FileStream construction a subclass supplies, and keeps every stream it returns so that one
 * Close call can close them all. FileWriter opens for exclusive write-through writing, creating or
 * truncating the file unless given another mode, while FileReader opens for shared sequential
 * reading with a mode and access set at construction. Each public fileStream and newFileStream
 * overload passes through getFileStream and then initFileStream, so a stream is recorded only if
 * opening it succeeded.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace TIME.DataTypes
{
    /// <summary>
    /// A file input/output stream wrapper class that abstracts the initialization
    /// of a .NET FileStream object from the client such that the client can
    /// work simply with the filename to get a stream of it and the resulting 
    /// FileStream object can be retrieved by the client as well.  The necessity
    /// of having this object comes from using multiple processing threads for 
    /// reading and writing to the same file.
    /// </summary>
    public abstract class FStream
    {
        /// <summary>
        /// Buffer size in bytes used by the overrides whose callers give none; the overloads taking
        /// a FileAccess use FileStream's own default instead.
        /// </summary>
        protected const int DEFAULT_BUFFER_SIZE = 1024;
        protected string defaultFilename;
        /// <summary>
        /// Every stream returned by this object, in opening order; Close walks this list.
        /// </summary>
        protected List<FileStream> streams;

        /// <summary>
        /// Each subclass decides the share mode, the options and any mode or access the caller
        /// leaves out; the base only picks the file name and records the result.
        /// </summary>
        protected abstract FileStream getFileStream(string filename);
        protected abstract FileStream getFileStream(string filename, FileMode fileMode);
        protected abstract FileStream getFileStream(string filename, int bufferSize);
        protected abstract FileStream getFileStream(string filename, FileMode fileMode, int bufferSize);
        protected abstract FileStream getFileStream(string filename, FileMode fileMode, FileAccess fileAccess);
        
        public FStream(string filename)
        {
            this.streams = new List<FileStream>();
            this.defaultFilename = filename;
        }

        public string FileName
        {
            get { return this.defaultFilename; }
        }

        public FileStream fileStream()
        {
            return this.initFileStream(this.getFileStream(this.defaultFilename));
        }

        public FileStream fileStream(FileMode fileMode, FileAccess fileAccess)
        {
            return this.initFileStream(this.getFileStream(this.defaultFilename, fileMode, fileAccess));
        }

        public FileStream fileStream(FileMode fileMode)
        {
            return this.initFileStream(this.getFileStream(defaultFilename, fileMode));
        }

        /// <summary>
        /// Example: new FileReader("a.dat").fileStream(4096) opens a.dat with Open and Read,
        /// FileShare.Read, a 4096-byte buffer and SequentialScan, then adds that stream to the
        /// list.
        /// </summary>
        public FileStream fileStream(int bufferSize)
        {
            return this.initFileStream(this.getFileStream(this.defaultFilename, bufferSize));
        }

        public FileStream fileStream(FileMode fileMode, int bufferSize)
        {
            return this.initFileStream(this.getFileStream(this.defaultFilename, fileMode, bufferSize));
        }

        /// <summary>
        /// Opens a file other than the default one, yet the stream is still recorded here and is
        /// closed by this object's Close.
        /// </summary>
        public FileStream newFileStream(string filename)
        {
            return this.initFileStream(this.getFileStream(filename));
        }

        public FileStream newFileStream(string filename, FileMode fileMode)
        {
            return this.initFileStream(this.getFileStream(filename, fileMode));
        }

        public FileStream newFileStream(string filename, int bufferSize)
        {
            return this.initFileStream(this.getFileStream(filename, bufferSize));
        }

        public FileStream newFileStream(string filename, FileMode fileMode, int bufferSize)
        {
            return this.initFileStream(this.getFileStream(filename, fileMode, bufferSize));
        }

        /// <summary>
        /// Runs only after getFileStream has returned, so a constructor that throws, such as on a
        /// missing file in Open mode, leaves the list unchanged and the exception reaches the
        /// caller.
        /// </summary>
        private FileStream initFileStream(FileStream fileStream)
        {
            this.streams.Add(fileStream);
            return fileStream;
        }

        /// <summary>
        /// Closes the streams in the order they were opened; the list keeps its entries afterwards.
        /// </summary>
        public void Close()
        {
            foreach (FileStream fs in this.streams)
            {
                // Skips null entries, which only an override returning null could add.
                if (fs != null)
                {
                    fs.Close();
                }
            }
        }
    }

    public class FileWriter : FStream
    {
        public FileWriter(string filename)
            : base(filename)
        { }

        protected override System.IO.FileStream getFileStream(string filename)
        {
            // FileMode.Create makes the file or truncates an existing one to zero length,
            // FileShare.None refuses any other open of the same file until this stream closes, and
            // WriteThrough asks the system to write through its cache.
            return new FileStream(
                filename.ToString(),
                FileMode.Create,
                FileAccess.Write,
                FileShare.None,
                FStream.DEFAULT_BUFFER_SIZE,
                FileOptions.WriteThrough);
        }

        protected override System.IO.FileStream getFileStream(string filename, int bufferSize)
        {
            return new FileStream(
                filename.ToString(),
                FileMode.Create,
                FileAccess.Write,
                FileShare.None,
                bufferSize,
                FileOptions.WriteThrough);
        }

        protected override System.IO.FileStream getFileStream(string filename, FileMode fileMode)
        {
            return new FileStream(
                filename.ToString(),
                fileMode,
                FileAccess.Write,
                FileShare.None,
                FStream.DEFAULT_BUFFER_SIZE,
                FileOptions.WriteThrough);
        }

        protected override System.IO.FileStream getFileStream(string filename, FileMode fileMode, int bufferSize)
        {
            return new FileStream(
                filename.ToString(),
                fileMode,
                FileAccess.Write,
                FileShare.None,
                bufferSize,
                FileOptions.WriteThrough);
        }

        protected override System.IO.FileStream getFileStream(string filename, FileMode fileMode, FileAccess fileAccess)
        {
            // Uses FileStream's defaults for sharing, buffer and options, so the exclusive and
            // write-through settings of the other overloads do not apply here.
            return new FileStream(
                filename.ToString(),
                fileMode,
                fileAccess);
        }
    }

    public class FileReader : FStream
    {
        /// <summary>
        /// Used by the overloads that take no mode or access; set only in the constructor.
        /// </summary>
        private FileMode defaultFileMode = FileMode.Open;
        private FileAccess defaultFileAccess = FileAccess.Read;

        public FileReader(string filename)
            : base(filename)
        { }

        public FileReader(string filename, FileMode fileMode, FileAccess fileAccess)
            : base(filename)
        {
            this.defaultFileMode = fileMode;
            this.defaultFileAccess = fileAccess;
        }


        protected override System.IO.FileStream getFileStream(string filename)
        {
            // FileShare.Read lets other readers open the file at the same time but refuses writers
            // while this stream is open; SequentialScan hints that the file is read front to back.
            return new FileStream(
                filename.ToString(),
                this.defaultFileMode,
                this.defaultFileAccess,
                FileShare.Read,
                FStream.DEFAULT_BUFFER_SIZE,
                FileOptions.SequentialScan);
        }

        protected override System.IO.FileStream getFileStream(string filename, int bufferSize)
        {
            return new FileStream(
                filename.ToString(),
                this.defaultFileMode,
                this.defaultFileAccess,
                FileShare.Read,
                bufferSize,
                FileOptions.SequentialScan);
        }

        protected override System.IO.FileStream getFileStream(string filename, FileMode fileMode)
        {
            // Only the mode is replaced and the access still comes from the constructor, so
            // FileMode.Create with the default Read access is a combination FileStream rejects
            // with an exception.
            return new FileStream(
                filename.ToString(),
                fileMode,
                this.defaultFileAccess,
                FileShare.Read,
                FStream.DEFAULT_BUFFER_SIZE,
                FileOptions.SequentialScan);
        }

        protected override System.IO.FileStream getFileStream(string filename, FileMode fileMode, int bufferSize)
        {
            return new FileStream(
                filename.ToString(),
                fileMode,
                this.defaultFileAccess,
                FileShare.Read,
                bufferSize,
                FileOptions.SequentialScan);
        }

        protected override System.IO.FileStream getFileStream(string filename, FileMode fileMode, FileAccess fileAccess)
        {
            return new FileStream(
                filename.ToString(),
                fileMode,
                fileAccess);
        }

    }
}
