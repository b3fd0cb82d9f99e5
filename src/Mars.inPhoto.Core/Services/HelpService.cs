/*
 * Help functions for the main form: opening the language-specific compiled help file from the
 * application folder, and building and showing an error report with the configuration files
 * attached.
 */
namespace Mars.inPhoto.Core.Services
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    using global::Mars.Common;
    using global::Mars.Common.Exceptions;
    using global::Mars.Common.Tools;
    using global::Mars.inPhoto.Core.Properties;
    using global::Mars.inPhoto.Core.UI;

    internal class HelpService : IHelpService
    {
        private readonly Control parent;

        private readonly IMessagingService messagingService;

        public HelpService(IMainForm form, IMessagingService messagingService)
        {
            // The form passed in must be a Control, as this cast requires; it is the parent passed
            // to Help.ShowHelp.
            this.parent = (Control)form;
            this.messagingService = messagingService;
        }

        public void ShowHelpContent()
        {
            // The file name joins the product name without spaces and the selected language id, so
            // "A B" with id "en" gives "AB_en.chm". If the file is missing, an info message shows
            // the full path instead.
            string helpFile = string.Format(
                "{0}_{1}.chm",
                AppInfo.ProductName.Replace(" ", string.Empty),
                Languages.SelectedId);
            string helpFilePathName = IOUtils.CombinePath(Application.StartupPath, helpFile);

            if (File.Exists(helpFilePathName))
            {
                Help.ShowHelp(this.parent, helpFilePathName);
            }
            else
            {
                this.messagingService.Info(string.Format(Resources.Main_HelpFileNotFound, helpFilePathName));
            }
        }

        public void SendErrorReport()
        {
            var report = this.CreateErrorReport();

            using (var dialog = new ErrorReportDialog(report))
            {
                dialog.ShowDialog();
            }
        }

        public ErrorReport CreateErrorReport()
        {
            List<string> configFiles = AppInfo.ConfigFiles.ToList<string>();
            return new ErrorReport(AppInfo.ProductName, AppInfo.SerialNumber, null, configFiles, null, false);
        }
    }
}
