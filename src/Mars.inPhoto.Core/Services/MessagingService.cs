/*
 * Shows message boxes and input dialogs on the UI scheduler and blocks the caller until the user
 * answers. Each method wraps the dialog in a function and runs it with Observable.Start on the
 * lazily resolved scheduler. First waits for that single result, which may be mapped to a boolean.
 * The captions come from localized resources.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Windows.Forms;
using Mars.inPhoto.Core.Controls;
using Mars.inPhoto.Core.Properties;
namespace Mars.inPhoto.Core.Services
{
    public class MessagingService : IMessagingService, IService
    {
        /// <summary>
        /// Lazy, so the UI scheduler is resolved only when the first dialog is shown.
        /// </summary>
        private readonly Lazy<IScheduler> uiScheduler;
        public MessagingService(Lazy<IScheduler> uiScheduler)
        {
            this.uiScheduler = uiScheduler;
        }
        public void Info(string message)
        {
            Func<DialogResult> showMessage = () => MessageBox.Show(
                    message,
                    Resources.Common_Info,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            // First blocks until the box closes, so Info returns only after the user dismisses it.
            Observable.Start(showMessage, uiScheduler.Value).First();
        }
        public void Error(string message)
        {
            Func<DialogResult> showMessage = () => MessageBox.Show(
                    message,
                    Resources.Common_Error,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            Observable.Start(showMessage, uiScheduler.Value).First();
        }
        public void Warn(string message)
        {
            Func<DialogResult> showMessage = () => MessageBox.Show(
                    message,
                    Resources.Common_Warning,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            Observable.Start(showMessage, uiScheduler.Value).First();
        }
        /// <summary>
        /// Uses the same Warning caption as Warn, but with the exclamation icon.
        /// </summary>
        public void Exclamation(string message)
        {
            Func<DialogResult> showMessage = () => MessageBox.Show(
                    message,
                    Resources.Common_Warning,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            Observable.Start(showMessage, uiScheduler.Value).First();
        }
        public bool QuestionDialog(string message)
        {
            Func<DialogResult> showMessage = () => MessageBox.Show(
                    message,
                    Resources.Common_Question,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            // True only for Yes; No or closing the box gives false.
            return Observable.Start(showMessage, uiScheduler.Value)
                .Select(result => result == DialogResult.Yes)
                .First();
        }
        public bool ErrorDialog(string message)
        {
            Func<DialogResult> showMessage = () => MessageBox.Show(
                    message,
                    Resources.Common_Error,
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
            // True only for OK; Cancel or closing the box gives false.
            return Observable.Start(showMessage, uiScheduler.Value)
                .Select(result => result == DialogResult.OK)
                .First();
        }
        public bool WarnDialog(string message)
        {
            Func<DialogResult> showMessage = () => MessageBox.Show(
                    message,
                    Resources.Common_Warning,
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            return Observable.Start(showMessage, uiScheduler.Value)
                .Select(result => result == DialogResult.OK)
                .First();
        }
        public bool InputDialog(string title, string description, out string input)
        {
            // Out parameters cannot be captured by a lambda, so the text goes through a local and
            // is copied out afterwards.
            string enteredText = null;
            Func<bool> showDialog = () => Controls.InputDialog.ShowDialog(title, description, out enteredText);
            bool result = Observable.Start(showDialog, uiScheduler.Value).First();
            input = enteredText;
            return result;
        }
        public bool NumberInputDialog(string title, string description, int minValue, int maxValue, ref int value)
        {
            // A ref parameter cannot be captured either. The value is copied in, and copied back
            // even when the dialog returns false.
            int enteredValue = value;
            Func<bool> showDialog = () => Controls.NumberInputDialog.ShowDialog(title, description, minValue, maxValue, ref enteredValue);

            bool result = Observable.Start(showDialog, uiScheduler.Value).First();
            value = enteredValue;
            return result;
        }
    }
}
