/*
 * Keeps named profiles in profiles.xml in the data folder. Each profile stores the serialized
 * values of every registered settings class whose SettingsType the profile lists. Each public
 * operation loads the whole file, edits the XML and writes it back, so nothing is cached between
 * calls. Init must run first to record the modules and watch their changes. ApplyProfile writes
 * stored values back into the live settings while a flag keeps the change handler quiet. Otherwise
 * the handler raises LatestProfileModified when a setting held by the current profile really
 * changes.
 */
namespace Mars.inPhoto.Core
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    using Common;
    using Common.Profiles;

    using Properties;

    /// <summary>
    /// Keeps the modules' settings and the profiles made of them.
    /// </summary>
    public static class CoreSettingsProvider
    {
        // state rather than preference: never held by a profile
        private static readonly string[] NotInProfile = { "Profile", "LockedMode", "LockOnExit", "ImageCounter", "MainFormLocation", "MainFormSize", "MainFormWindowState", "CameraControlsLocation", "CameraName" };

        /// <summary>
        /// Empty until Init, so AllSettings yields nothing and profiles store no classes before
        /// then.
        /// </summary>
        private static ModuleAppSettings[] modules = new ModuleAppSettings[0];

        /// <summary>
        /// Set only while ApplyProfile writes values, so OnSettingChanging ignores those writes.
        /// </summary>
        private static bool applying;

        private static string FilePath
        {
            get { return Path.Combine(AppInfo.DataDir, "profiles.xml"); }
        }

        public static void Init(ModuleAppSettings[] modulesSettings)
        {
            modules = modulesSettings;
            // Each call adds another handler to every settings object in the modules it is given.
            foreach (var settings in AllSettings())
            {
                settings.Key.SettingChanging += OnSettingChanging;
            }
        }

        public static void CreateProfile(string name, SettingsType[] types)
        {
            var document = Load();
            // A profile of the same name is replaced rather than duplicated.
            Find(document, name)?.Remove();
            // Duplicates are dropped so the types attribute names each type once, e.g. Application
            // and Application become just Application.
            types = types.Distinct().ToArray();
            // Types are written as enum names joined by commas, the form that Types parses back.
            var profile = new XElement("profile", new XAttribute("name", name), new XAttribute("types", string.Join(",", types)));
            Store(profile, types);
            document.Root.Add(profile);
            Save(document);
        }

        public static void ApplyProfile(string name)
        {
            // Get throws ProfileNotFoundException for an unknown name before any setting changes.
            var profile = Get(Load(), name);
            applying = true;
            try
            {
                foreach (var settings in HeldSettings(profile))
                {
                    // Groups are matched by the settings class's full type name, as Store wrote
                    // them; a class with no group keeps its current values.
                    var group = profile.Elements("class").FirstOrDefault(e => (string)e.Attribute("name") == settings.GetType().FullName);
                    if (group == null)
                    {
                        continue;
                    }

                    foreach (var setting in group.Elements("setting"))
                    {
                        // Stored names that the class no longer has are skipped.
                        var property = settings.Properties[(string)setting.Attribute("name")];
                        if (property != null)
                        {
                            // The stored string goes through SettingsPropertyValue, so it is
                            // deserialized with the property's own type.
                            settings[property.Name] = new SettingsPropertyValue(property) { SerializedValue = setting.Value }.PropertyValue;
                        }
                    }
                }
            }
            finally
            {
                // The finally clears the flag even if a write throws, so later changes are watched
                // again.
                applying = false;
            }

            // Raised only after all values are in and the flag is cleared.
            CoreModuleAppSettings.OnProfileChanged(name);
        }

        public static void UpdateProfile(string name)
        {
            var document = Load();
            var profile = Get(document, name);
            // The stored classes are dropped and stored again from the current values; the profile
            // keeps its name and types.
            profile.Elements("class").Remove();
            Store(profile, Types(profile));
            Save(document);
            // ProfileSaving is raised after the file is written, then ProfileUpdated with the
            // name.
            CoreModuleAppSettings.OnProfileSaving();
            CoreModuleAppSettings.OnProfileUpdated(name);
        }

        public static string[] AllProfiles()
        {
            return Load().Root.Elements("profile").Select(e => (string)e.Attribute("name")).ToArray();
        }

        public static IProfileInfo LoadProfileInfo(string name)
        {
            var profile = Get(Load(), name);
            return new ProfileInfo(name, Types(profile));
        }

        public static void RenameProfile(string oldName, string newName)
        {
            var document = Load();
            var profile = Get(document, oldName);
            // An existing profile named newName is removed, so the rename overwrites it.
            Find(document, newName)?.Remove();
            profile.SetAttributeValue("name", newName);
            Save(document);
            // Renaming the current profile also moves Settings.Default.Profile to the new name and
            // announces it as changed.
            if (Settings.Default.Profile == oldName)
            {
                Settings.Default.Profile = newName;
                CoreModuleAppSettings.OnProfileChanged(newName);
            }

            CoreModuleAppSettings.OnProfileUpdated(newName);
        }

        public static void DeleteProfile(string name)
        {
            var document = Load();
            Get(document, name).Remove();
            Save(document);
            if (Settings.Default.Profile == name)
            {
                // Deleting the current profile leaves none selected, so OnSettingChanging stops
                // checking changes.
                Settings.Default.Profile = string.Empty;
            }
        }

        public static void CopyProfile(string src, string dst)
        {
            var document = Load();
            // The XElement copy constructor copies the whole profile, its types and stored values
            // included.
            var copy = new XElement(Get(document, src));
            copy.SetAttributeValue("name", dst);
            // Any existing profile named dst is replaced by the copy.
            Find(document, dst)?.Remove();
            document.Root.Add(copy);
            Save(document);
        }

        private static void OnSettingChanging(object sender, SettingChangingEventArgs e)
        {
            var current = Settings.Default.Profile;
            // Returns early during ApplyProfile, when no profile is current, for state-only
            // settings, and when the new value equals the current one.
            if (applying || string.IsNullOrEmpty(current) || NotInProfile.Contains(e.SettingName) || Equals(((ApplicationSettingsBase)sender)[e.SettingName], e.NewValue))
            {
                return;
            }

            // The file is read again on each change that passes; a current name missing from the
            // file raises nothing.
            var profile = Find(Load(), current);
            // Only settings objects of the profile's types count; a change in a class registered
            // under another type is ignored.
            if (profile != null && HeldSettings(profile).Contains(sender))
            {
                CoreModuleAppSettings.OnLatestProfileModified();
            }
        }

        private static void Store(XElement profile, SettingsType[] types)
        {
            foreach (var settings in AllSettings().Where(s => types.Contains(s.Value)).Select(s => s.Key))
            {
                var group = new XElement("class", new XAttribute("name", settings.GetType().FullName));
                foreach (SettingsProperty property in settings.Properties)
                {
                    // State-like settings are never written into a profile.
                    if (NotInProfile.Contains(property.Name))
                    {
                        continue;
                    }

                    // The value is round-tripped through SettingsPropertyValue to get its
                    // serialized form; a null result or one that is not a string, such as a binary
                    // value, is left out.
                    var value = new SettingsPropertyValue(property) { PropertyValue = settings[property.Name] }.SerializedValue as string;
                    if (value != null)
                    {
                        group.Add(new XElement("setting", new XAttribute("name", property.Name), value));
                    }
                }

                profile.Add(group);
            }
        }

        private static IEnumerable<KeyValuePair<ApplicationSettingsBase, SettingsType>> AllSettings()
        {
            // Flattens each module's pairs of settings object and type; an object registered by
            // two modules appears twice.
            return modules.SelectMany(m => m.Settings);
        }

        private static IEnumerable<ApplicationSettingsBase> HeldSettings(XElement profile)
        {
            var types = Types(profile);
            return AllSettings().Where(s => types.Contains(s.Value)).Select(s => s.Key);
        }

        private static SettingsType[] Types(XElement profile)
        {
            // Empty entries are skipped, and a name that is not a SettingsType makes Enum.Parse
            // throw.
            return ((string)profile.Attribute("types")).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(t => (SettingsType)Enum.Parse(typeof(SettingsType), t)).ToArray();
        }

        private static XElement Find(XDocument document, string name)
        {
            // The first profile with the name wins; any later duplicates are never seen.
            return document.Root.Elements("profile").FirstOrDefault(e => (string)e.Attribute("name") == name);
        }

        private static XElement Get(XDocument document, string name)
        {
            var profile = Find(document, name);
            if (profile == null)
            {
                throw new ProfileNotFoundException(name);
            }

            return profile;
        }

        private static XDocument Load()
        {
            // A missing file reads as an empty profiles root, so AllProfiles returns no names and
            // Get throws.
            return File.Exists(FilePath) ? XDocument.Load(FilePath) : new XDocument(new XElement("profiles"));
        }

        private static void Save(XDocument document)
        {
            document.Save(FilePath);
        }

        /// <summary>
        /// The name and types read from a profile, handed out by LoadProfileInfo.
        /// </summary>
        private class ProfileInfo : IProfileInfo
        {
            public ProfileInfo(string name, SettingsType[] types)
            {
                this.Name = name;
                this.Types = types;
            }

            public string Name { get; private set; }

            public SettingsType[] Types { get; private set; }
        }
    }
}
