/*
 * A small Windows Forms tool window shows the parameters of one camera and lets the user edit
 * them. SetCamera attaches a camera and subscribes to its Disposed and PropertyChangedByCamera
 * events. It then fills the drop-downs and zoom range from the camera's parameter lists and copies
 * the current values into the controls. Edits go back through camera.SetParam only while
 * isAcceptUserInput is true. LoadProperty clears that flag while it writes camera values into the
 * controls, so those programmatic selection changes are not sent back. Camera events may arrive
 * off the UI thread, so they are re-posted to it with BeginInvoke before any control is touched.
 */
namespace Mars.inPhoto.Ps.Gui
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Mars.Common.Tools;
    using Mars.inPhoto.Ps.Camera;

    public class CameraSettingsFormId : Form, ICameraSettingsForm
    {
        /// <summary>
        /// The attached camera; null before SetCamera, after that camera raises Disposed, and after
        /// the form is disposed.
        /// </summary>
        private AbstractCamera camera;
        /// <summary>
        /// Guard for the change handlers: false while controls are filled from the camera or when
        /// no camera is attached, true once LoadProperty has finished.
        /// </summary>
        private bool isAcceptUserInput;

        private IContainer components;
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

        /// <summary>
        /// Starts with an empty delegate so OnCmdKey can invoke it with no null check; a subscriber
        /// sets Handled to stop the form's default key processing.
        /// </summary>
        public event KeyEventHandler CmdKey = delegate {
        };

        public CameraSettingsFormId()
        {
            this.InitializeComponent();
        }

        public CameraSettingsFormId(Form owner) : this()
        {
            this.Owner = owner;
        }

        /// <summary>
        /// Unsubscribes from the previous camera first so its events stop reaching this form;
        /// passing null only detaches and leaves the controls showing their last values.
        /// InitializeValues must run before LoadProperty because selections and the zoom value need
        /// the lists and Maximum in place.
        /// </summary>
        public void SetCamera(AbstractCamera camera)
        {
            if (this.camera != null)
            {
                this.camera.ParametersData.PropertyChangedByCamera -= new EventHandler(this.ParametersData_PropertyChangedByCamera);
                this.camera.Disposed -= new EventHandler<EventArgs<CameraError>>(this.CameraDisposed);
            }
            this.camera = camera;
            // Cleared before the null check, so with no camera every change handler returns early
            // instead of dereferencing a null camera.
            this.isAcceptUserInput = false;
            if (this.camera != null)
            {
                this.camera.Disposed += new EventHandler<EventArgs<CameraError>>(this.CameraDisposed);
                this.camera.ParametersData.PropertyChangedByCamera += new EventHandler(this.ParametersData_PropertyChangedByCamera);
                this.InitializeValues();
                this.LoadProperty();
            }
        }

        /// <summary>
        /// Compares sender with the current camera after marshalling, so a queued Disposed from a
        /// camera that was already replaced does not detach the new one.
        /// </summary>
        private void CameraDisposed(object sender, EventArgs e)
        {
            if (base.InvokeRequired)
            {
                base.BeginInvoke(new EventHandler(this.CameraDisposed), new object[] { sender, e });
            }
            else if (sender == this.camera)
            {
                this.SetCamera(null);
            }
        }

        private void InitializeValues()
        {
            // The trackbar keeps its default Minimum of 0; Maximum must be set before LoadProperty
            // assigns Value or an out-of-range value throws. For MaxZoom 12, LargeChange and
            // TickFrequency are both 2; for MaxZoom 4, LargeChange is 0 and is raised to 1, and
            // TickFrequency is 1.
            this.tbZoom.Maximum = this.camera.ParametersData.MaxZoom;
            int largeChange = this.camera.ParametersData.MaxZoom / 5;
            this.tbZoom.LargeChange = (largeChange > 0) ? largeChange : 1;
            this.tbZoom.TickFrequency = (this.tbZoom.Maximum < 10) ? 1 : (this.tbZoom.Maximum / 5);
            // Each list is cleared before refilling, which replaces the designer's resource items
            // with the camera's own values.
            this.cbResolution.Items.Clear();
            this.cbResolution.Items.AddRange(this.camera.ParametersData.ResolutionList.Parameters.ToArray());
            this.cbImageQuality.Items.Clear();
            this.cbImageQuality.Items.AddRange(this.camera.ParametersData.ImageQualityList.Parameters.ToArray());
            this.cbWhiteBalance.Items.Clear();
            this.cbWhiteBalance.Items.AddRange(this.camera.ParametersData.WhiteBalanceList.Parameters.ToArray());
            this.cbFlashMode.Items.Clear();
            this.cbFlashMode.Items.AddRange(this.camera.ParametersData.FlashModeList.Parameters.ToArray());
            this.cbRedEyeCorr.Items.Clear();
            this.cbRedEyeCorr.Items.AddRange(this.camera.ParametersData.RedEyeLampList.Parameters.ToArray());
            this.cbFlashPower.Items.Clear();
            this.cbFlashPower.Items.AddRange(this.camera.ParametersData.FlashPowerList.Parameters.ToArray());
        }

        /// <summary>
        /// Each camera-side change reloads every control, not only the one that changed.
        /// </summary>
        private void ParametersData_PropertyChangedByCamera(object sender, EventArgs e)
        {
            if (base.InvokeRequired)
            {
                base.BeginInvoke(new EventHandler(this.ParametersData_PropertyChangedByCamera), new object[] { sender, e });
            }
            else
            {
                this.LoadProperty();
            }
        }

        /// <summary>
        /// At Resolution_Camera 0 or 1, "Superfine" is removed from the quality list. If it was the
        /// camera's quality, "Fine" is selected and sent explicitly, because the flag is false
        /// during LoadProperty and the change handler would not send it. At other resolutions the
        /// full list is rebuilt and the prior selection restored.
        /// </summary>
        private void RealizeSuperfine()
        {
            if ((this.camera.ParametersData.Resolution_Camera == 0) || (this.camera.ParametersData.Resolution_Camera == 1))
            {
                if (this.camera.ParametersData.ImageQuality_Gui == "Superfine")
                {
                    this.cbImageQuality.SelectedItem = "Fine";
                    this.camera.SetParam(ParametersData.ParametersId.ImageQuality, this.cbImageQuality.SelectedItem.ToString());
                }
                this.cbImageQuality.Items.Remove("Superfine");
            }
            else
            {
                string selectedItem = this.cbImageQuality.SelectedItem.ToString();
                this.cbImageQuality.Items.Clear();
                this.cbImageQuality.Items.AddRange(this.camera.ParametersData.ImageQualityList.Parameters.ToArray());
                this.cbImageQuality.SelectedItem = selectedItem;
            }
        }

        /// <summary>
        /// Image quality is selected before RealizeSuperfine, which reads that selection when it
        /// rebuilds the list.
        /// </summary>
        private void LoadProperty()
        {
            this.isAcceptUserInput = false;
            this.tbZoom.Value = this.camera.ParametersData.Zoom_Gui;
            this.cbImageQuality.SelectedItem = this.camera.ParametersData.ImageQuality_Gui;
            this.cbWhiteBalance.SelectedItem = this.camera.ParametersData.WhiteBalance_Gui;
            this.cbFlashMode.SelectedItem = this.camera.ParametersData.FlashMode_Gui;
            this.cbFlashPower.SelectedItem = this.camera.ParametersData.FlashPower_Gui;
            // Any exception from selecting the resolution is swallowed so the remaining controls
            // still load.
            try
            {
                this.cbResolution.SelectedItem = this.camera.ParametersData.Resolution_Gui;
            }
            catch
            {
            }
            this.RealizeSuperfine();
            this.UpdateZoomLabel();
            this.cbRedEyeCorr.SelectedItem = this.camera.ParametersData.RedEyeLamp_Gui;
            // Set last, so an exception earlier in this method leaves user edits unsent until the
            // next successful load.
            this.isAcceptUserInput = true;
        }

        /// <summary>
        /// Each combo handler sends the selected item's text to the camera under its own parameter
        /// id.
        /// </summary>
        private void cbResolution_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.isAcceptUserInput)
            {
                this.camera.SetParam(ParametersData.ParametersId.Resolution, this.cbResolution.SelectedItem.ToString());
            }
        }

        private void cbImageQuality_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.isAcceptUserInput)
            {
                this.camera.SetParam(ParametersData.ParametersId.ImageQuality, this.cbImageQuality.SelectedItem.ToString());
            }
        }

        private void cbWhiteBalance_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.isAcceptUserInput)
            {
                this.camera.SetParam(ParametersData.ParametersId.WhiteBalance, this.cbWhiteBalance.SelectedItem.ToString());
            }
        }

        private void cbFlashMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.isAcceptUserInput)
            {
                this.camera.SetParam(ParametersData.ParametersId.FlashMode, this.cbFlashMode.SelectedItem.ToString());
            }
        }

        /// <summary>
        /// Zoom is sent only on mouse or key release, so a drag sends one value rather than one per
        /// Scroll event.
        /// </summary>
        private void ApplyZoom()
        {
            if (this.isAcceptUserInput)
            {
                this.camera.SetParam(ParametersData.ParametersId.Zoom, this.tbZoom.Value);
                this.UpdateZoomLabel();
            }
        }

        private void tbZoom_MouseUp(object sender, MouseEventArgs e)
        {
            this.ApplyZoom();
        }

        private void tbZoom_KeyUp(object sender, KeyEventArgs e)
        {
            this.ApplyZoom();
        }

        /// <summary>
        /// While dragging, only the label follows the thumb; the camera is not told yet.
        /// </summary>
        private void tbZoom_Scroll(object sender, EventArgs e)
        {
            this.UpdateZoomLabel();
        }

        private void UpdateZoomLabel()
        {
            this.lblZoom.Text = this.tbZoom.Value.ToString();
        }

        /// <summary>
        /// Enables or disables the seven editing controls together; labels stay as they are.
        /// </summary>
        public void SetLocked(bool locked)
        {
            Control[] controls = new Control[] { this.tbZoom, this.cbFlashMode, this.cbImageQuality, this.cbResolution, this.cbWhiteBalance, this.cbRedEyeCorr, this.cbFlashPower };
            for (int i = 0; i < controls.Length; i++)
            {
                controls[i].Enabled = !locked;
            }
        }

        /// <summary>
        /// One selection is sent twice, as RedEyeLamp and as RedEyeCorrection, with the same text.
        /// </summary>
        private void cbRedEyeCorr_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.isAcceptUserInput)
            {
                this.camera.SetParam(ParametersData.ParametersId.RedEyeLamp, this.cbRedEyeCorr.SelectedItem.ToString());
                this.camera.SetParam(ParametersData.ParametersId.RedEyeCorrection, this.cbRedEyeCorr.SelectedItem.ToString());
            }
        }

        private void cbFlashPower_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.isAcceptUserInput)
            {
                this.camera.SetParam(ParametersData.ParametersId.FlashPower, this.cbFlashPower.SelectedItem.ToString());
            }
        }

        /// <summary>
        /// CmdKey subscribers see each command key first; if one marks it handled, the base form
        /// never processes it.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool handled = this.OnCmdKey(keyData);
            if (!handled)
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
            return handled;
        }

        private bool OnCmdKey(Keys keyData)
        {
            KeyEventArgs e = new KeyEventArgs(keyData);
            this.CmdKey(this, e);
            return e.Handled;
        }

        /// <summary>
        /// Detaching the camera here stops its events from calling into a disposed form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            if (disposing)
            {
                this.SetCamera(null);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer values such as Maximum 6, LargeChange 3 and the resource item lists are
        /// placeholders; InitializeValues replaces them when a camera is attached.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CameraSettingsFormId));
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
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.lblZoom = new Label();
            this.label9 = new Label();
            this.label14 = new Label();
            this.cbRedEyeCorr = new ComboBox();
            this.label2 = new Label();
            this.cbFlashPower = new ComboBox();
            this.tbZoom.BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            base.SuspendLayout();
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            resources.ApplyResources(this.tbZoom, "tbZoom");
            this.tbZoom.LargeChange = 3;
            this.tbZoom.Maximum = 6;
            this.tbZoom.Name = "tbZoom";
            this.tbZoom.Scroll += new EventHandler(this.tbZoom_Scroll);
            this.tbZoom.KeyUp += new KeyEventHandler(this.tbZoom_KeyUp);
            this.tbZoom.MouseUp += new MouseEventHandler(this.tbZoom_MouseUp);
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            resources.ApplyResources(this.cbResolution, "cbResolution");
            this.cbResolution.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbResolution.FormattingEnabled = true;
            this.cbResolution.Name = "cbResolution";
            this.cbResolution.SelectedIndexChanged += new EventHandler(this.cbResolution_SelectedIndexChanged);
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            resources.ApplyResources(this.cbImageQuality, "cbImageQuality");
            this.cbImageQuality.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbImageQuality.FormattingEnabled = true;
            this.cbImageQuality.Items.AddRange(new object[] { resources.GetString("cbImageQuality.Items"), resources.GetString("cbImageQuality.Items1"), resources.GetString("cbImageQuality.Items2") });
            this.cbImageQuality.Name = "cbImageQuality";
            this.cbImageQuality.SelectedIndexChanged += new EventHandler(this.cbImageQuality_SelectedIndexChanged);
            resources.ApplyResources(this.cbWhiteBalance, "cbWhiteBalance");
            this.cbWhiteBalance.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbWhiteBalance.FormattingEnabled = true;
            this.cbWhiteBalance.Items.AddRange(new object[] { resources.GetString("cbWhiteBalance.Items"), resources.GetString("cbWhiteBalance.Items1"), resources.GetString("cbWhiteBalance.Items2"), resources.GetString("cbWhiteBalance.Items3"), resources.GetString("cbWhiteBalance.Items4"), resources.GetString("cbWhiteBalance.Items5"), resources.GetString("cbWhiteBalance.Items6") });
            this.cbWhiteBalance.Name = "cbWhiteBalance";
            this.cbWhiteBalance.SelectedIndexChanged += new EventHandler(this.cbWhiteBalance_SelectedIndexChanged);
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            resources.ApplyResources(this.cbFlashMode, "cbFlashMode");
            this.cbFlashMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbFlashMode.FormattingEnabled = true;
            this.cbFlashMode.Items.AddRange(new object[] { resources.GetString("cbFlashMode.Items"), resources.GetString("cbFlashMode.Items1"), resources.GetString("cbFlashMode.Items2") });
            this.cbFlashMode.Name = "cbFlashMode";
            this.cbFlashMode.SelectedIndexChanged += new EventHandler(this.cbFlashMode_SelectedIndexChanged);
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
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
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.lblZoom, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.tbZoom, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            resources.ApplyResources(this.lblZoom, "lblZoom");
            this.lblZoom.Name = "lblZoom";
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            resources.ApplyResources(this.cbRedEyeCorr, "cbRedEyeCorr");
            this.cbRedEyeCorr.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbRedEyeCorr.FormattingEnabled = true;
            this.cbRedEyeCorr.Name = "cbRedEyeCorr";
            this.cbRedEyeCorr.SelectedIndexChanged += new EventHandler(this.cbRedEyeCorr_SelectedIndexChanged);
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            resources.ApplyResources(this.cbFlashPower, "cbFlashPower");
            this.cbFlashPower.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbFlashPower.FormattingEnabled = true;
            this.cbFlashPower.Name = "cbFlashPower";
            this.cbFlashPower.SelectedIndexChanged += new EventHandler(this.cbFlashPower_SelectedIndexChanged);
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.tableLayoutPanel1);
            base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "CameraSettingsFormId";
            base.ShowInTaskbar = false;
            this.tbZoom.EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// The explicit interface members forward to the Form's own event, properties and methods,
        /// so callers holding ICameraSettingsForm drive this form directly.
        /// </summary>
        event FormClosedEventHandler ICameraSettingsForm.FormClosed
        {
            add { this.FormClosed += value; }
            remove { this.FormClosed -= value; }
        }

        Point ICameraSettingsForm.Location
        {
            get { return this.Location; }
            set { this.Location = value; }
        }

        bool ICameraSettingsForm.Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }

        void ICameraSettingsForm.Show()
        {
            base.Show();
        }

        void ICameraSettingsForm.Close()
        {
            this.Close();
        }
    }
}
