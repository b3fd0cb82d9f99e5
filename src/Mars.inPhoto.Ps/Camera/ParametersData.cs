/*
 * Holds the connected camera's parameter values as raw camera codes in Values. One ParametersList
 * per parameter translates these codes to and from the texts shown in the windows. The _Gui
 * properties read a code from Values and look up its text, giving null for a code the list lacks,
 * and ToCamera turns a chosen text back into a code. Values and the internal setters are filled
 * from within the assembly, and OnPropertyChangedByCamera raises the event that tells subscribers
 * a value changed.
 */
namespace Mars.inPhoto.Ps.Camera
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The parameters of the connected camera: the values it holds and the texts the windows show for them.
    /// </summary>
    public class ParametersData
    {
        /// <summary>
        /// These are the keys of Values and the selector for ToCamera; Zoom has no text list, and
        /// Zoom_Gui returns its stored value directly.
        /// </summary>
        public enum ParametersId
        {
            Zoom,
            Resolution,
            ImageQuality,
            WhiteBalance,
            FlashMode,
            RedEyeLamp,
            RedEyeCorrection,
            FlashBounce,
            FlashPower,
            ISO,
            FlashComp
        }

        public event EventHandler PropertyChangedByCamera;

        /// <summary>
        /// Each pair is a shown text and its camera code, kept in the given order in Parameters.
        /// The codes need not be sequential; for example, "Medium 2" is 0x05 while "Small" is 0x02.
        /// </summary>
        public ParametersList ResolutionList { get; } = new ParametersList(("Large", 0x00), ("Medium 1", 0x01), ("Medium 2", 0x05), ("Small", 0x02));

        public ParametersList ImageQualityList { get; } = new ParametersList(("Normal", 0x02), ("Fine", 0x03), ("Superfine", 0x05));

        public ParametersList WhiteBalanceList { get; } = new ParametersList(
            ("Auto", 0x00), ("Daylight", 0x01), ("Cloudy", 0x02), ("Tungsten", 0x03), ("Fluorescent", 0x04), ("Flash", 0x05), ("Custom", 0x06));

        public ParametersList FlashModeList { get; } = new ParametersList(("Off", 0x00), ("Auto", 0x01), ("On", 0x02));

        public ParametersList RedEyeLampList { get; } = new ParametersList(("Off", 0x00), ("On", 0x01));

        public ParametersList FlashPowerList { get; } = new ParametersList(("Low", 0x00), ("Middle", 0x01), ("High", 0x02));

        /// <summary>
        /// ISO texts map to codes that don't follow the numbers: GetValue("200") gives 0x50, and
        /// GetText(0x50) gives "200".
        /// </summary>
        public ParametersList ISOSpeedList { get; } = new ParametersList(
            ("Auto", 0x00), ("80", 0x45), ("100", 0x48), ("200", 0x50), ("400", 0x58), ("800", 0x60), ("1600", 0x68));

        /// <summary>
        /// 0xF8 is an int literal, so "-1" matches a stored camera value of 248, not a negative
        /// number.
        /// </summary>
        public ParametersList FlashCompList { get; } = new ParametersList(("-1", 0xF8), ("0", 0x00), ("+1", 0x08));

        public int MaxZoom { get; internal set; }

        public bool IsManualExpositionSupported { get; internal set; }

        public int Zoom_Gui
        {
            // Like every getter here, this throws KeyNotFoundException while Values has no entry
            // for its parameter.
            get { return this.Values[ParametersId.Zoom]; }
        }

        public int Resolution_Camera
        {
            get { return this.Values[ParametersId.Resolution]; }
        }

        public string Resolution_Gui
        {
            // Null when the camera holds a resolution code that the list doesn't contain.
            get { return this.ResolutionList.GetText(this.Resolution_Camera); }
        }

        public string ImageQuality_Gui
        {
            get { return this.ImageQualityList.GetText(this.Values[ParametersId.ImageQuality]); }
        }

        public string WhiteBalance_Gui
        {
            get { return this.WhiteBalanceList.GetText(this.Values[ParametersId.WhiteBalance]); }
        }

        public string FlashMode_Gui
        {
            get { return this.FlashModeList.GetText(this.Values[ParametersId.FlashMode]); }
        }

        public string RedEyeLamp_Gui
        {
            get { return this.RedEyeLampList.GetText(this.Values[ParametersId.RedEyeLamp]); }
        }

        public string FlashPower_Gui
        {
            get { return this.FlashPowerList.GetText(this.Values[ParametersId.FlashPower]); }
        }

        public string ISOSpeed_Gui
        {
            get { return this.ISOSpeedList.GetText(this.Values[ParametersId.ISO]); }
        }

        public string FlashComp_Gui
        {
            get { return this.FlashCompList.GetText(this.Values[ParametersId.FlashComp]); }
        }

        /// <summary>
        /// Gets the camera values, by parameter.
        /// </summary>
        internal Dictionary<ParametersId, int> Values { get; } = new Dictionary<ParametersId, int>();

        /// <summary>
        /// Gets the camera value that the text shown for a parameter stands for.
        /// </summary>
        public int ToCamera(ParametersId id, string text)
        {
            // The text is looked up in the list of the given parameter; a text missing from that
            // list makes GetValue throw ArgumentException.
            switch (id)
            {
                case ParametersId.Resolution:
                    return this.ResolutionList.GetValue(text);
                case ParametersId.ImageQuality:
                    return this.ImageQualityList.GetValue(text);
                case ParametersId.WhiteBalance:
                    return this.WhiteBalanceList.GetValue(text);
                case ParametersId.FlashMode:
                    return this.FlashModeList.GetValue(text);
                case ParametersId.FlashPower:
                    return this.FlashPowerList.GetValue(text);
                case ParametersId.ISO:
                    return this.ISOSpeedList.GetValue(text);
                case ParametersId.FlashComp:
                    return this.FlashCompList.GetValue(text);
                default:
                    // the red-eye lamp, correction and flash bounce are switched by the red-eye texts
                    return this.RedEyeLampList.GetValue(text);
            }
        }

        internal void OnPropertyChangedByCamera()
        {
            // With no subscribers the null-conditional call does nothing.
            this.PropertyChangedByCamera?.Invoke(this, EventArgs.Empty);
        }
    }
}
