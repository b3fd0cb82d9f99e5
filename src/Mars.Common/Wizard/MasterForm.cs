/*
 * Lays out a fixed-size dialog with a title, a description, a panel for the current page and four
 * buttons, and turns the Back, Next and Finish clicks into its own events, so the code driving it
 * never touches the buttons. The driver calls ShowPage and EnableButtons as the user moves, and
 * ShowWizard blocks until the dialog closes. Cancel and Escape close it with Cancel, while Finish
 * sets OK, so ShowWizard returns true when Finish was called.
 */
namespace Mars.Common.Wizard
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The wizard window: title, description, the page, and Back, Next, Finish, Cancel.
    /// </summary>
    public class MasterForm : Form, IMasterForm
    {
        /// <summary>
        /// Fixed pixel layout: the four buttons share one row at y 294, each 75 wide with 6 between
        /// them (130, 211, 292, 373), inside a 460 by 329 client area.
        /// </summary>
        private readonly Label lblTitle = new Label { Location = new Point(12, 10), Size = new Size(436, 20), Font = new Font(Control.DefaultFont, FontStyle.Bold) };
        private readonly Label lblDescription = new Label { Location = new Point(24, 32), Size = new Size(424, 32) };
        private readonly Panel pagePanel = new Panel { Location = new Point(12, 70), Size = new Size(436, 210) };
        private readonly Button btnBack = new Button { Text = "< Back", Location = new Point(130, 294), Size = new Size(75, 23) };
        private readonly Button btnNext = new Button { Text = "Next >", Location = new Point(211, 294), Size = new Size(75, 23) };
        private readonly Button btnFinish = new Button { Text = "Finish", Location = new Point(292, 294), Size = new Size(75, 23) };
        /// <summary>
        /// Cancel carries DialogResult.Cancel, so a click closes the modal form with no handler; it
        /// raises no event of its own.
        /// </summary>
        private readonly Button btnCancel = new Button { Text = "Cancel", Location = new Point(373, 294), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };

        public MasterForm()
        {
            this.ClientSize = new Size(460, 329);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            // Escape presses btnCancel and so closes the dialog with Cancel.
            this.CancelButton = this.btnCancel;
            this.Controls.AddRange(new Control[] { this.lblTitle, this.lblDescription, this.pagePanel, this.btnBack, this.btnNext, this.btnFinish, this.btnCancel });
            // The events are raised again with this form as sender, so subscribers see the form
            // rather than the button.
            this.btnBack.Click += (s, e) => this.BackClick?.Invoke(this, EventArgs.Empty);
            this.btnNext.Click += (s, e) => this.NextClick?.Invoke(this, EventArgs.Empty);
            this.btnFinish.Click += (s, e) => this.FinishClick?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler BackClick;

        public event EventHandler NextClick;

        public event EventHandler FinishClick;

        public void ShowPage(WizardPageBase page)
        {
            this.lblTitle.Text = page.Title;
            this.lblDescription.Text = page.Description;
            // Clear takes the previous page out of the panel without disposing it, so the same
            // page object can be shown again when the user goes back.
            this.pagePanel.Controls.Clear();
            page.Dock = DockStyle.Fill;
            this.pagePanel.Controls.Add(page);
            // With null as the start, focus goes to the first tab stop inside the page, nested
            // controls included, without wrapping.
            page.SelectNextControl(null, true, true, true, false);
        }

        public void EnableButtons(bool back, bool next, bool finish)
        {
            this.btnBack.Enabled = back;
            this.btnNext.Enabled = next;
            this.btnFinish.Enabled = finish;
        }

        public bool ShowWizard()
        {
            // Blocks until the form closes; only a DialogResult of OK counts as finished.
            return this.ShowDialog() == DialogResult.OK;
        }

        public void Finish()
        {
            // Setting DialogResult on a modal form closes it, which ends the ShowDialog call in
            // ShowWizard with OK.
            this.DialogResult = DialogResult.OK;
        }
    }
}
