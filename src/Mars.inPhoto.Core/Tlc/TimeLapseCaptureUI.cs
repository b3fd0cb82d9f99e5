/*
 * Keeps at most one time-lapse window. Show brings an open window to the front, or builds a new
 * one whose timer calls the capture handler's CaptureToFile at the chosen interval. Start saves
 * the interval to the settings, captures once straight away and starts the timer, and Stop halts
 * it. Closing the window disposes the timer and clears the field, so the next Show builds a new
 * window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Mars.inPhoto.Core.Properties;
using Mars.inPhoto.Core.UI;

namespace Mars.inPhoto.Core.Tlc
{
	/// <summary>
	/// A window that captures to file every <see cref="Settings.TlcInterval"/> seconds from Start until Stop or until it is closed.
	/// </summary>
	public class TimeLapseCaptureUI : ITimeLapseCaptureUI
	{
		/// <summary>
		/// Lazy, so the handler is resolved only at the first Start or tick.
		/// </summary>
		readonly Lazy<ICaptureCommandsHandler> commandsHandler;
		readonly IWin32Window owner;
		Form form;

		public TimeLapseCaptureUI(Lazy<ICaptureCommandsHandler> commandsHandler, IMainForm owner)
		{
			this.commandsHandler = commandsHandler;
			// Null if the main form is not an IWin32Window; Show(null) then opens the window
			// without an owner.
			this.owner = owner as IWin32Window;
		}

		public void Show()
		{
			if (form != null)
			{
				form.Activate();
				return;
			}

			// Allows 1 to 86400 seconds, which is up to one day.
			var interval = new NumericUpDown { Location = new Point(120, 12), Width = 70, Minimum = 1, Maximum = 86400, Value = Settings.Default.TlcInterval };
			var start = new Button { Text = "Start", Location = new Point(12, 45) };
			var stop = new Button { Text = "Stop", Location = new Point(115, 45), Enabled = false };
			var timer = new Timer();
			// Switches the timer and controls together, so the interval can't be edited while
			// capturing and Start can't be pressed twice.
			void Run(bool on)
			{
				timer.Enabled = stop.Enabled = on;
				interval.Enabled = start.Enabled = !on;
			}

			form = new Form { Text = "Time-lapse capture", FormBorderStyle = FormBorderStyle.FixedToolWindow, ClientSize = new Size(202, 80), ShowInTaskbar = false };
			form.Controls.AddRange(new Control[] { new Label { Text = "Interval, seconds:", Location = new Point(12, 14), AutoSize = true }, interval, start, stop });
			timer.Tick += (s, e) => commandsHandler.Value.CaptureToFile();
			start.Click += (s, e) =>
			{
				Settings.Default.TlcInterval = (int)interval.Value;
				// Converts seconds to milliseconds (5 becomes 5000); the capture on the next line
				// means the first shot comes at once, not after one interval.
				timer.Interval = Settings.Default.TlcInterval * 1000;
				commandsHandler.Value.CaptureToFile();
				Run(true);
			};
			stop.Click += (s, e) => Run(false);
			form.FormClosed += (s, e) =>
			{
				timer.Dispose();
				form = null;
			};
			form.Show(owner);
		}
	}
}
