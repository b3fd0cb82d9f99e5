namespace Mars.Common.Wizard
{
    using System;

    /// <summary>
    /// The window that shows the pages of a wizard.
    /// </summary>
    public interface IMasterForm : IDisposable
    {
        event EventHandler BackClick;

        event EventHandler NextClick;

        event EventHandler FinishClick;

        void ShowPage(WizardPageBase page);

        /// <summary>
        /// Each flag enables or disables its own button; Cancel is not affected.
        /// </summary>
        void EnableButtons(bool back, bool next, bool finish);

        /// <summary>
        /// Shows the window modally; true when it was closed by <see cref="Finish"/>.
        /// </summary>
        bool ShowWizard();

        /// <summary>
        /// Closes the wizard so that ShowWizard returns true.
        /// </summary>
        void Finish();
    }
}
