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
        private readonly Pen greenPen = new Pen(Brushes.Green, 2f);
        private readonly Pen redPen = new Pen(Brushes.Red, 2f);
        private readonly Rectangle by20Rect = new Rectangle(20, 20, 4, 4);
        private readonly Point zeroPoint = new Point(0, 0);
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
        private void DrawFace(Bitmap image, FaceDetectionResult rects)
        {
            if (image == null)
                throw new ArgumentNullException("image");
            if (rects == null)
                return;
            using (var gr = Graphics.FromImage(image))
            {
                if (!rects.IsFaceDetected)
                {
                    gr.DrawImage(image, zeroPoint);
                    if (ShowFaceFrame)
                    {
                        gr.DrawRectangle(yellowPen, by20Rect);
                    }
                }
                else
                {
                    var cropRect = Rectangle.Intersect(rects.Crop, new Rectangle(zeroPoint, image.Size));
                    var borderRect = new Rectangle(
                        cropRect.X - CropPenWidth,
                        cropRect.Y - CropPenWidth,
                        cropRect.Width + 2 * CropPenWidth,
                        cropRect.Height + 2 * CropPenWidth);
                    using (Bitmap crop = image.Clone(cropRect, image.PixelFormat))
                    {
                        using (var grayImage = new Image<Gray, byte>(image))
                        {
                            gr.DrawImage(grayImage.Bitmap, zeroPoint);
                        }
                        gr.DrawImage(crop, cropRect);
                    }
                    gr.DrawImage(image, borderRect, borderRect, GraphicsUnit.Pixel);
                    if (ShowFaceFrame)
                    {
                        gr.DrawRectangle(yellowPen, rects.Face);
                    }
                    gr.DrawRectangle(rects.NotFit ? redPen : greenPen, borderRect);
                }
            }
        }
    }
}
