/*
 * State the profile wizard pages share: the chosen settings types, starting as an empty list, and
 * the profile name.
 */
namespace Mars.inPhoto.Core.Profiles.Wizard
{
    using System.Collections.Generic;

    using global::Mars.Common.Profiles;

    internal class ProfileCreationData
    {
        public List<SettingsType> SettingsTypes { get; set; }

        public string Name { get; set; }

        public ProfileCreationData()
        {
            this.SettingsTypes = new List<SettingsType>();
        }
    }
}
