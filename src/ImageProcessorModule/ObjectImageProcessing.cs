/*
 * An algorithm that finds a general object through BoundingBox.FindObject and takes its names and
 * texts from the resources. Its reset writes defaults for a 4:3 frame with the object centred and
 * taking 80 per cent of the frame height.
 */
using Emgu.CV;
using Emgu.CV.Structure;
using System.Drawing;

namespace ImageProcessorModule
{
  public class ObjectImageProcessing : IImageProcessingAlgorithm
  {
    public const string AlgorithmName = "ObjectImageProcessing";

    public string Name
    {
      get { return AlgorithmName; }
    }

    public string Title
    {
      get { return Properties.Resources.ObjectImageProcessing_Title; }
    }

    public string ObjectName
    {
      get { return Properties.Resources.ObjectName_Object; }
    }

    /// <summary>
    /// Only assigns the values; nothing here saves them to storage.
    /// </summary>
    public void ResetSettings()
    {
      Properties.Settings.Default.WidthRatio = 4;
      Properties.Settings.Default.HeightRatio = 3;
      Properties.Settings.Default.HorizontalOffsetV2 = 50;
      Properties.Settings.Default.VerticalOffsetV2 = 50;
      Properties.Settings.Default.ZoomV2 = 80;
    }

    public Rectangle GetObjectRectangle(Image<Bgr, byte> image)
    {
      return BoundingBox.FindObject(image);
    }

    public override string ToString()
    {
      return Properties.Resources.ObjectImageProcessing_Description;
    }
  }
}
