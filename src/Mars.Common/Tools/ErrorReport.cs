namespace Mars.Common.Tools
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;

    using Logging;

    /// <summary>
    /// A report for the maker's support: the product, the system, the error, the tail of the log and the config files.
    /// </summary>
    public class ErrorReport
    {
        internal const int LogLines = 200;

        private readonly string productName;
        private readonly string serialNumber;
        private readonly Exception exception;
        private readonly IEnumerable<string> configFiles;
        private readonly string comment;
        private readonly bool fatal;

        public ErrorReport(string productName, string serialNumber, Exception exception, IEnumerable<string> configFiles, string comment, bool fatal)
        {
            this.productName = productName;
            this.serialNumber = serialNumber;
            this.exception = exception;
            this.configFiles = configFiles;
            this.comment = comment;
            this.fatal = fatal;
        }

        public string GetTextReport()
        {
            var text = new StringBuilder();
            text.AppendLine(this.fatal ? "Report after a fatal error" : "Report sent by the user");
            text.AppendLine("Date: " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            text.AppendLine("Product: " + this.productName);
            text.AppendLine("Version: " + AppInfo.Version);
            text.AppendLine("Serial number: " + this.serialNumber);
            text.AppendLine("Operating system: " + RuntimeInformation.OSDescription + " " + RuntimeInformation.OSArchitecture);
            text.AppendLine("Runtime: " + RuntimeInformation.FrameworkDescription);
            if (this.comment != null)
            {
                text.AppendLine("Comment: " + this.comment);
            }

            if (this.exception != null)
            {
                text.AppendLine("Error: " + this.exception);
            }

            foreach (var file in this.configFiles)
            {
                text.AppendLine().AppendLine("Config file " + file + ":");
                text.AppendLine(File.Exists(file) ? File.ReadAllText(file) : "(not found)");
            }

            text.AppendLine().AppendLine("Log " + Log.LogFile + ":");
            text.AppendLine(File.Exists(Log.LogFile) ? ReadLogTail(Log.LogFile) : "(none)");
            return text.ToString();
        }

        private static string ReadLogTail(string path)
        {
            using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                var lines = reader.ReadToEnd().TrimEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                return string.Join(Environment.NewLine, lines.Skip(Math.Max(0, lines.Length - LogLines)));
            }
        }
    }
}
