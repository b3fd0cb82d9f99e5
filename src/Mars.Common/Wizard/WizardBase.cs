/*
 * Drives a wizard over an IMasterForm. The subclass fills wizardPages, and Run wires page
 * readiness and the form's Back, Next and Finish events, shows Page.First, then blocks in the
 * modal form and disposes it. Next pushes the page it leaves so Back can pop it, and every move or
 * readiness change recomputes the buttons.
 */
namespace Mars.Common.Wizard
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Leads through the pages from <see cref="Page.First"/> to <see cref="Page.Last"/>.
    /// </summary>
    public abstract class WizardBase
    {
        /// <summary>
        /// Next relies on the order in which this dictionary enumerates its keys to find the page
        /// after the current one.
        /// </summary>
        protected readonly Dictionary<Page, WizardPageBase> wizardPages = new Dictionary<Page, WizardPageBase>();

        private readonly IMasterForm masterForm;

        private readonly Stack<Page> history = new Stack<Page>();

        private Page current;

        protected WizardBase(IMasterForm masterForm)
        {
            this.masterForm = masterForm;
        }

        /// <summary>
        /// Shows the wizard; true when it was finished.
        /// </summary>
        public bool Run()
        {
            this.CreateWizardPages();
            foreach (var page in this.wizardPages.Values)
            {
                page.ReadyChanged += (s, e) => this.UpdateButtons();
            }

            // Back pops the page left most recently; its button is enabled only while the history
            // has entries.
            this.masterForm.BackClick += (s, e) => this.Show(this.history.Pop());
            this.masterForm.NextClick += (s, e) => this.Next();
            this.masterForm.FinishClick += (s, e) => this.Finish();
            this.Show(Page.First);

            using (this.masterForm)
            {
                return this.masterForm.ShowWizard();
            }
        }

        protected abstract void CreateWizardPages();

        protected virtual void Finish()
        {
            this.masterForm.Finish();
        }

        private void Next()
        {
            // A page's own target wins; with null the next key in wizardPages is taken, and First
            // throws if the current page is the last key.
            var next = this.wizardPages[this.current].OnBeforeLeave()
                ?? this.wizardPages.Keys.SkipWhile(p => p != this.current).Skip(1).First();
            this.history.Push(this.current);
            this.Show(next);
        }

        private void Show(Page page)
        {
            this.current = page;
            this.masterForm.ShowPage(this.wizardPages[page]);
            this.UpdateButtons();
        }

        private void UpdateButtons()
        {
            var ready = this.wizardPages[this.current].IsReady;
            // Next needs a ready page that is not Page.Last; Finish needs a ready page whose
            // CanFinish is true.
            this.masterForm.EnableButtons(this.history.Count > 0, ready && this.current != Page.Last, ready && this.current.CanFinish);
        }
    }
}
