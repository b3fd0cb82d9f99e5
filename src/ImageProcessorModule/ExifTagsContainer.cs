/*
 * Keeps the property items (EXIF tags) of one image file so they can later be written back into a
 * file. LoadTags must run first: it stores the tags, the raw format and the file name, and until
 * it has loaded a non-empty tag set RestoreTags does nothing. RestoreTags sets each tag on a
 * freshly opened image and saves it to a temporary file, which is then copied over the target. If
 * that save throws, FallbackSave retries tag by tag and drops the tags that make the save fail.
 */
using Mars.Common;
using Mars.Common.Logging;
using Mars.Common.Tools;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace ImageProcessorModule
{
  public class ExifTagsContainer
  {
    // Property Ids that cause exception on tag restoration under Windows XP.
    private static readonly int[] badPropertyIds = new int[]
    {
      0x5090,
      0x5091,
      0x501b
    };

    /// <summary>
    /// Compared with the target path in RestoreTags; the image is saved in sourceFormat only when
    /// the two paths are equal.
    /// </summary>
    private string sourceFileName;
    private ImageFormat sourceFormat;

    public PropertyItem[] Tags { get; private set; }

    public void LoadTags(string fileName)
    {
      using (Image image = Image.FromFile(fileName))
      {
        Tags = image.PropertyItems;
        sourceFormat = image.RawFormat;
      }
      sourceFileName = fileName;
    }

    public void RestoreTags()
    {
      RestoreTags(sourceFileName);
    }

    public void RestoreTags(string fileName)
    {
      if (Tags == null || Tags.Length == 0) return;

      // GDI+ keeps the file locked while the image opened from it is alive, so the result goes to
      // a temporary file and is copied over the target only after the using block has released the
      // image.
      string path = Path.GetTempFileName();
      using (Image image = Image.FromFile(fileName))
      {
        foreach (PropertyItem tag in Tags)
        {
          // These ids are skipped only when all three conditions hold; otherwise they are set like
          // any other tag.
          if (OSVersionUtils.IsWinXp
            && badPropertyIds.Contains(tag.Id)
            && AppInfo.ProductName.Contains("Photo Processor"))
          {
            Log.WarnFormat("Found 'bad' property #{0} - skipping from resulting image", tag.Id);
            continue;
          }
          try
          {
            image.SetPropertyItem(tag);
          }
          catch (ArgumentException e)
          {
            Log.InfoFormat("Cann't set image property #{0}: {1}", tag.Id, e.Message);
          }
        }

        try
        {
          if (fileName == sourceFileName)
          {
            image.Save(path, sourceFormat);
          }
          else
          {   
            image.Save(path);
          }
        }
        // There are many reasons for the save failure, that we couldn't handle appropriately.
        // So we must catch any exception possible and fall back to the default behavior.
        catch (Exception)
        {
          FallbackSave(image, path, fileName == sourceFileName);
        }
      }
      File.Copy(path, fileName, true);
      File.Delete(path);
    }

    // Save image with fallback behavior - restoring properties one-by-one
    // until exception caught.
    private void FallbackSave(Image image, string fileName, bool preserveFormat)
    {
      Log.Warn("There was an error saving an image. Starting fallback save.");
      // Starts from an image with no property items, so each later save holds only the tags added
      // and kept so far.
      int[] ids = image.PropertyIdList;
      Array.ForEach(ids, image.RemovePropertyItem);

      var badKeys = new List<int>();

      foreach (PropertyItem tag in Tags)
      {
        try
        {
          image.SetPropertyItem(tag);
        }
        catch (ArgumentException e)
        {
          Log.InfoFormat("Cann't set image property #{0}: {1}", tag.Id, e.Message);
        }
        // Saving after every tag pins a failure on the tag just added. For example, with tags A,
        // B, C and a save that fails after B, B is removed and the next save is made with A and C.
        try
        {
          if (preserveFormat)
          {
            image.Save(fileName, sourceFormat);
          }
          else
          {
            image.Save(fileName);
          }
        }
        catch (Exception e)
        {
          Log.WarnFormat("Exception occured while saving image with property #{0}\r\nException: {1}", tag.Id, e.ToString());
          image.RemovePropertyItem(tag.Id);
          badKeys.Add(tag.Id);
        }
      }
      if (badKeys.Count > 0)
      {
        // The last save may have failed: save once more without the excluded properties.
        image.Save(fileName, preserveFormat ? sourceFormat : image.RawFormat);
      }
      foreach (int key in badKeys)
      {
        Log.WarnFormat("Excluded property id: {0}", key);
      }
    }
  }
}
