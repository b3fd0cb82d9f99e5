/*
 * Builds a fixed-size About box that shows the given icon as a 48-pixel bitmap beside the product
 * name, version and serial number read from AppInfo, with a single OK button.
 */
using System.Drawing;
using System.Windows.Forms;
using Mars.Common;

namespace Mars.inPhoto.Core.Controls
{
	/// <summary>
	/// Shows the product, its version and its serial number.
	/// </summary>
	public class AboutForm : Form
	{
		public AboutForm(Icon logo)
		{
			this.Text = "About " + AppInfo.ProductName;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MinimizeBox = this.MaximizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ClientSize = new Size(340, 130);

			var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(253, 95) };
			this.Controls.Add(new PictureBox { Image = logo.ToBitmap(), Location = new Point(12, 12), Size = new Size(48, 48), SizeMode = PictureBoxSizeMode.Zoom });
			this.Controls.Add(new Label
			{
				Text = string.Format("{0}\nVersion {1}\nSerial number: {2}", AppInfo.ProductName, AppInfo.Version, AppInfo.SerialNumber),
				Location = new Point(72, 12),
				Size = new Size(256, 70)
			});
			this.Controls.Add(ok);
			// The single OK button answers both Enter and Escape, so either key closes the box
			// with OK.
			this.AcceptButton = this.CancelButton = ok;
		}
	}
}
