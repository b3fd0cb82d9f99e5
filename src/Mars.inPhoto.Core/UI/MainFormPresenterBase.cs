/*
 * Presenter for the main camera window. It builds the menus and command buttons, hosts a black
 * live-view surface, and routes the application controller's camera, preview and capture streams
 * onto the UI scheduler. Start subscribes to those streams and then connects to a camera.
 * Connection changes drive UpdateInterface, which enables commands from the connection state and
 * the admin locked mode. Captures run through CaptureImage, with OnCaptureBefore and
 * OnCaptureAfter around a busy indicator, the timer and the voice informant. Camera switching, the
 * capture timer, background correction and time-lapse items are added only when AppInfo.IsCapture
 * is set. Resizing, hiding or minimizing the form pauses the controller, and showing or restoring
 * it resumes it.
 */
namespace Mars.inPhoto.Core.UI
{
  #region Using Directives

  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Linq;
  using System.Reactive.Linq;
  using System.Windows.Forms;
  using Mars.Common;
  using Mars.Common.Controls;
  using Mars.Common.Tools;
  using Mars.inPhoto.Core.Controls;
  using Mars.inPhoto.Core.Overlay;
  using Mars.inPhoto.Core.Processing;
  using Mars.inPhoto.Core.Processors;
  using Mars.inPhoto.Core.Properties;
  using Mars.inPhoto.Core.Services;
  using Mars.inPhoto.Core.Tlc;
  using Action = System.Action;

  #endregion

  public abstract class MainFormPresenterBase : CoreMainFormPresenterBase, IPreviewContainer, IHasOverlay, IUICommandsHandler, ICaptureCommandsHandler
  {
    #region Constants

    /// <summary>
    /// Tag value of the timer menu item that switches the timer off. OnTimerChanged compares the
    /// chosen seconds against it to set TimerService.Enabled.
    /// </summary>
    private const int TimerOff = 0;
    /// <summary>
    /// Tag value that marks the custom timer item. Choosing that item prompts for a number of
    /// seconds instead of using the tag itself.
    /// </summary>
    private const int TimerCustom = -1;

    #endregion

    #region Fields

    protected MenuItemAdapter menuCamera;
    protected MenuItemAdapter miLiveViewExposureControl;
    protected MenuItemAdapter miUpdateAeAf;
    protected MenuItemAdapter miReconnect;
    protected MenuItemAdapter miRotateRight;
    protected MenuItemAdapter miRotateLeft;
    protected MenuItemAdapter miRotationReset;
    protected MenuItemAdapter miCameraSettings;
    protected MenuItemAdapter miSelectCamera;
    protected MenuItemAdapter miSetGrid;
    protected MenuItemAdapter miSetCrossHair;
    protected MenuItemAdapter miTimer;
    protected MenuItemAdapter miPrevCamera;
    protected MenuItemAdapter miNextCamera;
    protected MenuItemAdapter miNextCameraAuto;
    protected MenuItemAdapter miTimeLapseCapture;

    protected CommandLink btnRotateRight;
    protected CommandLink btnRotateLeft;
    protected CommandLink btnUpdateAeAf;
    protected CommandLink btnCameraSettings;

    /// <summary>
    /// Created in CreateMainPanel and used as the main panel. Preview frames, overlays and the
    /// compact-mode context menu all go to this surface.
    /// </summary>
    private LiveViewSurface liveViewSurface;
    /// <summary>
    /// Created in InitMainPanel with this presenter passed in, so it has to exist before the grid
    /// or crosshair menu items are clicked.
    /// </summary>
    private OverlayController overlayController;
    /// <summary>
    /// Holds the subscription to camera-settings form visibility, which OnFormClosed disposes.
    /// </summary>
    private IDisposable cameraSettingsVisibleSubscription;
    /// <summary>
    /// Busy indicator shown when a camera connects. It is disposed when the controller reports
    /// PreviewStarted or the camera disconnects.
    /// </summary>
    private IDisposable initializingCameraIndicator;
    /// <summary>
    /// Busy indicator for a running capture. It is disposed in OnCaptureAfter or on disconnect.
    /// </summary>
    private IDisposable capturingIndicator;

    #endregion

    #region Properties

    protected abstract void UpdateInterfaceInternal(bool enable, bool allowCameraOperations);

    /// <summary>
    /// Capture is allowed only while a camera is connected.
    /// </summary>
    protected override bool IsCaptureEnabled => IsCameraConnected;

    protected bool IsCameraConnected => ApplicationController.IsCameraConnected;

    #endregion

    #region IPreviewContainer Members

    public Size PreviewFrameSize => ApplicationController.PreviewFrameSize;

    public Size LiveViewSize => liveViewSurface.Size;

    #endregion

    #region Dependencies

    /// <summary>
    /// Dependencies are settable properties assigned from outside. Start and the menu handlers use
    /// them, so they must be set before the form starts.
    /// </summary>
    public IApplicationController ApplicationController { get; set; }
    public IStatusService StatusService { get; set; }
    /// <summary>
    /// Lazy, so the info bar updater is created on the first Update call.
    /// </summary>
    public Lazy<InfoBar.CommonInfoUpdater> InfoBarUpdater { get; set; }
    public ICameraSettingsUI CameraSettingsUI { get; set; }
    public ITimeLapseCaptureUI TimeLapseCaptureUI { get; set; }
    public Func<IBackgroundCorrectionOptions> BackgroundCorrectionOptions { get; set; }
    public ITimerService TimerService { get; set; }

