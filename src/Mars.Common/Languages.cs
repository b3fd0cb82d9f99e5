namespace Mars.Common
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// The localizations beside the program and the one chosen.
    /// </summary>
    public static class Languages
    {
        private static readonly List<CultureInfo> list = new List<CultureInfo>();
        private static string selectedId = "en";

        public static string SelectedId
        {
            get
            {
                return selectedId;
            }

            set
            {
                selectedId = value;
                AdjustCurrentThreadCulture();
            }
        }

        /// <summary>
        /// Finds English and each culture folder that holds the program's satellite resources.
        /// </summary>
        public static void LoadList()
        {
            var resources = Path.GetFileNameWithoutExtension(Application.ExecutablePath) + ".resources.dll";
            list.Clear();
            list.Add(CultureInfo.GetCultureInfo("en"));
            list.AddRange(Directory.GetDirectories(Application.StartupPath)
                .Where(dir => File.Exists(Path.Combine(dir, resources)))
                .Select(dir => CultureInfo.GetCultureInfo(Path.GetFileName(dir))));
        }

        public static IEnumerable<CultureInfo> GetList()
        {
            return list;
        }

        public static void AdjustCurrentThreadCulture()
        {
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(selectedId);
        }
    }
}
