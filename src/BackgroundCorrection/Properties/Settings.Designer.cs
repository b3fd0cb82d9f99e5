using Mars.inPhoto.Core;
using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;

namespace BackgroundCorrection.Properties
{
	[GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
	public sealed class Settings : ApplicationSettingsBase
	{
		private static Settings defaultInstance = (Settings)SettingsBase.Synchronized(new Settings());

		public static Settings Default
		{
			get
			{
				return defaultInstance;
			}
		}

		[DebuggerNonUserCode]
		[DefaultSettingValue("False")]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		public bool Enabled
		{
			get
			{
				return (bool)this["Enabled"];
			}
			set
			{
				this["Enabled"] = value;
			}
		}

		[DebuggerNonUserCode]
		[DefaultSettingValue("0")]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		public int Mode
		{
			get
			{
				return (int)this["Mode"];
			}
			set
			{
				this["Mode"] = value;
			}
		}

		[DebuggerNonUserCode]
		[DefaultSettingValue("Daylight")]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		public string Preset
		{
			get
			{
				return (string)this["Preset"];
			}
			set
			{
				this["Preset"] = value;
			}
		}

		[DebuggerNonUserCode]
		[DefaultSettingValue("False")]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		public bool ProcessPreview
		{
			get
			{
				return (bool)this["ProcessPreview"];
			}
			set
			{
				this["ProcessPreview"] = value;
			}
		}
	}
}
