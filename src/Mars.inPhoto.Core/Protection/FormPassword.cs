/*
 * A password dialog with two modes, chosen by SetPasswordMode. Check mode shows a single password
 * box. Set mode shows new and confirm boxes, plus a current-password box when a current password
 * exists. UpdateOk runs on every text change and when the form is shown; it writes the first
 * failing rule as a red hint and enables OK only when there is no hint. The caller reads Password
 * after OK, and check mode compares nothing here.
 */
namespace Mars.inPhoto.Core.Protection
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	using Mars.inPhoto.Core.Properties;

	/// <summary>
	/// Asks for the admin password, or for a new one twice.
	/// </summary>
	public class FormPassword : Form
	{
		private readonly Label lblCurrent = new Label { Text = "Current password:", Location = new Point(12, 15), AutoSize = true };
		/// <summary>
		/// UseSystemPasswordChar masks the typed characters with the system's password glyph.
		/// </summary>
		private readonly TextBox txtCurrent = new TextBox { Location = new Point(130, 12), Width = 160, UseSystemPasswordChar = true };
		private readonly Label lblPassword = new Label { Location = new Point(12, 41), AutoSize = true };
		private readonly TextBox txtPassword = new TextBox { Location = new Point(130, 38), Width = 160, UseSystemPasswordChar = true };
		private readonly Label lblConfirm = new Label { Text = "Confirm password:", Location = new Point(12, 67), AutoSize = true };
		private readonly TextBox txtConfirm = new TextBox { Location = new Point(130, 64), Width = 160, UseSystemPasswordChar = true };
		private readonly Label lblHint = new Label { Location = new Point(12, 92), Size = new Size(278, 16), ForeColor = Color.Red };
		private readonly Button btnOk = new Button { Text = "OK", Location = new Point(134, 114), DialogResult = DialogResult.OK };
		private readonly Button btnCancel = new Button { Text = "Cancel", Location = new Point(215, 114), DialogResult = DialogResult.Cancel };

		/// <summary>
		/// setMode and current are set by SetPasswordMode and read by UpdateOk; the mode can be
		/// changed after construction, before the form is shown.
		/// </summary>
		private bool setMode;

		private string current;

		public FormPassword()
		{
			this.Text = Resources.Main_Password.TrimEnd('.');
			this.ClientSize = new Size(302, 149);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			// An empty new password is accepted in set mode unless the caller turns this off.
			this.AllowEmptyPassword = true;
			this.Controls.AddRange(new Control[] { this.lblCurrent, this.txtCurrent, this.lblPassword, this.txtPassword, this.lblConfirm, this.txtConfirm, this.lblHint, this.btnOk, this.btnCancel });

			this.txtCurrent.TextChanged += (s, e) => this.UpdateOk();
			this.txtPassword.TextChanged += (s, e) => this.UpdateOk();
			this.txtConfirm.TextChanged += (s, e) => this.UpdateOk();
			// Checking again on Shown covers a mode set through SetPasswordMode after the last
			// text change, so OK starts in the right state.
			this.Shown += (s, e) => this.UpdateOk();
			// Starts in check mode with no current password, so the current and confirm rows are
			// hidden.
			this.SetPasswordMode(false, string.Empty);
		}

		public bool AllowEmptyPassword { get; set; }

		public string Password
		{
			get { return this.txtPassword.Text; }
		}

		/// <summary>
		/// Set mode asks for a new password twice (and for the current one when there is one); check mode asks for the password.
		/// </summary>
		public void SetPasswordMode(bool setMode, string current)
		{
			this.setMode = setMode;
			this.current = current;
			this.lblPassword.Text = setMode ? "New password:" : "Password:";
			// The current-password row shows only in set mode with a non-empty current password,
			// and UpdateOk tests this visibility to decide whether to check it.
			this.lblCurrent.Visible = this.txtCurrent.Visible = setMode && !string.IsNullOrEmpty(current);
			this.lblConfirm.Visible = this.txtConfirm.Visible = setMode;
		}

		private void UpdateOk()
		{
			string hint = string.Empty;
			if (this.setMode)
			{
				// Rules are tried in order: current password, then emptiness, then the match. Only
				// the first failure shows; for example, a wrong current password together with
				// mismatched new passwords shows only "Enter the current password."
				if (this.txtCurrent.Visible && this.txtCurrent.Text != this.current)
				{
					hint = "Enter the current password.";
				}
				else if (!this.AllowEmptyPassword && this.txtPassword.Text.Length == 0)
				{
					hint = "Enter the new password.";
				}
				else if (this.txtPassword.Text != this.txtConfirm.Text)
				{
					hint = "The passwords do not match.";
				}
			}

			this.lblHint.Text = hint;
			// In check mode the hint stays empty, so OK is always enabled.
			this.btnOk.Enabled = hint.Length == 0;
		}
	}
}
