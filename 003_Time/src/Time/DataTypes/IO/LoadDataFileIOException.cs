using System;

namespace TIME.DataTypes.IO
{
    /// <summary>
    /// This exception class provides a constructors or more specific exceptions in loading operations and
    /// also provides templates of exception messages that can be used for all file input/output exceptions.
    /// </summary>
    [Serializable]
    public class LoadDataFileIOException : DataFileIOException
    {
        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="LoadDataFileIOException"/> class
        /// </summary>
        /// <param name="fileio">the fileio object that was being used when the exception was caused.</param>
        /// <param name="message">a short standard message describing the error that occurred</param>
        /// <param name="details">any details that can't be easily parameterized (such as whether a cell's value is below the minimum or above the maximum value)</param>
        public LoadDataFileIOException(DataFileIO fileio, string message, string details)
            : base(fileio, message)
        {
            setDetails(details);
            setMessage();
        }
        protected override string startMessageString()
        {
            return "An error occurred in ";
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="LoadDataFileIOException"/> class
        /// </summary>
        /// <param name="message">a short standard message describing the error that occurred</param>
        /// <param name="details">any details that can't be easily parameterized (such as whether a cell's value is below the minimum or above the maximum value)</param>
        /// <param name="innerException">the exception that is being wrapped by this exception, providing more detail</param>
        /// <param name="fileio">the fileio object that was being used when the exception was caused.</param>
        public LoadDataFileIOException(DataFileIO fileio, string message, string details, Exception innerException)
            : base(fileio, message, innerException)
        {
            setDetails(details); 
            setMessage();
        }
        #endregion
        #region private methods
        protected string _details = "";

        public string details
        {
            get
            {
                return _details;
            }
        }
        public bool hasDetails
        {
            get
            {
                return _details != "";
            }
        }
        private void setDetails(string str)
        {
            if (str != null)
            {
                _details = str;
            }
        }
        protected override void setMessage()
        {
            string new_message = _messageStart + commonDefaultMessage();
            if (hasDetails)
                new_message = new_message + "Details: " + details + Environment.NewLine;
            new_message += innerExceptionMessage();
            _message = new_message;
        }
        #endregion
    }
}