    #endregion

    #region Overridden

    /// <summary>
    /// Adds resize handling on top of the base form events, so the controller can be paused while
    /// the user drags the window edges.
    /// </summary>
    protected override void SubscribeToMainFormEvents()
    {
      base.SubscribeToMainFormEvents();
      mainForm.ResizeBegin += OnResizeBegin;
      mainForm.Resize += OnResize;
      mainForm.ResizeEnd += OnResizeEnd;
    }

    /// <summary>
    /// The overlay controller is created after the base panel setup, once the live-view surface
    /// exists.
    /// </summary>
    protected override void InitMainPanel()
    {
      base.InitMainPanel();
      overlayController = new(this);
    }

    /// <summary>
    /// Auto-resize is turned off and the surface fills the form. The preview size therefore follows
    /// the window size, and SetPreviewSize resizes the window instead.
    /// </summary>
    protected override Control CreateMainPanel()
    {
      liveViewSurface = new()
      {
        IsAutoresizable = false,
        BackColor = Color.Black,
        ForeColor = Color.Black,
        Dock = DockStyle.Fill
      };
      return liveViewSurface;
    }

    /// <summary>
    /// Order matters here. CreateMainMenuItems fills menuItems and menuCamera, the Add* methods
    /// then insert into or append to those menus, and only afterwards are the adapters turned into
    /// ToolStrip items for the main menu.
    /// </summary>
    protected override void BuildMainMenu()
    {
      CreateMainMenuItems();
      AddBackgroundCorrectionOptionsItem();

      AddCameraSwitchCommands();
      AddTimerCommands();
      AddTlcCommands();

      mainForm.MainMenu.Items.AddRange(menuItems.Select(x => x.GetToolStripItem()).ToArray());
    }

