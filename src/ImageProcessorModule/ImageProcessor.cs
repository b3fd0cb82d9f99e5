using Emgu.CV;
using Emgu.CV.Structure;
using System;
using System.Drawing;

namespace ImageProcessorModule
{
  /// <summary>
  /// Finds the object on a picture and puts the crop frame around it as the processing settings say.
  /// </summary>
  public class ImageProcessor : IDisposable
  {
    private readonly Image<Bgr, byte> image;

    /// <param name="bitmap">The picture.</param>
    /// <param name="defaultFaceRect">The object's rectangle when none is found.</param>
    public ImageProcessor(Bitmap bitmap, Rectangle defaultFaceRect)
    {
      image = new Image<Bgr, byte>(bitmap);
      // A fresh algorithm is created from the factory for every picture.
      Rectangle found = ImageProcessingAlgoFactory.Create().GetObjectRectangle(image);
      FaceRectangle = found.IsEmpty ? defaultFaceRect : found;
      CropRectangle = GetCropRectangle(FaceRectangle);
      // True when any edge of the crop frame falls outside the picture.
      NotFit = !new Rectangle(Point.Empty, bitmap.Size).Contains(CropRectangle);
    }

    /// <summary>
    /// Keeps the processing settings from being changed.
    /// </summary>
    public static bool LockedMode { get; set; }

    public Rectangle FaceRectangle { get; private set; }

    public Rectangle CropRectangle { get; private set; }

    /// <summary>
    /// The crop frame leaves the picture.
    /// </summary>
    public bool NotFit { get; private set; }

    /// <summary>
    /// Opens the processing settings.
    /// </summary>
    public static void Configure()
    {
      using (var form = new ImageProcessorSettingsForm(ImageProcessingAlgoFactory.Create()))
      {
        form.ShowDialog();
      }
    }

    /// <summary>
    /// The crop frame of an object: WidthRatio:HeightRatio, the object ZoomV2 per cent of its height,
    /// the object's centre at HorizontalOffsetV2 and VerticalOffsetV2 per cent of its width and height.
    /// </summary>
    internal static Rectangle GetCropRectangle(Rectangle face)
    {
      var settings = Properties.Settings.Default;
      // The settings form keeps ZoomV2 and HeightRatio at 1 or more, so these divisions see no
      // zero. Example with the default 3:4, zoom 40, offsets 50/40 and a 100x100 face at
      // (200,100): height 250, width 187.5, x 156.25, y 50, which rounds to (156,50,188,250).
      double height = face.Height * 100.0 / settings.ZoomV2;
      double width = height * settings.WidthRatio / settings.HeightRatio;
      double x = face.X + face.Width / 2.0 - width * settings.HorizontalOffsetV2 / 100;
      double y = face.Y + face.Height / 2.0 - height * settings.VerticalOffsetV2 / 100;
      return new Rectangle((int)Math.Round(x), (int)Math.Round(y), (int)Math.Round(width), (int)Math.Round(height));
    }

    /// <summary>
    /// The object's rectangle whose crop frame is the largest one in the middle of a picture of the size.
    /// </summary>
    internal static Rectangle GetDefaultFaceRectangle(Size imageSize)
    {
      var settings = Properties.Settings.Default;
      // The largest frame of the set proportions that fits the picture. This inverts
      // GetCropRectangle. Example: 640x480 at 3:4 gives a 360x480 frame and a 192x192 face at
      // (224,96), which maps back to a frame at (140,0).
      double height = Math.Min(imageSize.Height, (double)imageSize.Width * settings.HeightRatio / settings.WidthRatio);
      double width = height * settings.WidthRatio / settings.HeightRatio;
      double face = height * settings.ZoomV2 / 100;
      double x = (imageSize.Width - width) / 2 + width * settings.HorizontalOffsetV2 / 100 - face / 2;
      double y = (imageSize.Height - height) / 2 + height * settings.VerticalOffsetV2 / 100 - face / 2;
      // The face is square and its size is truncated, not rounded.
      return new Rectangle((int)Math.Round(x), (int)Math.Round(y), (int)face, (int)face);
    }

    public void Dispose()
    {
      image.Dispose();
    }
  }
}
