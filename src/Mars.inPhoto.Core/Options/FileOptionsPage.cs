/*
 * Option page for where captured pictures are saved and how they are encoded. LoadFromSettings
 * copies each setting into its control, SaveToSettings copies the controls back, and Reset writes
 * fixed defaults into the controls without touching the settings. Every edit calls UpdateView,
 * which enables the dependent controls and then shows either the first validation error or a
 * sample path for the next picture, built with FileNameGenerator. The options dialog also reads
 * ErrorText before it accepts OK.
 */
namespace Mars.inPhoto.Core.Options
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Mars.Common.Options;
    using Mars.inPhoto.Core.Processing;
    using ImageFormatConverter = Mars.inPhoto.Core.Processing.ImageFormatConverter;
    using Mars.inPhoto.Core.Properties;

    /// <summary>
    /// Where and how captured pictures are saved.
    /// </summary>
    public class FileOptionsPage : UserControl, IOptionPage
    {
        private readonly TextBox txtFolder = new TextBox { Location = new Point(110, 0), Width = 240 };
        private readonly Button btnBrowse = new Button { Text = "...", Location = new Point(356, -1), Size = new Size(30, 22) };
        private readonly TextBox txtPrefix = new TextBox { Location = new Point(110, 26), Width = 120 };
        private readonly CheckBox cbCounter = new CheckBox { Text = "Number from", Location = new Point(0, 52), AutoSize = true };
        /// <summary>
        /// Maximum is int.MaxValue, so the decimal value can always be cast back to the int
        /// ImageCounter setting without overflow.
        /// </summary>
        private readonly NumericUpDown spinCounter = new NumericUpDown { Location = new Point(160, 51), Width = 80, Maximum = int.MaxValue };
        private readonly CheckBox cbYear = new CheckBox { Text = "Year", Location = new Point(110, 78), AutoSize = true };
        private readonly CheckBox cbMonth = new CheckBox { Text = "Month", Location = new Point(175, 78), AutoSize = true };
        private readonly CheckBox cbDay = new CheckBox { Text = "Day", Location = new Point(250, 78), AutoSize = true };
        private readonly CheckBox cbFlatten = new CheckBox { Text = "In one folder (YY-MM-DD)", Location = new Point(110, 100), AutoSize = true };
        private readonly ComboBox cmbFormat = new ComboBox { Location = new Point(110, 126), Width = 80, DropDownStyle = ComboBoxStyle.DropDownList };
        /// <summary>
        /// The range is left at the NumericUpDown default of 0 to 100, matching a compression
        /// percent that ConstImageCompressionStrategy turns into quality 100 minus compression.
        /// </summary>
        private readonly NumericUpDown spinCompression = new NumericUpDown { Location = new Point(160, 153), Width = 60 };
        private readonly CheckBox cbLimit = new CheckBox { Text = "Limit size to (KB):", Location = new Point(0, 180), AutoSize = true };
        /// <summary>
        /// 4194304 KB is 4 GiB. Reset sets the box to this same maximum.
        /// </summary>
        private readonly NumericUpDown spinLimit = new NumericUpDown { Location = new Point(160, 179), Width = 80, Minimum = 1, Maximum = 4194304 };
        /// <summary>
        /// Max compression is enabled only while the limit box is checked; see UpdateView.
        /// </summary>
        private readonly NumericUpDown spinMaxCompression = new NumericUpDown { Location = new Point(160, 205), Width = 60 };
        private readonly CheckBox cbResolution = new CheckBox { Text = "Resolution (dpi):", Location = new Point(0, 232), AutoSize = true };
        private readonly NumericUpDown spinResolution = new NumericUpDown { Location = new Point(160, 231), Width = 60, Minimum = 1, Maximum = 2400 };
        private readonly CheckBox cbAsk = new CheckBox { Text = "Ask before saving", Location = new Point(0, 258), AutoSize = true };
        private readonly CheckBox cbOverwrite = new CheckBox { Text = "Overwrite existing pictures", Location = new Point(0, 280), AutoSize = true };
        /// <summary>
        /// The label is 36 pixels high, which leaves room for a long path or an error message to
        /// wrap onto a second line.
        /// </summary>
        private readonly Label lblNext = new Label { Location = new Point(0, 306), Size = new Size(392, 36) };

        public FileOptionsPage()
        {
            Size = new Size(392, 345);
            // Formats are listed in the order of ImageFormatConverter.Infos. The combo index is
            // therefore both the stored DestinationFormat and the index into Infos used in
            // UpdateView. For example, the extension ".jpg" is listed as "JPG".
            cmbFormat.Items.AddRange(ImageFormatConverter.Infos.Select(info => info.Extension.TrimStart('.').ToUpperInvariant()).ToArray());
            Controls.AddRange(new Control[]
            {
                new Label { Text = "Folder:", Location = new Point(0, 3), AutoSize = true }, txtFolder, btnBrowse,
                new Label { Text = "File name prefix:", Location = new Point(0, 29), AutoSize = true }, txtPrefix,
                cbCounter, spinCounter,
                new Label { Text = "Date folders:", Location = new Point(0, 79), AutoSize = true }, cbYear, cbMonth, cbDay, cbFlatten,
                new Label { Text = "Format:", Location = new Point(0, 129), AutoSize = true }, cmbFormat,
                new Label { Text = "Compression (%):", Location = new Point(0, 155), AutoSize = true }, spinCompression,
                cbLimit, spinLimit,
                new Label { Text = "Max compression (%):", Location = new Point(17, 207), AutoSize = true }, spinMaxCompression,
                cbResolution, spinResolution, cbAsk, cbOverwrite, lblNext
            });

            btnBrowse.Click += OnBrowseClick;
            txtFolder.TextChanged += (s, e) => UpdateView();
            txtPrefix.TextChanged += (s, e) => UpdateView();
            cmbFormat.SelectedIndexChanged += (s, e) => UpdateView();
            spinCounter.ValueChanged += (s, e) => UpdateView();
            // This loop runs after AddRange, so it reaches every CheckBox added directly to the
            // page, including cbFlatten, cbAsk and cbOverwrite.
            foreach (var box in Controls.OfType<CheckBox>())
            {
                box.CheckedChanged += (s, e) => UpdateView();
            }
        }

        public string Caption { get { return "Files"; } }

        public Control Control { get { return this; } }

        public int Index { get { return 20; } }

        public string ErrorText
        {
            get
            {
                // The folder is checked against the characters invalid anywhere in a path. The
                // prefix is checked against the stricter file-name set because it becomes part of
                // a file name.
                if (txtFolder.Text.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                {
                    return "The folder holds a character that a path cannot hold.";
                }

                if (txtPrefix.Text.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                {
                    // Control characters are left out of the list shown to the user because they
                    // cannot be displayed, but the check above still rejects them.
                    return string.Format("The file name prefix cannot hold these characters: {0}", string.Join(" ", Path.GetInvalidFileNameChars().Where(c => !char.IsControl(c))));
                }

                return string.Empty;
            }
        }

        public string ApplyAfterRestartText { get { return string.Empty; } }

        public void LoadFromSettings()
        {
            var settings = Settings.Default;
            txtFolder.Text = settings.ImageFolder;
            txtPrefix.Text = settings.ImagePrefix;
            cbCounter.Checked = settings.UseImageCounter;
            spinCounter.Value = settings.ImageCounter;
            cbYear.Checked = settings.SeparateYear;
            cbMonth.Checked = settings.SeparateMonth;
            cbDay.Checked = settings.SeparateDay;
            cbFlatten.Checked = settings.FlattenDate;
            // SelectedIndex accepts only -1 or an index within the format list; a stored index
            // past the list throws ArgumentOutOfRangeException.
            cmbFormat.SelectedIndex = settings.DestinationFormat;
            spinCompression.Value = settings.ImageCompression;
            cbLimit.Checked = settings.LimitImageSize;
            // Setting Value outside the control's Minimum and Maximum throws
            // ArgumentOutOfRangeException. For example, a stored ImageSizeLimit of 0 fails against
            // Minimum 1.
            spinLimit.Value = settings.ImageSizeLimit;
            spinMaxCompression.Value = settings.MaxImageCompression;
            cbResolution.Checked = settings.SetImageResolution;
            spinResolution.Value = settings.ImageResolution;
            cbAsk.Checked = settings.AskBeforeSave;
            cbOverwrite.Checked = settings.OverwriteExistingImage;
            // The assignments above already raise UpdateView through the change handlers. This
            // last call makes the preview match the loaded state even when no control value
            // changed.
            UpdateView();
        }

        public void SaveToSettings()
        {
            var settings = Settings.Default;
            settings.ImageFolder = txtFolder.Text;
            settings.ImagePrefix = txtPrefix.Text;
            settings.UseImageCounter = cbCounter.Checked;
            // Casting the decimal Value to int drops any fraction.
            settings.ImageCounter = (int)spinCounter.Value;
            settings.SeparateYear = cbYear.Checked;
            settings.SeparateMonth = cbMonth.Checked;
            settings.SeparateDay = cbDay.Checked;
            settings.FlattenDate = cbFlatten.Checked;
            settings.DestinationFormat = cmbFormat.SelectedIndex;
            settings.ImageCompression = (int)spinCompression.Value;
            settings.LimitImageSize = cbLimit.Checked;
            settings.ImageSizeLimit = (int)spinLimit.Value;
            settings.MaxImageCompression = (int)spinMaxCompression.Value;
            settings.SetImageResolution = cbResolution.Checked;
            settings.ImageResolution = (int)spinResolution.Value;
            settings.AskBeforeSave = cbAsk.Checked;
            settings.OverwriteExistingImage = cbOverwrite.Checked;
        }

        /// <summary>
        /// Only the controls change here. Nothing reaches the settings until SaveToSettings runs,
        /// so Cancel in the dialog discards a reset.
        /// </summary>
        public void Reset()
        {
            txtFolder.Text = string.Empty;
            txtPrefix.Text = string.Empty;
            cbCounter.Checked = true;
            spinCounter.Value = 1;
            cbYear.Checked = cbMonth.Checked = cbDay.Checked = cbFlatten.Checked = false;
            // Index 2 is the third entry of ImageFormatConverter.Infos; this line throws if the
            // list holds fewer than three formats.
            cmbFormat.SelectedIndex = 2;
            spinCompression.Value = 0;
            cbLimit.Checked = false;
            spinLimit.Value = 4194304;
            spinMaxCompression.Value = 90;
            cbResolution.Checked = false;
            spinResolution.Value = 300;
            cbAsk.Checked = false;
            cbOverwrite.Checked = false;
        }

        private void OnBrowseClick(object sender, EventArgs e)
        {
            // The dialog opens at the typed folder. The using block disposes it whether or not OK
            // was pressed.
            using (var dialog = new FolderBrowserDialog { SelectedPath = txtFolder.Text })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    txtFolder.Text = dialog.SelectedPath;
                }
            }
        }

        private void UpdateView()
        {
            spinCounter.Enabled = cbCounter.Checked;
            // Flattening only has an effect when at least one date part is chosen, so it is
            // disabled otherwise. Its checked state is kept and is still passed to the name
            // generator below.
            cbFlatten.Enabled = cbYear.Checked || cbMonth.Checked || cbDay.Checked;
            spinLimit.Enabled = spinMaxCompression.Enabled = cbLimit.Checked;
            spinResolution.Enabled = cbResolution.Checked;

            var error = ErrorText;
            lblNext.ForeColor = error.Length > 0 ? Color.Red : SystemColors.ControlText;
            // With an error, the label shows the error in red. With no format selected (index -1),
            // the label gets the empty error text, because there is no format to build a name
            // from.
            if (error.Length > 0 || cmbFormat.SelectedIndex < 0)
            {
                lblNext.Text = error;
                return;
            }

            // The sample name is built from the values currently in the controls, not from the
            // saved settings.
            var name = FileNameGenerator.GetCurrentName(ImageFormatConverter.Infos[cmbFormat.SelectedIndex].ImageFormat, new FileNameGenerator.Params(false)
            {
                ImagePrefix = txtPrefix.Text,
                UseImageCounter = cbCounter.Checked,
                ImageCounter = (int)spinCounter.Value,
                FlattenDate = cbFlatten.Checked,
                SeparateYear = cbYear.Checked,
                SeparateMonth = cbMonth.Checked,
                SeparateDay = cbDay.Checked
            });
            // An empty folder box is shown as the user's My Pictures folder.
            var folder = txtFolder.Text.Length > 0 ? txtFolder.Text : Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            lblNext.Text = "Next picture: " + Path.Combine(folder, name);
        }
    }
}
