/*
 * Registers the background correction settings with the shared module settings as the image
 * correction type.
 */
using Mars.Common.Profiles;

namespace BackgroundCorrection
{
  public class BackgroundCorrectionAppSettings : ModuleAppSettings
  {
    public BackgroundCorrectionAppSettings()
    {
      Add(Properties.Settings.Default, SettingsType.ImageCorrection);
    }
  }
}
