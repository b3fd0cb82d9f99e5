/*
 * Builds the main window in code and exposes its menu, panels, tray icon and status labels as
 * properties so other services can fill them in. The status strip holds a status text label that
 * takes the spare width, a hidden "Locked" label and four info labels that other code writes.
 * UpdateStatus may be called from any thread and moves itself onto the UI thread. Compact mode
 * hides everything but the main panel.
 */
using System.Drawing;
using System.Windows.Forms;
using Mars.inPhoto.Core.UI.InfoBar;

namespace Mars.inPhoto.Core.UI
{
	/// <summary>
	/// The main window: menu, live view panel, command buttons, status strip and tray icon.
	/// </summary>
	public class MainForm : Form, IMainForm, IInfoBarControls
	{
		/// <summary>
		/// Spring makes the status text take the strip's spare width, which pushes the other labels
		/// to the right.
		/// </summary>
		private readonly ToolStripStatusLabel statusLabel = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
		private readonly ToolStripStatusLabel lockedLabel = new ToolStripStatusLabel("Locked") { Visible = false };
		private readonly StatusStrip statusStrip = new StatusStrip();

		public MainForm()
		{
			this.MainMenu = new MenuStrip();
			this.MainPanel = new Panel { Dock = DockStyle.Fill };
			this.RightPanel = new Panel { Dock = DockStyle.Right, Width = 170 };
			this.TrayMenu = new ContextMenuStrip();
			this.TrayIcon = new NotifyIcon { ContextMenuStrip = this.TrayMenu };
			this.ShotSizeStatus = new ToolStripStatusLabel();
			this.PreviewSizeStatus = new ToolStripStatusLabel();
			this.PreviewScaleStatus = new ToolStripStatusLabel();
			this.BatteryLevelStatus = new ToolStripStatusLabel();

			this.statusStrip.Items.AddRange(new ToolStripItem[] { this.statusLabel, this.lockedLabel, this.ShotSizeStatus, this.PreviewSizeStatus, this.PreviewScaleStatus, this.BatteryLevelStatus });
			// WinForms docks the controls added last first, so the menu takes the top, the status
			// strip the bottom, the right panel the right edge, and this fill panel the space left
			// over.
			this.Controls.Add(this.MainPanel);
			this.Controls.Add(this.RightPanel);
			this.Controls.Add(this.statusStrip);
			this.Controls.Add(this.MainMenu);
			this.MainMenuStrip = this.MainMenu;
			this.ClientSize = new Size(820, 540);
			// With Manual, the form opens at its Location property instead of a place chosen by
			// Windows.
			this.StartPosition = FormStartPosition.Manual;
		}

		public MenuStrip MainMenu { get; private set; }

		public NotifyIcon TrayIcon { get; private set; }

		public ContextMenuStrip TrayMenu { get; private set; }

		public Panel MainPanel { get; private set; }

		public Panel RightPanel { get; private set; }

		public ToolStripItem ShotSizeStatus { get; private set; }

		public ToolStripItem PreviewSizeStatus { get; private set; }

		public ToolStripItem PreviewScaleStatus { get; private set; }

		public ToolStripItem BatteryLevelStatus { get; private set; }

		public void UpdateStatus(string status)
		{
			if (this.InvokeRequired)
			{
				// BeginInvoke posts the call without waiting, so the calling thread never blocks
				// on the UI; the method then runs again on the UI thread and sets the text.
				this.BeginInvoke((MethodInvoker)(() => this.UpdateStatus(status)));
				return;
			}

			this.statusLabel.Text = status;
		}

		/// <summary>
		/// Leaves only the live view in compact mode.
		/// </summary>
		public void SetCompactMode(bool compactModeOn)
		{
			this.MainMenu.Visible = this.RightPanel.Visible = this.statusStrip.Visible = !compactModeOn;
		}

		public void ResetWaitCursor()
		{
			this.UseWaitCursor = false;
			// Clears both the form-wide wait cursor and any cursor set directly on the form.
			this.Cursor = Cursors.Default;
		}

		public void SetLocked(bool locked)
		{
			this.lockedLabel.Visible = locked;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The tray icon is not in Controls, so the base Dispose would not free it;
				// disposing it also removes the icon from the notification area.
				this.TrayIcon.Dispose();
			}

			base.Dispose(disposing);
		}
	}
}
