/*
 * Picks the image processing algorithm named by the ImageProcessingType setting from a list built
 * once per process; ObjectImageProcessing is offered only when AppInfo.IsCapture is true.
 */
using Mars.Common;
using System.Collections.Generic;
using System.Linq;

namespace ImageProcessorModule
{
  internal class ImageProcessingAlgoFactory
  {
    private static readonly IImageProcessingAlgorithm defaultAlgorithm = new IDImageProcessing();
    private static readonly IImageProcessingAlgorithm[] knownAlgorithms;

    static ImageProcessingAlgoFactory()
    {
      var list = new List<IImageProcessingAlgorithm> { new IDImageProcessing() };
      if (AppInfo.IsCapture)
      {
        list.Add(new ObjectImageProcessing());
      }
      knownAlgorithms = list.ToArray();
    }

    public static IImageProcessingAlgorithm Create()
    {
      IImageProcessingAlgorithm algorithm = knownAlgorithms
        .FirstOrDefault(e => e.Name == Properties.Settings.Default.ImageProcessingType);
      // An unknown setting falls back to a separate IDImageProcessing instance; every call returns
      // these shared instances rather than new ones.
      return algorithm ?? defaultAlgorithm;
    }
  }
}
