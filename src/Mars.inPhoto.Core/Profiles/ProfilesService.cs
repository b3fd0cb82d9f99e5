/*
 * Thin profile service over CoreSettingsProvider: creating, updating, renaming, copying, deleting
 * and listing profiles pass straight through. The name of the active profile is kept in
 * Settings.Default.Profile. Applying is the one call that handles a failure itself and the one
 * place the current profile is set to a name.
 */
namespace Mars.inPhoto.Core.Profiles
{
    using global::Mars.Common.Logging;
    using global::Mars.Common.Profiles;
    using global::Mars.inPhoto.Core.Properties;
    using global::Mars.inPhoto.Core.Services;

    internal class ProfilesService : IProfilesService
    {
        private readonly IMessagingService messaging;

        public ProfilesService(IMessagingService messaging)
        {
            this.messaging = messaging;
        }

        public void Create(string name, SettingsType[] types)
        {
            CoreSettingsProvider.CreateProfile(name, types);
        }

        public void Apply(string name)
        {
            // Only ProfileNotFoundException is caught: it is logged and shown to the user, and
            // CurrentProfile keeps its previous value because the assignment is skipped. Other
            // exceptions reach the caller.
            try
            {
                CoreSettingsProvider.ApplyProfile(name);

                this.CurrentProfile = name;
            }
            catch (ProfileNotFoundException ex)
            {
                Log.Error(ex.ToString());

                this.messaging.Error(ex.Message);
            }
        }

        public void Update(string name)
        {
            CoreSettingsProvider.UpdateProfile(name);
        }
        
        public string[] Profiles
        {
            get
            {
                return CoreSettingsProvider.AllProfiles();
            }
        }

        public string CurrentProfile
        {
            get
            {
                return Settings.Default.Profile;
            }

            // Outside code can only clear the value, through ResetCurrentProfile; the value is
            // stored in Settings without a Save call here.
            private set
            {
                Settings.Default.Profile = value;
            }
        }

        public void ResetCurrentProfile()
        {
            this.CurrentProfile = string.Empty;
        }

        public IProfileInfo ProfileInfo(string name)
        {
            return CoreSettingsProvider.LoadProfileInfo(name);
        }

        public void Rename(string oldName, string newName)
        {
            CoreSettingsProvider.RenameProfile(oldName, newName);
        }

        public void Delete(string name)
        {
            CoreSettingsProvider.DeleteProfile(name);
        }

        public void Copy(string src, string dst)
        {
            CoreSettingsProvider.CopyProfile(src, dst);
        }
    }
}
