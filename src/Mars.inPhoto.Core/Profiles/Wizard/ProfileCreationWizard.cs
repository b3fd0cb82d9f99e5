/*
 * Two-page wizard that creates a settings profile: the type page comes first and the name page
 * last, and both write into one ProfileCreationData. On finish it checks the name against existing
 * profiles, asking before replacing one, and then creates the profile through IProfilesService.
 */
namespace Mars.inPhoto.Core.Profiles.Wizard
{
    using System.Linq;

    using global::Mars.Common.Wizard;
    using global::Mars.inPhoto.Core.Properties;
    using global::Mars.inPhoto.Core.Services;

    [ServiceMeta(RegisterSelf = true, PropertiesAutowired = false)]
    internal class ProfileCreationWizard : WizardBase, IService
    {
        private readonly IProfilesService profiles;
        private readonly IMessagingService messaging;

        private readonly ProfileCreationData data = new ProfileCreationData();

        public ProfileCreationWizard(IMasterForm masterForm, IProfilesService profiles, IMessagingService messaging)
            : base(masterForm)
        {
            this.profiles = profiles;
            this.messaging = messaging;
        }

        /// <summary>
        /// Page.First and Page.Last are set on the Page type itself. Both pages get the same data
        /// object, so the type choices and the name end up in one record.
        /// </summary>
        protected override void CreateWizardPages()
        {
            var first = new Page(false);

            Page.First = first;

            this.wizardPages[first] = new ChooseProfileTypePage
                                          {
                                              Data = this.data
                                          };

            var last = new Page();

            Page.Last = last;

            this.wizardPages[last] = new ChooseProfileNamePage
                                     {
                                         Data = this.data
                                     };
        }

        /// <summary>
        /// Returns false only when the name already exists and the user declines the warning. If
        /// the user accepts, the existing profile is deleted first, so Create below runs after the
        /// old one is gone.
        /// </summary>
        private bool ValidateProfileNameDuplication()
        {
            bool duplicated = this.profiles.Profiles.Contains(this.data.Name);

            if (duplicated)
            {
                string message = string.Format(Resources.ProfilesService_ProfileAlreadyExists, this.data.Name);
                if (!this.messaging.WarnDialog(message))
                {
                    return false;
                }

                this.profiles.Delete(this.data.Name);
            }

            return true;
        }

        protected override void Finish()
        {
            if (!this.ValidateProfileNameDuplication())
            {
                return;
            }

            // The profile is created only after the duplicate check passes and base.Finish has
            // run.
            base.Finish();

            this.profiles.Create(this.data.Name, this.data.SettingsTypes.ToArray());
        }
    }
}
