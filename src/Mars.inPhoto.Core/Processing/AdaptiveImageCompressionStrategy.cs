/*
 * Encoding strategy that searches for a JPEG compression that fits a byte limit. It encodes the
 * picture in memory at the starting compression and raises the compression in steps of 5, capped
 * at the maximum, until the output fits. If even the maximum compression is too large, it throws.
 */
using System;
using System.Drawing;
using System.IO;
namespace Mars.inPhoto.Core.Processing
{
    /// <summary>
    /// JPEG compressed more, up to the maximum compression, until it fits the size limit
    /// </summary>
    internal class AdaptiveImageCompressionStrategy : ConstImageCompressionStrategy
    {
        private const int CompressionStep = 5;
        private readonly int maxCompression;
        private readonly int compression;
        private readonly long limitBytes;
        public AdaptiveImageCompressionStrategy(int maxCompression, int compression, long limitBytes)
            : base(compression)
        {
            this.maxCompression = maxCompression;
            this.compression = compression;
            this.limitBytes = limitBytes;
        }
        /// <exception cref="ArgumentOutOfRangeException">The picture does not fit the limit at the maximum compression</exception>
        public override void Execute(Image image)
        {
            // Example: compression 80 and max 92 try 80, 85, 90 and then 92. The last
            // SetCompression call stays in EncoderParams, so on return the caller encodes with the
            // setting that fit.
            for (int current = compression; ; current = Math.Min(current + CompressionStep, maxCompression))
            {
                SetCompression(current);
                using (var stream = new MemoryStream())
                {
                    image.Save(stream, Encoder, EncoderParams);
                    if (stream.Length <= limitBytes)
                        return;
                }
                // If the starting compression is at or above the maximum, only that starting value
                // is tried before this throw.
                if (current >= maxCompression)
                    throw new ArgumentOutOfRangeException("limitBytes", limitBytes, "The picture does not fit the size limit");
            }
        }
    }
}
