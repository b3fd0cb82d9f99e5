/*
 * Holds static facts about the running product, set once through Init, and builds per-user folder
 * and registry paths from the fixed company and family names. Until Init runs, the product name is
 * the family name, the config list is empty, and the device and product types are their enum
 * defaults.
 */
namespace Mars.Common
{
    using System;
    using System.IO;
    using System.Reflection;

    using Microsoft.Win32;

    /// <summary>
    /// What the running product is and where it keeps its files.
    /// </summary>
    public static class AppInfo
    {
        private const string Company = "Mars";
        private const string Family = "inPhoto";

        public static string ProductName { get; private set; } = Family;

        public static DeviceType DeviceType { get; private set; }

        public static ProductType ProductType { get; private set; }

        public static bool IsCapture
        {
            get { return ProductType == ProductType.Capture; }
        }

        public static string Version
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(3); }
        }

        public static string SerialNumber { get; set; } = string.Empty;

        public static string[] ConfigFiles { get; private set; } = new string[0];

        public static string DataDir
        {
            // Each read creates the folder when it is missing, so callers can write into it at
            // once; CreateDirectory does nothing if it already exists.
            get { return CreateDir(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Company, Family)); }
        }

        public static string TempDir
        {
            get { return CreateDir(Path.Combine(Path.GetTempPath(), Company, Family)); }
        }

        public static void Init(string productName, DeviceType deviceType, ProductType productType, string[] configFiles)
        {
            ProductName = productName;
            DeviceType = deviceType;
            ProductType = productType;
            ConfigFiles = configFiles;
        }

        public static RegistryKey OpenAppRegKey()
        {
            // CreateSubKey opens the key or creates it under the current user. The caller owns the
            // returned key and should dispose it.
            return Registry.CurrentUser.CreateSubKey(@"Software\" + Company + @"\" + Family);
        }

        /// <summary>
        /// Takes the shared texts that the product's config customizes.
        /// </summary>
        public static void LoadCustomizedStrings()
        {
            // None: TxtRes holds only the demo-mode texts, and no setting may weaken demo mode.
        }

        private static string CreateDir(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