    /// <summary>
    /// Fills menuItems in the order File, View, Camera, Live View, Admin, a right-aligned separator
    /// and Help. AddBackgroundCorrectionOptionsItem relies on File being at index 0.
    /// </summary>
    protected virtual void CreateMainMenuItems()
    {
      var miFile = new MenuItemAdapter(Resources.Main_MenuFile)
      {
        Items =
        {
          (miOptions = new MenuItemAdapter(Resources.Main_MenuOptions, onClick: OnOptionsClick) {ShortcutKeys = Keys.Alt | Keys.O}),

          (miProcessingSettings = new MenuItemAdapter(Resources.Main_MenuProcessingSettings,
            onClick: (s, e) => ShowProcessingSettings())),

          new MenuItemSeparator(),

          new MenuItemAdapter(
            Resources.Main_MenuExit,
            onClick: OnExitClick)
          {ShortcutKeys = Keys.Alt | Keys.X}
        }
      };

      // The preview-scale items map Alt+1 through Alt+9 and Alt+0 to 10% through 400%. Actual size
      // uses Alt+* with a custom display string.
      var miView = new MenuItemAdapter(Resources.Main_MenuView)
      {
        Items =
        {
          (miCameraSettings = new MenuItemAdapter(Resources.Main_MenuCameraSettings,
            onClick: (s, e) => ToggleCameraSettings()) { ShortcutKeys = Keys.F3 }),

          new MenuItemSeparator(),

          (miWindowMode = new MenuItemAdapter(Resources.Main_WindowMode,
            onClick: (s, e) => SetCompactMode(false)) {Checked = !Settings.Default.CompactMode}),

          (miCompactMode = new MenuItemAdapter(Resources.Main_CompactMode,
            onClick: (s, e) => SetCompactMode(true)) {Checked = Settings.Default.CompactMode}),

          new MenuItemSeparator(),

          new MenuItemAdapter("10%",
            onClick: (s, e) => SetPreviewSize(10))
          {ShortcutKeys = Keys.Alt | Keys.D1},

          new MenuItemAdapter("25%",
            onClick: (s, e) => SetPreviewSize(25))
          {ShortcutKeys = Keys.Alt | Keys.D2},

          new MenuItemAdapter("33%",
            onClick: (s, e) => SetPreviewSize(33))
          {ShortcutKeys = Keys.Alt | Keys.D3},

          new MenuItemAdapter("50%",
            onClick: (s, e) => SetPreviewSize(50))
          {ShortcutKeys = Keys.Alt | Keys.D4},

          new MenuItemAdapter("75%",
            onClick: (s, e) => SetPreviewSize(75))
          {ShortcutKeys = Keys.Alt | Keys.D5},

          new MenuItemAdapter(Resources.Main_MenuActualSize,
            onClick: (s, e) => SetPreviewSize(100))
          {ShortcutKeys = Keys.Alt | Keys.Multiply, ShortcutKeyDisplayString = "Alt+*"},

          new MenuItemAdapter("150%",
            onClick: (s, e) => SetPreviewSize(150))
          {ShortcutKeys = Keys.Alt | Keys.D6},

          new MenuItemAdapter("200%",
            onClick: (s, e) => SetPreviewSize(200))
          {ShortcutKeys = Keys.Alt | Keys.D7},

          new MenuItemAdapter("250%",
            onClick: (s, e) => SetPreviewSize(250))
          {ShortcutKeys = Keys.Alt | Keys.D8},

          new MenuItemAdapter("300%",
            onClick: (s, e) => SetPreviewSize(300))
          {ShortcutKeys = Keys.Alt | Keys.D9},

          new MenuItemAdapter("400%",
            onClick: (s, e) => SetPreviewSize(400))
          {ShortcutKeys = Keys.Alt | Keys.D0}
        }
      };

      menuCamera = new MenuItemAdapter(Resources.Main_MenuCamera)
      {
        Items =
        {
          (miUpdateAeAf = new MenuItemAdapter(Resources.Main_UpdateAeAf, onClick: (s, e) => UpdateAeAf())
          {ShortcutKeys = Keys.F2}),
          (miCaptureToTwain = new MenuItemAdapter(Resources.Main_CaptureToTwain, onClick: (s, e) => CaptureToTwain()) { ShortcutKeys = Keys.F4 }),
          (miCaptureToFile = new MenuItemAdapter(Resources.Main_CaptureToFile, onClick: (s, e) => CaptureToFile()) { ShortcutKeys = Keys.F5 }),
          (miCaptureToClipboard = new MenuItemAdapter(Resources.Main_CaptureToClipboard, onClick: (s, e) => CaptureToClipboard()) { ShortcutKeys = Keys.F6 }),

          new MenuItemSeparator(),

          (miSelectCamera = new MenuItemAdapter(Resources.Main_MenuSelectCamera,
            onClick: (s, e) => SelectCamera()) {ShortcutKeys = Keys.Control | Keys.E}),

          (miReconnect = new MenuItemAdapter(Resources.Main_MenuReconnectCamera,
            onClick: (s, e) => ReconnectCamera()))
        }
      };

      var miLiveView = new MenuItemAdapter(Resources.Main_MenuLiveView)
      {
        Items =
        {
          (miRotateRight = new MenuItemAdapter(Resources.Main_RotateRight,
            onClick: (s, e) => ApplicationController.RotateRight())),

          (miRotateLeft = new MenuItemAdapter(Resources.Main_RotateLeft,
            onClick: (s, e) => ApplicationController.RotateLeft())),

          (miRotationReset = new MenuItemAdapter(Resources.Main_ResetRotation,
            onClick: (s, e) => ApplicationController.RotationReset())),

          new MenuItemSeparator(),

          (miSetGrid = new MenuItemAdapter(Resources.Main_SetGrid,
            onClick: (s, e) => overlayController.SelectGrid())),

          (miSetCrossHair = new MenuItemAdapter(Resources.Main_SetCrossHair,
            onClick: (s, e) => overlayController.SelectCrossHair())),

          (miLiveViewExposureControl = new MenuItemAdapter(Resources.Main_ExposureControl,
            onClick: (s, e) =>
            {
              // The check mark is flipped first, and the new state is then passed to the
              // controller, so the menu state and exposure control stay in step.
              miLiveViewExposureControl.Checked = !miLiveViewExposureControl.Checked;
              ApplicationController.EnableExposureControl(miLiveViewExposureControl.Checked);
            }))
        }
      };

      // The Admin and Help menus are right-aligned. Their items depend on the base class's auth
      // and profile handling.
      var miAdmin = new MenuItemAdapter(Resources.Main_MenuAdmin) { Alignment = ToolStripItemAlignment.Right};
      miAdmin.Items.Add(miAdminLockSettings = new MenuItemAdapter(Resources.Main_BlockParameters, onClick: (s, e) => ToggleLockedMode()));
      miAdmin.Items.Add(miLockOnExit = new MenuItemAdapter(Resources.Main_BlockOnExit, onClick: (s, e) => ToggleBlockOnExit()));
      miAdmin.Items.Add(miAdminPassword = new MenuItemAdapter(Resources.Main_Password, Resources.AdminPasswordImage, onClick: (s, e) => ChangePassword()));
      miAdmin.Items.Add(new MenuItemSeparator());
      miAdmin.Items.Add(miUpdateProfile = new MenuItemAdapter(Resources.Main_MenuUpdateProfile, onClick: (s, e) => UpdateProfile()));
      miAdmin.Items.Add(miNewProfile = new MenuItemAdapter(Resources.Main_MenuNewProfile, onClick: (s, e) => NewProfile()));
      miAdmin.Items.Add(miProfileManager = new MenuItemAdapter(Resources.ProfileManager, onClick: (s, e) => ShowProfileManager()));

      var miHelp = new MenuItemAdapter(Resources.HelpImage)
      {
        ContextMenuText = Resources.Main_Help,
        Alignment = ToolStripItemAlignment.Right,
        ImageAlign = ContentAlignment.MiddleCenter,
        TextImageRelation = TextImageRelation.TextBeforeImage,
        Items = {
          new MenuItemAdapter(Resources.Main_Help, onClick: (s, e) => HelpServiceFactory.Invoke().ShowHelpContent())
          {ShortcutKeys = Keys.F1},
          new MenuItemAdapter(Resources.Main_SendErrorReport, onClick: (s, e) => HelpServiceFactory.Invoke().SendErrorReport()),
          new MenuItemSeparator(),
          new MenuItemAdapter(Resources.Main_CheckForUpdates,
            onClick: (s, e) => UpdaterServiceFactory.Invoke().CheckUpdate(false)),
          new MenuItemAdapter(Resources.Main_About, onClick: (s, e) => AboutServiceFactory.Invoke().Show())
        }
      };

      menuItems = new List<MenuItemAdapter>
      {
        miFile, miView, menuCamera, miLiveView, miAdmin, 
        new MenuItemSeparator() { Alignment = ToolStripItemAlignment.Right }, 
        miHelp
      };
    }

