using System;

namespace TIME.Management
{
    public enum LogType
    {
        Debug,
        Info,
        Warning,
        Error
    }

    /// <summary>
    /// One logged message: its type, text and when it was written.
    /// </summary>
    public class LogMessageArgs : EventArgs
    {
        private readonly LogType msgType;
        private readonly string message;
        private readonly DateTime time;

        public LogMessageArgs(LogType msgType, string msg)
        {
            this.msgType = msgType;
            this.message = msg;
            this.time = DateTime.Now;
        }

        public LogType MsgType
        {
            get { return msgType; }
        }

        public string msg
        {
            get { return message; }
        }

        public DateTime Time
        {
            get { return time; }
        }
    }

    public delegate void LogAction(object sender, LogMessageArgs args);

    /// <summary>
    /// The application-wide message log: every message written is raised to the MessageRecieved
    /// subscribers (e.g. a log window), with the object that wrote it as sender.
    /// </summary>
    public static class Log
    {
        public static event LogAction MessageRecieved;

        private static void write(object sender, LogType type, string msg)
        {
            LogAction handlers = MessageRecieved;
            if (handlers != null)
                handlers(sender, new LogMessageArgs(type, msg));
        }

        public static void WriteDebug(object sender, string msg)
        {
            write(sender, LogType.Debug, msg);
        }

        public static void WriteInfo(object sender, string msg)
        {
            write(sender, LogType.Info, msg);
        }

        public static void WriteWarning(object sender, string msg)
        {
            write(sender, LogType.Warning, msg);
        }

        public static void WriteError(object sender, string msg)
        {
            write(sender, LogType.Error, msg);
        }
    }
}
