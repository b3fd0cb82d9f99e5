/*
 * Encoding strategy with one fixed JPEG compression: Execute does nothing, and the caller encodes
 * with Encoder and EncoderParams. Compression is a percent turned into quality 100 minus
 * compression, so compression 20 gives quality 80.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
namespace Mars.inPhoto.Core.Processing
{
    /// <summary>
    /// JPEG at a given compression (0 - the best quality)
    /// </summary>
    internal class ConstImageCompressionStrategy : IImageCompressionStrategy
    {
        /// <summary>
        /// First throws when no JPEG encoder is installed, and that makes the type's static
        /// initialization fail.
        /// </summary>
        private static readonly ImageCodecInfo jpegEncoder =
            ImageCodecInfo.GetImageEncoders().First(codec => codec.FormatID == ImageFormat.Jpeg.Guid);
        public ConstImageCompressionStrategy(int compression)
        {
            SetCompression(compression);
        }
        public ImageCodecInfo Encoder
        {
            get { return jpegEncoder; }
        }
        public EncoderParameters EncoderParams { get; private set; }
        public virtual void Execute(Image image)
        {
        }
        protected void SetCompression(int compression)
        {
            EncoderParams = new EncoderParameters(1);
            EncoderParams.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 100L - compression);
        }
    }
}
