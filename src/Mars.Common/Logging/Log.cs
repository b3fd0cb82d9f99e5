namespace Mars.Common.Logging
{
    using System;
    using System.IO;
    using System.Threading;

    /// <summary>
    /// Writes the product's log file in its data folder.
    /// </summary>
    public static class Log
    {
        private static readonly object syncRoot = new object();

        public static string LogFile { get; private set; }

        public static void Init()
        {
            LogFile = Path.Combine(AppInfo.DataDir, AppInfo.ProductName.Replace(" ", string.Empty) + ".log");
        }

        public static void Debug(string message)
        {
            Write("DEBUG", message);
        }

        public static void Info(string message)
        {
            Write("INFO", message);
        }

        public static void Warn(string message)
        {
            Write("WARN", message);
        }

        public static void Error(string message)
        {
            Write("ERROR", message);
        }

        public static void DebugFormat(string format, params object[] args)
        {
            Debug(string.Format(format, args));
        }

        public static void InfoFormat(string format, params object[] args)
        {
            Info(string.Format(format, args));
        }

        public static void WarnFormat(string format, params object[] args)
        {
            Warn(string.Format(format, args));
        }

        public static void ErrorFormat(string format, params object[] args)
        {
            Error(string.Format(format, args));
        }

        private static void Write(string level, string message)
        {
            if (LogFile == null)
            {
                return;
            }

            var line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2,-5} {3}{4}", DateTime.Now, Thread.CurrentThread.ManagedThreadId, level, message, Environment.NewLine);
            lock (syncRoot)
            {
                File.AppendAllText(LogFile, line);
            }
        }
    }
}
