/*
 * Shows the detected crop area in color on a grayscale preview and frames it. When no face is
 * found, an optional small yellow marker appears. When a face is found, the crop is copied in
 * color before the whole image turns gray, then pasted back. A red or green border follows NotFit,
 * and an optional yellow frame marks the face.
 */
using System;
using System.Drawing;
using Emgu.CV;
using Emgu.CV.Structure;
using Mars.Common;
using Mars.inPhoto.Core.Processing;
namespace Mars.inPhoto.Core.Processors
{
    /// <summary>
    /// Draw crop rect of face detected
    /// </summary>
    public class FaceDrawingProcessor : ProcessorBase
    {
        private const int CropPenWidth = 2;
        private readonly Pen yellowPen = new Pen(Brushes.Yellow, 1f);
        private readonly Pen greenPen = new Pen(Brushes.Green, CropPenWidth);
        private readonly Pen redPen = new Pen(Brushes.Red, CropPenWidth);
        /// <summary>
        /// Fixed 4x4 box at (20,20) that signals that no face was found.
        /// </summary>
        private readonly Rectangle noFaceMarkerRect = new Rectangle(20, 20, 4, 4);
        public bool ShowFaceFrame { get; set; }
        /// <summary>
        /// Draw rect of face to frame preview image
        /// </summary>
        public override void Process(ProcessorContext context)
        {
            lock (SyncRoot)
            {
                DrawFace(context.Preview, context.FaceDetectionResult);
            }
        }
        private void DrawFace(Bitmap image, FaceDetectionResult detection)
        {
            if (image == null)
                throw new ArgumentNullException("image");
            if (detection == null)
                return;
            using (var graphics = Graphics.FromImage(image))
            {
                if (!detection.IsFaceDetected)
                {
                    graphics.DrawImage(image, Point.Empty);
                    if (ShowFaceFrame)
                    {
                        graphics.DrawRectangle(yellowPen, noFaceMarkerRect);
                    }
                }
                else
                {
                    // Clipped to the image bounds, so Clone does not receive a rectangle outside
                    // the bitmap.
                    var cropRect = Rectangle.Intersect(detection.Crop, new Rectangle(Point.Empty, image.Size));
                    // Grown by the pen width on each side. A crop of (100,50,200,300) gives a
                    // border of (98,48,204,304).
                    var borderRect = new Rectangle(
                        cropRect.X - CropPenWidth,
                        cropRect.Y - CropPenWidth,
                        cropRect.Width + 2 * CropPenWidth,
                        cropRect.Height + 2 * CropPenWidth);
                    // The color crop must be cloned before the gray copy overwrites the image.
                    using (Bitmap crop = image.Clone(cropRect, image.PixelFormat))
                    {
                        using (var grayImage = new Image<Gray, byte>(image))
                        {
                            graphics.DrawImage(grayImage.Bitmap, Point.Empty);
                        }
                        graphics.DrawImage(crop, cropRect);
                    }
                    graphics.DrawImage(image, borderRect, borderRect, GraphicsUnit.Pixel);
                    if (ShowFaceFrame)
                    {
                        graphics.DrawRectangle(yellowPen, detection.Face);
                    }
                    // Red when NotFit is set, green otherwise.
                    graphics.DrawRectangle(detection.NotFit ? redPen : greenPen, borderRect);
                }
            }
        }
    }
}
