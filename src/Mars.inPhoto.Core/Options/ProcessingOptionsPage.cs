/*
 * Binds the image-processing settings to check boxes, radio groups, a tracking-speed spinner and
 * an algorithm combo box. LoadFromSettings copies stored values into the controls and then calls
 * UpdateEnables, which replays the change handlers so dependent controls are enabled to match.
 * SaveToSettings copies the values back, and Reset sets the controls to fixed defaults. The combo
 * box is filled in the constructor and matched to the stored algorithm by name, so its items must
 * exist before loading.
 */
namespace Mars.inPhoto.Core.Options
{
    using System;
    using System.Linq;
    using System.Windows.Forms;
    using Mars.Common;
    using Mars.Common.Options;
    using Mars.inPhoto.Core.Properties;
    using Mars.Common.Logging;
    using ImageProcessorModule;

    public partial class ProcessingOptionsPage : UserControl, IOptionPage
    {
        public ProcessingOptionsPage()
        {
            InitializeComponent();

            // The ID algorithm is always offered; the object algorithm is offered only when
            // AppInfo.IsCapture is true.
            cmbProcessingType.Items.Add(new IDImageProcessing());
            if (AppInfo.IsCapture)
            {
                cmbProcessingType.Items.Add(new ObjectImageProcessing());
            }
        }

        private void cbImageProcessing_CheckedChanged(object sender, EventArgs e)
        {
            bool enable = cbImageProcessing.Checked;

            // The exposure-control group is not part of this chain and stays enabled.
            groupShowProcessing.Enabled = groupFaceDetection.Enabled = cmbProcessingType.Enabled = enable;
        }

        private void cbFaceDetection_CheckedChanged(object sender, EventArgs e)
        {
            cbFaceTracking.Enabled = cbFaceDetection.Checked;
            cbShowFaceFrame.Enabled = cbFaceDetection.Checked;
        }

        private void cbFaceTracking_CheckedChanged(object sender, EventArgs e)
        {
            spinTrackingSpeed.Enabled = lblTrackingSpeed.Enabled = cbFaceTracking.Checked;
            // In UpdateEnables this handler runs after the detection handler, so the face-frame
            // box ends up following the tracking box alone.
            cbShowFaceFrame.Enabled = cbFaceTracking.Checked;
        }

        private void cbFaceTracking_EnabledChanged(object sender, EventArgs e)
        {
            // The tracking box can be disabled while still checked. With detection off and
            // tracking checked, this disables the spinner even though the CheckedChanged handler
            // enabled it.
            spinTrackingSpeed.Enabled = lblTrackingSpeed.Enabled = cbFaceTracking.Enabled && cbFaceTracking.Checked;
        }

        /// <summary>
        /// Assigning Checked its current value raises no CheckedChanged, so the handlers are
        /// replayed here. The EnabledChanged handler runs last so the spinner reflects both the
        /// enabled and the checked state.
        /// </summary>
        private void UpdateEnables()
        {
            cbImageProcessing_CheckedChanged(null, EventArgs.Empty);
            cbFaceDetection_CheckedChanged(null, EventArgs.Empty);
            cbFaceTracking_CheckedChanged(null, EventArgs.Empty);
            cbFaceTracking_EnabledChanged(null, EventArgs.Empty);
        }

        #region IOptionPage

        public string Caption { get { return lblCaption.Text; } }

        public Control Control { get { return this; } }

        public int Index { get { return 30; } }

        public void LoadFromSettings()
        {
            cbImageProcessing.Checked = Settings.Default.EnableImageProcessing;
            cbFaceDetection.Checked = Settings.Default.EnableFaceDetection;
            cbFaceTracking.Checked = Settings.Default.EnableFaceTracking;
            // NumericUpDown throws if the stored value lies outside the designer range of 1 to
            // 200.
            spinTrackingSpeed.Value = Settings.Default.FaceTrackingSpeed;
            cbShowFaceFrame.Checked = Settings.Default.ShowFaceFrame;
            // A stored number that matches none of the three modes leaves the radio buttons as
            // they were.
            switch ((ImageProcessorMode)Settings.Default.ProcessingWindowMode)
            {
                case ImageProcessorMode.Always:
                    rbProcessingAlways.Checked = true;
                    break;

                case ImageProcessorMode.Never:
                    rbProcessingNever.Checked = true;
                    break;

                case ImageProcessorMode.Necessary:
                    rbProcessingNecessary.Checked = true;
                    break;
            }

            rbExpControlFace.Checked = Settings.Default.ZebraClipToFaceRect;
            // Clearing a radio button does not check its sibling, so the crop button is set
            // explicitly.
            rbExpControlCrop.Checked = !rbExpControlFace.Checked;

            var algorithmName = ImageProcessorModule.Properties.Settings.Default.ImageProcessingType;
            // SingleOrDefault yields null when no item has the stored name, which leaves nothing
            // selected, and it throws if two items share that name.
            var selectedItem = cmbProcessingType.Items.Cast<IImageProcessingAlgorithm>().SingleOrDefault(c => c.Name == algorithmName);
            cmbProcessingType.SelectedItem = selectedItem;

            UpdateEnables();
        }

        public void SaveToSettings()
        {
            Settings.Default.EnableImageProcessing = cbImageProcessing.Checked;
            Settings.Default.EnableFaceDetection = cbFaceDetection.Checked;
            Settings.Default.EnableFaceTracking = cbFaceTracking.Checked;
            Settings.Default.FaceTrackingSpeed = (int)spinTrackingSpeed.Value;
            Settings.Default.ShowFaceFrame = cbShowFaceFrame.Checked;

            Settings.Default.ZebraClipToFaceRect = rbExpControlFace.Checked;

            // If none of the three buttons is checked, the stored mode is left unchanged.
            if (rbProcessingAlways.Checked) Settings.Default.ProcessingWindowMode = (int)ImageProcessorMode.Always;
            else if (rbProcessingNever.Checked) Settings.Default.ProcessingWindowMode = (int)ImageProcessorMode.Never;
            else if (rbProcessingNecessary.Checked) Settings.Default.ProcessingWindowMode = (int)ImageProcessorMode.Necessary;

            var prevProcessingType = ImageProcessorModule.Properties.Settings.Default.ImageProcessingType;
            var processingType = (IImageProcessingAlgorithm)cmbProcessingType.SelectedItem;
            ImageProcessorModule.Properties.Settings.Default.ImageProcessingType = processingType.Name;
            // The chosen algorithm's own settings are reset only when its name differs from the
            // stored one, so saving with the same algorithm keeps its current settings.
            if (prevProcessingType != processingType.Name)
            {
                Log.InfoFormat("Reset processing settings to {0} defaults.", processingType.Name);
                processingType.ResetSettings();
            }

        }

        /// <summary>
        /// Puts back fixed defaults (speed 5, Necessary mode, face exposure) without touching the
        /// algorithm selection, then refreshes the enables.
        /// </summary>
        public void Reset()
        {
            cbImageProcessing.Checked = true;
            cbFaceDetection.Checked = true;
            cbFaceTracking.Checked = true;
            cbShowFaceFrame.Checked = true;
            spinTrackingSpeed.Value = 5;
            rbProcessingNecessary.Checked = true;
            rbExpControlFace.Checked = true;
            ImageProcessorForm.ResetStartPosition();
            UpdateEnables();
        }

        public string ErrorText { get { return string.Empty; } }

        public string ApplyAfterRestartText { get { return string.Empty; } }
        #endregion
    }
}
