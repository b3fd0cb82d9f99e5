/*
 * Registers the crop frame settings with the shared module settings as the crop frame type.
 */
using Mars.Common.Profiles;

namespace ImageProcessorModule
{
  public class ImageProcessorModuleAppSettings : ModuleAppSettings
  {
    public ImageProcessorModuleAppSettings()
    {
      Add(Properties.Settings.Default, SettingsType.CropFrame);
    }
  }
}
