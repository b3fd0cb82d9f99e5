// Stand-in for Emgu CV 2.x (Emgu.CV.HaarCascade), done by OpenCvSharp4.
using OpenCvSharp;

namespace Emgu.CV
{
    /// <summary>
    /// A Haar cascade classifier loaded from its XML file.
    /// </summary>
    public class HaarCascade
    {
        public HaarCascade(string fileName)
        {
            this.Classifier = new CascadeClassifier(fileName);
        }

        internal CascadeClassifier Classifier { get; }
    }
}
