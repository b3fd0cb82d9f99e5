/*
 * A fixed dialog lists the profile names from the profiles service and lets the user apply,
 * rename, copy or delete the selected one. Each change goes to the service first. LoadProfiles
 * then refills the list from the service and reselects the resulting name, so after each change
 * the list shows the service's names rather than a locally edited copy. FollowSelection enables
 * the four action buttons only while a name is selected and shows that profile's types below the
 * list. Rename and copy share AskNewName, which repeats the input dialog until it gets a usable
 * name or the user cancels.
 */
namespace Mars.inPhoto.Core.Profiles
{
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using global::Mars.Common.Tools;
    using global::Mars.inPhoto.Core.Properties;
    using global::Mars.inPhoto.Core.Services;

    /// <summary>
    /// Applies, renames, copies and deletes profiles.
    /// </summary>
    internal class ProfileManagerForm : Form
    {
        private readonly IProfilesService profiles;
        private readonly IMessagingService messaging;

        /// <summary>
        /// IntegralHeight is off so the list keeps exactly its set height instead of shrinking to a
        /// whole number of rows.
        /// </summary>
        private readonly ListBox lstProfiles = new ListBox { Location = new Point(12, 12), Size = new Size(220, 186), IntegralHeight = false };
        private readonly Label lblTypes = new Label { Location = new Point(12, 204), Size = new Size(330, 32) };
        /// <summary>
        /// The Apply, Rename, Copy and Delete buttons, in that order; FollowSelection enables or
        /// disables all of them together.
        /// </summary>
        private readonly Button[] buttons;

        public ProfileManagerForm(IProfilesService profiles, IMessagingService messaging)
        {
            this.profiles = profiles;
            this.messaging = messaging;

            this.Text = Resources.ProfileManager.TrimEnd('.');
            this.ClientSize = new Size(354, 244);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;

            // The buttons are stacked 29 pixels apart in the right column (tops 12, 41, 70, 99)
            // and start disabled until a name is selected.
            this.buttons = new[]
            {
                this.CreateButton("Apply", 12, this.ApplySelected),
                this.CreateButton("Rename...", 41, this.RenameSelected),
                this.CreateButton("Copy...", 70, this.CopySelected),
                this.CreateButton("Delete", 99, this.DeleteSelected)
            };
            // Close carries DialogResult.Cancel and is the CancelButton, so both a click and Esc
            // end ShowDialog without a handler of its own.
            var close = new Button { Text = "Close", Location = new Point(244, 175), Size = new Size(98, 23), DialogResult = DialogResult.Cancel };
            this.CancelButton = close;
            this.Controls.AddRange(new Control[] { this.lstProfiles, this.lblTypes, close });
            this.Controls.AddRange(this.buttons);

            this.lstProfiles.SelectedIndexChanged += (s, e) => this.FollowSelection();
            // Loading with null selects nothing, so the dialog opens with the action buttons off.
            this.LoadProfiles(null);
        }

        private string Selected
        {
            // Null when nothing is selected; the cast relies on LoadProfiles filling the list only
            // with the string names from Profiles.
            get { return (string)this.lstProfiles.SelectedItem; }
        }

        private Button CreateButton(string text, int top, System.Action onClick)
        {
            var button = new Button { Text = text, Location = new Point(244, top), Size = new Size(98, 23), Enabled = false };
            button.Click += (s, e) => onClick();
            return button;
        }

        private void LoadProfiles(string selected)
        {
            this.lstProfiles.Items.Clear();
            this.lstProfiles.Items.AddRange(this.profiles.Profiles);
            // After Clear there is no selection, so a null name or one missing from the new list
            // leaves nothing selected.
            this.lstProfiles.SelectedItem = selected;
            this.FollowSelection(); // Mono raises no SelectedIndexChanged when the list is reloaded
        }

        private void FollowSelection()
        {
            var name = this.Selected;
            this.buttons.ToList().ForEach(b => b.Enabled = name != null);
            // The selected profile's Types are joined with commas; for example, types A and B show
            // as "A, B".
            this.lblTypes.Text = name == null ? string.Empty : string.Join(", ", this.profiles.ProfileInfo(name).Types);
        }

        private void ApplySelected()
        {
            this.profiles.Apply(this.Selected);
        }

        private void RenameSelected()
        {
            // Selected is read again after the dialog closes; it still holds the old name because
            // nothing reloads the list while AskNewName runs.
            var name = this.AskNewName("Rename profile");
            if (name != null)
            {
                this.profiles.Rename(this.Selected, name);
                this.LoadProfiles(name);
            }
        }

        private void CopySelected()
        {
            var name = this.AskNewName("Copy profile");
            if (name != null)
            {
                this.profiles.Copy(this.Selected, name);
                // The list reloads with the new copy selected, not the source profile.
                this.LoadProfiles(name);
            }
        }

        private void DeleteSelected()
        {
            if (this.messaging.QuestionDialog(string.Format("Delete the profile '{0}'?", this.Selected)))
            {
                this.profiles.Delete(this.Selected);
                // The deleted name is gone, so nothing is reselected and the action buttons turn
                // off.
                this.LoadProfiles(null);
            }
        }

        /// <summary>
        /// Returns null when the user cancels or keeps the current name. An invalid name shows an
        /// error and asks again. The name of another existing profile is returned only if the user
        /// accepts the overwrite warning; otherwise the dialog asks again.
        /// </summary>
        private string AskNewName(string title)
        {
            var validator = new FileNameValidator();
            string name;
            while (this.messaging.InputDialog(title, Resources.ChooseProfileNamePage_Description, out name))
            {
                if (!validator.ValidateFileName(name))
                {
                    this.messaging.Error(string.Format(Resources.ProfileNameHasInvalidChars, validator.InvalidFileNameChars));
                }
                else if (name == this.Selected)
                {
                    // Keeping the same name counts as no change, so the callers skip the rename or
                    // copy and the reload.
                    return null;
                }
                else if (!this.profiles.Profiles.Contains(name) || this.messaging.WarnDialog(string.Format(Resources.ProfilesService_ProfileAlreadyExists, name)))
                {
                    return name;
                }
            }

            return null;
        }
    }
}
