/*
 * Keeps a camera settings window in step with an AbstractCamera's ParametersData: a zoom trackbar
 * and drop-down lists show the current values, and user changes go back through camera.SetParam.
 * SetCamera swaps the camera, moves the Disposed and PropertyChangedByCamera subscriptions to it,
 * fills the lists with InitializeValues and then selects the current values with LoadProperty.
 * Camera-side events are posted to the UI thread and trigger a full reload. The isAcceptUserInput
 * flag is false while code sets the controls, so their change handlers do not echo those values
 * back to the camera.
 */
using System;
using System.Windows.Forms;
using Mars.inPhoto.Ps.Camera;
using Mars.Common.Tools;

namespace Mars.inPhoto.Ps.Gui
{
    /// <summary>
    /// Implus All camera settings window.
    /// </summary>
    public class CameraSettingsFormImplus : Form, ICameraSettingsForm
    {
        /// <summary>
        /// Camera whose ParametersData feeds the controls; null after SetCamera(null) or before any
        /// camera is set.
        /// </summary>
        AbstractCamera camera;
        /// <summary>
        /// Gate checked by every change handler and by ApplyZoom: false while code positions
        /// controls, set true only at the end of LoadProperty.
        /// </summary>
        bool isAcceptUserInput;

        private System.ComponentModel.IContainer components;
        private Label label1;
        private TrackBar tbZoom;
        private Label label3;
        private ComboBox cbResolution;
        private Label label4;
        private ComboBox cbImageQuality;
        private ComboBox cbWhiteBalance;
        private Label label8;
        private ComboBox cbFlashMode;
        private TableLayoutPanel tableLayoutPanel1;
        private Label lblZoom;
        private TableLayoutPanel tableLayoutPanel2;
        private Label label14;
        private ComboBox cbRedEyeCorr;
        private Label label9;
        private Label label2;
        private ComboBox cbFlashPower;
        private Label labelFlashComp;
        private ComboBox cbFlashComp;
        private Label labelISO;
        private ComboBox cbISO;

        public CameraSettingsFormImplus()
        {
            InitializeComponent();
        }

        /// <summary>
        /// An owned form stays in front of its owner and is minimized and closed along with it.
        /// </summary>
        public CameraSettingsFormImplus(Form owner) : this()
        {
            Owner = owner;
        }

        /// <summary>
        /// Sets camera as data source.
        /// </summary>
        /// <param name="camera">Camera to set.</param>
        public void SetCamera(AbstractCamera camera)
        {
            // Unhook the previous camera first, so its events no longer reach this form after the
            // swap.
            if (this.camera != null)
            {
                this.camera.ParametersData.PropertyChangedByCamera -= new EventHandler(ParametersData_PropertyChangedByCamera);
                this.camera.Disposed -= new EventHandler<EventArgs<CameraError>>(CameraDisposed);
            }

            this.camera = camera;
            // With a null camera the flag stays false, so the control handlers ignore input and
            // never touch the missing camera.
            isAcceptUserInput = false;

            if (this.camera != null)
            {
                camera.Disposed += new EventHandler<EventArgs<CameraError>>(CameraDisposed);
                camera.ParametersData.PropertyChangedByCamera += new EventHandler(ParametersData_PropertyChangedByCamera);

                // InitializeValues must run before LoadProperty, because LoadProperty selects
                // entries that must already be in the lists.
                InitializeValues();
                LoadProperty();
            }
        }

        private void CameraDisposed(object sender,  EventArgs e)
        {
            // Camera events may arrive on another thread; BeginInvoke re-posts the call to the UI
            // thread without blocking the caller.
            if (this.InvokeRequired)
            {
                BeginInvoke(new EventHandler(CameraDisposed), sender, e);
                return;
            }

            // a camera connected meanwhile stays
            if (sender == camera)
            {
                SetCamera(null);
            }
        }

