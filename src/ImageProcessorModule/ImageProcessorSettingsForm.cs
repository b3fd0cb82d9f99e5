/*
 * Builds a fixed dialog of five numeric fields, filled from the crop frame settings and labelled
 * with the algorithm's object name. OK writes the five values back and saves them. While
 * LockedMode is set, the fields and OK are disabled, so nothing can be changed.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ImageProcessorModule
{
  /// <summary>
  /// The crop frame settings; OK saves them.
  /// </summary>
  internal class ImageProcessorSettingsForm : Form
  {
    /// <summary>
    /// The order matches the labels and values arrays and the indexes in Save: width ratio, height
    /// ratio, zoom, horizontal offset, vertical offset.
    /// </summary>
    private readonly NumericUpDown[] inputs = new NumericUpDown[5];

    public ImageProcessorSettingsForm(IImageProcessingAlgorithm algorithm)
    {
      var settings = Properties.Settings.Default;
      string[] labels =
      {
        "Frame proportions: width",
        "Frame proportions: height",
        algorithm.ObjectName + " height, % of the frame height",
        algorithm.ObjectName + " centre from the left, % of the frame width",
        algorithm.ObjectName + " centre from the top, % of the frame height",
      };
      int[] values = { settings.WidthRatio, settings.HeightRatio, settings.ZoomV2, settings.HorizontalOffsetV2, settings.VerticalOffsetV2 };
      for (int i = 0; i < inputs.Length; i++)
      {
        Controls.Add(new Label { Text = labels[i], Location = new Point(12, 16 + i * 30), AutoSize = true });
        // A minimum of 1 keeps the ratios and zoom off 0, because the crop calculations divide by
        // them; the offsets may be 0. A stored value outside the range makes setting Value throw.
        inputs[i] = new NumericUpDown { Minimum = i < 3 ? 1 : 0, Maximum = 100, Value = values[i], Location = new Point(320, 12 + i * 30), Width = 60, Enabled = !ImageProcessor.LockedMode };
        Controls.Add(inputs[i]);
      }

      var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(224, 165), Enabled = !ImageProcessor.LockedMode };
      var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(305, 165) };
      // Save runs on the click, before the dialog closes with OK; Cancel closes without writing
      // anything.
      ok.Click += (s, e) => Save();
      Controls.AddRange(new Control[] { ok, cancel });
      AcceptButton = ok;
      CancelButton = cancel;
      Text = algorithm.Title;
      ClientSize = new Size(392, 200);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = MinimizeBox = false;
      StartPosition = FormStartPosition.CenterScreen;
    }

    private void Save()
    {
      var settings = Properties.Settings.Default;
      settings.WidthRatio = (int)inputs[0].Value;
      settings.HeightRatio = (int)inputs[1].Value;
      settings.ZoomV2 = (int)inputs[2].Value;
      settings.HorizontalOffsetV2 = (int)inputs[3].Value;
      settings.VerticalOffsetV2 = (int)inputs[4].Value;
      settings.Save();
    }
  }
}
