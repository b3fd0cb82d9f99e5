// Stand-in for the Canon PowerShot camera SDK (a device): the cameras attached are the pictures in the folder that INPHOTO_CAMERAS names.
using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace Canon.PowerShot
{
    /// <summary>
    /// The cameras attached: one a picture file (jpg, png, bmp) in the folder that INPHOTO_CAMERAS names, its ID the file name.
    /// </summary>
    public class PowerShotSdk
    {
        private static readonly string[] Extensions = { ".jpg", ".jpeg", ".png", ".bmp" };

        private readonly FileSystemWatcher watcher;

        public PowerShotSdk()
        {
            if (Folder == null || !Directory.Exists(Folder))
            {
                return;
            }

            this.watcher = new FileSystemWatcher(Folder);
            this.watcher.Created += (s, e) => this.OnArrived(e.FullPath);
            this.watcher.Renamed += (s, e) => this.OnArrived(e.FullPath);
            this.watcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Raised on a thread of its own when a camera is plugged in and ready.
        /// </summary>
        public event EventHandler DeviceArrived;

        private static string Folder
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("INPHOTO_CAMERAS");
                return string.IsNullOrEmpty(folder) ? null : folder;
            }
        }

        public static string[] GetDeviceIds()
        {
            if (Folder == null || !Directory.Exists(Folder))
            {
                return new string[0];
            }

            return Directory.GetFiles(Folder).Where(IsPicture).Select(Path.GetFileName).OrderBy(id => id, StringComparer.Ordinal).ToArray();
        }

        public static PowerShotDevice Connect(string id)
        {
            if (Folder == null)
            {
                throw new PowerShotException("No camera is attached.");
            }

            return new PowerShotDevice(Path.Combine(Folder, id));
        }

        private static bool IsPicture(string path)
        {
            return Extensions.Contains(Path.GetExtension(path).ToLowerInvariant());
        }

        private void OnArrived(string path)
        {
            if (!IsPicture(path))
            {
                return;
            }

            ThreadPool.QueueUserWorkItem(_ =>
            {
                // ready once the file stops growing
                try
                {
                    long length = -1;
                    while (new FileInfo(path).Length != length)
                    {
                        length = new FileInfo(path).Length;
                        Thread.Sleep(300);
                    }
                }
                catch (IOException)
                {
                    return;
                }

                this.DeviceArrived?.Invoke(this, EventArgs.Empty);
            });
        }
    }

    /// <summary>
    /// A camera that does not respond.
    /// </summary>
    public class PowerShotException : Exception
    {
        public PowerShotException(string message) : base(message)
        {
        }
    }
}
