namespace Mars.Common.Tools
{
    using System;

    /// <summary>
    /// A file name in the product's temp folder; the file is deleted on dispose.
    /// </summary>
    public class TempFile : IDisposable
    {
        public TempFile()
        {
            // Only a name is made here; no file is created.
            this.Path = System.IO.Path.Combine(AppInfo.TempDir, System.IO.Path.GetRandomFileName());
        }

        public string Path { get; private set; }

        public void Dispose()
        {
            // A locked or inaccessible file is left behind instead of throwing from Dispose.
            IOUtils.TryDeleteFile(this.Path);
        }
    }
}
