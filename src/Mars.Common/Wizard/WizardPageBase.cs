namespace Mars.Common.Wizard
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// The content of a wizard step.
    /// </summary>
    public class WizardPageBase : UserControl
    {
        internal event EventHandler ReadyChanged;

        public string Title { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// False until the page calls OnReady(true), so Next and Finish start disabled.
        /// </summary>
        internal bool IsReady { get; private set; }

        /// <summary>
        /// Returns the page to go to; null goes to the next page in order.
        /// </summary>
        public virtual Page OnBeforeLeave()
        {
            return null;
        }

        /// <summary>
        /// Call whenever the page's input becomes valid or invalid, so the wizard refreshes its
        /// buttons.
        /// </summary>
        protected void OnReady(bool ready)
        {
            this.IsReady = ready;
            this.ReadyChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
