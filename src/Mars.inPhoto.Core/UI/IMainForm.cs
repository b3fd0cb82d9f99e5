/*
 * Main-window contract that IMainFormPresenter.SetMainForm receives; it mirrors WinForms Form
 * members for visibility, handle, icon, text, geometry, lifecycle and resize events, and adds the
 * application's menu, tray and panel controls plus status, compact-mode, wait-cursor and lock
 * calls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mars.inPhoto.Core.UI
{
	public interface IMainForm
	{
		bool Visible { get; }
		IntPtr Handle { get; }
		Icon Icon { get; set; }
		string Text { get; set; }
		FormWindowState WindowState { get; set; }
		Point Location { get; set; }
		Size Size { get; set; }
		Size MinimumSize { get; set; }
		Control ActiveControl { get; set; }
		bool UseWaitCursor { get; set; }

		/// <summary>
		/// These events use the same names and handler types as Form's own, so a Form subclass can
		/// satisfy them with its inherited members.
		/// </summary>
		event EventHandler Load;
		event EventHandler Shown;
		event FormClosingEventHandler FormClosing;
		event FormClosedEventHandler FormClosed;
		event EventHandler VisibleChanged;
		event EventHandler SizeChanged;
		event EventHandler ResizeBegin;
		event EventHandler Resize;
		event EventHandler ResizeEnd;

		void Show();
		void Hide();
		void Close();

		/// <summary>
		/// These return concrete WinForms controls, so callers can add menu items, tray entries and
		/// child controls directly.
		/// </summary>
		MenuStrip MainMenu { get; }
		NotifyIcon TrayIcon { get; }
		ContextMenuStrip TrayMenu { get; }
		Panel MainPanel { get; }
		Panel RightPanel { get; }

		void UpdateStatus(string status);
		void SetCompactMode(bool compactModeOn);
		void ResetWaitCursor();
		void SetLocked(bool locked);
	}
}
