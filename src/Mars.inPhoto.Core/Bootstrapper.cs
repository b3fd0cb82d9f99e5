/*
 * Runs application start-up. If another instance is already running, it forwards the command line
 * to that instance and exits; otherwise it starts logging and messaging, selects the language,
 * checks the license and runs the main form's message loop. Because they are injected as Lazy, the
 * presenter and main form are built only on the primary path, after the protection check. Once the
 * try block is entered, the finally block stops both messengers and the exception handler, whether
 * the loop ends normally, the protection check fails or start-up throws.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Mars.Common;
using Mars.Common.Exceptions;
using Mars.Common.Logging;
using Mars.Common.Tools;
using Mars.inPhoto.Core.CommandLine;
using Mars.inPhoto.Core.Messaging;
using Mars.inPhoto.Core.Messaging.Twain;
using Mars.inPhoto.Core.Protection;
using Mars.inPhoto.Core.UI;
using Microsoft.Win32;
using Settings = Mars.inPhoto.Core.Properties.Settings;
using Application = System.Windows.Forms.Application;

namespace Mars.inPhoto.Core
{
    public class Bootstrapper
    {
        private readonly ICommandLineService cmdLine;
        private readonly Lazy<IInphotoMessenger> messenger;
        private readonly ApplicationInformation appInfo;
        private readonly Lazy<IMainFormPresenter> presenter;
        private readonly Lazy<IMainForm> mainForm;

        public Bootstrapper(ICommandLineService cmdLine,
                            Lazy<IInphotoMessenger> messenger,
                            ApplicationInformation appInfo,
                            Lazy<IMainFormPresenter> presenter,
                            Lazy<IMainForm> mainForm)
        {
            this.cmdLine = cmdLine;
            this.messenger = messenger;
            this.appInfo = appInfo;
            this.presenter = presenter;
            this.mainForm = mainForm;
        }

        public void Run()
        {
            // AppInfo is initialized first because its ConfigFiles and ProtectionCode are used
            // further down.
            appInfo.Initialize();

            if (IsAlreadyRunning())
            {
                // The secondary instance sends its parameters with Activate set to true and then
                // returns without creating any UI.
                SendCommandsToRunningInstance(true);
                return;
            }

            // Changing the working directory to the startup path makes relative paths resolve
            // against the executable's folder.
            SetCurrentDirectory();
            UnhandledExceptionsHandler.Start(appInfo.ConfigFiles);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            StartLog();
            TwainMessenger.Instance.Start();
            messenger.Value.Start();

            try
            {
                SetLanguage();

                // A failed protection check ends Run before the form is shown. The finally block
                // still stops the services.
                if (!CheckProtection())
                {
                    return;
                }

                presenter.Value.SetMainForm(mainForm.Value);
                InitCmdLineProfile();
                // This send comes after the presenter has its form and after InitCmdLineProfile,
                // so the parameters sent already include any profile taken from the settings.
                SendCommandsToRunningInstance(false);

                Application.Run((Form)mainForm.Value);
            }
            finally
            {
                messenger.Value.Stop();
                TwainMessenger.Instance.NotifyTwainClose();
                TwainMessenger.Instance.Stop();
                UnhandledExceptionsHandler.Stop();
            }
        }

        private void StartLog()
        {
            Log.Init();
            Log.InfoFormat("Started");

            Log.InfoFormat("Product: {0} v{1}, exe version {2}",
                            AppInfo.ProductName,
                            AppInfo.Version,
                            Assembly.GetEntryAssembly().GetName().Version.ToString());
            string os = Environment.Is64BitOperatingSystem ? "x64" : "x32";
            Log.InfoFormat("OS: {0} - {1}", Environment.OSVersion.ToString(), os);
            Log.InfoFormat("Locale: {0} ({1})", CultureInfo.InstalledUICulture.EnglishName, CultureInfo.InstalledUICulture);
        }

        /// <summary>
        /// The language is chosen in this order: Settings.Default.Language, then the registry
        /// "Language" value, then "en". For example, an empty setting and a blank registry value
        /// give "en".
        /// </summary>
        private static void SetLanguage()
        {
            Languages.LoadList();
            string localizations = string.Join(", ", Languages.GetList().Select(c => c.ToString()));
            Log.InfoFormat("Localizations found: {0}", localizations);

            string lang = Settings.Default.Language;
            if (string.IsNullOrEmpty(lang))
            {
                using (RegistryKey appKey = AppInfo.OpenAppRegKey())
                {
                    string registryLanguage = appKey.GetValue("Language") as string;
                    lang = !string.IsNullOrWhiteSpace(registryLanguage) ? registryLanguage : "en";
                }
            }
            Languages.SelectedId = lang;
        }

        private bool CheckProtection()
        {
            ProtectionStatus.AppCode = appInfo.ProtectionCode;
            // DemoMode is set to true before ActivationCheck.Handle runs. The flag as read after
            // Handle decides whether the serial number gets the "DEMO " prefix.
            ProtectionStatus.DemoMode = true;
            bool isLicensedKey = ActivationCheck.Handle(cmdLine.CommandLine);
            AppInfo.SerialNumber = ProtectionStatus.DemoMode ? "DEMO " : "";
            AppInfo.SerialNumber += ActivationCheck.SerialNumber;
            return isLicensedKey;
        }

        private static void SetCurrentDirectory()
        {
            Directory.SetCurrentDirectory(Application.StartupPath);
        }

        private void InitCmdLineProfile()
        {
            // The stored profile fills in only when the command line has none, so a profile given
            // on the command line always wins.
            if (!Settings.Default.Profile.IsNullOrEmpty() && cmdLine.Parameters.Profile.IsNullOrEmpty())
            {
                cmdLine.Parameters.Profile = Settings.Default.Profile;
            }
        }

        private bool IsAlreadyRunning()
        {
            return messenger.Value.IsSecondaryInstance();
        }

        private void SendCommandsToRunningInstance(bool activate)
        {
            cmdLine.Parameters.Activate = activate;
            messenger.Value.SendCommandLine(cmdLine.Parameters);
        }
    }
}
