/*
 * Finds a face rectangle. A Haar cascade detects candidates, the topmost one is chosen, and the
 * search then descends into the rectangles nested inside it. Returns Rectangle.Empty when nothing
 * is detected.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System;
using Emgu.CV;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;
using System.Linq;

namespace ImageProcessorModule
{
  internal static class IDObjectFinder
  {
    private static readonly FaceDetectorConfiguration configuration = new FaceDetectorConfiguration();
    public static Rectangle GetObjectRectangle(Image<Bgr, byte> image)
    {
      List<Rectangle> rects = FindFaces(image);
      return GetFaceRectangle(rects.ToArray());
    }

    private static List<Rectangle> FindFaces(Image<Bgr, byte> image)
    {
      // Uses the configured cascade file when one is set, otherwise FaceDetectData.xml from the
      // application base directory; the cascade is loaded again on every call.
      string filePath = configuration.XmlFilePath ?? Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "FaceDetectData.xml");
      // Sets the smallest face side as a fraction of the image's shorter side; for example, a
      // 600x800 image with MinSize 0.1 gives 60 pixels.
      int minSize = (int)(Math.Min(image.Height, image.Width) * configuration.MinSize);
      using var haar = new HaarCascade(filePath);
      MCvAvgComp[][] faces = image.DetectHaarCascade(haar, configuration.ScaleFactor,
         configuration.MinNeighbors,
         HAAR_DETECTION_TYPE.DO_CANNY_PRUNING, new Size(minSize, minSize)
        );
      var rects = new List<Rectangle>();
      if (faces.Length > 0)
      {
        rects.AddRange(faces[0].Select(f => f.rect));
      }
      return rects;
    }

    private static Rectangle GetFaceRectangle(Rectangle[] rectangles)
    {
      if (rectangles.Length == 0) { return Rectangle.Empty; }

      Rectangle upperRectangle = rectangles[0];
      // The smallest Y wins; on a tie, the earlier rectangle stays.
      foreach (Rectangle rect in rectangles)
      {
        if (rect.Y < upperRectangle.Y)
        {
          upperRectangle = rect;
        }
      }
      return GetDeepestRectangle(rectangles, upperRectangle);
    }

    private static Rectangle GetDeepestRectangle(Rectangle[] rects, Rectangle rectangle)
    {
      Rectangle deepestRectangle = rectangle;
      foreach (Rectangle rect in rects)
      {
        if (rect == rectangle) continue;
        // Rectangle.Contains also accepts shared edges. Exact duplicates are skipped above, and
        // two different rectangles cannot contain each other, so the recursion ends. When several
        // contained rectangles are found, the last one decides the result.
        if (rectangle.Contains(rect))
        {
          deepestRectangle = GetDeepestRectangle(rects, rect);
        }
      }
      return deepestRectangle;
    }
  }
}
