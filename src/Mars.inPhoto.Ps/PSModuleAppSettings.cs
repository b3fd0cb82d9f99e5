namespace Mars.inPhoto.Ps
{
    using Common.Profiles;

    /// <summary>
    /// The camera values chosen, kept as camera settings.
    /// </summary>
    public class PSModuleAppSettings : ModuleAppSettings
    {
        public PSModuleAppSettings()
        {
            // Registers the window location and camera values as camera-type settings.
            this.Add(Gui.Properties.Settings.Default, SettingsType.Camera);
        }
    }
}