    /// <summary>
    /// Each ButtonInfo carries a callback that stores the created button in a field, because
    /// UpdateInterface and CompactModeChanged work on those fields later.
    /// </summary>
    protected override List<ButtonInfo> GetButtons()
    {
      return new List<ButtonInfo>
      {
        new(Resources.Main_CaptureToTwain, (s, e) => CaptureToTwain(),
          button =>
          {
            btnCaptureToTwain = button;
            // Button visibility is bound to the user setting, so changing the setting shows or
            // hides the button.
            btnCaptureToTwain.AddBinding(
              c => c.Visible,
              Settings.Default,
              ds => ds.ShowCaptureToTwainButton);

            // When visibility changes, the remaining buttons are repositioned and the capture
            // button labels are adjusted to match the new set of buttons.
            btnCaptureToTwain.VisibleChanged += (s, e) => commandsPanel.RepositionButtons();
            btnCaptureToTwain.VisibleChanged += (s, e) => FixCaptureButtonsText();
          }),
        new(Resources.Main_CaptureToFile, (s, e) => CaptureToFile(),
          button =>
          {
            btnCaptureToFile = button;
            btnCaptureToFile.AddBinding(
              c => c.Visible, 
              Settings.Default,
              ds => ds.ShowCaptureToFileButton);

            btnCaptureToFile.VisibleChanged += (s, e) => commandsPanel.RepositionButtons();
            btnCaptureToFile.VisibleChanged += (s, e) => FixCaptureButtonsText();
          }),
        new(Resources.Main_CaptureToClipboard, (s, e) => CaptureToClipboard(),
          button =>
          {
            btnCaptureToClipboard = button;
            btnCaptureToClipboard.AddBinding(
              c => c.Visible, 
              Settings.Default,
              ds => ds.ShowCaptureToClipboardButton);

            btnCaptureToClipboard.VisibleChanged += (s, e) => commandsPanel.RepositionButtons();
            btnCaptureToClipboard.VisibleChanged += (s, e) => FixCaptureButtonsText();
          }),
        new(Resources.Main_RotateRight,
          (s, e) => ApplicationController.RotateRight(),
          button => btnRotateRight = button),
        new(Resources.Main_RotateLeft,
          (s, e) => ApplicationController.RotateLeft(),
          button => btnRotateLeft = button),
        new(Resources.Main_UpdateAeAf,
          (s, e) => UpdateAeAf(),
          button => btnUpdateAeAf = button),
        new(Resources.Main_CameraSettings,
          (s, e) => ToggleCameraSettings(),
          button => btnCameraSettings = button),
        new(Resources.Main_ProcessingSettings,
          (s, e) => ShowProcessingSettings(),
          button => btnProcessingSettings = button),
        new(Resources.Main_Profile,
          (s, e) => ShowSelectProfileMenu(),
          button =>
          {
            btnSelectProfile = button;
            btnSelectProfile.AddBinding(
              c => c.Visible,
              Settings.Default,
              ds => ds.ShowProfileButton);

            btnSelectProfile.VisibleChanged += (s, e) => commandsPanel.RepositionButtons();
          }),
        new(Resources.Main_Close,
          (s, e) => CloseMainForm(),
          button =>
          {
            btnClose = button;
            btnClose.AddBinding(
              c => c.Visible,
              Settings.Default,
              ds => ds.ShowCloseButton);

            btnClose.VisibleChanged += (s, e) => commandsPanel.RepositionButtons();
          }),
      };
    }

    /// <summary>
    /// After the base settings are applied, the stored rotation is applied to the controller.
    /// </summary>
    protected override void ApplySettings()
    {
      base.ApplySettings();
      ApplicationController.ApplyRotationSettings();
    }

