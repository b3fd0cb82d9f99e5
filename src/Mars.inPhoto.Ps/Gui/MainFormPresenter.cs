/*
 * Main window presenter built on MainFormPresenterBase. It docks a zoom control at the bottom of
 * the main panel, adds hidden zoom menu items with Ctrl+arrow shortcuts that drive that control,
 * and initializes the battery level updater on start. It reopens the camera settings window when a
 * camera connects and that setting is on. It enables the zoom control according to whether camera
 * operations are allowed, or clears the battery text when no camera is connected.
 */
using System;
using System.Windows.Forms;
using Mars.Common.Controls;
using Mars.inPhoto.Core.Services;
using Mars.inPhoto.Core.UI;

namespace Mars.inPhoto.Ps.Gui
{
    internal class MainFormPresenter : MainFormPresenterBase
    {
        ZoomControl zoomControl;

        public Func<ZoomControl> ZoomControlFactory { get; set; }
        public BatteryLevelInfoUpdater BatteryLevelInfoUpdater { get; set; }

        protected override void CustomizeUI(IMainForm mainForm)
        {
            // ZoomControlFactory must be set before CustomizeUI runs; the control it returns is
            // kept for the menu actions and UpdateInterfaceInternal.
            zoomControl = ZoomControlFactory();
            zoomControl.Dock = DockStyle.Bottom;

            mainForm.MainPanel.Controls.Add(zoomControl);
        }

        protected override void CreateMainMenuItems()
        {
            base.CreateMainMenuItems();

            // Each action calls the zoomControl field, so CustomizeUI must have created it before
            // the item is used.
            menuCamera.Items.Add(new MenuItemAdapter("Zoom -", null, (s, e) => { zoomControl.DecreaseZoom(); })
            {
                ShortcutKeys = Keys.Control | Keys.Left,
                ShortcutKeyDisplayString = "Ctrl+Left",
                Visible = false
            });

            menuCamera.Items.Add(new MenuItemAdapter("Zoom +", null, (s, e) => { zoomControl.IncreaseZoom(); })
            {
                ShortcutKeys = Keys.Control | Keys.Right,
                ShortcutKeyDisplayString = "Ctrl+Right",
                Visible = false
            });

            menuCamera.Items.Add(new MenuItemAdapter("Zoom Min", null, (s, e) => { zoomControl.MinimizeZoom(); })
            {
                ShortcutKeys = Keys.Control | Keys.Down,
                ShortcutKeyDisplayString = "Ctrl+Down",
                Visible = false
            });

            menuCamera.Items.Add(new MenuItemAdapter("Zoom Max", null, (s, e) => { zoomControl.MaximizeZoom(); })
            {
                ShortcutKeys = Keys.Control | Keys.Up,
                ShortcutKeyDisplayString = "Ctrl+Up",
                Visible = false
            });
        }

        protected override void Started()
        {
            BatteryLevelInfoUpdater.Initialize();
        }

        protected override void CameraConnected(bool connected)
        {
            base.CameraConnected(connected);

            // Reopens the settings window only on connect, when the saved setting asks for it and
            // the main window is visible.
            if (connected && Core.Properties.Settings.Default.CameraSettingsVisible && IsMainFormVisible)
            {
                CameraSettingsUI.Show();
            }
        }

        protected override void UpdateInterfaceInternal(bool enable, bool allowCameraOperations)
        {
            if (IsCameraConnected)
            {
                // With no camera connected, only the battery text is cleared and the zoom
                // control's Enabled state is left unchanged.
                zoomControl.Enabled = allowCameraOperations;
            }
            else
            {
                BatteryLevelInfoUpdater.SetText(string.Empty);
            }
        }
    }
}
