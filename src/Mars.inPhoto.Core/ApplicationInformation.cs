/*
 * Holds the identity and module settings an application passes in, and on Initialize hands them to
 * the shared AppInfo and CoreSettingsProvider. AppInfo is set up first, with its customized
 * strings loaded, before module settings are given to CoreSettingsProvider.
 */
namespace Mars.inPhoto.Core
{
    using System.Collections.Generic;
    using System.Linq;

    using Common;
    using Common.Profiles;

    public class ApplicationInformation
    {
        private readonly string name;

        public DeviceType DeviceType { get; private set; }

        public ProductType ProductType { get; private set; }

        public byte ProtectionCode { get; private set; }

        public ModuleAppSettings[] ModulesSettings { get; private set; }

        public IEnumerable<string> ConfigFiles { get; private set; }

        public ApplicationInformation(string name, DeviceType deviceType, ProductType productType, byte protectionCode, ModuleAppSettings[] modulesSettings)
        {
            ProtectionCode = protectionCode;
            ProductType = productType;
            DeviceType = deviceType;
            ModulesSettings = modulesSettings;
            this.name = name;
        }

        /// <summary>
        /// Runs the AppInfo setup before the settings setup; ConfigFiles stays null until this is
        /// called.
        /// </summary>
        internal void Initialize()
        {
            InitAppInfo();
            InitSettings();
        }

        private void InitSettings()
        {
            CoreSettingsProvider.Init(ModulesSettings);
        }

        private void InitAppInfo()
        {
            // No config files are gathered, so AppInfo receives an empty array.
            ConfigFiles = Enumerable.Empty<string>();
            AppInfo.Init(name, DeviceType, ProductType, ConfigFiles.ToArray());
            AppInfo.LoadCustomizedStrings();
        }
    }
}
