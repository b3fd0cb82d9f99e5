/*
 * Owns at most one camera settings form, creating it lazily on the first Show and forgetting it
 * once the form is disposed. Show either creates the form or refreshes the camera on the existing
 * one, while Close, SetLocked and SetVisible do nothing when no form exists. FormVisible emits
 * true when a form is created and false when the user closes it. Function keys pressed in the form
 * are routed to the command handler, which is resolved lazily on first use.
 */
namespace Mars.inPhoto.Ps.Gui
{
    using System;
    using Core;
    using Core.Services;
    using Core.UI;
    using Properties;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using System.Windows.Forms;

    internal class CameraSettingsUI : ICameraSettingsUI, IService
    {
        /// <summary>
        /// Null whenever no form is open; FormDisposed resets it so the next Show builds a fresh
        /// form.
        /// </summary>
        private ICameraSettingsForm form;

        private readonly ApplicationController applicationController;
        private readonly Func<ICameraSettingsForm> createForm;
        private readonly Lazy<IUICommandsHandler> commandsHandler;

        /// <summary>
        /// A plain subject with no replay, so subscribers see only visibility changes raised after
        /// they subscribe.
        /// </summary>
        private readonly Subject<bool> formVisible = new Subject<bool>();

        public CameraSettingsUI(
            ApplicationController applicationController,
            Func<ICameraSettingsForm> createForm,
            Lazy<IUICommandsHandler> commandsHandler)
        {
            this.applicationController = applicationController;
            this.createForm = createForm;
            this.commandsHandler = commandsHandler;
        }

        public IObservable<bool> FormVisible { get { return this.formVisible; } }

        public void Show()
        {
            // A newly created form already gets the current camera inside CreateForm, so the
            // SetCamera call below runs only for an existing form.
            if (this.form == null)
            {
                CreateForm();
                return;
            }

            form.SetCamera(this.applicationController.Camera);
        }

        public void Close()
        {
            if (this.form != null)
            {
                this.form.Close();
            }
        }

        public void SetLocked(bool locked)
        {
            if (this.form != null)
            {
                this.form.SetLocked(locked);
            }
        }

        public void SetVisible(bool visible)
        {
            if (this.form != null)
            {
                this.form.Visible = visible;
            }
        }

        private void CreateForm()
        {
            form = createForm();

            // Events are bound by name. FormClosed reports visibility, and Disposed saves the
            // position and clears the field.
            Observable.FromEventPattern<FormClosedEventArgs>(form, "FormClosed").Subscribe(e => FormClosed(e.EventArgs));
            Observable.FromEventPattern(form, "Disposed").Subscribe(e => FormDisposed());
            form.CmdKey += (sender, e) => CmdKeyPressed(e);

            // The saved position is applied before Show, so the form opens where it was when last
            // disposed.
            form.Location = Settings.Default.CameraControlsLocation;
            form.SetCamera(this.applicationController.Camera);
            form.Show();
            this.formVisible.OnNext(true);
        }

        private void CmdKeyPressed(KeyEventArgs e)
        {
            // KeyData includes modifier bits, so these cases match only bare function keys; e.g.
            // Shift+F5 falls through unhandled. Handled is set only for the five keys listed.
            switch (e.KeyData)
            {
                case Keys.F2:
                    this.commandsHandler.Value.UpdateAeAf();
                    e.Handled = true;
                    break;

                case Keys.F3:
                    this.commandsHandler.Value.ToggleCameraSettings();
                    e.Handled = true;
                    break;

                case Keys.F4:
                    this.commandsHandler.Value.CaptureToTwain();
                    e.Handled = true;
                    break;

                case Keys.F5:
                    this.commandsHandler.Value.CaptureToFile();
                    e.Handled = true;
                    break;

                case Keys.F6:
                    this.commandsHandler.Value.CaptureToClipboard();
                    e.Handled = true;
                    break;
            }
        }

        private void FormDisposed()
        {
            // The location is read before the field is cleared, and Save persists it to the user
            // settings.
            Settings.Default.CameraControlsLocation = this.form.Location;
            Settings.Default.Save();

            form = null;
        }

        private void FormClosed(FormClosedEventArgs e)
        {
            // Only a user-initiated close emits false; closes for other reasons, such as
            // application shutdown, emit nothing.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                this.formVisible.OnNext(false);
            }
        }
    }
}
