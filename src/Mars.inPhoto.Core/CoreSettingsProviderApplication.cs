/*
 * Acts as a SettingsProvider that stores every value in settings.xml in the product data folder,
 * with one class element per settings group and one setting element per property. Reads load the
 * file and fall back to the property's default value when no entry is stored. Writes reload the
 * file, replace the named entries and save under one static lock, so saves in this process do not
 * interleave.
 */
namespace Mars.inPhoto.Core
{
    using System.Collections.Specialized;
    using System.Configuration;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    using Common;

    /// <summary>
    /// Keeps the values of every settings class that names it in one file in the product's data folder.
    /// </summary>
    public class CoreSettingsProviderApplication : SettingsProvider
    {
        /// <summary>
        /// Guards the load, edit and save in SetPropertyValues; Load takes it too, which is allowed
        /// because Monitor locks are reentrant.
        /// </summary>
        private static readonly object Sync = new object();

        public override string ApplicationName { get; set; }

        internal static string FilePath
        {
            get { return Path.Combine(AppInfo.DataDir, "settings.xml"); }
        }

        public override void Initialize(string name, NameValueCollection config)
        {
            // The base Initialize rejects a null or empty name, so the type's name is used
            // instead.
            base.Initialize(string.IsNullOrEmpty(name) ? this.GetType().Name : name, config);
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            // GetGroup may add an empty group to this in-memory document, but it is discarded, so
            // reading never writes the file.
            var group = GetGroup(Load(), context);
            var values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in collection)
            {
                var stored = group.Elements("setting").FirstOrDefault(e => (string)e.Attribute("name") == property.Name);
                // Values come back exactly as stored, so none is marked dirty.
                values.Add(new SettingsPropertyValue(property)
                {
                    SerializedValue = stored != null ? stored.Value : property.DefaultValue,
                    IsDirty = false
                });
            }

            return values;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            lock (Sync)
            {
                var document = Load();
                var group = GetGroup(document, context);
                foreach (SettingsPropertyValue value in collection)
                {
                    // Old entries for the name are removed first, so each name is stored at most
                    // once; a null or non-string serialized value just clears it.
                    group.Elements("setting").Where(e => (string)e.Attribute("name") == value.Name).Remove();
                    var serialized = value.SerializedValue as string;
                    if (serialized != null)
                    {
                        group.Add(new XElement("setting", new XAttribute("name", value.Name), serialized));
                    }
                }

                document.Save(FilePath);
            }
        }

        private static XDocument Load()
        {
            lock (Sync)
            {
                return File.Exists(FilePath) ? XDocument.Load(FilePath) : new XDocument(new XElement("settings"));
            }
        }

        private static XElement GetGroup(XDocument document, SettingsContext context)
        {
            // Groups are keyed by the GroupName that the settings context carries.
            var name = (string)context["GroupName"];
            var group = document.Root.Elements("class").FirstOrDefault(e => (string)e.Attribute("name") == name);
            if (group == null)
            {
                group = new XElement("class", new XAttribute("name", name));
                document.Root.Add(group);
            }

            return group;
        }
    }
}
