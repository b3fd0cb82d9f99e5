/*
 * Shows a grey countdown label centred over an anchor control and plays a WAV at each tick. Start
 * copies the enabled flag, the seconds and a loaded sound player from VoiceSettings, so it must
 * run before RunInformant. RunInformant hands Show and Tick to a new CountdownTimer built from
 * those values. A sound that fails to load or play is logged and dropped, and the countdown goes
 * on silently.
 */
namespace Voice
{
    using System;
    using System.Drawing;
    using System.Media;
    using System.Windows.Forms;

    using Mars.Common.Logging;
    using Mars.inPhoto.Core.Services;

    /// <summary>
    /// Counts the seconds down to the shot over the live view, with a sound each second.
    /// </summary>
    public class VoiceService : IVoiceService
    {
        private readonly Label countDown = new Label
        {
            Visible = false,
            Size = new Size(160, 120),
            TextAlign = ContentAlignment.MiddleCenter,
            Font = new Font(FontFamily.GenericSansSerif, 60, FontStyle.Bold),
            ForeColor = Color.White,
            BackColor = Color.FromArgb(64, 64, 64)
        };

        private bool enabled;

        private int seconds;

        private SoundPlayer player;

        public void AddCountDownControl(Control parent, Control anchorControl)
        {
            // Positions are in the parent's coordinates, so the anchor must sit directly in
            // parent; a 640x480 anchor at 0,0 puts the 160x120 label at 240,180.
            EventHandler center = (s, e) => this.countDown.Location = new Point(
                anchorControl.Left + (anchorControl.Width - this.countDown.Width) / 2,
                anchorControl.Top + (anchorControl.Height - this.countDown.Height) / 2);
            anchorControl.SizeChanged += center;
            anchorControl.LocationChanged += center;
            // Called once now because the two events fire only on later moves or resizes.
            center(null, EventArgs.Empty);
            parent.Controls.Add(this.countDown);
            this.countDown.BringToFront();
        }

        public void Start()
        {
            var settings = VoiceSettings.Default;
            this.enabled = settings.InformantEnabled;
            this.seconds = settings.InformantSeconds;
            // Cleared first so that an empty sound path or a failed load leaves no sound over from
            // an earlier Start.
            this.player = null;
            if (string.IsNullOrEmpty(settings.InformantSound))
            {
                return;
            }

            try
            {
                this.player = new SoundPlayer(settings.InformantSound);
                this.player.Load();
            }
            catch (Exception e)
            {
                Log.WarnFormat("Informant sound {0} cannot be loaded: {1}", settings.InformantSound, e.Message);
                this.player = null;
            }
        }

        public void RunInformant()
        {
            var timer = new CountdownTimer(this.Show, this.Tick, () => { })
            {
                Enabled = this.enabled,
                Seconds = this.seconds
            };
            timer.Start();
        }

        public void ResetInformant()
        {
            this.countDown.Visible = false;
        }

        private void Show()
        {
            this.countDown.Visible = true;
            this.countDown.BringToFront();
        }

        private void Tick(long tick)
        {
            // Shows seconds minus tick, so with 3 seconds, tick 1 shows 2.
            this.countDown.Text = (this.seconds - tick).ToString();
            this.countDown.Refresh();
            try
            {
                this.player?.Play();
            }
            catch (Exception e)
            {
                Log.WarnFormat("Informant sound cannot be played: {0}", e.Message);
                // The player is dropped after one failure, so later ticks stay silent until the
                // next Start.
                this.player = null;
            }
        }
    }
}
