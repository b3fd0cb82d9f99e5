/*
 * A fixed dialog listing cameras. The caller fills it with SetCameras, shows it, and on OK reads
 * SelectedCameraInfo, which is the selected list item cast back to ICameraInfo. OK starts disabled
 * and follows the selection, and a double click confirms through OK.
 */
namespace Mars.inPhoto.Core.Controls
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Lets the user choose one of the cameras attached.
    /// </summary>
    public class CameraSelectForm : Form
    {
        private readonly ListBox lstCameras = new ListBox { Location = new Point(12, 12), Size = new Size(260, 134), IntegralHeight = false };

        public CameraSelectForm()
        {
            this.Text = "Select camera";
            this.ClientSize = new Size(284, 187);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;

            var ok = new Button { Text = "OK", Location = new Point(116, 152), Size = new Size(75, 23), DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", Location = new Point(197, 152), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
            this.AcceptButton = ok;
            this.CancelButton = cancel;
            this.Controls.AddRange(new Control[] { this.lstCameras, ok, cancel });

            // Keeps OK enabled only while an item is selected.
            this.lstCameras.SelectedIndexChanged += (s, e) => ok.Enabled = this.lstCameras.SelectedItem != null;
            this.lstCameras.DoubleClick += (s, e) => ok.PerformClick();
            ok.Enabled = false;
        }

        public ICameraInfo SelectedCameraInfo
        {
            get { return (ICameraInfo)this.lstCameras.SelectedItem; }
        }

        public void SetCameras(IList<ICameraInfo> cameras, string currentId)
        {
            this.lstCameras.Items.Clear();
            // The list holds the ICameraInfo objects themselves, displayed by their ToString,
            // which is why the getter can cast the item back.
            this.lstCameras.Items.AddRange(cameras.Cast<object>().ToArray());
            // Preselects the camera whose ID equals currentId; with no match SelectedItem is set
            // to null and nothing is selected.
            this.lstCameras.SelectedItem = cameras.FirstOrDefault(c => c.ID == currentId);
        }
    }
}
