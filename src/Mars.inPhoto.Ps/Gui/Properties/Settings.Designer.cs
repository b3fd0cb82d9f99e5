using Mars.inPhoto.Core;
using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;

namespace Mars.inPhoto.Ps.Gui.Properties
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
		[DefaultSettingValue("100, 100")]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		public Point CameraControlsLocation
		{
			get
			{
				return (Point)this["CameraControlsLocation"];
			}
			set
			{
				this["CameraControlsLocation"] = value;
			}
		}

		/// <summary>
		/// The camera values chosen, as "Parameter=value;...".
		/// </summary>
		[DebuggerNonUserCode]
		[DefaultSettingValue("")]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		public string CameraParameters
		{
			get
			{
				return (string)this["CameraParameters"];
			}
			set
			{
				this["CameraParameters"] = value;
			}
		}
	}
}
