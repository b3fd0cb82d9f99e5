/*
 * Turns a camera error into user-facing dialogs and records the outcome in two properties: a
 * status message and whether the caller should reconnect. HandleError resets both on every call
 * and then picks a dialog by error kind. Fatal errors show a dialog built by the injected factory
 * on the UI scheduler and wait for it to close. Callers read Message and NeedsReconnect after
 * HandleError returns.
 */
namespace Mars.inPhoto.Ps.Gui
{
    using System;
    using Common;
    using Common.Tools;
    using Core;
    using Core.Services;
    using Properties;
    using System.Reactive.Concurrency;
    using System.Reactive.Linq;
    using System.Windows.Forms;
    using CameraError = Mars.inPhoto.Ps.Camera.CameraError;

    public class CameraErrorHandler : ICameraErrorHandler, IService
    {
        private readonly IMessagingService messaging;
        private readonly IScheduler uiScheduler;
        private readonly Func<FatalErrorDialog> createFatalErrorDialog;

        public bool NeedsReconnect { get; private set; }

        public string Message { get; private set; }

        public CameraErrorHandler(
            IMessagingService messaging,
            IScheduler uiScheduler,
            Func<FatalErrorDialog> createFatalErrorDialog)
        {
            this.messaging = messaging;
            this.uiScheduler = uiScheduler;
            this.createFatalErrorDialog = createFatalErrorDialog;
        }

        public void HandleError(CameraError error, Func<bool> isManualExpositionSupported)
        {
            Languages.AdjustCurrentThreadCulture();

            // These defaults hold unless a case below overrides them. For OldPSModule,
            // LowBatteryLevel or any unlisted error, Message stays the no-camera status and
            // NeedsReconnect stays false.
            this.Message = Core.Properties.Resources.Status_NoCamera;
            this.NeedsReconnect = false;

            switch (error)
            {
                case CameraError.FatalError:
                    // Observable.Start runs ShowFatalErrorDialog on the UI scheduler, and First
                    // blocks this thread until it completes. That way NeedsReconnect already holds
                    // the dialog's answer when HandleError returns.
                    Observable.Start(this.ShowFatalErrorDialog, uiScheduler).First();
                    break;

                case CameraError.IncorrectCameraMode:
                    // The extended message is used only in capture mode when the delegate reports
                    // manual exposition support; because && short-circuits, the delegate is not
                    // called outside capture mode. The dialog's bool result becomes
                    // NeedsReconnect.
                    NeedsReconnect = 
                        messaging.ErrorDialog(
                            AppInfo.IsCapture && isManualExpositionSupported()
                                ? Resources.Camera_IncorrectCameraModeExt
                                : Resources.Camera_IncorrectCameraMode);
                    break;

                case CameraError.NoFreeDiskSpace:
                    // Only this case replaces the default no-camera status message.
                    this.Message = Resources.Status_NoFreeDiskSpace;
                    NeedsReconnect = messaging.ErrorDialog(Resources.NoFreeDiskSpace);
                    break;

                case CameraError.OldPSModule:
                    messaging.Error(Resources.Camera_ErrorOldPSModule);
                    break;

                case CameraError.LowBatteryLevel:
                    messaging.Error(Resources.Camera_ErrorLowBatteryLevel);
                    break;
            }
        }

        public void ShowFatalErrorDialog()
        {
            FatalErrorDialog dialog = createFatalErrorDialog();
            DialogResult result = dialog.ShowDialog();
            // Only a Retry result asks for a reconnect; any other dialog result leaves it false.
            this.NeedsReconnect = result == DialogResult.Retry;
        }
    }
}
