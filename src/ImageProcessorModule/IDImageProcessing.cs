/*
 * A face-based processing algorithm that reports the constant name ImageProcessingAlgoFactory
 * compares with the ImageProcessingType setting. It takes its texts and test image from resources
 * and hands the object search to IDObjectFinder.
 */
using Emgu.CV;
using Emgu.CV.Structure;
using System.Drawing;

namespace ImageProcessorModule
{
  public class IDImageProcessing : IImageProcessingAlgorithm
  {
    public const string AlgorithmName = "IDImageProcessing";

    public string Name
    {
      get { return AlgorithmName; }
    }

    public string Title
    {
      get { return Properties.Resources.IDImageProcessing_Title; }
    }

    public string ObjectName
    {
      get { return Properties.Resources.ObjectName_Face; }
    }

    /// <summary>
    /// Предоставляет изображение, которое может использоваться для отладки алгоритма.
    /// </summary>
    public Bitmap TestImage
    {
      get { return Properties.Resources.IDTestImage; }
    }

    /// <summary>
    /// Writes defaults, including a 3:4 width-to-height ratio, into the in-memory Settings.Default;
    /// nothing here saves them.
    /// </summary>
    public void ResetSettings()
    {
      Properties.Settings.Default.WidthRatio = 3;
      Properties.Settings.Default.HeightRatio = 4;
      Properties.Settings.Default.HorizontalOffsetV2 = 50;
      Properties.Settings.Default.VerticalOffsetV2 = 40;
      Properties.Settings.Default.ZoomV2 = 40;
    }

    public Rectangle GetObjectRectangle(Image<Bgr, byte> image)
    {
      return IDObjectFinder.GetObjectRectangle(image);
    }

    public override string ToString()
    {
      return Properties.Resources.IDImageProcessing_Description;
    }
  }
}
