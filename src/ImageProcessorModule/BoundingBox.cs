using Emgu.CV;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;
using Mars.Common.Tools;
using System;
using System.Drawing;

namespace ImageProcessorModule
{
  /// <summary>
  /// Ищет объект на изображении. Объектом считается подавляющая часть изохронного поля (фон). 
  /// </summary>
  public static class BoundingBox
  {
    /// <summary>
    /// Порог "объектности". 
    /// Объект считаем найденным, если площадь объекта не превышает 90% площади изображения.
    /// </summary>
    private const double ObjectAreaThreshold = 0.90;

    /// <summary>
    /// Получает область объекта (фона) на изображении.
    /// Если объект не найден возвращает <see cref="Rectangle.Empty" />.
    /// </summary>
    /// <param name="image">Исходное изображение.</param>
    /// <returns>Область объекта.</returns>
    public static Rectangle FindObject(Image<Bgr, Byte> image)
    {
      using Image<Gray, Byte> gray = new Image<Gray, byte>(image.Size);
      // Edge and contour search runs on a single channel.
      gray.ConvertFrom(image);
      Rectangle objectRect = FindObject(gray);
      return ObjectIsFound(objectRect, image.Size) ? objectRect : Rectangle.Empty;
    }

    private static bool ObjectIsFound(Rectangle objectRect, Size imageSize)
    {
      // The object counts as found only below 90% of the picture's area. Example: a 1000x800 box
      // in a 1200x1000 picture is 0.67 of it, so it is found. A box covering the whole frame is
      // rejected.
      return (double)objectRect.Area() / imageSize.Area() < ObjectAreaThreshold;
    }

    /// <summary>
    /// Получает область объекта (фона) на изображении.
    /// Если объект не найден возвращает <see cref="Rectangle.Empty" />.
    /// </summary>
    /// <param name="image">Исходное изображение.</param>
    /// <returns>Область объекта.</returns>
    public static Rectangle FindObject(Image<Gray, Byte> image)
    {
      var maxImageSize = new Size(4000, 3000);

      // Pictures larger than 4000x3000 are scaled down and smaller ones are left as they are.
      // Example: 8000x6000 gives min(0.5, 0.5) = 0.5, which is 4000x3000.
      double ratio = Math.Min((double)maxImageSize.Width / image.Cols, (double)maxImageSize.Height / image.Rows);

      Image<Gray, Byte> smallImage = ratio < 1
        ? image.Resize(ratio, INTER.CV_INTER_LINEAR)
        : image;

      using Image<Gray, Byte> smoothImg = smallImage.SmoothBlur(3, 3);
      // Only the scaled copy is disposed here. The caller's image must stay alive.
      if (smallImage != image)
        smallImage.Dispose();

      using Image<Gray, Byte> edgesImg = smoothImg.Canny(new Gray(30), new Gray(90));
      using Image<Gray, Byte> cannyImg = edgesImg.Dilate(1);
      Contour<Point> contours = cannyImg.FindContours(CHAIN_APPROX_METHOD.CV_CHAIN_APPROX_SIMPLE, RETR_TYPE.CV_RETR_TREE);

      var result = new Rectangle();
      // HNext walks only the top-level contours. The box with the largest area wins, and on a tie
      // the earlier one is kept. If there are no contours the result is the zero rectangle.
      while (contours != null)
      {
        Rectangle rect = contours.BoundingRectangle;
        if (rect.Width * rect.Height > result.Width * result.Height)
          result = rect;
        contours = contours.HNext;
      }
      
      // With no scaling, the coordinates are already in the source picture's pixels.
      if (ratio >= 1)
        return result;

      // Maps back to source pixels. Example: at ratio 0.5, X = 100 becomes 200. Rounding can shift
      // an edge by one pixel.
      int x = (int)Math.Round(result.X / ratio), y = (int)Math.Round(result.Y / ratio), 
        width  = (int)Math.Round(result.Width  / ratio),
        height = (int)Math.Round(result.Height / ratio);
      return new Rectangle(x, y, width, height);
    }
  }
}
