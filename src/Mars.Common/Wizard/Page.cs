namespace Mars.Common.Wizard
{
    /// <summary>
    /// A step of a wizard; a page that cannot finish leaves Finish disabled.
    /// </summary>
    public class Page
    {
        public Page()
            : this(true)
        {
        }

        public Page(bool canFinish)
        {
            this.CanFinish = canFinish;
        }

        /// <summary>
        /// WizardBase starts at First, and Next is disabled on Last.
        /// </summary>
        public static Page First { get; set; }

        public static Page Last { get; set; }

        public bool CanFinish { get; private set; }
    }
}
