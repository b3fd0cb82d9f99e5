/*
 * Hands an image to TWAIN by writing it as raw data to a fixed "twain" file in the application's
 * temp directory and then notifying TwainMessenger. The file-name overload loads the image from
 * disk, sends it the same way and disposes it afterwards.
 */
using System.Drawing;
using System.IO;
using Mars.Common;
using Mars.Common.Tools;
using Mars.inPhoto.Core.Messaging.Twain;
using Mars.inPhoto.Core.Processing;

namespace Mars.inPhoto.Core.CaptureDestinations
{
    public class TwainCaptureDestination : ICaptureDestination, IService
    {
        public void Receive(ProcessorContext context)
        {
            SendToTwain(context.Preview);
        }

        public static void SendToTwain(Bitmap image)
        {
            string tempFile = Path.Combine(AppInfo.TempDir, "twain");
            UnmanagedUtilities.SaveToRaw(image, tempFile);
            TwainMessenger.Instance.NotifyTwainTransfer();
        }

        public static void SendToTwain(string fileName)
        {
            using (var image = (Bitmap)Image.FromFile(fileName))
            {
                SendToTwain(image);
            }
        }
    }
}
