using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mars.inPhoto.Core.Controls
{
	/// <summary>
	/// The busy indicator shown inside the main panel: its Text and a running progress bar.
	/// </summary>
	public class ProgressForm : Form
	{
		private readonly Label label = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };

		public ProgressForm()
		{
			// Not top-level, so it can be hosted as a child control of another panel.
			this.TopLevel = false;
			this.FormBorderStyle = FormBorderStyle.None;
			this.ClientSize = new Size(260, 64);
			this.Padding = new Padding(8);
			this.Controls.Add(this.label);
			this.Controls.Add(new ProgressBar { Dock = DockStyle.Bottom, Height = 18, Style = ProgressBarStyle.Marquee });
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			// The label mirrors Text, so callers update the message by setting Text.
			this.label.Text = this.Text;
		}
	}
}
