// Stand-in for Emgu CV 2.x (Emgu.CV.Image), done by OpenCvSharp4.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;
using OpenCvSharp;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace Emgu.CV
{
    /// <summary>
    /// An image of colour space <typeparamref name="TColor"/> (Gray, Bgr or Hls) with byte depth.
    /// </summary>
    public class Image<TColor, TDepth> : IDisposable where TColor : struct
    {
        private static readonly ColorConversionCodes? FromBgr =
            typeof(TColor) == typeof(Gray) ? ColorConversionCodes.BGR2GRAY
            : typeof(TColor) == typeof(Hls) ? ColorConversionCodes.BGR2HLS : (ColorConversionCodes?)null;

        private static readonly ColorConversionCodes? ToBgr =
            typeof(TColor) == typeof(Gray) ? ColorConversionCodes.GRAY2BGR
            : typeof(TColor) == typeof(Hls) ? ColorConversionCodes.HLS2BGR : (ColorConversionCodes?)null;

        private readonly Mat mat;

        /// <summary>
        /// A blank image; its pixels live in managed memory, as in Emgu CV, so that the garbage collector sees them.
        /// </summary>
        public Image(Size size)
        {
            int channels = typeof(TColor) == typeof(Gray) ? 1 : 3;
            this.mat = Mat.FromPixelData(size.Height, size.Width, MatType.CV_8UC(channels), new byte[size.Height * size.Width * channels]);
        }

        public Image(Bitmap bitmap)
            : this(bitmap.Size)
        {
            var data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                using (var bgr = Mat.FromPixelData(data.Height, data.Width, MatType.CV_8UC3, data.Scan0, data.Stride))
                {
                    Convert(bgr, this.mat, FromBgr);
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        }

        public Size Size => new Size(this.mat.Width, this.mat.Height);

        public int Width => this.mat.Width;

        public int Height => this.mat.Height;

        public int Cols => this.mat.Cols;

        public int Rows => this.mat.Rows;

        /// <summary>
        /// A new 24bpp RGB bitmap of the pixels.
        /// </summary>
        public Bitmap Bitmap
        {
            get
            {
                var bitmap = new Bitmap(this.Width, this.Height, PixelFormat.Format24bppRgb);
                var data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
                using (var target = Mat.FromPixelData(data.Height, data.Width, MatType.CV_8UC3, data.Scan0, data.Stride))
                {
                    Convert(this.mat, target, ToBgr);
                }
                bitmap.UnlockBits(data);
                return bitmap;
            }
        }

        /// <summary>
        /// A single channel of the image as a new gray image.
        /// </summary>
        public Image<Gray, TDepth> this[int channel]
        {
            get
            {
                var result = new Image<Gray, TDepth>(this.Size);
                Cv2.ExtractChannel(this.mat, result.mat, channel);
                return result;
            }
        }

        public void ConvertFrom<TSrcColor, TSrcDepth>(Image<TSrcColor, TSrcDepth> srcImage) where TSrcColor : struct
        {
            using (var bgr = new Mat())
            {
                Convert(srcImage.mat, bgr, Image<TSrcColor, TSrcDepth>.ToBgr);
                Convert(bgr, this.mat, FromBgr);
            }
        }

        public Image<TColor, TDepth> Resize(double scale, INTER interpolationType)
        {
            var result = new Image<TColor, TDepth>(new Size((int)(this.Width * scale), (int)(this.Height * scale)));
            Cv2.Resize(this.mat, result.mat, result.mat.Size(), 0, 0, (InterpolationFlags)interpolationType);
            return result;
        }

        public Image<TColor, TDepth> SmoothBlur(int width, int height)
        {
            var result = new Image<TColor, TDepth>(this.Size);
            Cv2.Blur(this.mat, result.mat, new OpenCvSharp.Size(width, height), null, BorderTypes.Replicate);
            return result;
        }

        public Image<Gray, TDepth> Canny(TColor thresh, TColor threshLinking)
        {
            var result = new Image<Gray, TDepth>(this.Size);
            Cv2.Canny(this.mat, result.mat, Value(thresh)[0], Value(threshLinking)[0]);
            return result;
        }

        public Image<TColor, TDepth> Dilate(int iterations)
        {
            var result = new Image<TColor, TDepth>(this.Size);
            Cv2.Dilate(this.mat, result.mat, null, null, iterations);
            return result;
        }

        /// <summary>
        /// The first contour at the top level of the hierarchy, or null when there is none.
        /// </summary>
        public Contour<Point> FindContours(CHAIN_APPROX_METHOD method, RETR_TYPE type)
        {
            this.mat.FindContours(out var contours, out var hierarchy, (RetrievalModes)type, (ContourApproximationModes)method);
            int first = Array.FindIndex(hierarchy, h => h.Parent < 0 && h.Previous < 0);
            return first < 0 ? null : new Contour<Point>(contours, hierarchy, first);
        }

        /// <summary>
        /// Detects the objects of the cascade in each channel; one array of results per channel.
        /// </summary>
        public MCvAvgComp[][] DetectHaarCascade(HaarCascade haarObj, double scaleFactor, int minNeighbors, HAAR_DETECTION_TYPE flag, Size minSize)
        {
            return Enumerable.Range(0, this.mat.Channels()).Select(i =>
            {
                using (var channel = this[i])
                {
                    return haarObj.Classifier
                        .DetectMultiScale(channel.mat, scaleFactor, minNeighbors, (HaarDetectionTypes)flag, new OpenCvSharp.Size(minSize.Width, minSize.Height))
                        .Select(r => new MCvAvgComp { rect = new Rectangle(r.X, r.Y, r.Width, r.Height) })
                        .ToArray();
                }
            }).ToArray();
        }

        public Image<TColor, TDepth> ThresholdBinary(TColor threshold, TColor maxValue)
        {
            return this.Threshold(threshold, maxValue, ThresholdTypes.Binary);
        }

        public Image<TColor, TDepth> ThresholdBinaryInv(TColor threshold, TColor maxValue)
        {
            return this.Threshold(threshold, maxValue, ThresholdTypes.BinaryInv);
        }

        /// <summary>
        /// Sets the pixels where the mask is not zero to the colour.
        /// </summary>
        public void SetValue(TColor color, Image<Gray, byte> mask)
        {
            this.mat.SetTo(Value(color), mask.mat);
        }

        public void Dispose()
        {
            this.mat.Dispose();
        }

        private Image<TColor, TDepth> Threshold(TColor threshold, TColor maxValue, ThresholdTypes type)
        {
            var result = new Image<TColor, TDepth>(this.Size);
            // Only the first channel of the threshold and the maximum is used, for every channel.
            // Emgu CV instead applies each channel's own value to that channel when the values
            // differ between channels. For example, Bgr thresholds of (50, 100, 150) become 50 on
            // all three channels here.
            Cv2.Threshold(this.mat, result.mat, Value(threshold)[0], Value(maxValue)[0], type);
            return result;
        }

        private static Scalar Value(TColor color)
        {
            // Only Gray and Bgr colours give a value. An Hls colour fails the unboxing cast with
            // an InvalidCastException. Emgu CV reads the scalar of any colour type instead, so Hls
            // thresholds, Canny thresholds and SetValue colours work there.
            return color is Gray gray ? gray.Value : ((Bgr)(object)color).Value;
        }

        /// <summary>
        /// Writes the source converted by the code (copied when there is no code) to the target.
        /// </summary>
        private static void Convert(Mat source, Mat target, ColorConversionCodes? code)
        {
            if (code.HasValue)
            {
                Cv2.CvtColor(source, target, code.Value);
            }
            else
            {
                source.CopyTo(target);
            }
        }
    }
}
