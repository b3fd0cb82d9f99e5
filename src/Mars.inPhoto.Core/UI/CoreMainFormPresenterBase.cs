namespace Mars.inPhoto.Core.UI
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Linq;
    using System.Reactive;
    using System.Reactive.Concurrency;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using System.Windows.Forms;

    using Mars.Common;
    using Mars.Common.Controls;
    using Mars.Common.Exceptions;
    using Mars.Common.Logging;
    using Mars.Common.Messaging;
    using Mars.Common.Tools;
    using Mars.inPhoto.Core.CaptureDestinations;
    using Mars.inPhoto.Core.Concurrency;
    using ControlScheduler = Mars.inPhoto.Core.Concurrency.ControlScheduler;
    using Mars.inPhoto.Core.Messaging.Twain;
    using Mars.inPhoto.Core.Options;
    using Mars.inPhoto.Core.Processing;
    using Mars.inPhoto.Core.Profiles;
    using Mars.inPhoto.Core.Properties;
    using Mars.inPhoto.Core.Protection;
    using Mars.inPhoto.Core.Services;

    using Autofac;

    using Voice;

    using ImageProcessorModule;

    /// <summary>
    /// The main form presenter base.
    /// </summary>
    [ServiceMeta(Shared = true)]
    public abstract class CoreMainFormPresenterBase : IService, IMainFormPresenter, Mars.inPhoto.Core.Messaging.IMessageHandler, ICaptureCommandsHandler
    {
        /// <summary>
        /// Main menu item lists.
        /// </summary>
        protected List<MenuItemAdapter> menuItems;

        /// <summary>
        /// The mi admin lock settings.
        /// </summary>
        protected MenuItemAdapter miAdminLockSettings;

        /// <summary>
        /// The mi admin password.
        /// </summary>
        protected MenuItemAdapter miAdminPassword;

        /// <summary>
        /// The mi capture to twain.
        /// </summary>
        protected MenuItemAdapter miCaptureToTwain;

        /// <summary>
        /// The mi capture to file.
        /// </summary>
        protected MenuItemAdapter miCaptureToFile;

        /// <summary>
        /// The mi capture to clipboard.
        /// </summary>
        protected MenuItemAdapter miCaptureToClipboard;

        /// <summary>
        /// The mi window mode.
        /// </summary>
        protected MenuItemAdapter miWindowMode;

        /// <summary>
        /// The mi compact mode.
        /// </summary>
        protected MenuItemAdapter miCompactMode;

        /// <summary>
        /// The mi new profile.
        /// </summary>
        protected MenuItemAdapter miNewProfile;

        /// <summary>
        /// The mi update profile.
        /// </summary>
        protected MenuItemAdapter miUpdateProfile;

        /// <summary>
        /// The mi profile manager.
        /// </summary>
        protected MenuItemAdapter miProfileManager;

        /// <summary>
        /// The mi options.
        /// </summary>
        protected MenuItemAdapter miOptions;

        /// <summary>
        /// The mi processing settings.
        /// </summary>
        protected MenuItemAdapter miProcessingSettings;

        /// <summary>
        /// The mi lock on exit.
        /// </summary>
        protected MenuItemAdapter miLockOnExit;

        /// <summary>
        /// The btn capture to twain.
        /// </summary>
        protected CommandLink btnCaptureToTwain;

        /// <summary>
        /// The btn capture to file.
        /// </summary>
        protected CommandLink btnCaptureToFile;

        /// <summary>
        /// The btn processing settings.
        /// </summary>
        protected CommandLink btnProcessingSettings;

        /// <summary>
        /// The btn close.
        /// </summary>
        protected CommandLink btnClose;

        /// <summary>
        /// The btn select profile.
        /// </summary>
        protected CommandLink btnSelectProfile;

        /// <summary>
        /// The btn capture to clipboard.
        /// </summary>
        protected CommandLink btnCaptureToClipboard;

        /// <summary>
        /// The commands panel.
        /// </summary>
        protected CommandsPanel commandsPanel;

        /// <summary>
        /// The main form.
        /// </summary>
        protected IMainForm mainForm;

        /// <summary>
        /// The main panel.
        /// </summary>
        protected Control mainPanel;

        /// <summary>
        /// Size of main form without main panel.
        /// </summary>
        protected Size sizeWithoutMainPanel;

        /// <summary>
        /// Mode that was started on form open.
        /// Needed to close the app when in TWAIN mode
        /// </summary>
        private ApplicationMode startedMode = ApplicationMode.Standalone;

        /// <summary>
        /// Current mode of the application.
        /// </summary>
        private ApplicationMode appMode = ApplicationMode.Standalone;

        /// <summary>
        /// The is compact mode.
        /// </summary>
        protected bool isCompactMode;

        /// <summary>
        /// The profile name.
        /// </summary>
        private string profileName;

        /// <summary>
        /// Observable for knowing when capture is completed
        /// </summary>
        private readonly IObservable<Unit> captureCompleted;

        /// <summary>
        /// The window state.
        /// </summary>
        protected readonly Subject<FormWindowState> windowState = new Subject<FormWindowState>();

        /// <summary>
        /// The is capturing.
        /// </summary>
        protected readonly Subject<bool> isCapturing = new Subject<bool>();

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreMainFormPresenterBase"/> class.
        /// </summary>
        protected CoreMainFormPresenterBase()
        {
            // Emits each time isCapturing turns false. Repeated false values emit once, and the
            // first value always passes DistinctUntilChanged, so an initial false also emits.
            this.captureCompleted = this.isCapturing
                .DistinctUntilChanged()
                .Where(x => !x)
                .Select(_ => Unit.Default);
        }

        /// <summary>
        /// Gets a value indicating whether is capture enabled.
        /// </summary>
        protected abstract bool IsCaptureEnabled { get; }

        /// <summary>
        /// The build main menu.
        /// </summary>
        protected abstract void BuildMainMenu();

        /// <summary>
        /// The create main panel.
        /// </summary>
        /// <returns>
        /// The <see cref="Control"/>.
        /// </returns>
        protected abstract Control CreateMainPanel();

        /// <summary>
        /// The get buttons.
        /// </summary>
        /// <returns>
        /// The <see cref="List"/>.
        /// </returns>
        protected abstract List<ButtonInfo> GetButtons();

        /// <summary>
        /// The start.
        /// </summary>
        protected abstract void Start();

        /// <summary>
        /// The on options click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        protected abstract void OnOptionsClick(object sender, EventArgs e);

        /// <summary>
        /// The compact mode changed.
        /// </summary>
        protected abstract void CompactModeChanged();

        /// <summary>
        /// The update interface.
        /// </summary>
        /// <param name="enable">
        /// The enable.
        /// </param>
        protected abstract void UpdateInterface(bool enable);

        /// <summary>
        /// The capture image.
        /// </summary>
        /// <param name="destination">
        /// The destination.
        /// </param>
        protected abstract void CaptureImage(ICaptureDestination destination);

        /// <summary>
        /// The on capture before.
        /// </summary>
        protected abstract void OnCaptureBefore();

        /// <summary>
        /// The on capture after.
        /// </summary>
        protected abstract void OnCaptureAfter();

        /// <summary>
        /// Gets or sets the icon.
        /// </summary>
        public Icon Icon { get; set; }

        /// <summary>
        /// Gets or sets the busy indicator.
        /// </summary>
        public IBusyIndicatorService BusyIndicator { get; set; }

        /// <summary>
        /// Gets or sets the ui scheduler.
        /// </summary>
        public IScheduler UIScheduler { get; set; }

        /// <summary>
        /// Gets or sets the messaging service.
        /// </summary>
        public IMessagingService MessagingService { get; set; }

        /// <summary>
        /// Gets or sets the authorization service.
        /// </summary>
        public IAuthorizationService AuthService { get; set; }

        /// <summary>
        /// Gets or sets the profiles ui.
        /// </summary>
        public IProfilesUI ProfilesUI { get; set; }

        /// <summary>
        /// Gets or sets the help service factory.
        /// </summary>
        public Func<IHelpService> HelpServiceFactory { get; set; }

        /// <summary>
        /// Gets or sets the updater service factory.
        /// </summary>
        public Func<IUpdaterService> UpdaterServiceFactory { get; set; }

        /// <summary>
        /// Gets or sets the about service factory.
        /// </summary>
        public Func<IAboutService> AboutServiceFactory { get; set; }

        /// <summary>
        /// The options service factory.
        /// </summary>
        public Func<IOptionsService> OptionsServiceFactory { get; set; }

        /// <summary>
        /// Gets or sets the voice service.
        /// </summary>
        public IVoiceService VoiceService { get; set; }

        /// <summary>
        /// Gets or sets the file capture destination.
        /// </summary>
        /// <value>
        /// The file capture destination.
        /// </value>
        public FileCaptureDestination FileCaptureDestination { get; set; }

        /// <summary>
        /// Gets or sets the twain capture destination.
        /// </summary>
        /// <value>
        /// The twain capture destination.
        /// </value>
        public TwainCaptureDestination TwainCaptureDestination { get; set; }

        /// <summary>
        /// Gets or sets the clipboard capture destination.
        /// </summary>
        /// <value>
        /// The clipboard capture destination.
        /// </value>
        public ClipboardCaptureDestination ClipboardCaptureDestination { get; set; }

        /// <summary>
        /// Gets a value indicating whether is in twain mode.
        /// </summary>
        protected bool IsTwainMode
        {
            get
            {
                return this.appMode == ApplicationMode.TWAIN;
            }
        }

        /// <summary>
        /// Gets an observable indicating that capture is in progress,
        /// or that capture is complete
        /// </summary>
        public IObservable<bool> IsCapturing
        {
            get
            {
                return isCapturing;
            }
        }

        /// <summary>
        /// Gets an observable indicating that capture was completed
        /// </summary>
        public IObservable<Unit> CaptureCompleted
        {
            get
            {
                return captureCompleted;
            }
        }

        /// <summary>
        /// Indicates if MainForm is visible
        /// </summary>
        protected bool IsMainFormVisible
        {
            // A minimized form still has Visible true, so the window state is checked as well.
            get { return mainForm.Visible && mainForm.WindowState != FormWindowState.Minimized; }
        }

        /// <inheritdoc />
        public bool IsCaptureToFileEnabled
        {
            // The same Enabled flag that gates CaptureToFile.
            get { return this.miCaptureToFile.Enabled; }
        }

        /// <inheritdoc />
        public bool IsCaptureToTwainEnabled
        {
            get { return this.miCaptureToTwain.Enabled; }
        }

        /// <summary>
        /// The on twain start.
        /// </summary>
        private void OnTwainStart()
        {
            // needed to avoid the case where TWAIN:Capture is sent immediately after TWAIN:Start
            UIScheduler.Schedule(() => this.ChangeAppMode(ApplicationMode.TWAIN));
        }

        /// <summary>
        /// The on twain end.
        /// </summary>
        private void OnTwainEnd()
        {
            // Once terminating, the mode is left alone. Switching back to Standalone could reach
            // CloseMainForm a second time through ChangeAppMode.
            if (this.appMode == ApplicationMode.Terminating)
            {
                return;
            }

            // Queued on UIScheduler, as OnTwainStart is, so both mode changes are applied in
            // arrival order.
            UIScheduler.Schedule(() => this.ChangeAppMode(ApplicationMode.Standalone));
        }

        /// <summary>
        /// The on unexpected twain end.
        /// </summary>
        private void OnUnexpectedTwainEnd()
        {
            // An open image processor form means the transfer had not finished. The error is
            // reported and the form closed before normal end handling runs.
            if (GetOpenImageProcessorForm() != null)
            {
                Log.Error("'TwainEnd' event was received before TWAIN Transfer was done. Current capture operation will be aborted.");
                this.MessagingService.Error(Resources.UnexpectedTwainEnd);
                CloseImageProcessorForm();
            }

            this.OnTwainEnd();
        }

        /// <summary>
        /// The change app mode.
        /// </summary>
        /// <param name="mode">
        /// The mode.
        /// </param>
        private void ChangeAppMode(ApplicationMode mode)
        {
            Mars.Common.Logging.Log.DebugFormat("Changing AppMode to {0}", Enum.GetName(typeof(ApplicationMode), mode));

            this.appMode = mode;

            // TWAIN capture needs both TWAIN mode and the subclass's capture permission, and it is
            // re-evaluated on every mode change.
            var isTwainEnabled = this.IsTwainMode && this.IsCaptureEnabled;

            this.miCaptureToTwain.Enabled = this.btnCaptureToTwain.Enabled = isTwainEnabled;

            // A process started as a TWAIN source closes once its session returns to Standalone,
            // if CloseOnCapture is set. startedMode is only ever set to TWAIN by SetTwainMode.
            if (this.startedMode == ApplicationMode.TWAIN && this.appMode == ApplicationMode.Standalone && Settings.Default.CloseOnCapture)
            {
                this.CloseMainForm();
            }
        }

        /// <inheritdoc />
        public void Activate()
        {
            // Showing is queued on UIScheduler instead of running inline.
            this.UIScheduler.Schedule(this.ShowMainForm);
        }
        
        /// <inheritdoc />
        public void Capture()
        {
            // Capture requires this instance to be a MainFormPresenterBase; any other subclass
            // throws InvalidCastException here. With no camera connected, it waits for the first
            // PreviewStarted, and Take(1) keeps that to a single capture.
            var controller = ((MainFormPresenterBase)this).ApplicationController;
            (controller.IsCameraConnected ? Observable.Return(Unit.Default) : controller.PreviewStarted.Take(1))
                .ObserveOn(this.UIScheduler)
                .Subscribe(_ => this.CaptureInCurrentMode());
        }

        /// <inheritdoc />
        public void Shutdown()
        {
            // The image processor form is closed before the message loop is asked to exit.
            CloseImageProcessorForm();
            Application.Exit();
        }

        /// <summary>
        /// The close image processor form.
        /// </summary>
        private static void CloseImageProcessorForm()
        {
            var form = GetOpenImageProcessorForm();
            if (form != null)
            {
                // Close goes through a scheduler bound to the form itself instead of being called
                // directly.
                new ControlScheduler(form).ScheduleAndWait(form.Close);
            }
        }

        /// <summary>
        /// The get open image processor form.
        /// </summary>
        /// <returns>
        /// The <see cref="ImageProcessorForm"/>.
        /// </returns>
        private static ImageProcessorForm GetOpenImageProcessorForm()
        {
            // Returns null when none is open. SingleOrDefault throws InvalidOperationException if
            // more than one is open.
            return Application.OpenForms.OfType<ImageProcessorForm>().SingleOrDefault();
        }

        /// <summary>
        /// The show main form.
        /// </summary>
        private void ShowMainForm()
        {
            // Show is called only when hidden, but the app is brought to front in both cases.
            if (!mainForm.Visible)
            {
                mainForm.Show();
            }

            UnmanagedUtilities.BringAppToFront(mainForm.Handle);
        }

        /// <inheritdoc />
        public void SetTwainMode()
        {
            // startedMode is set only here. ChangeAppMode relies on it to close the app when a
            // TWAIN session ends.
            this.appMode = startedMode = ApplicationMode.TWAIN;
        }

        /// <inheritdoc />
        public void SetShouldCapture()
        {
            Capture();
        }

        /// <inheritdoc />
        public void SetMainForm(IMainForm form)
        {
            // mainForm must be set first, because every following step uses it. Controls are built
            // before the subscriptions, whose handlers touch menu items and buttons.
            this.mainForm = form;
            this.InitControls();
            this.InitTextAndIcon();
            this.SubscribeToSettingsChanges();
            this.SubscribeToMainFormEvents();
            this.SubscribeToTwainEvents();
        }

        /// <summary>
        /// The subscribe to main form events.
        /// </summary>
        protected virtual void SubscribeToMainFormEvents()
        {
            mainForm.Load += OnLoad;
            mainForm.Shown += OnShown;
            mainForm.FormClosing += OnFormClosing;
            mainForm.FormClosed += OnFormClosed;
            mainForm.VisibleChanged += OnFormVisibleChanged;
            mainForm.SizeChanged += OnSizeChanged;
        }

        /// <summary>
        /// The subscribe to twain events.
        /// </summary>
        private void SubscribeToTwainEvents()
        {
            // The handlers are attached to the shared TwainMessenger instance and never removed.
            TwainMessenger.Instance.TwainStart += (s, e) => this.OnTwainStart();
            TwainMessenger.Instance.TwainEnd += (s, e) => this.OnTwainEnd();
            TwainMessenger.Instance.UnexpectedTwainEnd += (s, e) => this.OnUnexpectedTwainEnd();
        }

        /// <summary>
        /// The subscribe to settings changes.
        /// </summary>
        private void SubscribeToSettingsChanges()
        {
            // subscribe to events of changed profile name
            // ProfileUpdated event may have and empty profile name
            // this means the profile was not renamed and old name should be used
            Observable.FromEventPattern<EventArgs<string>>(h => CoreModuleAppSettings.ProfileChanged += h, h => CoreModuleAppSettings.ProfileChanged -= h)
                .Select(args => args.EventArgs.Data)
                .ObserveOn(UIScheduler)
                .Subscribe(ProfileChanged);
            Observable.FromEventPattern<EventArgs<string>>(h => CoreModuleAppSettings.ProfileUpdated += h, h => CoreModuleAppSettings.ProfileUpdated -= h)
                .Select(args => args.EventArgs.Data)
                .Where(name => this.profileName == name)
                .ObserveOn(UIScheduler)
                .Subscribe(_ => this.CurrentProfileUpdated());

            // Settings are saved together with the profile being saved.
            Observable.FromEventPattern(h => CoreModuleAppSettings.ProfileSaving += h, h => CoreModuleAppSettings.ProfileSaving -= h)
                .ObserveOn(UIScheduler)
                .Subscribe(_ => this.ProfileSaving());

            // Unsaved changes to the latest profile put a '*' after its name.
            Observable.FromEventPattern(h => CoreModuleAppSettings.LatestProfileModified += h, h => CoreModuleAppSettings.LatestProfileModified -= h)
                .ObserveOn(UIScheduler)
                .Subscribe(_ => this.ProfileModified());

            // subscribe for profile reset event
            Observable.FromEventPattern<PropertyChangedEventArgs>(Settings.Default, "PropertyChanged")
                .Where(e => e.EventArgs.PropertyName == "Profile")
                .ObserveOn(UIScheduler)
                .Select(_ => Settings.Default.Profile)
                .Where(string.IsNullOrEmpty)
                .Subscribe(_ => this.CurrentProfileReset());

            // Re-applies button borders whenever the TouchscreenInterface setting changes.
            Observable.FromEventPattern<PropertyChangedEventArgs>(Settings.Default, "PropertyChanged")
                .Where(e => e.EventArgs.PropertyName == "TouchscreenInterface")
                .ObserveOn(UIScheduler)
                .Subscribe(_ => this.ApplyTouchscreenInterface());
        }

        /// <summary>
        /// The init controls.
        /// </summary>
        private void InitControls()
        {
            // CustomizeUI runs last so overrides see the menus, panel and buttons already in
            // place. BuildButtons needs RightPanel and applies the touchscreen setting to the
            // panel it creates.
            this.BuildMainMenu();
            this.BuildTrayMenu();
            this.InitMainPanel();
            this.BuildButtons();
            this.CustomizeUI(this.mainForm);
        }

        /// <summary>
        /// The init main panel.
        /// </summary>
        protected virtual void InitMainPanel()
        {
            this.mainPanel = CreateMainPanel();
            this.mainForm.MainPanel.Controls.Add(this.mainPanel);
            // Added after the main panel is in MainPanel, since both are passed in.
            this.VoiceService.AddCountDownControl(mainForm.MainPanel, mainPanel);
        }

        /// <summary>
        /// The build tray menu.
        /// </summary>
        private void BuildTrayMenu()
        {
            mainForm.TrayMenu.Items.Add(Resources.Tray_Restore, null, OnRestoreClick);
            mainForm.TrayMenu.Items.Add(new ToolStripSeparator());
            mainForm.TrayMenu.Items.Add(Resources.Tray_Close, null, OnExitClick);

            // Double-clicking the tray icon does the same as the Restore item.
            mainForm.TrayIcon.DoubleClick += OnRestoreClick;
        }

        /// <summary>
        /// The customize ui.
        /// </summary>
        /// <param name="mainForm">
        /// The main form.
        /// </param>
        protected virtual void CustomizeUI(IMainForm mainForm)
        {
        }

        /// <summary>
        /// The init text and icon.
        /// </summary>
        private void InitTextAndIcon()
        {
            // The form and the tray share one icon and one title.
            mainForm.Icon = mainForm.TrayIcon.Icon = Icon;

            var text = AppInfo.ProductName;

            // add "Demo" text to all titles if the app is not activated
            if (ProtectionStatus.DemoMode)
            {
                text = text + " - " + TxtRes.DemoMode;
            }

            mainForm.Text = mainForm.TrayIcon.Text = text;
        }
        
        /// <summary>
        /// The build buttons.
        /// </summary>
        private void BuildButtons()
        {
            // Buttons are added in the order GetButtons returns them.
            this.commandsPanel = new CommandsPanel { Dock = DockStyle.Fill, Parent = this.mainForm.RightPanel };
            GetButtons().ForEach(x => this.commandsPanel.AddPanelButton(x.Caption, x.Handler, x.Configure));

            // Applied once here. Later changes come through the TouchscreenInterface
            // PropertyChanged subscription.
            ApplyTouchscreenInterface();
        }

        /// <summary>
        /// The apply touchscreen interface.
        /// </summary>
        private void ApplyTouchscreenInterface()
        {
            commandsPanel.BorderedButtons = Settings.Default.TouchscreenInterface;
        }

        /// <summary>
        /// The fix capture buttons text.
        /// </summary>
        protected void FixCaptureButtonsText()
        {
            // change capture buttons text if one of them is not visible
            if (this.btnCaptureToTwain.Visible)
            {
                // When only one capture button is visible, it gets the generic Capture header.
                // When both are visible, each names its destination.
                this.btnCaptureToTwain.HeaderText = this.btnCaptureToFile.Visible
                                                        ? Resources.Main_CaptureToTwain
                                                        : Resources.Main_Capture;
            }

            if (this.btnCaptureToFile.Visible)
            {
                this.btnCaptureToFile.HeaderText = this.btnCaptureToTwain.Visible
                                                       ? Resources.Main_CaptureToFile
                                                       : Resources.Main_Capture;
            }
        }

        /// <summary>
        /// Sets main form size and location depending on previous values
        /// </summary>
        protected virtual void ApplySettings()
        {
            // Point.IsEmpty is true for (0,0), so a stored origin counts as no stored location.
            // Negative coordinates are clamped: (-8,20) becomes (0,20).
            if (!Settings.Default.MainFormLocation.IsEmpty)
            {
                var location = Settings.Default.MainFormLocation;
                location.X = Math.Max(location.X, 0);
                location.Y = Math.Max(location.Y, 0);
                this.mainForm.Location = location;
            }

            // A stored size smaller than MinimumSize in either dimension is ignored. For example,
            // 300x200 against a minimum of 480x360 keeps the current size.
            if (!Settings.Default.MainFormSize.IsEmpty && Settings.Default.MainFormSize.Width >= mainForm.MinimumSize.Width
                && Settings.Default.MainFormSize.Height >= mainForm.MinimumSize.Height)
            {
                mainForm.Size = Settings.Default.MainFormSize;
            }

            // StoreWindowProperties never saves Minimized, so the form does not start minimized.
            mainForm.WindowState = Settings.Default.MainFormWindowState;

            // SetCompactMode returns early when the value is unchanged.
            SetCompactMode(Settings.Default.CompactMode);
        }

        /// <summary>
        /// The on load.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        protected virtual void OnLoad(object sender, EventArgs e)
        {
            this.mainPanel.MinimumSize = new Size(320, 240);

            // Chrome around the panel. For example, a form of 800x600 with a panel of 640x480
            // gives 160x120, so the form minimum becomes 480x360. This is measured before
            // ApplySettings resizes the form, and the minimum is set first because ApplySettings
            // checks the stored size against it.
            this.sizeWithoutMainPanel = new Size(mainForm.Size.Width - this.mainPanel.Width, mainForm.Size.Height - this.mainPanel.Height);
            this.mainForm.MinimumSize = this.sizeWithoutMainPanel + this.mainPanel.MinimumSize;

            ApplySettings();

            // Current lock values are applied once, then the subscriptions keep the menus in step
            // with later changes.
            this.LockedModeChanged(this.AuthService.LockedMode);
            this.LockOnExitChanged(this.AuthService.LockOnExit);

            this.AuthService.LockedModeChanged.Subscribe(LockedModeChanged);
            this.AuthService.LockOnExitChanged.Subscribe(LockOnExitChanged);

            BusyIndicator.SetParent(mainPanel);
        }

        /// <summary>
        /// The on shown.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        protected virtual void OnShown(object sender, EventArgs e)
        {
            // The wait cursor and loading indicator cover startup, and the finally block removes
            // them even when Start fails.
            mainForm.UseWaitCursor = true;
            var loadingIndicator = BusyIndicator.Show(Resources.Main_Loading);

            try
            {
                VoiceService.Start();
                this.Start();
            }
            catch (MarsException ex)
            {
                Log.Error(ex.ToString());
                this.MessagingService.Error(Resources.Main_FatalError);
                // After a MarsException, the update check and the window-state subscription are
                // skipped. Other exceptions propagate after the finally block.
                return;
            }
            finally
            {
                loadingIndicator.Dispose();
                mainForm.ResetWaitCursor();
            }

            // updates checking
            Observable.Start(() => this.UpdaterServiceFactory().CheckUpdate(true), UIScheduler);

            // windowState is a Subject with no replay, so size changes before this point are lost.
            // DistinctUntilChanged passes only real state changes.
            this.windowState.DistinctUntilChanged().Subscribe(this.WindowStateChanged);
        }

        /// <summary>
        /// The on exit click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="eventArgs">
        /// The event args.
        /// </param>
        protected void OnExitClick(object sender, EventArgs eventArgs)
        {
            this.ExitApplication();
        }

        /// <summary>
        /// The exit application.
        /// </summary>
        private void ExitApplication()
        {
            // Set before Close so OnFormClosing lets the form close instead of hiding it to the
            // tray.
            this.appMode = ApplicationMode.Terminating;
            this.CloseMainForm();
        }

        /// <summary>
        /// The close main form.
        /// </summary>
        protected void CloseMainForm()
        {
            this.mainForm.Close();
        }

        /// <summary>
        /// The on form closing.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            Mars.Common.Logging.Log.Debug("Closing main form");

            // The form really closes when the close was not started by the user, when HideToTray
            // is off, or when exit was already requested. Otherwise the close is cancelled and the
            // form goes to the tray.
            var exit = e.CloseReason != CloseReason.UserClosing || !Settings.Default.HideToTray || this.appMode == ApplicationMode.Terminating;
            if (exit)
            {
                // Later TWAIN end events see Terminating and skip the mode change.
                this.appMode = ApplicationMode.Terminating;
                return;
            }

            Mars.Common.Logging.Log.Debug("Hiding main form");

            e.Cancel = true;
            mainForm.TrayIcon.Visible = true;
            mainForm.Hide();
        }

        /// <summary>
        /// The on form closed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        protected virtual void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            Log.Debug("Main form closed");

            // Lock-on-exit handling runs before settings are saved.
            this.AuthService.HandleApplicationExit();
            this.SaveSettings();
        }

        /// <summary>
        /// The save settings.
        /// </summary>
        protected void SaveSettings()
        {
            // Window bounds are copied into Settings before Save writes them.
            StoreWindowProperties();
            Settings.Default.Save();
        }

        /// <summary>
        /// The on restore click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void OnRestoreClick(object sender, EventArgs e)
        {
            mainForm.Show();
        }

        /// <summary>
        /// The on form visible changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        protected virtual void OnFormVisibleChanged(object sender, EventArgs e)
        {
            // The tray icon is visible exactly when the form is hidden.
            mainForm.TrayIcon.Visible = !mainForm.Visible;

            // Hiding the form during a TWAIN session tells the TWAIN side the source closed.
            if (mainForm.Visible == false && this.IsTwainMode)
            {
                TwainMessenger.Instance.NotifyTwainClose();
            }
        }

        /// <summary>
        /// The window state changed.
        /// </summary>
        /// <param name="state">
        /// The state.
        /// </param>
        protected virtual void WindowStateChanged(FormWindowState state)
        {
        }

        /// <summary>
        /// The on size changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void OnSizeChanged(object sender, EventArgs e)
        {
            // Every resize pushes the state, and repeats are filtered downstream.
            this.windowState.OnNext(mainForm.WindowState);
            this.SizeChanged();
        }

        /// <summary>
        /// The size changed.
        /// </summary>
        protected virtual void SizeChanged()
        {
        }

        /// <summary>
        /// Saves window state and location to settings
        /// </summary>
        protected void StoreWindowProperties()
        {
            // Bounds are stored only outside Maximized, so the normal size and position survive a
            // maximized exit.
            if (mainForm.WindowState != FormWindowState.Maximized)
            {
                Settings.Default.MainFormLocation = mainForm.Location;
                Settings.Default.MainFormSize = mainForm.Size;
            }

            // Minimized is saved as Normal.
            Settings.Default.MainFormWindowState = mainForm.WindowState == FormWindowState.Minimized ? FormWindowState.Normal : mainForm.WindowState;
        }

        /// <summary>
        /// The show processing settings.
        /// </summary>
        protected void ShowProcessingSettings()
        {
            ImageProcessorModule.ImageProcessor.Configure();
        }

        /// <summary>
        /// Profile was changed event handler
        /// </summary>
        /// <param name="profileName">
        /// The profile name.
        /// </param>
        private void ProfileChanged(string profileName)
        {
            // Settings are re-applied before the new name is stored and shown.
            ApplySettings();
            this.profileName = profileName;
            this.ShowProfileName(false);
        }

        /// <summary>
        /// Updates made indicator near profile name
        /// </summary>
        /// <param name="isModified">
        /// The is modified.
        /// </param>
        private void ShowProfileName(bool isModified)
        {
            // A null or empty name shows the plain Profile header with no name and no modified
            // mark.
            if (string.IsNullOrEmpty(this.profileName))
            {
                this.btnSelectProfile.HeaderText = Resources.Main_Profile;
                return;
            }

            this.btnSelectProfile.HeaderText = string.Format("{0}: {1}", Resources.Main_Profile, this.profileName);
            if (isModified)
            {
                // A trailing '*' marks unsaved changes, as in "Profile: Studio*".
                this.btnSelectProfile.HeaderText += '*';
            }
        }

        /// <summary>
        /// Profile properties were updated
        /// </summary>
        private void CurrentProfileUpdated()
        {
            this.ShowProfileName(false);
        }

        /// <summary>
        /// Settings are saved with updated profile - hide profile modified mark
        /// </summary>
        private void ProfileSaving()
        {
            SaveSettings();
        }

        /// <summary>
        /// changed settings are not saved
        /// </summary>
        private void ProfileModified()
        {
            ShowProfileName(true);
        }

        /// <summary>
        /// Profile was removed
        /// </summary>
        private void CurrentProfileReset()
        {
            this.profileName = string.Empty;
            this.ShowProfileName(false);
        }

        /// <summary>
        /// The set compact mode.
        /// </summary>
        /// <param name="isCompactMode">
        /// The is compact mode.
        /// </param>
        public virtual void SetCompactMode(bool isCompactMode)
        {
            // isCompactMode starts false, so a stored false returns here on the first call without
            // touching the menu checks.
            if (this.isCompactMode == isCompactMode)
            {
                return;
            }

            this.isCompactMode = isCompactMode;

            this.miWindowMode.Checked = !isCompactMode;
            this.miCompactMode.Checked = isCompactMode;

            mainForm.SetCompactMode(isCompactMode);

            // Settings are written only when the stored value differs.
            if (Settings.Default.CompactMode != isCompactMode)
            {
                Settings.Default.CompactMode = isCompactMode;
                Settings.Default.Save();
            }

            this.CompactModeChanged();
        }

        /// <summary>
        /// The new profile.
        /// </summary>
        protected void NewProfile()
        {
            this.ProfilesUI.NewProfile();
        }

        /// <summary>
        /// The show select profile menu.
        /// </summary>
        protected void ShowSelectProfileMenu()
        {
            // point must be in screen coordinates
            var location = this.btnSelectProfile.PointToScreen(Point.Empty);
            // The menu opens directly below the button, left edges aligned.
            var menuLocation = new Point(location.X, location.Y + this.btnSelectProfile.Height);

            this.ProfilesUI.ShowSelectProfileMenu(menuLocation);
        }

        /// <summary>
        /// The update profile.
        /// </summary>
        protected void UpdateProfile()
        {
            this.ProfilesUI.ShowUpdateProfile();
        }

        /// <summary>
        /// The show profile manager.
        /// </summary>
        protected void ShowProfileManager()
        {
            this.ProfilesUI.ShowManager();
        }

        /// <summary>
        /// The change password.
        /// </summary>
        protected void ChangePassword()
        {
            this.AuthService.ChangePassword();
        }

        /// <summary>
        /// The toggle blocked mode.
        /// </summary>
        protected void ToggleLockedMode()
        {
            this.AuthService.ToggleLockedMode();
        }

        /// <summary>
        /// The blocked mode changed. lock mode
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        protected virtual void LockedModeChanged(bool value)
        {
            mainForm.SetLocked(value);

            // Locking disables password, lock-on-exit, profile, options and processing commands.
            // The lock item's text switches to the opposite action.
            miAdminLockSettings.Text = value ? Resources.Main_UnblockParameters : Resources.Main_BlockParameters;
            miAdminPassword.Enabled = !value;
            miLockOnExit.Enabled = !value;

            miNewProfile.Enabled = !value;
            miUpdateProfile.Enabled = !value;
            miProfileManager.Enabled = !value;
            miOptions.Enabled = !value;
            miProcessingSettings.Enabled = !value;
            btnProcessingSettings.Enabled = !value;
            UpdateInterface();

            // The image processor is told about the lock too, after the menus are updated.
            ImageProcessorModule.ImageProcessor.LockedMode = value;
        }

        /// <summary>
        /// The toggle block on exit.
        /// </summary>
        protected void ToggleBlockOnExit()
        {
            this.AuthService.ToggleLockOnExit();
        }

        /// <summary>
        /// The lock on exit changed.
        /// </summary>
        /// <param name="lockOnExit">
        /// The lock on exit.
        /// </param>
        protected void LockOnExitChanged(bool lockOnExit)
        {
            this.miLockOnExit.Checked = lockOnExit;
        }

        /// <summary>
        /// The update interface.
        /// </summary>
        protected void UpdateInterface()
        {
            this.UpdateInterface(true);
        }

        /// <inheritdoc />
        public void CaptureToFile()
        {
            // The menu item's Enabled state is the gate, so a call while it is disabled is
            // silently ignored.
            if (!this.IsCaptureToFileEnabled)
            {
                return;
            }

            this.CaptureImage(this.FileCaptureDestination);
        }

        /// <inheritdoc />
        public void CaptureToTwain()
        {
            if (!this.IsCaptureToTwainEnabled)
            {
                return;
            }

            this.CaptureImage(this.TwainCaptureDestination);
        }

        /// <inheritdoc />
        public void CaptureToClipboard()
        {
            if (!this.miCaptureToClipboard.Enabled)
            {
                return;
            }

            this.CaptureImage(this.ClipboardCaptureDestination);
        }

        /// <summary>
        /// Captures to the destination of the current mode.
        /// </summary>
        protected void CaptureInCurrentMode()
        {
            // TWAIN mode captures to TWAIN and otherwise to file. The clipboard is never chosen
            // here.
            if (this.IsTwainMode)
            {
                this.CaptureToTwain();
                return;
            }

            this.CaptureToFile();
        }

        /// <summary>
        /// The on capture completed.
        /// </summary>
        /// <param name="result">
        /// The result.
        /// </param>
        protected void OnCaptureCompleted(CaptureResult result)
        {
            // OnCaptureAfter runs before any close.
            this.OnCaptureAfter();

            // && binds tighter than ||, so CloseApp always closes the form, while a successful
            // result closes it only when CloseOnCapture is set.
            if (Settings.Default.CloseOnCapture && result.IsSuccessful() || result == CaptureResult.CloseApp)
            {
                this.CloseMainForm();
            }
        }
    }
}
