/*
 * Builds the options page for the countdown informant: a check box, a seconds spinner from 1 to
 * 30, and a WAV path with a browse button. LoadFromSettings copies VoiceSettings into the
 * controls. SaveToSettings writes them back, saves, and restarts the voice service. Reset changes
 * only the controls, until the next save. The seconds, path and browse controls are enabled only
 * while the box is ticked.
 */
namespace Voice
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using Mars.Common.Options;
    using Mars.inPhoto.Core.Services;

    /// <summary>
    /// The voice informant: on or off, its seconds and its sound.
    /// </summary>
    public class VoiceOptionsPage : UserControl, IOptionPage
    {
        private readonly IVoiceService voiceService;

        private readonly CheckBox cbEnabled = new CheckBox { Text = "Count down before each shot", Location = new Point(0, 0), AutoSize = true };
        private readonly NumericUpDown spinSeconds = new NumericUpDown { Location = new Point(110, 26), Width = 60, Minimum = 1, Maximum = 30 };
        private readonly TextBox txtSound = new TextBox { Location = new Point(110, 53), Width = 240 };
        private readonly Button btnBrowse = new Button { Text = "...", Location = new Point(356, 52), Size = new Size(30, 22) };

        public VoiceOptionsPage(IVoiceService voiceService)
        {
            this.voiceService = voiceService;
            this.Size = new Size(392, 345);
            this.Controls.AddRange(new Control[]
            {
                this.cbEnabled,
                new Label { Text = "Seconds:", Location = new Point(0, 29), AutoSize = true }, this.spinSeconds,
                new Label { Text = "Sound (WAV):", Location = new Point(0, 56), AutoSize = true }, this.txtSound, this.btnBrowse
            });
            this.cbEnabled.CheckedChanged += (s, e) => this.spinSeconds.Enabled = this.txtSound.Enabled = this.btnBrowse.Enabled = this.cbEnabled.Checked;
            this.btnBrowse.Click += this.OnBrowseClick;
        }

        public string Caption
        {
            get { return "Voice informant"; }
        }

        public Control Control
        {
            get { return this; }
        }

        public int Index
        {
            get { return 40; }
        }

        public string ErrorText
        {
            get { return string.Empty; }
        }

        public string ApplyAfterRestartText
        {
            get { return string.Empty; }
        }

        public void LoadFromSettings()
        {
            this.cbEnabled.Checked = VoiceSettings.Default.InformantEnabled;
            // NumericUpDown throws ArgumentOutOfRangeException for a value outside 1..30, so a
            // stored count outside that range stops the load here.
            this.spinSeconds.Value = VoiceSettings.Default.InformantSeconds;
            this.txtSound.Text = VoiceSettings.Default.InformantSound;
            // Repeated here because setting Checked to the value it already has raises no
            // CheckedChanged, which would leave the three controls enabled while the box is clear.
            this.spinSeconds.Enabled = this.txtSound.Enabled = this.btnBrowse.Enabled = this.cbEnabled.Checked;
        }

        public void SaveToSettings()
        {
            VoiceSettings.Default.InformantEnabled = this.cbEnabled.Checked;
            VoiceSettings.Default.InformantSeconds = (int)this.spinSeconds.Value;
            VoiceSettings.Default.InformantSound = this.txtSound.Text;
            VoiceSettings.Default.Save();
            // Start rereads VoiceSettings.Default, so the service takes up the values just set.
            this.voiceService.Start();
        }

        public void Reset()
        {
            this.cbEnabled.Checked = false;
            // 3 matches the InformantSeconds default in VoiceSettings.
            this.spinSeconds.Value = 3;
            this.txtSound.Text = string.Empty;
        }

        private void OnBrowseClick(object sender, EventArgs e)
        {
            // The dialog opens on the current path, and the text box changes only when the user
            // confirms with OK.
            using (var dialog = new OpenFileDialog { Filter = "WAV (*.wav)|*.wav", FileName = this.txtSound.Text })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.txtSound.Text = dialog.FileName;
                }
            }
        }
    }
}
