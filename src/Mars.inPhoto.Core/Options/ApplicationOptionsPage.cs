/*
 * Option page of eight check boxes, each bound by position to a boolean setting. Names, Texts and
 * boxes share one index, so an entry added to one array must go to the same place in the other.
 */
namespace Mars.inPhoto.Core.Options
{
    using System.Drawing;
    using System.Windows.Forms;
    using Mars.Common.Options;
    using Mars.inPhoto.Core.Properties;

    /// <summary>
    /// The main window's buttons and behaviour.
    /// </summary>
    public class ApplicationOptionsPage : UserControl, IOptionPage
    {
        private static readonly string[] Names =
        {
            "ShowCaptureToTwainButton", "ShowCaptureToFileButton", "ShowCaptureToClipboardButton", "ShowProfileButton", "ShowCloseButton",
            "TouchscreenInterface", "HideToTray", "CloseOnCapture"
        };

        private static readonly string[] Texts =
        {
            "Show the Capture to TWAIN button", "Show the Capture to file button", "Show the Capture to clipboard button", "Show the Profile button", "Show the Close button",
            "Touchscreen interface (large bordered buttons)", "Hide to the tray when closed", "Close after a capture"
        };

        private readonly CheckBox[] boxes = new CheckBox[Names.Length];

        public ApplicationOptionsPage()
        {
            Size = new Size(392, 345);
            for (var i = 0; i < Names.Length; i++)
            {
                // Boxes are stacked 26 pixels apart, so the eighth box (i = 7) sits at y = 182.
                boxes[i] = new CheckBox { Text = Texts[i], Location = new Point(0, i * 26), AutoSize = true };
                Controls.Add(boxes[i]);
            }
        }

        public string Caption { get { return "Application"; } }

        public Control Control { get { return this; } }

        public int Index { get { return 10; } }

        public string ErrorText { get { return string.Empty; } }

        public string ApplyAfterRestartText { get { return string.Empty; } }

        public void LoadFromSettings()
        {
            for (var i = 0; i < Names.Length; i++)
            {
                // The indexer and the cast throw if a named setting is missing or does not hold a
                // bool.
                boxes[i].Checked = (bool)Settings.Default[Names[i]];
            }
        }

        public void SaveToSettings()
        {
            for (var i = 0; i < Names.Length; i++)
            {
                Settings.Default[Names[i]] = boxes[i].Checked;
            }
        }

        public void Reset()
        {
            for (var i = 0; i < Names.Length; i++)
            {
                // Defaults are read as text from the setting's DefaultValue and then parsed. Each
                // default must therefore be "True" or "False"; bool.Parse ignores case.
                boxes[i].Checked = bool.Parse((string)Settings.Default.Properties[Names[i]].DefaultValue);
            }
        }
    }
}
