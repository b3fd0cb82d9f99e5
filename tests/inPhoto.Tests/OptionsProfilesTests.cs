/*
 * Tests settings persistence and the profile tools built on it: the creation wizard,
 * ProfilesService and the manager form. It also covers the admin lock password flow,
 * CryptServices, page ordering in OptionsService, prefix checking on the file options page, and
 * the voice informant countdown. TestModule, OptionPage and Master are minimal stubs: Master
 * replays a scripted user in place of a wizard window.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Windows.Forms;
using Mars.Common.Options;
using Mars.Common.Profiles;
using Mars.Common.Wizard;
using Mars.inPhoto.Core;
using Mars.inPhoto.Core.Options;
using Mars.inPhoto.Core.Profiles;
using Mars.inPhoto.Core.Profiles.Wizard;
using Mars.inPhoto.Core.Protection;
using Xunit;

namespace inPhoto.Tests
{
    public class OptionsProfilesTests
    {
        /// <summary>
        /// Routed through CoreSettingsProviderApplication, so saving and profiles go through the
        /// application's own provider.
        /// </summary>
        public sealed class TestSettings : ApplicationSettingsBase
        {
            [UserScopedSetting]
            [DefaultSettingValue("frame")]
            [SettingsProvider(typeof(CoreSettingsProviderApplication))]
            public string OptionsProfilesValue
            {
                get { return (string)this["OptionsProfilesValue"]; }
                set { this["OptionsProfilesValue"] = value; }
            }
        }

        private class TestModule : ModuleAppSettings
        {
            /// <summary>
            /// Registers the settings under the CropFrame type, so a profile of that type captures
            /// OptionsProfilesValue.
            /// </summary>
            public TestModule(ApplicationSettingsBase settings) => this.Add(settings, SettingsType.CropFrame);
        }

        private class OptionPage : UserControl, IOptionPage
        {
            public OptionPage(int index) => this.Index = index;
            public string Caption => "";
            public Control Control => this;
            public int Index { get; }
            public string ErrorText => "";
            public string ApplyAfterRestartText => "";
            public void LoadFromSettings() { }
            public void SaveToSettings() { }
            public void Reset() { }
        }

        /// <summary>
        /// ShowPage keeps the current page, EnableButtons keeps only the Next state, and ShowWizard
        /// runs the scripted User. ClickNext and ClickFinish raise the events the wizard listens
        /// to; Get looks only among the page's direct controls.
        /// </summary>
        private class Master : IMasterForm
        {
            public WizardPageBase Shown;
            public bool Next, Finished;
            public Func<Master, bool> User;
            public event EventHandler BackClick;
            public event EventHandler NextClick;
            public event EventHandler FinishClick;
            public void ShowPage(WizardPageBase page) => this.Shown = page;
            public void EnableButtons(bool back, bool next, bool finish) => this.Next = next;
            public bool ShowWizard() => this.User(this);
            public void Finish() => this.Finished = true;
            public void Dispose() { }
            public void ClickNext() => this.NextClick(this, EventArgs.Empty);
            public void ClickFinish() => this.FinishClick(this, EventArgs.Empty);
            public T Get<T>(string name) where T : Control => (T)this.Shown.Controls[name];
        }

        [Fact]
        public void SavedSettingsSurviveAReload()
        {
            // A new GUID, so a value left by an earlier run cannot make the test pass.
            var value = Guid.NewGuid().ToString();
            var settings = new TestSettings();
            settings.OptionsProfilesValue = value;
            settings.Save();

            Assert.Equal(value, new TestSettings().OptionsProfilesValue);
        }

        [Fact]
        public void WizardCreatesAProfileThatIsAppliedMarkedModifiedOnChangeAndDeletedInTheManager()
        {
            var settings = new TestSettings { OptionsProfilesValue = "kept" };
            // Initialising the provider with the test module lets profiles capture and restore
            // these settings.
            CoreSettingsProvider.Init(new ModuleAppSettings[] { new TestModule(settings) });
            var messages = new ApplicationTests.Messages();
            var profiles = new ProfilesService(messages);
            var name = "test " + Guid.NewGuid().ToString("N");

            var wizard = new ProfileCreationWizard(new Master
            {
                User = m =>
                {
                    Assert.IsType<ChooseProfileTypePage>(m.Shown);
                    // Next stays disabled until a profile type is checked.
                    Assert.False(m.Next);
                    m.Get<CheckBox>("cbCropFrame").Checked = true;
                    Assert.True(m.Next);
                    m.ClickNext();
                    m.Get<TextBox>("txtProfileName").Text = name;
                    m.ClickFinish();
                    return m.Finished;
                }
            }, profiles, messages);
            Assert.True(wizard.Run());
            Assert.Contains(name, profiles.Profiles);
            // The profile records only the type that was checked.
            Assert.Equal(new[] { SettingsType.CropFrame }, profiles.ProfileInfo(name).Types);

            string changed = null;
            var modified = 0;
            EventHandler<Mars.Common.Tools.EventArgs<string>> onChanged = (s, e) => changed = e.Data;
            EventHandler onModified = (s, e) => modified++;
            CoreModuleAppSettings.ProfileChanged += onChanged;
            CoreModuleAppSettings.LatestProfileModified += onModified;
            try
            {
                settings.OptionsProfilesValue = "other";
                // Applying the profile restores the value it captured and raises ProfileChanged
                // with its name.
                profiles.Apply(name);
                Assert.Equal("kept", settings.OptionsProfilesValue);
                Assert.Equal(name, changed);
                Assert.Equal(name, profiles.CurrentProfile);
                settings.OptionsProfilesValue = "kept"; // as Options > OK writes every value
                // Writing back the value the profile already holds must not count as a change.
                Assert.Equal(0, modified);

                settings.OptionsProfilesValue = "changed";
                // A different value marks the current profile modified once.
                Assert.Equal(1, modified);
            }
            finally
            {
                // The events are static, so they are unsubscribed in finally to keep later tests
                // from running these handlers.
                CoreModuleAppSettings.ProfileChanged -= onChanged;
                CoreModuleAppSettings.LatestProfileModified -= onModified;
            }

            using (var manager = new ProfileManagerForm(profiles, messages))
            {
                manager.Show();
                var delete = manager.Controls.OfType<Button>().Single(b => b.Text == "Delete");
                manager.Controls.OfType<ListBox>().Single().SelectedItem = name;
                delete.PerformClick();
                Assert.False(delete.Enabled); // nothing is selected after the list is reloaded
            }

            Assert.DoesNotContain(name, profiles.Profiles);
            // Deleting the profile in use also clears the current profile.
            Assert.Equal(string.Empty, profiles.CurrentProfile);
        }

        [Fact]
        public void AnUnknownProfileIsReportedByName()
        {
            var messages = new ApplicationTests.Messages();
            new ProfilesService(messages).Apply("no such profile");

            // The unknown name appears in the one message shown, and renaming it throws
            // ProfileNotFoundException.
            Assert.Contains("no such profile", messages.Shown.Single());
            Assert.Throws<ProfileNotFoundException>(() => CoreSettingsProvider.RenameProfile("no such profile", "x"));
        }

        [Fact]
        public void AdminLockTakesANewPasswordAndUnlocksOnlyWithIt()
        {
            // An empty password makes the first toggle ask for a new one.
            LockData.Password = string.Empty;
            var messages = new ApplicationTests.Messages();
            var auth = new Mars.inPhoto.Core.Services.AuthorizationService(messages) { LockedMode = false };
            var typed = new Queue<string>(new[] { "secret", "wrong", "secret" });
            // Each time the message loop goes idle while the password dialog is visible, the next
            // typed word goes into every visible text box and the accept button is clicked. The
            // words answer, in order: the new password, a wrong one, then the right one.
            EventHandler answer = (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<FormPassword>().FirstOrDefault();
                if (dialog != null && dialog.Visible)
                {
                    var word = typed.Dequeue();
                    dialog.Controls.OfType<TextBox>().Where(t => t.Visible).ToList().ForEach(t => t.Text = word);
                    ((Button)dialog.AcceptButton).PerformClick();
                }
            };
            Application.Idle += answer;
            try
            {
                auth.ToggleLockedMode(); // no password yet: it asks for a new one
                Assert.True(auth.LockedMode);
                Assert.True(Mars.inPhoto.Core.Properties.Settings.Default.LockedMode);

                auth.ToggleLockedMode();
                Assert.True(auth.LockedMode);
                // A wrong password keeps the lock on and shows only the incorrect-password
                // message.
                Assert.Equal(new[] { Mars.inPhoto.Core.Properties.Resources.Main_PasswordIncorrect }, messages.Shown);

                auth.ToggleLockedMode();
                Assert.False(auth.LockedMode);
            }
            finally
            {
                // Removed in finally so no later test has its dialogs answered.
                Application.Idle -= answer;
            }
        }

        [Fact]
        public void PasswordsSurviveEncryption()
        {
            // The round trip must keep non-ASCII text.
            Assert.Equal("[inPhoto_LOCKED_MODE]pässword", CryptServices.Decrypt(CryptServices.Encrypt("[inPhoto_LOCKED_MODE]pässword")));
            Assert.NotEqual("secret", CryptServices.Encrypt("secret"));
            Assert.NotEqual(CryptServices.Encrypt("secret"), CryptServices.Encrypt("secret")); // no fixed key and IV
            Assert.Equal("[inPhoto_LOCKED_MODE]secret", CryptServices.Decrypt("bqFaOTQYlfcGlcXASo2vihsHQcBGC+3vgAsh2n4gGqo=")); // kept before with them
            // Decrypting null gives an empty string.
            Assert.Equal(string.Empty, CryptServices.Decrypt(null));
        }

        [Fact]
        public void OptionsServiceShowsTheChosenPagesInIndexOrder()
        {
            var pages = new IOptionPage[] { new OptionPage(30), new OptionPage(10), new FileOptionsPage() };
            var service = new OptionsService(() => pages, null);
            // FileOptionsPage comes out with index 20, and pages are ordered by Index whatever
            // their order in the source.
            Assert.Equal(new[] { 10, 20, 30 }, service.GetPages().Select(p => p.Index));

            service.ExcludePages(p => p.Index == 10);
            service.IncludePage(new OptionPage(5));
            // Excluding index 10 and including index 5 keep the list sorted.
            Assert.Equal(new[] { 5, 20, 30 }, service.GetPages().Select(p => p.Index));

            service.OnlyPages(p => p is FileOptionsPage);
            // OnlyPages narrows the list to the file page alone.
            Assert.IsType<FileOptionsPage>(service.GetPages().Single());
        }

        [Fact]
        public void FilePageRefusesWhatTheImageSaverRefuses()
        {
            var page = new FileOptionsPage();
            page.Reset();
            // After Reset, the prefix is taken to be the page's second text box.
            var prefix = page.Controls.OfType<TextBox>().ElementAt(1);

            prefix.Text = "ID_";
            Assert.Equal(string.Empty, page.ErrorText);

            // Uses the first invalid file-name character other than NUL, placed between ordinary
            // letters.
            prefix.Text = "a" + System.IO.Path.GetInvalidFileNameChars().First(c => c != '\0') + "b";
            Assert.NotEqual(string.Empty, page.ErrorText);
        }

        [Fact]
        public void InformantCountsDownBeforeTheShotOnlyWhenOnEvenWithoutSound()
        {
            var parent = new Form { ShowInTaskbar = false };
            var liveView = new Panel { Dock = DockStyle.Fill, Parent = parent };
            var voice = new global::Voice.VoiceService();
            voice.AddCountDownControl(parent, liveView);
            var countDown = parent.Controls.OfType<Label>().Single();
            global::Voice.VoiceSettings.Default.InformantSeconds = 1;
            // A one-second countdown and a sound file that does not exist, so the countdown must
            // still work without sound.
            global::Voice.VoiceSettings.Default.InformantSound = "/no/such.wav";
            parent.Show();
            try
            {
                foreach (var on in new[] { false, true })
                {
                    global::Voice.VoiceSettings.Default.InformantEnabled = on;
                    voice.Start();
                    var watch = System.Diagnostics.Stopwatch.StartNew();
                    voice.RunInformant();

                    // With the informant on, RunInformant must block for about the one second (900
                    // ms leaves room for timer slack); with it off, it must return at once and
                    // keep the label hidden.
                    Assert.Equal(on, watch.ElapsedMilliseconds >= 900);
                    Assert.Equal(on, countDown.Visible);
                    voice.ResetInformant();
                    // ResetInformant hides the countdown label in both cases.
                    Assert.False(countDown.Visible);
                }
            }
            finally
            {
                // Reload drops the changed voice settings so later tests see the stored values.
                global::Voice.VoiceSettings.Default.Reload();
                parent.Dispose();
            }
        }
    }
}
