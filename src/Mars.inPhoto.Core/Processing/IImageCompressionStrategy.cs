using System.Drawing;
using System.Drawing.Imaging;
namespace Mars.inPhoto.Core.Processing
{
    /// <summary>
    /// Chooses how a picture is encoded
    /// </summary>
    internal interface IImageCompressionStrategy
    {
        /// <summary>
        /// Chooses the encoder parameters for the picture
        /// </summary>
        void Execute(Image image);
        /// <summary>
        /// Read after Execute; this pair is what Image.Save gets.
        /// </summary>
        ImageCodecInfo Encoder { get; }
        EncoderParameters EncoderParams { get; }
    }
}
