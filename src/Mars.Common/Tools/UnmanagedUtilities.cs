namespace Mars.Common.Tools
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// Helpers for the outside programs and windows.
    /// </summary>
    public static class UnmanagedUtilities
    {
        /// <summary>
        /// Writes the picture for the TWAIN data source: width, height and bits per pixel (Int32 each),
        /// then the rows from the top, 3 bytes (blue, green, red) a pixel.
        /// </summary>
        public static void SaveToRaw(Bitmap image, string file)
        {
            // Locking as 24bpp converts any source format to 3 bytes a pixel.
            var data = image.LockBits(new Rectangle(Point.Empty, image.Size), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                using (var writer = new BinaryWriter(File.Create(file)))
                {
                    writer.Write(data.Width);
                    writer.Write(data.Height);
                    writer.Write(24);
                    // Rows are copied one at a time because Stride can be padded past Width * 3,
                    // and only the pixel bytes are written.
                    var row = new byte[data.Width * 3];
                    for (int y = 0; y < data.Height; y++)
                    {
                        Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, row.Length);
                        writer.Write(row);
                    }
                }
            }
            finally
            {
                // Unlocks even when the file cannot be created or written.
                image.UnlockBits(data);
            }
        }

        /// <summary>
        /// Shows the window, restores it from minimized and activates it.
        /// </summary>
        public static void BringAppToFront(IntPtr handle)
        {
            // The handle must belong to a Form of this process; otherwise the cast or the calls
            // below fail.
            var form = (Form)Control.FromHandle(handle);
            form.Show();
            // Activate alone does not restore a minimized window.
            if (form.WindowState == FormWindowState.Minimized)
            {
                form.WindowState = FormWindowState.Normal;
            }

            form.Activate();
            form.BringToFront();
        }
    }
}
