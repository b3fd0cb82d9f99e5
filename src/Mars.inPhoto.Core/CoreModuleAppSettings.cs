/*
 * Registers the Core application settings under SettingsType.Application and holds the static
 * profile events. The settings code raises these through the internal On methods with a null
 * sender, and ProfileChanged and ProfileUpdated carry the profile name.
 */
namespace Mars.inPhoto.Core
{
    using System;

    using Common.Profiles;
    using Common.Tools;

    /// <summary>
    /// The Core settings and the profile events.
    /// </summary>
    public class CoreModuleAppSettings : ModuleAppSettings
    {
        /// <summary>
        /// Static events keep their handlers, and the objects behind them, until those handlers
        /// unsubscribe.
        /// </summary>
        public static event EventHandler<EventArgs<string>> ProfileChanged;

        public static event EventHandler<EventArgs<string>> ProfileUpdated;

        public static event EventHandler ProfileSaving;

        public static event EventHandler LatestProfileModified;

        public CoreModuleAppSettings()
        {
            this.Add(Properties.Settings.Default, SettingsType.Application);
        }

        internal static void OnProfileChanged(string name)
        {
            ProfileChanged?.Invoke(null, new EventArgs<string>(name));
        }

        internal static void OnProfileUpdated(string name)
        {
            ProfileUpdated?.Invoke(null, new EventArgs<string>(name));
        }

        internal static void OnProfileSaving()
        {
            ProfileSaving?.Invoke(null, EventArgs.Empty);
        }

        internal static void OnLatestProfileModified()
        {
            LatestProfileModified?.Invoke(null, EventArgs.Empty);
        }
    }
}
