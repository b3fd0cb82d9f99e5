using Mars.inPhoto.Core;
using Mars.inPhoto.Core.Processors;
using Mars.inPhoto.Core.Profiles;
using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Mars.inPhoto.Core.Properties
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

		[DefaultSettingValue("")]
		[DebuggerNonUserCode]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		public string ImageFolder
		{
			get
			{
				return (string)this["ImageFolder"];
			}
			set
			{
				this["ImageFolder"] = value;
			}
		}

		[DebuggerNonUserCode]
		[DefaultSettingValue("")]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		public string ImagePrefix
		{
			get
			{
				return (string)this["ImagePrefix"];
			}
			set
			{
				this["ImagePrefix"] = value;
			}
		}

		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[DefaultSettingValue("1")]
		[DebuggerNonUserCode]
		[UserScopedSetting]
		public int ImageCounter
		{
			get
			{
				return (int)this["ImageCounter"];
			}
			set
			{
				this["ImageCounter"] = value;
			}
		}

		[DebuggerNonUserCode]
		[DefaultSettingValue("False")]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		public bool AskBeforeSave
		{
			get
			{
				return (bool)this["AskBeforeSave"];
			}
			set
			{
				this["AskBeforeSave"] = value;
			}
		}

		[DefaultSettingValue("False")]
		[DebuggerNonUserCode]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		public bool FlattenDate
		{
			get
			{
				return (bool)this["FlattenDate"];
			}
			set
			{
				this["FlattenDate"] = value;
			}
		}

		[DefaultSettingValue("False")]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[DebuggerNonUserCode]
		[UserScopedSetting]
		public bool SeparateDay
		{
			get
			{
				return (bool)this["SeparateDay"];
			}
			set
			{
				this["SeparateDay"] = value;
			}
		}

		[UserScopedSetting]
		[DefaultSettingValue("False")]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[DebuggerNonUserCode]
		public bool SeparateMonth
		{
			get
			{
				return (bool)this["SeparateMonth"];
			}
			set
			{
				this["SeparateMonth"] = value;
			}
		}

		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[DebuggerNonUserCode]
		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool SeparateYear
		{
			get
			{
				return (bool)this["SeparateYear"];
			}
			set
			{
				this["SeparateYear"] = value;
			}
		}

		[DefaultSettingValue("2")]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[DebuggerNonUserCode]
		[UserScopedSetting]
		public int ProcessingWindowMode
		{
			get
			{
				return (int)this["ProcessingWindowMode"];
			}
			set
			{
				this["ProcessingWindowMode"] = value;
			}
		}

		[DefaultSettingValue("True")]
		[DebuggerNonUserCode]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		public bool EnableImageProcessing
		{
			get
			{
				return (bool)this["EnableImageProcessing"];
			}
			set
			{
				this["EnableImageProcessing"] = value;
			}
		}

		[DebuggerNonUserCode]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		[DefaultSettingValue("True")]
		public bool EnableFaceDetection
		{
			get
			{
				return (bool)this["EnableFaceDetection"];
			}
			set
			{
				this["EnableFaceDetection"] = value;
			}
		}

		[DefaultSettingValue("5")]
		[DebuggerNonUserCode]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		public int FaceTrackingSpeed
		{
			get
			{
				return (int)this["FaceTrackingSpeed"];
			}
			set
			{
				this["FaceTrackingSpeed"] = value;
			}
		}

		[DebuggerNonUserCode]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[DefaultSettingValue("True")]
		[UserScopedSetting]
		public bool EnableFaceTracking
		{
			get
			{
				return (bool)this["EnableFaceTracking"];
			}
			set
			{
				this["EnableFaceTracking"] = value;
			}
		}

		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("True")]
		public bool ShowFaceFrame
		{
			get
			{
				return (bool)this["ShowFaceFrame"];
			}
			set
			{
				this["ShowFaceFrame"] = value;
			}
		}

		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("en")]
		public string Language
		{
			get
			{
				return (string)this["Language"];
			}
			set
			{
				this["Language"] = value;
			}
		}

		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[DefaultSettingValue("True")]
		[UserScopedSetting]
		[DebuggerNonUserCode]
		public bool HideToTray
		{
			get
			{
				return (bool)this["HideToTray"];
			}
			set
			{
				this["HideToTray"] = value;
			}
		}

		[UserScopedSetting]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[DefaultSettingValue("True")]
		[DebuggerNonUserCode]
		public bool CloseOnCapture
		{
			get
			{
				return (bool)this["CloseOnCapture"];
			}
			set
			{
				this["CloseOnCapture"] = value;
			}
		}

		[DebuggerNonUserCode]
		[UserScopedSetting]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[DefaultSettingValue("False")]
		public bool LockedMode
		{
			get
			{
				return (bool)this["LockedMode"];
			}
			set
			{
				this["LockedMode"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[DefaultSettingValue("True")]
		public bool UseImageCounter
		{
			get
			{
				return (bool)this["UseImageCounter"];
			}
			set
			{
				this["UseImageCounter"] = value;
			}
		}

		[UserScopedSetting]
		[DefaultSettingValue("False")]
		[DebuggerNonUserCode]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		public bool OverwriteExistingImage
		{
			get
			{
				return (bool)this["OverwriteExistingImage"];
			}
			set
			{
				this["OverwriteExistingImage"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("0")]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		public int ImageCompression
		{
			get
			{
				return (int)this["ImageCompression"];
			}
			set
			{
				this["ImageCompression"] = value;
			}
		}

		[DebuggerNonUserCode]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool LimitImageSize
		{
			get
			{
				return (bool)this["LimitImageSize"];
			}
			set
			{
				this["LimitImageSize"] = value;
			}
		}

		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("4194304")]
		public int ImageSizeLimit
		{
			get
			{
				return (int)this["ImageSizeLimit"];
			}
			set
			{
				this["ImageSizeLimit"] = value;
			}
		}

		[UserScopedSetting]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[DebuggerNonUserCode]
		[DefaultSettingValue("90")]
		public int MaxImageCompression
		{
			get
			{
				return (int)this["MaxImageCompression"];
			}
			set
			{
				this["MaxImageCompression"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("0")]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		public int OverlayGridType
		{
			get
			{
				return (int)this["OverlayGridType"];
			}
			set
			{
				this["OverlayGridType"] = value;
			}
		}

		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[DefaultSettingValue("LightGray")]
		[DebuggerNonUserCode]
		[UserScopedSetting]
		public Color OverlayGridColor
		{
			get
			{
				return (Color)this["OverlayGridColor"];
			}
			set
			{
				this["OverlayGridColor"] = value;
			}
		}

		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[DefaultSettingValue("0")]
		[UserScopedSetting]
		[DebuggerNonUserCode]
		public int OverlayCrossHairType
		{
			get
			{
				return (int)this["OverlayCrossHairType"];
			}
			set
			{
				this["OverlayCrossHairType"] = value;
			}
		}

		[DebuggerNonUserCode]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		[DefaultSettingValue("Black")]
		public Color OverlayCrossHairColor
		{
			get
			{
				return (Color)this["OverlayCrossHairColor"];
			}
			set
			{
				this["OverlayCrossHairColor"] = value;
			}
		}

		[UserScopedSetting]
		[DefaultSettingValue("2")]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[DebuggerNonUserCode]
		public int ZebraMinLightness
		{
			get
			{
				return (int)this["ZebraMinLightness"];
			}
			set
			{
				this["ZebraMinLightness"] = value;
			}
		}

		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[DebuggerNonUserCode]
		[UserScopedSetting]
		[DefaultSettingValue("Red")]
		public Color ZebraUnderExpositionColor
		{
			get
			{
				return (Color)this["ZebraUnderExpositionColor"];
			}
			set
			{
				this["ZebraUnderExpositionColor"] = value;
			}
		}

		[UserScopedSetting]
		[DefaultSettingValue("253")]
		[DebuggerNonUserCode]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		public int ZebraMaxLightness
		{
			get
			{
				return (int)this["ZebraMaxLightness"];
			}
			set
			{
				this["ZebraMaxLightness"] = value;
			}
		}

		[DebuggerNonUserCode]
		[DefaultSettingValue("LightGreen")]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		public Color ZebraOverExpositionColor
		{
			get
			{
				return (Color)this["ZebraOverExpositionColor"];
			}
			set
			{
				this["ZebraOverExpositionColor"] = value;
			}
		}

		[DebuggerNonUserCode]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		[DefaultSettingValue("True")]
		public bool ZebraClipToFaceRect
		{
			get
			{
				return (bool)this["ZebraClipToFaceRect"];
			}
			set
			{
				this["ZebraClipToFaceRect"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[DefaultSettingValue("0, 0")]
		public Point MainFormLocation
		{
			get
			{
				return (Point)this["MainFormLocation"];
			}
			set
			{
				this["MainFormLocation"] = value;
			}
		}

		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		[DefaultSettingValue("0, 0")]
		[DebuggerNonUserCode]
		public Size MainFormSize
		{
			get
			{
				return (Size)this["MainFormSize"];
			}
			set
			{
				this["MainFormSize"] = value;
			}
		}

		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[DefaultSettingValue("Normal")]
		[DebuggerNonUserCode]
		[UserScopedSetting]
		public FormWindowState MainFormWindowState
		{
			get
			{
				return (FormWindowState)this["MainFormWindowState"];
			}
			set
			{
				this["MainFormWindowState"] = value;
			}
		}

		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("")]
		public string CameraName
		{
			get
			{
				return (string)this["CameraName"];
			}
			set
			{
				this["CameraName"] = value;
			}
		}

		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[DefaultSettingValue("None")]
		[DebuggerNonUserCode]
		[UserScopedSetting]
		public Rotation Rotation
		{
			get
			{
				return (Rotation)this["Rotation"];
			}
			set
			{
				this["Rotation"] = value;
			}
		}

		[UserScopedSetting]
		[DefaultSettingValue("False")]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[DebuggerNonUserCode]
		public bool CameraSettingsVisible
		{
			get
			{
				return (bool)this["CameraSettingsVisible"];
			}
			set
			{
				this["CameraSettingsVisible"] = value;
			}
		}

		[DebuggerNonUserCode]
		[DefaultSettingValue("True")]
		[UserScopedSetting]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		public bool ShowProfileButton
		{
			get
			{
				return (bool)this["ShowProfileButton"];
			}
			set
			{
				this["ShowProfileButton"] = value;
			}
		}

		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[DefaultSettingValue("False")]
		[UserScopedSetting]
		[DebuggerNonUserCode]
		public bool ShowCloseButton
		{
			get
			{
				return (bool)this["ShowCloseButton"];
			}
			set
			{
				this["ShowCloseButton"] = value;
			}
		}

		[DefaultSettingValue("False")]
		[UserScopedSetting]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[DebuggerNonUserCode]
		public bool CompactMode
		{
			get
			{
				return (bool)this["CompactMode"];
			}
			set
			{
				this["CompactMode"] = value;
			}
		}

		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		[DefaultSettingValue("False")]
		[DebuggerNonUserCode]
		public bool TouchscreenInterface
		{
			get
			{
				return (bool)this["TouchscreenInterface"];
			}
			set
			{
				this["TouchscreenInterface"] = value;
			}
		}

		[DebuggerNonUserCode]
		[DefaultSettingValue("False")]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		public bool LockOnExit
		{
			get
			{
				return (bool)this["LockOnExit"];
			}
			set
			{
				this["LockOnExit"] = value;
			}
		}

		[DefaultSettingValue("")]
		[DebuggerNonUserCode]
		[UserScopedSetting]
		public string Profile
		{
			get
			{
				return (string)this["Profile"];
			}
			set
			{
				this["Profile"] = value;
			}
		}

		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[DebuggerNonUserCode]
		[UserScopedSetting]
		[DefaultSettingValue("True")]
		public bool ShowCaptureToTwainButton
		{
			get
			{
				return (bool)this["ShowCaptureToTwainButton"];
			}
			set
			{
				this["ShowCaptureToTwainButton"] = value;
			}
		}

		[DebuggerNonUserCode]
		[DefaultSettingValue("True")]
		[UserScopedSetting]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		public bool ShowCaptureToFileButton
		{
			get
			{
				return (bool)this["ShowCaptureToFileButton"];
			}
			set
			{
				this["ShowCaptureToFileButton"] = value;
			}
		}

		[DefaultSettingValue("False")]
		[DebuggerNonUserCode]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		public bool SetImageResolution
		{
			get
			{
				return (bool)this["SetImageResolution"];
			}
			set
			{
				this["SetImageResolution"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[DefaultSettingValue("300")]
		public int ImageResolution
		{
			get
			{
				return (int)this["ImageResolution"];
			}
			set
			{
				this["ImageResolution"] = value;
			}
		}

		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[DebuggerNonUserCode]
		[DefaultSettingValue("False")]
		[UserScopedSetting]
		public bool ShowCaptureToClipboardButton
		{
			get
			{
				return (bool)this["ShowCaptureToClipboardButton"];
			}
			set
			{
				this["ShowCaptureToClipboardButton"] = value;
			}
		}

		[DebuggerNonUserCode]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool NextCameraAuto
		{
			get
			{
				return (bool)this["NextCameraAuto"];
			}
			set
			{
				this["NextCameraAuto"] = value;
			}
		}

		[DebuggerNonUserCode]
		[DefaultSettingValue("1")]
		[UserScopedSetting]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		public int TlcInterval
		{
			get
			{
				return (int)this["TlcInterval"];
			}
			set
			{
				this["TlcInterval"] = value;
			}
		}

		[DebuggerNonUserCode]
		[SettingsProvider(typeof(CoreSettingsProviderApplication))]
		[UserScopedSetting]
		[DefaultSettingValue("2")]
		public int DestinationFormat
		{
			get
			{
				return (int)this["DestinationFormat"];
			}
			set
			{
				this["DestinationFormat"] = value;
			}
		}

		public Settings()
		{
		}
	}
}
