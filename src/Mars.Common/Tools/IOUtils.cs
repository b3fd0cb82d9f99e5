namespace Mars.Common.Tools
{
    using System;
    using System.IO;

    /// <summary>
    /// File and path helpers.
    /// </summary>
    public static class IOUtils
    {
        public static string ChangeExtension(string fileName, string extension)
        {
            return Path.ChangeExtension(fileName, extension);
        }

        public static string CombinePath(string path1, string path2)
        {
            return Path.Combine(path1, path2);
        }

        /// <summary>
        /// Deletes the file; false when it cannot.
        /// </summary>
        public static bool TryDeleteFile(string fileName)
        {
            // A file that does not exist counts as deleted, because File.Delete does not throw for
            // it.
            try
            {
                File.Delete(fileName);
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
