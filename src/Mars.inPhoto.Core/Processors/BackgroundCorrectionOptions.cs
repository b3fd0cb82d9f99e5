/*
 * Opens the background-correction options window over the main form, and calls the given callback
 * each time the form reports saved settings.
 */
using System;
using System.Windows.Forms;

using Mars.Common;
using Mars.inPhoto.Core.UI;

namespace Mars.inPhoto.Core.Processors
{
  public class BackgroundCorrectionOptions : IBackgroundCorrectionOptions, IService
  {
    readonly IWin32Window owner;

    public BackgroundCorrectionOptions(IMainForm owner)
    {
      // This is null if the main form is not an IWin32Window, and Show then opens the form without
      // an owner.
      this.owner = owner as IWin32Window;
    }
    
    public void Show(Action applySettings)
    {
      // A new non-modal form is created on each call, bound to the shared Settings.Default.
      var form = new BackgroundCorrectionOptionsForm(BackgroundCorrection.Properties.Settings.Default);
      form.SettingsChanged += applySettings;
      form.Show(owner);
    }
  }
}
