/*
 * Builds a small dialog around any input control: a description label 300 pixels wide, the control
 * below it, and OK and Cancel buttons. The layout follows the label's measured height. ShowDialog
 * uses a TextBox and returns its text together with whether OK was pressed.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Mars.inPhoto.Core.Controls
{
	/// <summary>
	/// Asks the user for a text.
	/// </summary>
	public class InputDialog : Form
	{
		internal InputDialog(string title, string description, Control input)
		{
			this.Text = title;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MinimizeBox = this.MaximizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;

			// A height of 0 with WordBreak lets the measured height grow with the number of
			// wrapped lines.
			var textSize = TextRenderer.MeasureText(description, this.Font, new Size(300, 0), TextFormatFlags.WordBreak);
			var label = new Label { Text = description, Bounds = new Rectangle(12, 12, 300, textSize.Height) };
			this.Controls.Add(label);
			input.SetBounds(12, label.Bottom + 8, 300, input.Height);
			var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(156, input.Bottom + 12) };
			var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(237, ok.Top) };
			this.Controls.AddRange(new[] { input, ok, cancel });
			this.AcceptButton = ok;
			this.CancelButton = cancel;
			// The client height ends 12 pixels below the buttons, so the dialog grows with a
			// longer description.
			this.ClientSize = new Size(324, ok.Bottom + 12);
		}

		public static bool ShowDialog(string title, string description, out string input)
		{
			using (var textBox = new TextBox())
			using (var dialog = new InputDialog(title, description, textBox))
			{
				var result = dialog.ShowDialog() == DialogResult.OK;
				// The text is handed back even after Cancel; only the result tells whether it was
				// confirmed.
				input = textBox.Text;
				return result;
			}
		}
	}
}
