namespace Mars.Common.Profiles
{
    using System.Collections.Generic;
    using System.Configuration;

    /// <summary>
    /// The settings of a module and the kind each belongs to.
    /// </summary>
    public abstract class ModuleAppSettings
    {
        private readonly Dictionary<ApplicationSettingsBase, SettingsType> settings = new Dictionary<ApplicationSettingsBase, SettingsType>();

        public IDictionary<ApplicationSettingsBase, SettingsType> Settings
        {
            get { return this.settings; }
        }

        protected void Add(ApplicationSettingsBase settings, SettingsType type)
        {
            this.settings.Add(settings, type);
        }
    }
}
