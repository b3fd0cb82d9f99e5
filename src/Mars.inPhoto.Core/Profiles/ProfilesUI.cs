/*
 * Carries out profile actions for the rest of the program. It creates a profile through a new
 * wizard, shows the manager dialog, pops up a menu for choosing the profile to apply, and updates
 * a profile. Each dialog it opens is disposed when it closes, and the menu postpones its own
 * disposal until its Closed event has finished. Updating works on the current profile. With no
 * current profile it falls back to the wizard when no profiles exist and to a chooser dialog
 * otherwise.
 */
namespace Mars.inPhoto.Core.Profiles
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using global::Mars.inPhoto.Core.Profiles.Wizard;
    using global::Mars.inPhoto.Core.Services;

    internal class ProfilesUI : IProfilesUI
    {
        /// <summary>
        /// Called on each NewProfile, so each run gets a new wizard.
        /// </summary>
        private readonly Func<ProfileCreationWizard> wizardFactory;
        private readonly IProfilesService profiles;
        private readonly IMessagingService messaging;

        public ProfilesUI(Func<ProfileCreationWizard> wizardFactory, IProfilesService profiles, IMessagingService messaging)
        {
            this.wizardFactory = wizardFactory;
            this.profiles = profiles;
            this.messaging = messaging;
        }

        public void NewProfile()
        {
            this.wizardFactory().Run();
        }

        public void ShowManager()
        {
            using (var form = new ProfileManagerForm(this.profiles, this.messaging))
            {
                form.ShowDialog();
            }
        }

        public void ShowSelectProfileMenu(Point location)
        {
            var menu = new ContextMenuStrip();
            foreach (var name in this.profiles.Profiles)
            {
                // In C# 5 and later the foreach variable is fresh on each pass, so each item's
                // handler applies its own name; the current profile's item is ticked.
                var item = new ToolStripMenuItem(name, null, (s, e) => this.profiles.Apply(name)) { Checked = name == this.profiles.CurrentProfile };
                menu.Items.Add(item);
            }

            if (menu.Items.Count == 0)
            {
                // A disabled placeholder keeps an empty menu from showing as nothing at all.
                menu.Items.Add(new ToolStripMenuItem("(no profiles)") { Enabled = false });
            }

            // BeginInvoke posts the disposal so it runs after the Closed handler returns, not
            // inside the menu's own event.
            menu.Closed += (s, e) => menu.BeginInvoke(new Action(menu.Dispose));
            menu.Show(location);
        }

        public void ShowUpdateProfile()
        {
            var name = this.profiles.CurrentProfile;
            if (!string.IsNullOrEmpty(name))
            {
                this.profiles.Update(name);
                return;
            }

            // With no current profile and no saved ones, updating turns into creating a profile.
            if (this.profiles.Profiles.Length == 0)
            {
                this.NewProfile();
                return;
            }

            name = ChooseProfile(this.profiles.Profiles);
            if (name != null)
            {
                // The chosen profile is updated and then applied as well.
                this.profiles.Update(name);
                this.profiles.Apply(name);
            }
        }

        private static string ChooseProfile(string[] names)
        {
            using (var form = new Form { Text = "Update profile", ClientSize = new Size(260, 80), FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent })
            {
                var list = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(12, 12), Width = 236 };
                list.Items.AddRange(names);
                // Needs a non-empty names array; ShowUpdateProfile checks Length before calling,
                // and index 0 would throw on an empty list.
                list.SelectedIndex = 0;
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(92, 45) };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(173, 45) };
                form.Controls.AddRange(new Control[] { list, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;

                return form.ShowDialog() == DialogResult.OK ? (string)list.SelectedItem : null;
            }
        }
    }
}
