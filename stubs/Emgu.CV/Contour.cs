// Stand-in for Emgu CV 2.x (Emgu.CV.Contour), done by OpenCvSharp4.
using System.Drawing;
using OpenCvSharp;

namespace Emgu.CV
{
    /// <summary>
    /// A contour of a contour hierarchy found in an image.
    /// </summary>
    public class Contour<T>
    {
        private readonly OpenCvSharp.Point[][] contours;
        private readonly HierarchyIndex[] hierarchy;
        private readonly int index;

        internal Contour(OpenCvSharp.Point[][] contours, HierarchyIndex[] hierarchy, int index)
        {
            this.contours = contours;
            this.hierarchy = hierarchy;
            this.index = index;
        }

        public Rectangle BoundingRectangle
        {
            get
            {
                var rect = Cv2.BoundingRect(this.contours[this.index]);
                return new Rectangle(rect.X, rect.Y, rect.Width, rect.Height);
            }
        }

        /// <summary>
        /// The next contour on the same level of the hierarchy, or null.
        /// </summary>
        public Contour<T> HNext
        {
            get
            {
                int next = this.hierarchy[this.index].Next;
                return next < 0 ? null : new Contour<T>(this.contours, this.hierarchy, next);
            }
        }
    }
}
