namespace Mars.Common.Tools
{
    using System;

    public static class OSVersionUtils
    {
        public static bool IsWinXp
        {
            get
            {
                var os = Environment.OSVersion;
                // Matches NT 5.1 and 5.2; the minor check leaves out NT 5.0.
                return os.Platform == PlatformID.Win32NT && os.Version.Major == 5 && os.Version.Minor >= 1;
            }
        }
    }
}
