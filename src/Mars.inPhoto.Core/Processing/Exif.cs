/*
 * Writes horizontal and vertical resolution and the resolution unit into an image's EXIF property
 * items, for callers that already hold the image's property list. Each tag goes through
 * SetPropertyItem, which updates the existing item for that tag or, when there is none, rewrites
 * the list's first item as a template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using Mars.Common.Logging;

namespace Mars.inPhoto.Core.Processing
{
  public class Exif
  {
    const int PropertyTagTypeShort = 3;
    const int PropertyTagTypeRational = 5;
    const int PropertyTagXResolution = 0x011A;
    const int PropertyTagYResolution = 0x011B;
    const int PropertyTagResolutionUnit = 0x0128;

    public static void SetImageResolution(Image image, IList<PropertyItem> propsList, int resolution)
    {
      // SetPropertyItem needs propsList[0] as a template, so an empty list is logged and skipped.
      if (propsList.Count == 0)
      {
        Log.WarnFormat("Image has no EXIF tags: probably doesn't support them.");
        return;
      }

      SetResolution(image, propsList, resolution, PropertyTagXResolution);
      SetResolution(image, propsList, resolution, PropertyTagYResolution);
      SetResolutionUnit(image, propsList);
    }

    static void SetResolution(Image image, IList<PropertyItem> propsList, int resolution, int tagId)
    {
      // A rational is two 32-bit values, numerator then denominator, so 300 becomes 300/1.
      byte[] bytes = new byte[8];
      BitConverter.GetBytes(resolution).CopyTo(bytes, 0);
      BitConverter.GetBytes(1).CopyTo(bytes, 4);

      SetPropertyItem(image, propsList, tagId, PropertyTagTypeRational, bytes);
    }

    static void SetResolutionUnit(Image image, IList<PropertyItem> propsList)
    {
      // In the TIFF/EXIF ResolutionUnit tag, 2 means inches.
      byte[] bytes = BitConverter.GetBytes((short)2);

      SetPropertyItem(image, propsList, PropertyTagResolutionUnit, PropertyTagTypeShort, bytes);
    }
    
    static void SetPropertyItem(Image image, IList<PropertyItem> propsList,  int tagId, short tagType, byte[] value)
    {
      PropertyItem pi = propsList.FirstOrDefault(c => c.Id == tagId);
      
      if (pi == null)
      {
        // The list's first item is changed in place, so later lookups no longer find its former
        // tag in propsList.
        pi = propsList[0];
        pi.Id = tagId;
        pi.Len = value.Length;
        pi.Type = tagType;
        pi.Value = new byte[value.Length];
      }

      // An existing item's Value array is reused, so it must be at least value.Length bytes long.
      value.CopyTo(pi.Value, 0);
      image.SetPropertyItem(pi);
    }
  }
}