        private void InitializeValues()
        {
            tbZoom.Maximum = camera.ParametersData.MaxZoom;
            // Example: MaxZoom 12 gives LargeChange 2 and a tick every 2; MaxZoom 4 gives 4 / 5 =
            // 0, so LargeChange falls back to 1, and since the Maximum is below 10 there is a tick
            // every step.
            int largeChange = camera.ParametersData.MaxZoom / 5;
            
            tbZoom.LargeChange = (largeChange > 0 ? largeChange : 1);
            tbZoom.TickFrequency = (tbZoom.Maximum < 10 ? 1 : tbZoom.Maximum / 5);

            // Each list is cleared before refilling, so the camera's values replace the designer
            // items and items from an earlier camera instead of being appended.
            cbResolution.Items.Clear();
            cbResolution.Items.AddRange(camera.ParametersData.ResolutionList.Parameters.ToArray());

            cbImageQuality.Items.Clear();
            cbImageQuality.Items.AddRange(camera.ParametersData.ImageQualityList.Parameters.ToArray());

            cbWhiteBalance.Items.Clear();
            cbWhiteBalance.Items.AddRange(camera.ParametersData.WhiteBalanceList.Parameters.ToArray());

            cbFlashMode.Items.Clear();
            cbFlashMode.Items.AddRange(camera.ParametersData.FlashModeList.Parameters.ToArray());

            cbRedEyeCorr.Items.Clear();
            cbRedEyeCorr.Items.AddRange(camera.ParametersData.RedEyeLampList.Parameters.ToArray());

            cbFlashPower.Items.Clear();
            cbFlashPower.Items.AddRange(camera.ParametersData.FlashPowerList.Parameters.ToArray());
            
            cbISO.Items.Clear();
            cbISO.Items.AddRange(camera.ParametersData.ISOSpeedList.Parameters.ToArray());

            cbFlashComp.Items.Clear();
            cbFlashComp.Items.AddRange(camera.ParametersData.FlashCompList.Parameters.ToArray());
        }

        void ParametersData_PropertyChangedByCamera(object sender, EventArgs e)
        {
            // Same UI-thread marshalling as CameraDisposed; LoadProperty then re-reads every value
            // from the camera.
            if (this.InvokeRequired)
            {
                BeginInvoke(new EventHandler(ParametersData_PropertyChangedByCamera), sender, e);
                return;
            }

            LoadProperty();
        }

        /// <summary>
        /// Hides Superfine image quality for camera resolutions 0 and 1, where it is replaced by Fine; shows the full list otherwise. 
        /// </summary>
        private void RealizeSuperfine()
        {
            if (camera.ParametersData.Resolution_Camera == 0 ||
                camera.ParametersData.Resolution_Camera == 1)
            {
                if (camera.ParametersData.ImageQuality_Gui == "Superfine")
                {
                    // Selecting Fine raises cbImageQuality_SelectedIndexChanged, but the flag is
                    // false inside LoadProperty, so the new quality is sent to the camera
                    // explicitly here.
                    cbImageQuality.SelectedItem = "Fine";
                    camera.SetParam(ParametersData.ParametersId.ImageQuality, cbImageQuality.SelectedItem.ToString());
                }
                // Remove does nothing if Superfine is already gone, so repeated reloads at
                // resolution 0 or 1 are harmless.
                cbImageQuality.Items.Remove("Superfine");
            }
            else
            {
                // The selection text is saved before Clear discards it, then reselected once the
                // full list is back.
                string selectedItem = cbImageQuality.SelectedItem.ToString();
                cbImageQuality.Items.Clear();
                cbImageQuality.Items.AddRange(camera.ParametersData.ImageQualityList.Parameters.ToArray());
                cbImageQuality.SelectedItem = selectedItem;
            }
        }

        /// <summary>
        /// Loads data from the parameter pool and positions the controls.
        /// </summary>
        private void LoadProperty()
        {
            isAcceptUserInput = false;

            // Zoom_Gui must lie between the trackbar's Minimum and the Maximum taken from MaxZoom,
            // or the TrackBar setter throws.
            tbZoom.Value = camera.ParametersData.Zoom_Gui;
            cbImageQuality.SelectedItem = camera.ParametersData.ImageQuality_Gui;
            cbWhiteBalance.SelectedItem = camera.ParametersData.WhiteBalance_Gui;
            cbFlashMode.SelectedItem = camera.ParametersData.FlashMode_Gui;
            
            cbFlashPower.SelectedItem = camera.ParametersData.FlashPower_Gui;
            cbISO.SelectedItem = camera.ParametersData.ISOSpeed_Gui;

            // Any exception from selecting the resolution is swallowed, so the remaining controls
            // still load.
            try
            {
                cbResolution.SelectedItem = camera.ParametersData.Resolution_Gui;
            }
            catch { }

            // Runs after the resolution and quality selections, since it reads the camera
            // resolution and the currently selected quality.
            RealizeSuperfine();

            UpdateZoomLabel();
            cbRedEyeCorr.SelectedItem = camera.ParametersData.RedEyeLamp_Gui;

            // SetLocked repeats this check, so unlocking the window does not re-enable flash
            // compensation for such a camera.
            if (camera.ParametersData.IsManualExpositionSupported)
            {
                cbFlashComp.Enabled = true;
                cbFlashComp.SelectedItem = camera.ParametersData.FlashComp_Gui;
            }
            else
            {
                cbFlashComp.Enabled = false;
                cbFlashComp.SelectedItem = null;
            }
            
            // Only from here on do control changes reach the camera again.
            isAcceptUserInput = true;
        }

