namespace Mars.Common.Options
{
    using System.Windows.Forms;

    /// <summary>
    /// A page of the options dialog.
    /// </summary>
    public interface IOptionPage
    {
        string Caption { get; }

        Control Control { get; }

        /// <summary>
        /// The place of the page in the dialog, lower first.
        /// </summary>
        int Index { get; }

        /// <summary>
        /// A text that keeps the dialog open while the page holds a wrong value; empty when right.
        /// </summary>
        string ErrorText { get; }

        /// <summary>
        /// A text told after OK when a change takes effect after a restart; empty when none.
        /// </summary>
        string ApplyAfterRestartText { get; }

        void LoadFromSettings();

        void SaveToSettings();

        void Reset();
    }
}