    /// <summary>
    /// Every subscription observes on UIScheduler, so handlers can touch controls safely.
    /// ConfigureWorker and the initial ConnectToCamera come after all subscriptions, so early
    /// events are not missed.
    /// </summary>
    protected override void Start()
    {
      StatusService.Update(Resources.Status_NoCamera);

      InfoBarUpdater.Value.Update();
      // The initializing indicator shown in CameraConnected is closed when the first preview
      // starts.
      ApplicationController.PreviewStarted
        .ObserveOn(UIScheduler)
        .Subscribe(_ => initializingCameraIndicator.Dispose());

      ApplicationController.NextPreviewFrame
        .ObserveOn(UIScheduler)
        .Subscribe(OnNextPreviewFrame);

      ApplicationController.CaptureCompleted
        .ObserveOn(UIScheduler)
        .Subscribe(OnCaptureCompleted);

      ApplicationController.CameraConnected
        .ObserveOn(UIScheduler)
        .Subscribe(CameraConnected);

      // A reconnect requested by the controller passes reconnect = true, so with several cameras
      // and the saved one missing, the user is asked to pick one.
      ApplicationController.ReconnectRequested
        .ObserveOn(UIScheduler)
        .Subscribe(_ => ConnectToCamera(true));

      ApplicationController.ImageCaptureRequested
        .ObserveOn(UIScheduler)
        .Subscribe(_ => CaptureInCurrentMode());

      ApplicationController.ConfigureWorker();

      // The menu check mirrors the settings form's visibility. The preference is saved only while
      // a camera is connected, so visibility changes while IsCameraConnected is false leave the
      // stored value as it was.
      cameraSettingsVisibleSubscription = CameraSettingsUI.FormVisible.Subscribe(visible =>
      {
        miCameraSettings.Checked = visible;
        if (!IsCameraConnected) return;
        Settings.Default.CameraSettingsVisible = visible;
        Settings.Default.Save();
      });

      // The same CameraFound stream is split by its flag: a supported camera updates the status
      // bar, and an unsupported one shows an info message.
      var cameraFound = ApplicationController.CameraList.CameraFound.ObserveOn(UIScheduler);
      cameraFound.Where(supported => supported)
        .Subscribe(_ => { StatusService.Update(Resources.Main_CameraFound); });

      cameraFound.Where(supported => !supported)
        .Subscribe(_ => MessagingService.Info(Resources.Main_UnsupportedCameraConnected));

      // CameraReady triggers a connection attempt while nothing is connected. When a camera is
      // already connected, it only clears the status text.
      var cameraReady = ApplicationController.CameraList.CameraReady.ObserveOn(UIScheduler);
      cameraReady.Where(_ => !IsCameraConnected)
        .Subscribe(_ => ConnectToCamera(false));

      cameraReady.Where(_ => IsCameraConnected)
        .Subscribe(_ =>
        {
          StatusService.Update(String.Empty);
        });

      ConnectToCamera(false);
      Started();
    }

    /// <summary>
    /// Hook for derived presenters, called at the end of Start once all subscriptions and the first
    /// connection attempt are in place.
    /// </summary>
    protected virtual void Started()
    {
    }

    /// <summary>
    /// Any exception from disposing the subscription or stopping the controller is swallowed, so
    /// base.OnFormClosed always runs.
    /// </summary>
    protected override void OnFormClosed(object sender, FormClosedEventArgs e)
    {
      try
      {
        cameraSettingsVisibleSubscription.Dispose();
        ApplicationController.Stop();
      }
      catch
      {
      }

      base.OnFormClosed(sender, e);
    }

    /// <summary>
    /// Hiding the form pauses the controller. Showing it resumes the controller and reopens camera
    /// settings if they were left open and a camera is connected. The settings form's visibility
    /// then follows the main form either way.
    /// </summary>
    protected override void OnFormVisibleChanged(object sender, EventArgs e)
    {
      base.OnFormVisibleChanged(sender, e);
      if (!mainForm.Visible)
      {
        ApplicationController.Pause();
      }
      else
      {
        ApplicationController.Resume();
        if (Settings.Default.CameraSettingsVisible && IsCameraConnected)
        {
          CameraSettingsUI.Show();
        }
      }
      CameraSettingsUI.SetVisible(mainForm.Visible);
    }

    /// <summary>
    /// Minimizing pauses the preview and restoring resumes it. Camera settings are shown again only
    /// if the saved preference is on and a camera is connected.
    /// </summary>
    protected override void WindowStateChanged(FormWindowState state)
    {
      if (state == FormWindowState.Minimized)
      {
        ApplicationController.Pause();
      }
      else
      {
        ApplicationController.Resume();
        if (Settings.Default.CameraSettingsVisible && IsCameraConnected)
        {
          CameraSettingsUI.Show();
          CameraSettingsUI.SetVisible(mainForm.Visible);
        }
      }
    }

    /// <summary>
    /// The controller is paused for the whole drag and resumed in OnResizeEnd. Derived classes add
    /// behavior through the ResizeBegin, Resizing and ResizeEnd hooks.
    /// </summary>
    private void OnResizeBegin(object sender, EventArgs e)
    {
      ApplicationController.Pause();
      ResizeBegin();
    }

    protected virtual void ResizeBegin()
    {
    }

    private void OnResize(object sender, EventArgs e)
    {
      Resizing();
      InfoBarUpdater.Value.Update();
    }

    protected virtual void Resizing()
    {
    }

    /// <summary>
    /// After resuming, the new window bounds are stored through StoreWindowProperties.
    /// </summary>
    private void OnResizeEnd(object sender, EventArgs e)
    {
      ApplicationController.Resume();
      ResizeEnd();
      StoreWindowProperties();
    }

    protected virtual void ResizeEnd()
    {
    }

    /// <summary>
    /// Converts a percentage to a ratio of the preview frame size; for example, 33 becomes 0.33 and
    /// 100 keeps the frame size unchanged.
    /// </summary>
    private void SetPreviewSize(int scalePercents)
    {
      var ratio = scalePercents / 100.0;
      var newSize = ApplicationController.PreviewFrameSize.Scale(ratio);
      PreviewSizeChanged(newSize);
    }

    /// <summary>
    /// A maximized window is first set to Normal so the new size applies. The form size is the
    /// chrome around the main panel plus the requested preview size, added width to width and
    /// height to height.
    /// </summary>
    private void PreviewSizeChanged(Size newSize)
    {
      if (mainForm.WindowState == FormWindowState.Maximized)
      {
        mainForm.WindowState = FormWindowState.Normal;
      }

      mainForm.Size = sizeWithoutMainPanel + newSize;
    }

