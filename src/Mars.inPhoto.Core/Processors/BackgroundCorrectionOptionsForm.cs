/*
 * Dialog that edits the shared background-correction settings. The constructor loads the presets,
 * then copies the settings into the controls. Apply and OK write the controls back, save, and
 * raise SettingsChanged. Cancel only closes the form, so earlier Apply clicks stay saved.
 */
using System;
using System.Windows.Forms;
using BackgroundCorrection;
using BackgroundCorrection.Properties;
using Mars.Common.Tools;

namespace Mars.inPhoto.Core.Processors
{
  public partial class BackgroundCorrectionOptionsForm : Form
  {
    readonly Settings settings;
    /// <summary>
    /// Starts with an empty handler, so it can be invoked without a null check.
    /// </summary>
    event Action settingsChanged = () => {};

    public event Action SettingsChanged
    {
      add { settingsChanged += value; }
      remove { settingsChanged -= value; }
    }
    
    public BackgroundCorrectionOptionsForm(Settings settings)
    {
      InitializeComponent();
      this.settings = settings;
      
      // Presets must be loaded first, so ReadFromSettings can select one of them in the combo box.
      InitPresets();
      ReadFromSettings();
    }

    void InitPresets()
    {
      cmbPreset.Items.AddRange(CorrectionPreset.Presets.ToObjectArray());
    }
    
    void ReadFromSettings()
    {
      chkProcessingEnabled.Checked = settings.Enabled;
      grpProcessingMode.Enabled = settings.Enabled;
      rbNormalization.Checked = settings.Mode == (int)BackgroundCorrectionMode.Normalization;
      rbWhitebalance.Checked = settings.Mode == (int)BackgroundCorrectionMode.WhiteBalance;
      cmbPreset.SelectedItem = CorrectionPreset.FindByName(settings.Preset);
      chkProcessOnPreview.Checked = settings.ProcessPreview;
    }

    void ApplySettings()
    {
      settings.Enabled = chkProcessingEnabled.Checked;
      // Any state other than Normalization checked is stored as WhiteBalance.
      settings.Mode = (int)(rbNormalization.Checked ? BackgroundCorrectionMode.Normalization : BackgroundCorrectionMode.WhiteBalance);
      settings.Preset = ((CorrectionPreset)cmbPreset.SelectedItem).Name;
      settings.ProcessPreview = chkProcessOnPreview.Checked;
      settings.Save();
      // Raised after Save, so listeners see values that have already been saved.
      settingsChanged();
    }
    
    void btnCancel_Click(object sender, EventArgs e)
    {
      Close();
    }

    void btnOk_Click(object sender, EventArgs e)
    {
      ApplySettings();
      Close();
    }

    void btnApply_Click(object sender, EventArgs e)
    {
      ApplySettings();
    }
    
    void chkProcessingEnabled_CheckedChanged(object sender, EventArgs e)
    {
      // Unchecking Enabled greys out the whole mode group. The values stay as they were.
      grpProcessingMode.Enabled = chkProcessingEnabled.Checked;
    }
    
    void CorrectionModeChanged(object sender, EventArgs e)
    {
      // The preset applies only in white-balance mode, matching how the processor picks its gains.
      cmbPreset.Enabled = rbWhitebalance.Checked;
    }
  }
}
