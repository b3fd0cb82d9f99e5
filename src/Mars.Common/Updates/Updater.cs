namespace Mars.Common.Updates
{
    using System;
    using System.Configuration;
    using System.Linq;
    using System.Net;
    using System.Windows.Forms;

    using Logging;

    /// <summary>
    /// Tells the user whether a newer version is out: the last line at the update address (appSetting "UpdateUrl", relative to the program's folder) is the newest version.
    /// </summary>
    public static class Updater
    {
        /// <summary>
        /// Registry value holding the day of the last quiet check, as yyyy-MM-dd text.
        /// </summary>
        private const string LastCheckValue = "LastUpdateCheck";

        public static void CheckUpdate(bool checkDate)
        {
            var message = GetUpdateMessage(checkDate, ConfigurationManager.AppSettings["UpdateUrl"]);
            if (message != null)
            {
                MessageBox.Show(message, AppInfo.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Gets what to tell the user, or null to say nothing: with <paramref name="checkDate"/> (the quiet check at start) it looks once a day and speaks only of a newer version.
        /// </summary>
        internal static string GetUpdateMessage(bool checkDate, string updateUrl)
        {
            if (checkDate)
            {
                using (var key = AppInfo.OpenAppRegKey())
                {
                    // Stored and compared as text, so there is at most one quiet check per
                    // calendar day.
                    var today = DateTime.Today.ToString("yyyy-MM-dd");
                    if ((string)key.GetValue(LastCheckValue) == today)
                    {
                        return null;
                    }

                    // Stamped before the download, so a failed check still counts for today.
                    key.SetValue(LastCheckValue, today);
                }
            }

            Version latest;
            try
            {
                // An absolute UpdateUrl is used as it is. A relative one resolves against the
                // program folder and can give a file URI.
                var address = new Uri(new Uri(AppDomain.CurrentDomain.BaseDirectory), updateUrl);
                using (var client = new WebClient())
                {
                    // Trim first so that a trailing newline does not make the last line empty.
                    // Text that is not a version throws and lands in the catch.
                    latest = new Version(client.DownloadString(address).Trim().Split('\n').Last().Trim());
                }
            }
            catch (Exception e)
            {
                Log.WarnFormat("Update check failed: {0}", e.Message);
                // Errors are shown only when the user asked for the check.
                return checkDate ? null : "Cannot check for updates: " + e.Message;
            }

            if (latest > new Version(AppInfo.Version))
            {
                return string.Format("A newer version of {0} is out: {1} (you have {2}).", AppInfo.ProductName, latest, AppInfo.Version);
            }

            // The quiet check stays silent when there is nothing new.
            return checkDate ? null : string.Format("{0} {1} is the latest version.", AppInfo.ProductName, AppInfo.Version);
        }
    }
}