    /// <summary>
    /// The menu check mark decides whether the settings form is currently treated as open, and both
    /// branches keep it in step with the Show or Close call.
    /// </summary>
    public virtual void ToggleCameraSettings()
    {
      if (!miCameraSettings.Checked)
      {
        CameraSettingsUI.Show();
        miCameraSettings.Checked = true;
      }
      else
      {
        CameraSettingsUI.Close();
        miCameraSettings.Checked = false;
      }
    }

    /// <summary>
    /// Face-detection settings are reapplied only when the options dialog returns true.
    /// </summary>
    protected override void OnOptionsClick(object sender, EventArgs e)
    {
      if (OptionsServiceFactory.Invoke().Show())
      {
        ApplicationController.ApplyFaceDetectionSettings();
      }
    }

    /// <summary>
    /// Compact mode hides the rotate and processing-settings buttons and puts the whole main menu
    /// on the live-view context menu. Leaving compact mode restores the buttons and removes that
    /// context menu.
    /// </summary>
    protected override void CompactModeChanged()
    {
      var panelButtons = new[]
      {
        btnRotateLeft, btnRotateRight, btnProcessingSettings
      };

      if (isCompactMode)
      {
        commandsPanel.HideButtons(panelButtons);
        liveViewSurface.ContextMenu = new(menuItems.Select(x => x.GetMenuItem()).ToArray());
      }
      else
      {
        commandsPanel.ShowButtons(panelButtons);
        liveViewSurface.ContextMenu = null;
      }
    }

    /// <summary>
    /// The dialog is disposed before connecting. Cancelling the dialog, or getting no selected
    /// camera back, leaves the current connection unchanged.
    /// </summary>
    private void SelectCamera()
    {
      ICameraInfo selectedCamera;
      using (var form = new CameraSelectForm())
      {
        form.SetCameras(ApplicationController.CameraList.Get(), ApplicationController.CurrentCameraID);
        if (form.ShowDialog() != DialogResult.OK) return;
        selectedCamera = form.SelectedCameraInfo;
      }

      if (selectedCamera == null) return;

      ConnectToCamera(selectedCamera);
    }

    /// <summary>
    /// Camera commands need both enable and a connected camera. Rotation, processing settings and
    /// options also require that locked mode is off. Profile selection, camera selection and the
    /// window-mode items need only enable, and Twain capture additionally needs Twain mode. The
    /// camera settings form is locked whenever camera commands are disallowed.
    /// </summary>
    protected override void UpdateInterface(bool enable)
    {
      var allowBaseInterface = enable && IsCameraConnected;

      btnCaptureToTwain.Enabled = miCaptureToTwain.Enabled = allowBaseInterface && IsTwainMode;
      btnCaptureToFile.Enabled = miCaptureToFile.Enabled = allowBaseInterface;
      btnCaptureToClipboard.Enabled = miCaptureToClipboard.Enabled = allowBaseInterface;

      btnRotateRight.Enabled = miRotateRight.Enabled = allowBaseInterface && !AuthService.LockedMode;
      btnRotateLeft.Enabled = miRotateLeft.Enabled = allowBaseInterface && !AuthService.LockedMode;
      miRotationReset.Enabled = allowBaseInterface && !AuthService.LockedMode;

      btnUpdateAeAf.Enabled = miUpdateAeAf.Enabled = allowBaseInterface;
      btnCameraSettings.Enabled = miCameraSettings.Enabled = allowBaseInterface;

      btnSelectProfile.Enabled = enable;

      btnProcessingSettings.Enabled = miProcessingSettings.Enabled = enable && !AuthService.LockedMode;
      miSelectCamera.Enabled = enable;

      miOptions.Enabled = enable && !AuthService.LockedMode;

      miWindowMode.Enabled = miCompactMode.Enabled = enable;

      UpdateInterfaceInternal(enable, allowBaseInterface);

      InfoBarUpdater.Value.Update();
      CameraSettingsUI.SetLocked(!allowBaseInterface);
    }

    /// <summary>
    /// With no cameras, only the UI is refreshed. With one camera, it is used directly. With
    /// several, the camera whose ID matches the saved CameraName is preferred, and if none matches,
    /// the first is used. On a reconnect with no match, the selection dialog is shown instead.
    /// </summary>
    private void ConnectToCamera(bool reconnect)
    {
      var cameras = ApplicationController.CameraList.Get();
      if (cameras.Count == 0)
      {
        UpdateInterface();
        return;
      }

      ICameraInfo camera = null;
      if (cameras.Count > 1)
      {
        var currentId = Settings.Default.CameraName;
        camera = cameras.FirstOrDefault(ci => ci.ID == currentId);

        if (camera == null && reconnect)
        {
          SelectCamera();
          return;
        }
      }

      ConnectToCamera(camera ?? cameras.First());
    }

    private void ConnectToCamera(ICameraInfo camera)
    {
      ApplicationController.ConnectCamera(camera);
    }

    /// <summary>
    /// The UI is re-enabled first. On connect, an initializing indicator is shown until
    /// PreviewStarted. On disconnect, the capturing flag is reset, both indicators are disposed,
    /// the last frame is cleared and camera settings are closed.
    /// </summary>
    protected virtual void CameraConnected(bool connected)
    {
      UpdateInterface(true);

      if (connected)
      {
        initializingCameraIndicator = BusyIndicator.Show(Resources.Main_InitializingCamera);
      }
      else
      {
        isCapturing.OnNext(false);
        capturingIndicator?.Dispose();
        initializingCameraIndicator?.Dispose();
        liveViewSurface.Image = null;
        CameraSettingsUI.Close();
      }
    }

