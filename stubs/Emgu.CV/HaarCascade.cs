// Stand-in for Emgu CV 2.x (Emgu.CV.HaarCascade), done by OpenCvSharp4.
using System;
using OpenCvSharp;

namespace Emgu.CV
{
    /// <summary>
    /// A Haar cascade classifier loaded from its XML file.
    /// </summary>
    public class HaarCascade : IDisposable
    {
        public HaarCascade(string fileName)
        {
            this.Classifier = new CascadeClassifier(fileName);
        }

        internal CascadeClassifier Classifier { get; }

        public void Dispose()
        {
            this.Classifier.Dispose();
        }
    }
}