        private void cbResolution_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAcceptUserInput)
            {
                camera.SetParam(ParametersData.ParametersId.Resolution, cbResolution.SelectedItem.ToString());
            }
        }

        private void cbImageQuality_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAcceptUserInput)
            {
                camera.SetParam(ParametersData.ParametersId.ImageQuality, cbImageQuality.SelectedItem.ToString());
            }
        }

        private void cbWhiteBalance_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAcceptUserInput)
            {
                camera.SetParam(ParametersData.ParametersId.WhiteBalance, cbWhiteBalance.SelectedItem.ToString());
            }
        }

        private void cbFlashMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAcceptUserInput)
            {
                camera.SetParam(ParametersData.ParametersId.FlashMode, cbFlashMode.SelectedItem.ToString());
            }
        }

        /// <summary>
        /// The zoom is sent to the camera only when the mouse or key is released, so dragging does
        /// not send every intermediate position; meanwhile tbZoom_Scroll updates only the label.
        /// </summary>
        private void ApplyZoom()
        {
            if (isAcceptUserInput)
            {
                camera.SetParam(ParametersData.ParametersId.Zoom, tbZoom.Value);
                UpdateZoomLabel();
            }
        }

        private void tbZoom_MouseUp(object sender, MouseEventArgs e)
        {
            ApplyZoom();
        }

        private void tbZoom_KeyUp(object sender, KeyEventArgs e)
        {
            ApplyZoom();
        }

        private void tbZoom_Scroll(object sender, EventArgs e)
        {
            UpdateZoomLabel();
        }

        private void UpdateZoomLabel()
        {
            lblZoom.Text = tbZoom.Value.ToString();
        }

        /// <summary>
        /// Enables or disables all controls that can change camera settings.
        /// </summary>
        /// <param name="locked">True to disable the controls, false to enable them.</param>
        public void SetLocked(bool locked)
        {
            Control[] controls = { 
                                    tbZoom, 
                                    cbFlashMode,
                                    cbImageQuality,
                                    cbResolution,
                                    cbWhiteBalance,
                                    cbRedEyeCorr,
                                    cbFlashPower,
                                    cbISO,
                                    cbFlashComp
                                 };

            foreach (Control c in controls)
            {
                c.Enabled = !locked;
            }

            // Keeps flash compensation disabled after an unlock when manual exposure is
            // unsupported, matching LoadProperty; this is skipped when no camera is set.
            if (camera != null && !camera.ParametersData.IsManualExpositionSupported)
            {
                cbFlashComp.Enabled = false;
            }
        }

        private void cbRedEyeCorr_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAcceptUserInput)
            {
                camera.SetParam(ParametersData.ParametersId.RedEyeLamp, cbRedEyeCorr.SelectedItem.ToString());
                // The same selected text is written both as the RedEyeLamp and as the FlashBounce
                // parameter.
                camera.SetParam(ParametersData.ParametersId.FlashBounce, cbRedEyeCorr.SelectedItem.ToString());
            }
        }

        private void cbFlashPower_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAcceptUserInput)
            {
                camera.SetParam(ParametersData.ParametersId.FlashPower, cbFlashPower.SelectedItem.ToString());
            }
        }

        /// <summary>
        /// Starts with an empty handler, so OnCmdKey can raise the event without a null check.
        /// </summary>
        public event KeyEventHandler CmdKey = (s, e) => { };

        /// <summary>
        /// Command keys are offered to CmdKey subscribers first; if they mark the key handled, the
        /// form's own processing is skipped.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool handled = OnCmdKey(keyData);

            return handled || base.ProcessCmdKey(ref msg, keyData);
        }

        private bool OnCmdKey(Keys keyData)
        {
            // All subscribers share one KeyEventArgs, so the Handled value left after the last
            // handler decides the result.
            KeyEventArgs e = new KeyEventArgs(keyData);

            CmdKey(this, e);

            return e.Handled;
        }

        private void cbFlashComp_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAcceptUserInput)
            {
                camera.SetParam(ParametersData.ParametersId.FlashComp, cbFlashComp.SelectedItem.ToString());
            }
        }

        private void cbISO_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAcceptUserInput)
            {
                camera.SetParam(ParametersData.ParametersId.ISO, cbISO.SelectedItem.ToString());
            }
        }

        /// <summary>
        /// Releasing the camera unhooks its events, so a disposed form is no longer called by the
        /// camera.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing)
            {
                SetCamera(null);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, applies texts and initial list items from the form's resources,
        /// lays them out in a two-column table and wires the handlers above; the Maximum of 6 and
        /// these items last only until InitializeValues replaces them.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CameraSettingsFormImplus));
            this.label1 = new Label();
            this.tbZoom = new TrackBar();
            this.label3 = new Label();
            this.cbResolution = new ComboBox();
            this.label4 = new Label();
            this.cbImageQuality = new ComboBox();
            this.cbWhiteBalance = new ComboBox();
            this.label8 = new Label();
            this.cbFlashMode = new ComboBox();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.cbISO = new ComboBox();
            this.labelISO = new Label();
            this.cbFlashComp = new ComboBox();
            this.labelFlashComp = new Label();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.lblZoom = new Label();
            this.label9 = new Label();
            this.label14 = new Label();
            this.cbRedEyeCorr = new ComboBox();
            this.label2 = new Label();
            this.cbFlashPower = new ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.tbZoom)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbZoom
            // 
            resources.ApplyResources(this.tbZoom, "tbZoom");
            this.tbZoom.LargeChange = 3;
            this.tbZoom.Maximum = 6;
            this.tbZoom.Name = "tbZoom";
            this.tbZoom.Scroll += new EventHandler(this.tbZoom_Scroll);
            this.tbZoom.KeyUp += new KeyEventHandler(this.tbZoom_KeyUp);
            this.tbZoom.MouseUp += new MouseEventHandler(this.tbZoom_MouseUp);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cbResolution
            // 
            resources.ApplyResources(this.cbResolution, "cbResolution");
            this.cbResolution.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbResolution.FormattingEnabled = true;
            this.cbResolution.Name = "cbResolution";
            this.cbResolution.SelectedIndexChanged += new EventHandler(this.cbResolution_SelectedIndexChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // cbImageQuality
            // 
            resources.ApplyResources(this.cbImageQuality, "cbImageQuality");
            this.cbImageQuality.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbImageQuality.FormattingEnabled = true;
            this.cbImageQuality.Items.AddRange(new object[] {
                resources.GetString("cbImageQuality.Items"),
                resources.GetString("cbImageQuality.Items1"),
                resources.GetString("cbImageQuality.Items2")});
            this.cbImageQuality.Name = "cbImageQuality";
            this.cbImageQuality.SelectedIndexChanged += new EventHandler(this.cbImageQuality_SelectedIndexChanged);
            // 
            // cbWhiteBalance
            // 
            resources.ApplyResources(this.cbWhiteBalance, "cbWhiteBalance");
            this.cbWhiteBalance.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbWhiteBalance.FormattingEnabled = true;
            this.cbWhiteBalance.Items.AddRange(new object[] {
                resources.GetString("cbWhiteBalance.Items"),
                resources.GetString("cbWhiteBalance.Items1"),
                resources.GetString("cbWhiteBalance.Items2"),
                resources.GetString("cbWhiteBalance.Items3"),
                resources.GetString("cbWhiteBalance.Items4"),
                resources.GetString("cbWhiteBalance.Items5"),
                resources.GetString("cbWhiteBalance.Items6")});
            this.cbWhiteBalance.Name = "cbWhiteBalance";
            this.cbWhiteBalance.SelectedIndexChanged += new EventHandler(this.cbWhiteBalance_SelectedIndexChanged);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // cbFlashMode
            // 
            resources.ApplyResources(this.cbFlashMode, "cbFlashMode");
            this.cbFlashMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbFlashMode.FormattingEnabled = true;
            this.cbFlashMode.Items.AddRange(new object[] {
                resources.GetString("cbFlashMode.Items"),
                resources.GetString("cbFlashMode.Items1"),
                resources.GetString("cbFlashMode.Items2")});
            this.cbFlashMode.Name = "cbFlashMode";
            this.cbFlashMode.SelectedIndexChanged += new EventHandler(this.cbFlashMode_SelectedIndexChanged);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.cbISO, 1, 8);
            this.tableLayoutPanel1.Controls.Add(this.labelISO, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.cbFlashComp, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.labelFlashComp, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.cbImageQuality, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.cbResolution, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.label4, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.label9, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.cbWhiteBalance, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label14, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.cbRedEyeCorr, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.label8, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.cbFlashMode, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.cbFlashPower, 1, 6);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // cbISO
            // 
            resources.ApplyResources(this.cbISO, "cbISO");
            this.cbISO.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbISO.FormattingEnabled = true;
            this.cbISO.Items.AddRange(new object[] {
                resources.GetString("cbISO.Items"),
                resources.GetString("cbISO.Items1"),
                resources.GetString("cbISO.Items2"),
                resources.GetString("cbISO.Items3"),
                resources.GetString("cbISO.Items4"),
                resources.GetString("cbISO.Items5"),
                resources.GetString("cbISO.Items6")});
            this.cbISO.Name = "cbISO";
            this.cbISO.SelectedIndexChanged += new EventHandler(this.cbISO_SelectedIndexChanged);
            // 
            // labelISO
            // 
            resources.ApplyResources(this.labelISO, "labelISO");
            this.labelISO.Name = "labelISO";
            // 
            // cbFlashComp
            // 
            resources.ApplyResources(this.cbFlashComp, "cbFlashComp");
            this.cbFlashComp.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbFlashComp.FormattingEnabled = true;
            this.cbFlashComp.Items.AddRange(new object[] {
                resources.GetString("cbFlashComp.Items"),
                resources.GetString("cbFlashComp.Items1"),
                resources.GetString("cbFlashComp.Items2")});
            this.cbFlashComp.Name = "cbFlashComp";
            this.cbFlashComp.SelectedIndexChanged += new EventHandler(this.cbFlashComp_SelectedIndexChanged);
            // 
            // labelFlashComp
            // 
            resources.ApplyResources(this.labelFlashComp, "labelFlashComp");
            this.labelFlashComp.Name = "labelFlashComp";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.lblZoom, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.tbZoom, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // lblZoom
            // 
            resources.ApplyResources(this.lblZoom, "lblZoom");
            this.lblZoom.Name = "lblZoom";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // cbRedEyeCorr
            // 
            resources.ApplyResources(this.cbRedEyeCorr, "cbRedEyeCorr");
            this.cbRedEyeCorr.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbRedEyeCorr.FormattingEnabled = true;
            this.cbRedEyeCorr.Name = "cbRedEyeCorr";
            this.cbRedEyeCorr.SelectedIndexChanged += new EventHandler(this.cbRedEyeCorr_SelectedIndexChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cbFlashPower
            // 
            resources.ApplyResources(this.cbFlashPower, "cbFlashPower");
            this.cbFlashPower.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbFlashPower.FormattingEnabled = true;
            this.cbFlashPower.Name = "cbFlashPower";
            this.cbFlashPower.SelectedIndexChanged += new EventHandler(this.cbFlashPower_SelectedIndexChanged);
            // 
            // CameraSettingsFormImplus
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CameraSettingsFormImplus";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.tbZoom)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Explicit interface members forward to the inherited Form members, so callers using
        /// ICameraSettingsForm act on this window itself.
        /// </summary>
        event FormClosedEventHandler ICameraSettingsForm.FormClosed
        {
            add { FormClosed += value; }
            remove { FormClosed -= value; }
        }

        System.Drawing.Point ICameraSettingsForm.Location
        {
            get { return Location; }
            set { Location = value; }
        }

        bool ICameraSettingsForm.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        void ICameraSettingsForm.Show()
        {
            Show();
        }

        void ICameraSettingsForm.Close()
        {
            Close();
        }
    }
}