    /// <summary>
    /// The one-shot subscription is made before Stop, so the disconnect notification that Stop
    /// causes runs the action exactly once on the UI scheduler.
    /// </summary>
    protected void DisconnectThenExecute(Action action)
    {
      ApplicationController.CameraConnected
        .ObserveOn(UIScheduler)
        .Where(connected => !connected)
        .Take(1)
        .Subscribe(_ => action());
      ApplicationController.Stop();
    }

    protected void ReconnectCamera()
    {
      DisconnectThenExecute(() => ConnectToCamera(true));
    }

    private void OnNextPreviewFrame(Bitmap frame)
    {
      liveViewSurface.Image = frame;
    }

    /// <summary>
    /// The interface is disabled for the duration of the call, and the finally block re-enables it
    /// even if UpdateAeAf throws.
    /// </summary>
    public virtual void UpdateAeAf()
    {
      try
      {
        UpdateInterface(false);
        ApplicationController.UpdateAeAf();
      }
      finally
      {
        UpdateInterface(true);
      }
    }

    /// <summary>
    /// Mirrors the button's state, which UpdateInterface sets from the connection and the enable
    /// flag.
    /// </summary>
    public bool IsUpdateAeAfEnabled => btnUpdateAeAf.Enabled;

    /// <summary>
    /// success starts as true, so if an exception escapes before or during the capture,
    /// OnCaptureAfter still runs in finally. When the controller returns false, OnCaptureAfter is
    /// skipped here.
    /// </summary>
    protected override void CaptureImage(ICaptureDestination destination)
    {
      var success = true;
      try
      {
        OnCaptureBefore();
        capturingIndicator = BusyIndicator.Show(Resources.Main_Capturing);

        success = ApplicationController.CaptureImage(destination);
      }
      finally
      {
        if (success) OnCaptureAfter();
      }
    }

    /// <summary>
    /// Marks capture as running and disables the interface before starting the timer service and
    /// the voice informant. OnCaptureAfter undoes these steps in reverse.
    /// </summary>
    protected override void OnCaptureBefore()
    {
      isCapturing.OnNext(true);
      UpdateInterface(false);

      TimerService.Start();
      VoiceService.RunInformant();
    }

    /// <summary>
    /// Disposes the indicator shown in CaptureImage, clears the status and informant, and
    /// re-enables the interface before reporting that capture has ended.
    /// </summary>
    protected override void OnCaptureAfter()
    {
      capturingIndicator.Dispose();
      StatusService.Update(String.Empty);
      VoiceService.ResetInformant();

      UpdateInterface(true);
      isCapturing.OnNext(false);
    }

    #endregion


    #region IHasOverlay Members

    public void SetOverlay(DrawOverlay overlay)
    {
      liveViewSurface.SetOverlay(overlay);
    }

    #endregion

    #region Camera switch
    /// <summary>
    /// Switching items are appended to the Camera menu. Their enabled state is refreshed whenever a
    /// camera becomes ready. When auto-next is checked, each successful capture moves on to the
    /// next camera. The checked state is restored from settings after the subscriptions are in
    /// place.
    /// </summary>
    protected void AddCameraSwitchCommands()
    {
      if (!AppInfo.IsCapture)
        return;

      menuCamera.Items.Add(
        miPrevCamera = new(Resources.PreviousCamera,
          onClick: (s, e) => PrevCamera())
        { ShortcutKeys = Keys.Control | Keys.PageUp });

      menuCamera.Items.Add(
        miNextCamera = new(Resources.NextCamera,
          onClick: (s, e) => NextCamera())
        { ShortcutKeys = Keys.Control | Keys.PageDown });

      menuCamera.Items.Add(
        miNextCameraAuto = new MenuItemAdapter(Resources.NextCameraAuto,
          onClick: (s, e) => ToggleNextCameraAuto()));

      UpdateSwitchControls();

      ApplicationController.CameraList.CameraReady
        .ObserveOn(UIScheduler)
        .Subscribe(_ => UpdateSwitchControls());

      ApplicationController.CaptureCompleted
        .Where(_ => miNextCameraAuto.Checked)
        .Where(result => result.IsSuccessful())
        .Subscribe(_ => NextCamera());

      miNextCameraAuto.Checked = Settings.Default.NextCameraAuto;
    }

    /// <summary>
    /// The new check state is copied into Settings.Default.NextCameraAuto, which
    /// AddCameraSwitchCommands reads at startup.
    /// </summary>
    private void ToggleNextCameraAuto()
    {
      miNextCameraAuto.Checked = !miNextCameraAuto.Checked;
      Settings.Default.NextCameraAuto = miNextCameraAuto.Checked;
    }

    /// <summary>
    /// All three switching items are enabled only when more than one camera is listed.
    /// </summary>
    private void UpdateSwitchControls()
    {
      var multipleCameras = ApplicationController.CameraList.Get().Count > 1;
      miPrevCamera.Enabled = miNextCamera.Enabled = miNextCameraAuto.Enabled = multipleCameras;
    }

    private void PrevCamera()
    {
      SwitchCamera(-1);
    }

    private void NextCamera()
    {
      SwitchCamera(1);
    }

