// Stand-in for Emgu CV 2.x (Emgu.CV.Structure), done by OpenCvSharp4.
using System.Drawing;
using OpenCvSharp;

namespace Emgu.CV.Structure
{
    /// <summary>
    /// A gray colour.
    /// </summary>
    public struct Gray
    {
        public Gray(double intensity)
        {
            this.Value = new Scalar(intensity);
        }

        internal Scalar Value { get; }
    }

    /// <summary>
    /// A colour in Bgr space.
    /// </summary>
    public struct Bgr
    {
        public Bgr(Color winColor)
        {
            this.Value = new Scalar(winColor.B, winColor.G, winColor.R);
        }

        internal Scalar Value { get; }
    }

    /// <summary>
    /// The Hls colour space.
    /// </summary>
    public struct Hls
    {
    }

    /// <summary>
    /// An object found by a Haar cascade.
    /// </summary>
    public struct MCvAvgComp
    {
        public Rectangle rect;
    }
}
