// Stand-in for the Canon PowerShot camera SDK (a device): one camera, made of one picture file.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace Canon.PowerShot
{
    /// <summary>
    /// The properties that a camera keeps, each an integer code.
    /// </summary>
    public enum DeviceProperty
    {
        Zoom,
        ImageSize,
        CompQuality,
        WhiteBalance,
        FlashMode,
        RedEyeLamp,
        RedEyeCorrection,
        FlashBounce,
        FlashPower,
        Iso,
        FlashComp
    }

    /// <summary>
    /// A connected camera: its live view is the picture scaled down, the zoom showing a smaller middle part;
    /// a shot is the whole picture at the image size chosen, with its EXIF tags. It fails once its picture is gone.
    /// </summary>
    public class PowerShotDevice : IDisposable
    {
        public const int MaxZoom = 10;

        private static readonly Size ViewFinderBounds = new Size(640, 480);

        // the shot's side against the picture's, by image size code: Large, Medium 1, Small, Medium 2
        private static readonly Dictionary<int, double> ImageSizeScales = new Dictionary<int, double> { { 0, 1 }, { 1, 0.8 }, { 2, 0.4 }, { 5, 0.6 } };

        private readonly object sync = new object();
        private readonly string path;
        private readonly Image picture;
        private readonly Dictionary<DeviceProperty, int> properties = new Dictionary<DeviceProperty, int>
        {
            { DeviceProperty.Zoom, 0 }, { DeviceProperty.ImageSize, 0 }, { DeviceProperty.CompQuality, 3 },
            { DeviceProperty.WhiteBalance, 0 }, { DeviceProperty.FlashMode, 1 }, { DeviceProperty.RedEyeLamp, 0 },
            { DeviceProperty.RedEyeCorrection, 0 }, { DeviceProperty.FlashBounce, 0 }, { DeviceProperty.FlashPower, 2 },
            { DeviceProperty.Iso, 0 }, { DeviceProperty.FlashComp, 0 }
        };

        private bool disposed;

        internal PowerShotDevice(string path)
        {
            this.path = path;
            try
            {
                this.picture = Image.FromStream(new MemoryStream(File.ReadAllBytes(path)));
            }
            catch (Exception ex) when (ex is IOException || ex is ArgumentException || ex is UnauthorizedAccessException)
            {
                throw new PowerShotException("The camera does not respond: " + ex.Message);
            }

            var scale = Math.Min(1, Math.Min((double)ViewFinderBounds.Width / this.picture.Width, (double)ViewFinderBounds.Height / this.picture.Height));
            this.ViewFinderSize = new Size((int)Math.Round(this.picture.Width * scale), (int)Math.Round(this.picture.Height * scale));
        }

        public Size ViewFinderSize { get; }

        public bool ManualExposureSupported
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the battery level in percent; the camera runs on its adapter.
        /// </summary>
        public int BatteryLevel
        {
            get
            {
                lock (this.sync)
                {
                    this.CheckConnected();
                    return 100;
                }
            }
        }

        public int GetProperty(DeviceProperty property)
        {
            lock (this.sync)
            {
                this.CheckConnected();
                return this.properties[property];
            }
        }

        public void SetProperty(DeviceProperty property, int value)
        {
            lock (this.sync)
            {
                this.CheckConnected();
                this.properties[property] = value;
            }
        }

        public Bitmap GetViewFinderImage()
        {
            lock (this.sync)
            {
                this.CheckConnected();
                var magnification = 1 + 3.0 * this.properties[DeviceProperty.Zoom] / MaxZoom;
                var part = new Size((int)(this.picture.Width / magnification), (int)(this.picture.Height / magnification));
                var middle = new Rectangle(new Point((this.picture.Width - part.Width) / 2, (this.picture.Height - part.Height) / 2), part);
                return this.Draw(middle, this.ViewFinderSize);
            }
        }

        public Bitmap Release(out PropertyItem[] propertyItems)
        {
            lock (this.sync)
            {
                this.CheckConnected();
                var scale = ImageSizeScales[this.properties[DeviceProperty.ImageSize]];
                propertyItems = this.picture.PropertyItems;
                var size = new Size((int)Math.Round(this.picture.Width * scale), (int)Math.Round(this.picture.Height * scale));
                return this.Draw(new Rectangle(Point.Empty, this.picture.Size), size);
            }
        }

        public void DoAeAfAwb()
        {
            lock (this.sync)
            {
                this.CheckConnected();
            }
        }

        public void Dispose()
        {
            lock (this.sync)
            {
                this.disposed = true;
                this.picture.Dispose();
            }
        }

        private Bitmap Draw(Rectangle source, Size size)
        {
            var frame = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
            using (var graphics = Graphics.FromImage(frame))
            {
                graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
                graphics.DrawImage(this.picture, new Rectangle(Point.Empty, size), source, GraphicsUnit.Pixel);
            }

            return frame;
        }

        private void CheckConnected()
        {
            if (this.disposed || !File.Exists(this.path))
            {
                throw new PowerShotException("The camera does not respond.");
            }
        }
    }
}
