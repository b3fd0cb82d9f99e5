namespace Mars.inPhoto.Core.Processors
{
  partial class BackgroundCorrectionOptionsForm
  {
    System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackgroundCorrectionOptionsForm));
      this.grpProcessingMode = new System.Windows.Forms.GroupBox();
      this.lblGain = new System.Windows.Forms.Label();
      this.cmbPreset = new System.Windows.Forms.ComboBox();
      this.chkProcessOnPreview = new System.Windows.Forms.CheckBox();
      this.rbNormalization = new System.Windows.Forms.RadioButton();
      this.rbWhitebalance = new System.Windows.Forms.RadioButton();
      this.chkProcessingEnabled = new System.Windows.Forms.CheckBox();
      this.btnApply = new System.Windows.Forms.Button();
      this.btnOk = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.grpProcessingMode.SuspendLayout();
      this.SuspendLayout();
      // 
      // grpProcessingMode
      // 
      resources.ApplyResources(this.grpProcessingMode, "grpProcessingMode");
      this.grpProcessingMode.Controls.Add(this.lblGain);
      this.grpProcessingMode.Controls.Add(this.cmbPreset);
      this.grpProcessingMode.Controls.Add(this.chkProcessOnPreview);
      this.grpProcessingMode.Controls.Add(this.rbNormalization);
      this.grpProcessingMode.Controls.Add(this.rbWhitebalance);
      this.grpProcessingMode.Name = "grpProcessingMode";
      this.grpProcessingMode.TabStop = false;
      // 
      // lblGain
      // 
      resources.ApplyResources(this.lblGain, "lblGain");
      this.lblGain.Name = "lblGain";
      // 
      // cmbPreset
      // 
      this.cmbPreset.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbPreset.FormattingEnabled = true;
      resources.ApplyResources(this.cmbPreset, "cmbPreset");
      this.cmbPreset.Name = "cmbPreset";
      // 
      // chkProcessOnPreview
      // 
      resources.ApplyResources(this.chkProcessOnPreview, "chkProcessOnPreview");
      this.chkProcessOnPreview.Name = "chkProcessOnPreview";
      this.chkProcessOnPreview.UseVisualStyleBackColor = true;
      // 
      // rbNormalization
      // 
      resources.ApplyResources(this.rbNormalization, "rbNormalization");
      this.rbNormalization.Name = "rbNormalization";
      this.rbNormalization.TabStop = true;
      this.rbNormalization.UseVisualStyleBackColor = true;
      this.rbNormalization.CheckedChanged += new System.EventHandler(this.CorrectionModeChanged);
      // 
      // rbWhitebalance
      // 
      resources.ApplyResources(this.rbWhitebalance, "rbWhitebalance");
      this.rbWhitebalance.Name = "rbWhitebalance";
      this.rbWhitebalance.TabStop = true;
      this.rbWhitebalance.UseVisualStyleBackColor = true;
      // 
      // chkProcessingEnabled
      // 
      resources.ApplyResources(this.chkProcessingEnabled, "chkProcessingEnabled");
      this.chkProcessingEnabled.Name = "chkProcessingEnabled";
      this.chkProcessingEnabled.UseVisualStyleBackColor = true;
      this.chkProcessingEnabled.CheckedChanged += new System.EventHandler(this.chkProcessingEnabled_CheckedChanged);
      // 
      // btnApply
      // 
      resources.ApplyResources(this.btnApply, "btnApply");
      this.btnApply.Name = "btnApply";
      this.btnApply.UseVisualStyleBackColor = true;
      this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
      // 
      // btnOk
      // 
      resources.ApplyResources(this.btnOk, "btnOk");
      this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOk.Name = "btnOk";
      this.btnOk.UseVisualStyleBackColor = true;
      this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // BackgroundCorrectionOptionsForm
      // 
      this.AcceptButton = this.btnOk;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOk);
      this.Controls.Add(this.btnApply);
      this.Controls.Add(this.chkProcessingEnabled);
      this.Controls.Add(this.grpProcessingMode);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "BackgroundCorrectionOptionsForm";
      this.ShowInTaskbar = false;
      this.grpProcessingMode.ResumeLayout(false);
      this.grpProcessingMode.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    System.Windows.Forms.GroupBox grpProcessingMode;
    System.Windows.Forms.CheckBox chkProcessingEnabled;
    System.Windows.Forms.Button btnApply;
    System.Windows.Forms.Button btnOk;
    System.Windows.Forms.Button btnCancel;
    System.Windows.Forms.RadioButton rbNormalization;
    System.Windows.Forms.RadioButton rbWhitebalance;
    System.Windows.Forms.CheckBox chkProcessOnPreview;
    System.Windows.Forms.Label lblGain;
    System.Windows.Forms.ComboBox cmbPreset;
  }
}
