/*
 * Resizes the preview bitmap to TargetSize. The face-detection crop and face rectangles are scaled
 * by the same factor, so they stay aligned with the resized image.
 */
using System.Drawing;
using Mars.Common.Tools;
using Mars.inPhoto.Core.Processing;

namespace Mars.inPhoto.Core.Processors
{
  public class PreviewResizingProcessor : ProcessorBase
  {
    public Size TargetSize
    {
      get;
      set;
    }

    public override void Process(ProcessorContext context)
    {
      // A preview that is already the target size is left as it is.
      if (TargetSize == context.Preview.Size)
        return;

      Size size = context.Preview.Size;
      double scale = ResizingUtils.CalcScale(size, TargetSize);

      FaceDetectionResult detection = context.FaceDetectionResult;
      // Both rectangles use the scale from ResizingUtils.CalcScale, so they match the new
      // preview's coordinates.
      detection.Crop = detection.Crop.Scale(scale);
      detection.Face = detection.Face.Scale(scale);

      Rectangle target = ResizingUtils.StretchTo(size, TargetSize);
      // The context receives a new bitmap at the computed target size, replacing the old
      // reference.
      context.Preview = new Bitmap(context.Preview, target.Size);
    }
  }
}
