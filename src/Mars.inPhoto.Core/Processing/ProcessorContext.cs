using System.Drawing;
using System.Drawing.Imaging;
using Mars.inPhoto.Core.Processors;
namespace Mars.inPhoto.Core.Processing
{
    /// <summary>
    /// Details
    /// </summary>
    public class ProcessorContext
    {
        /// <summary>
        /// gets source image
        /// </summary>
        public Bitmap Source { get; internal set; }

        /// <summary>
        /// gets or sets target image
        /// </summary>
        public Bitmap Preview { get; set; }

        /// <summary>
        /// gets or sets face detection result
        /// </summary>
        public FaceDetectionResult FaceDetectionResult { get; set; }

        /// <summary>
        /// gets source image exif properties
        /// </summary>
        public PropertyItem[] PropertyItems { get; internal set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public ProcessorContext()
        {
            // Created up front so processors can read the face detection result without a null
            // check unless a caller replaces it.
            FaceDetectionResult = new FaceDetectionResult();
        }
    }
}
