namespace Mars.Common.Controls
{
    using System.Windows.Forms;

    /// <summary>
    /// A command button of the commands panel.
    /// </summary>
    public class CommandLink : Button
    {
        public string HeaderText
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        /// <summary>
        /// Gets whether the button itself is shown (Visible also reads false while its parent is hidden).
        /// </summary>
        internal bool Shown { get; private set; } = true;

        protected override void SetVisibleCore(bool value)
        {
            this.Shown = value;
            base.SetVisibleCore(value);
        }
    }
}
