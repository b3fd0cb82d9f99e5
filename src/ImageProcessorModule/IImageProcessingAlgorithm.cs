using Emgu.CV;
using Emgu.CV.Structure;
using System.Drawing;

namespace ImageProcessorModule
{
  /// <summary>
  /// Finds the object that the crop frame is put around.
  /// </summary>
  public interface IImageProcessingAlgorithm
  {
    string Name { get; }

    string Title { get; }

    /// <summary>
    /// Used in the labels of the crop frame settings form.
    /// </summary>
    string ObjectName { get; }

    /// <summary>
    /// Puts the crop frame settings back to the algorithm's own defaults.
    /// </summary>
    void ResetSettings();

    /// <summary>
    /// Gets the object's rectangle, <see cref="Rectangle.Empty" /> when none is found.
    /// </summary>
    Rectangle GetObjectRectangle(Image<Bgr, byte> image);
  }
}
