using Mars.inPhoto.Core;
using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;

namespace ImageProcessorModule.Properties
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
		[DefaultSettingValue("3")]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		public int WidthRatio
		{
			get
			{
				return (int)this["WidthRatio"];
			}
			set
			{
				this["WidthRatio"] = value;
			}
		}

		[DebuggerNonUserCode]
		[DefaultSettingValue("4")]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		public int HeightRatio
		{
			get
			{
				return (int)this["HeightRatio"];
			}
			set
			{
				this["HeightRatio"] = value;
			}
		}

		[DebuggerNonUserCode]
		[DefaultSettingValue("50")]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		public int HorizontalOffsetV2
		{
			get
			{
				return (int)this["HorizontalOffsetV2"];
			}
			set
			{
				this["HorizontalOffsetV2"] = value;
			}
		}

		[DebuggerNonUserCode]
		[DefaultSettingValue("40")]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		public int VerticalOffsetV2
		{
			get
			{
				return (int)this["VerticalOffsetV2"];
			}
			set
			{
				this["VerticalOffsetV2"] = value;
			}
		}

		[DebuggerNonUserCode]
		[DefaultSettingValue("40")]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		public int ZoomV2
		{
			get
			{
				return (int)this["ZoomV2"];
			}
			set
			{
				this["ZoomV2"] = value;
			}
		}

		[DebuggerNonUserCode]
		[DefaultSettingValue("IDImageProcessing")]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		public string ImageProcessingType
		{
			get
			{
				return (string)this["ImageProcessingType"];
			}
			set
			{
				this["ImageProcessingType"] = value;
			}
		}
	}
}
