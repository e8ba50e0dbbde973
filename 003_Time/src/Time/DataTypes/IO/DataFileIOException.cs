using System;
using System.IO;
using TIME.Core;

namespace TIME.DataTypes.IO
{
    /// Represents a file IO error
    [Serializable]
    public class DataFileIOException : IOException
    {
        /// Captures several pieces of information about the exception,
        /// in a general sense, and specifically related to the DataFileIO
        /// class that throws this exception.
        ///
        /// fileio: The DataFileIO object that threw the exception
        /// message: Details about the exception

        public DataFileIOException(DataFileIO fileio, string message) : base("")
        {
            init(fileio);
            _messageStart = startMessageString();
            _coreMessage = message;
            setMessage();
        }

        public DataFileIOException(DataFileIO fileio, string message,
                                   System.Exception innerException)
            : base("", innerException)
        {
            init(fileio);
            _messageStart = startMessageString();
            _coreMessage = message;
            setMessage();
        }


        /// Return a string describing the type of file handled
        /// e.g., "DataWell Files (.dck)"
        public string fileDescription { get { return _fileDescription; } }

        private void init(DataFileIO fileio)
        {
            _fileio = fileio;
            if (fileio != null)
                _fileDescription = fileio.description();
        }

        protected virtual string startMessageString()
        {
            return "An I/O error occurred in ";
        }

        protected virtual void setMessage()
        {
            _message = _messageStart + commonDefaultMessage() + innerExceptionMessage();
        }

        /// same as Message
        public override string Message { get { return _message; } }

        protected virtual string commonDefaultMessage()
        {
            string message = "";

            if (_fileio != null)
            {
                message = _fileio.GetType().ToString() + ":";
            }
            else
            {
                message = "an unspecified DataFileIO class:";
            }
            message += Environment.NewLine;

            if (_coreMessage != null)
            {
                message += _coreMessage + Environment.NewLine;
            }
            return message;
        }

        protected string innerExceptionMessage()
        {
            if (InnerException == null)
            {
                return "";
            }
            return "Inner exception message:" + Environment.NewLine + InnerException.Message;
        }

        protected DataFileIO _fileio;
        protected string _messageStart;
        protected string _fileDescription = "";
        protected string _coreMessage = "";
        protected string _message = "Unspecified error";
    }
}
