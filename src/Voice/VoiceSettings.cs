/*
 * Keeps the informant's on/off flag, seconds and sound path as user-scoped settings stored through
 * CoreSettingsProviderApplication, shared through one synchronized default instance. The defaults
 * are off, 3 seconds and no sound; VoiceOptionsPage edits them and VoiceService reads them in
 * Start.
 */
namespace Voice
{
    using System.Configuration;

    using Mars.inPhoto.Core;

    /// <summary>
    /// The options of the voice informant.
    /// </summary>
    public sealed class VoiceSettings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that reads and writes from several threads are
        /// serialized.
        /// </summary>
        private static readonly VoiceSettings defaultInstance = (VoiceSettings)Synchronized(new VoiceSettings());

        public static VoiceSettings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        [SettingsProvider(typeof(CoreSettingsProviderApplication))]
        public bool InformantEnabled
        {
            get { return (bool)this["InformantEnabled"]; }
            set { this["InformantEnabled"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("3")]
        [SettingsProvider(typeof(CoreSettingsProviderApplication))]
        public int InformantSeconds
        {
            get { return (int)this["InformantSeconds"]; }
            set { this["InformantSeconds"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        [SettingsProvider(typeof(CoreSettingsProviderApplication))]
        public string InformantSound
        {
            get { return (string)this["InformantSound"]; }
            set { this["InformantSound"] = value; }
        }
    }
}