    /// <summary>
    /// Wraps around the list in either direction. For example, with 3 cameras and the current one
    /// at index 2, a step of 1 gives (2 + 1 + 3) % 3 = 0, and at index 0 a step of -1 gives (0 - 1
    /// + 3) % 3 = 2. If the current ID is not found, IndexOf gives -1, so a step of 1 lands on
    /// index 0.
    /// </summary>
    private void SwitchCamera(int step)
    {
      var cameras = ApplicationController.CameraList.Get();

      var currentCamera = cameras.FirstOrDefault(ci => ci.ID == ApplicationController.CurrentCameraID);
      var currentIndex = cameras.IndexOf(currentCamera);
      var newIndex = (currentIndex + step + cameras.Count) % cameras.Count;
      var newCamera = cameras[newIndex];

      // Connects only after the controller reports the current camera as disconnected.
      DisconnectThenExecute(() => ApplicationController.ConnectCamera(newCamera));
    }
    #endregion

    #region Processing
    /// <summary>
    /// Inserts the item directly after Processing Settings in the File menu. This depends on
    /// menuItems[0] being the File menu, so it must run after CreateMainMenuItems.
    /// </summary>
    protected void AddBackgroundCorrectionOptionsItem()
    {
      if (!AppInfo.IsCapture)
        return;

      var fileMenu = menuItems[0];
      var insertIndex = fileMenu.Items.IndexOf(miProcessingSettings) + 1;

      fileMenu.Items.Insert(insertIndex,
        new MenuItemAdapter(Resources.Main_MenuBackgroundCorrectionOptions,
          onClick: (s, e) => ShowBackgroundCorrectionSettings()));
    }

    /// <summary>
    /// The options form is given the controller's apply method, which it calls to apply the chosen
    /// background-processing settings.
    /// </summary>
    private void ShowBackgroundCorrectionSettings()
    {
      BackgroundCorrectionOptions.Invoke().Show(ApplicationController.ApplyBackgroundProcessingSettings);
    }
    #endregion

    #region Timer
    /// <summary>
    /// Each item's Tag holds its delay in seconds, with TimerOff and TimerCustom as the special
    /// values. Off starts checked.
    /// </summary>
    protected void AddTimerCommands()
    {
      if (!AppInfo.IsCapture)
        return;

      var miTimerOff = new MenuItemAdapter(Resources.Main_TimerOff, onClick: OnTimerChanged) { Tag = TimerOff, Checked = true };
      var miTimer2 = new MenuItemAdapter(Resources.Main_Timer2sec, onClick: OnTimerChanged) { Tag = 2 };
      var miTimer3 = new MenuItemAdapter(Resources.Main_Timer3sec, onClick: OnTimerChanged) { Tag = 3 };
      var miTimer5 = new MenuItemAdapter(Resources.Main_Timer5sec, onClick: OnTimerChanged) { Tag = 5 };
      var miTimer10 = new MenuItemAdapter(Resources.Main_Timer10sec, onClick: OnTimerChanged) { Tag = 10 };
      var miTimerCustom = new MenuItemAdapter(Resources.Main_TimerCustom, onClick: OnTimerChanged) { Tag = TimerCustom };

      menuCamera.Items.Add(new MenuItemSeparator());
      miTimer = new MenuItemAdapter(Resources.Main_Timer)
      {
        Items = { miTimerOff, miTimer2, miTimer3, miTimer5, miTimer10, miTimerCustom }
      }; 
      menuCamera.Items.Add(miTimer); 
    }

    /// <summary>
    /// The clicked adapter is found by matching its ToolStrip item to the sender. Clicking the
    /// already-checked fixed item does nothing, while the custom item always prompts. For example,
    /// choosing 5 sets Seconds to 5 and enables the timer, and choosing Off sets 0 and disables it.
    /// </summary>
    private void OnTimerChanged(object sender, EventArgs e)
    {
      var miTimerChanged = miTimer.Items.Find(c => c.GetToolStripItem() == sender);
      var miTimerTag = (int)miTimerChanged.Tag;

      if (miTimerChanged.Checked && miTimerTag != TimerCustom) return;

      var currentSeconds = miTimerTag;
      if (miTimerTag == TimerCustom)
      {
        // The prompt starts from the current seconds, at least 1, and accepts values from 1 to
        // 999. Cancelling leaves the previous selection and timer unchanged.
        currentSeconds = Math.Max(1, TimerService.Seconds);
        if (!MessagingService.NumberInputDialog(Resources.Main_Timer, Resources.Main_EnterTimerSeconds,
          /*minimum*/1, /*maximum*/999, ref currentSeconds)) return;
      }

      // Only one timer item stays checked after a choice.
      miTimer.Items.ForEach(c => c.Checked = false);
      miTimerChanged.Checked = true;

      TimerService.Seconds = currentSeconds;
      TimerService.Enabled = currentSeconds != TimerOff;
    }
    #endregion

    #region Time-lapse capture
    /// <summary>
    /// Added only in capture builds. The item opens the time-lapse capture UI.
    /// </summary>
    private void AddTlcCommands()
    {
      if (!AppInfo.IsCapture)
        return;

      miTimeLapseCapture = new(Resources.Main_TimeLapseCapture, onClick: (s, e) => ShowTlcView());
      menuCamera.Items.Add(miTimeLapseCapture);
    }

    private void ShowTlcView()
    {
      TimeLapseCaptureUI.Show();
    }
    #endregion
  }
}
