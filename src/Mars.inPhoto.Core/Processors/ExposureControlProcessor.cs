/*
 * Marks under-exposed and over-exposed pixels of the preview in configurable colors. The preview
 * is converted to HLS, and masks are thresholded from its lightness channel and painted onto a BGR
 * copy. When a face is detected, only the face or crop rectangle of the marked copy is drawn back
 * onto the preview. Otherwise the whole marked copy replaces the preview.
 */
using System.Drawing;
using Emgu.CV;
using Emgu.CV.Structure;
using Mars.inPhoto.Core.Processing;
namespace Mars.inPhoto.Core.Processors
{
    /// <summary>
    /// Draw where image is too over or under exposed
    /// </summary>
    public class ExposureControlProcessor : ProcessorBase
    {
        private static readonly float minLightness = Properties.Settings.Default.ZebraMinLightness;
        private static readonly Color underExpositionColor = Properties.Settings.Default.ZebraUnderExpositionColor;
        private static readonly float maxLightness = Properties.Settings.Default.ZebraMaxLightness;
        private static readonly Color overExpositionColor = Properties.Settings.Default.ZebraOverExpositionColor;
        /// <summary>
        /// Draw mask to frame preview image
        /// </summary>
        public override void Process(ProcessorContext context)
        {
            var bitmap = context.Preview;

            // Channel 1 of an Hls image is lightness.
            using var hslImage = new Image<Hls, byte>(bitmap);
            using var lightness = hslImage[1];
            // The inverse threshold at min-1 marks pixels below the minimum. With a minimum of 20,
            // lightness 19 is marked and 20 is not.
            using var underExposedMask = lightness.ThresholdBinaryInv(new Gray(minLightness - 1), new Gray(255));
            // Marks pixels at or above the maximum. With a maximum of 236, lightness 236 is marked
            // and 235 is not.
            using var overExposedMask = lightness.ThresholdBinary(new Gray(maxLightness - 1), new Gray(255));
            using var targetImage = new Image<Bgr, byte>(bitmap);
            targetImage.SetValue(new Bgr(underExpositionColor), underExposedMask);
            targetImage.SetValue(new Bgr(overExpositionColor), overExposedMask);
            if (context.FaceDetectionResult.IsFaceDetected)
            {
                // The setting chooses between the tight face rectangle and the larger crop
                // rectangle.
                var clip = Properties.Settings.Default.ZebraClipToFaceRect ? context.FaceDetectionResult.Face : context.FaceDetectionResult.Crop;
                using (var marked = targetImage.Bitmap)
                using (var graphics = Graphics.FromImage(bitmap))
                    graphics.DrawImage(marked, clip, clip, GraphicsUnit.Pixel);
                return;
            }
            // ReSharper disable once AssignNullToNotNullAttribute
            context.Preview = targetImage.Bitmap;
        }
    }
}
