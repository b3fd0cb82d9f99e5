/*
 * Converts an image file to a target format while keeping its EXIF tags. A static table maps each
 * target format to its output extension and the source extensions it accepts. Convert reads the
 * tags from the source, decodes it, saves it under the new extension, deletes the source, then
 * writes the tags to the new file. The Default instance has an empty extension, so it returns
 * every file name unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

using Mars.Common.Tools;
using ImageProcessorModule;

namespace Mars.inPhoto.Core.Processing
{
  public class ImageFormatConverter
  {
    public class ImageFormatInfo
    {
      public string[] SourceExtensions
      {
        get;
        private set;
      }

      public ImageFormat ImageFormat
      {
        get;
        private set;
      }

      public string Extension
      {
        get;
        private set;
      }

      public ImageFormatInfo(ImageFormat format, string extension, params string[] sourceExtensions)
      {
        Extension = extension;
        ImageFormat = format;
        // The output extension is always accepted too, so the Jpeg entry matches {".jpg",
        // ".jpeg"}.
        SourceExtensions = new[] { extension }.Concat(sourceExtensions).ToArray();
      }
      
      public bool Match(string extension)
      {
        // Array Contains uses ordinal, case-sensitive string equality, so ".JPG" does not match
        // here.
        return SourceExtensions.Contains(extension);
      }
    }

    /// <summary>
    /// Its empty extension makes ShouldLeaveSourceFileIntact always true.
    /// </summary>
    public static ImageFormatConverter Default = new ImageFormatConverter();

    static readonly List<ImageFormatInfo> formats = new List<ImageFormatInfo>
    {
      new ImageFormatInfo(ImageFormat.Bmp, ".bmp"),
      new ImageFormatInfo(ImageFormat.Gif, ".gif"),
      new ImageFormatInfo(ImageFormat.Jpeg, ".jpg", ".jpeg"),
      new ImageFormatInfo(ImageFormat.Png, ".png"),
      new ImageFormatInfo(ImageFormat.Tiff, ".tif")
    };

    readonly ImageFormat imageFormat;
    readonly string extension;

    ImageFormatConverter()
    {
      extension = string.Empty;
    }

    /// <summary>
    /// ".jpeg" resolves to the Jpeg entry, so the output extension is ".jpg". An unlisted extension
    /// throws ApplicationException.
    /// </summary>
    public ImageFormatConverter(string extension)
      : this(GetFormatInfo(extension))
    {
    }
    
    public ImageFormatConverter(ImageFormatInfo format)
    {
      extension = format.Extension;
      imageFormat = format.ImageFormat;
    }

    public string Convert(string fileName)
    {
      if (ShouldLeaveSourceFileIntact(fileName))
        return fileName;

      var container = new ExifTagsContainer();
      container.LoadTags(fileName);

      string newFileName;
      using (Image image = Image.FromFile(fileName))
      {
        newFileName = GetNewName(fileName);
        image.Save(newFileName, imageFormat);
        // Image.FromFile keeps the file locked until disposal, so the image is disposed before the
        // source is deleted.
        image.Dispose();
        File.Delete(fileName);
      }

      // The tags were read before the source was deleted, and are now written into the re-encoded
      // file.
      container.RestoreTags(newFileName);

      return newFileName;
    }

    protected bool ShouldLeaveSourceFileIntact(string fileName)
    {
      bool anySource = extension == string.Empty;
      // This comparison ignores case, so "a.JPG" with target ".jpg" is returned as is.
      bool sameExtension = string.Equals(Path.GetExtension(fileName), extension, StringComparison.OrdinalIgnoreCase);
  
      return anySource || sameExtension;
    }

    string GetNewName(string fileName)
    {
      return IOUtils.ChangeExtension(fileName, extension);
    }

    static ImageFormatInfo GetFormatInfo(string extension)
    {
      Predicate<ImageFormatInfo> match = x => x.Match(extension);

      if (!formats.Exists(match))
        throw new ApplicationException(string.Format("Image format is not supported: {0}", extension));
      
      return formats.Find(match);
    }
    
    public static ImageFormatInfo[] Infos
    {
      // Returns a new array each time, but the ImageFormatInfo objects inside are shared.
      get { return formats.ToArray(); }
    }

    public static string[] DestExtensions
    {
      get
      {
        return formats.Select(x => x.Extension).ToArray();
      }
    }
    
    public static string[] SourceExtensions
    {
      get
      {
        // Lists all accepted inputs, six entries: .bmp .gif .jpg .jpeg .png .tif.
        return formats.SelectMany(x => x.SourceExtensions).ToArray();
      }
    }
  }
}
