/*
 * Keeps its own ordered list of command buttons and lays out only the shown ones as a column of
 * full-width, fixed-height rows. Adding, hiding or showing buttons restacks them, so later buttons
 * move up into a hidden button's place. The border style is applied to every button when it is
 * set, and to each new button as it is added.
 */
namespace Mars.Common.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// A panel of command buttons stacked from the top.
    /// </summary>
    public class CommandsPanel : Panel
    {
        private const int ButtonHeight = 40;

        private const int Spacing = 4;

        /// <summary>
        /// The order of addition is the stacking order; controls added to the panel by other means
        /// are not laid out.
        /// </summary>
        private readonly List<CommandLink> buttons = new();

        private bool borderedButtons;

        /// <summary>
        /// Gets or sets whether the buttons have borders (the touchscreen interface) or are flat.
        /// </summary>
        public bool BorderedButtons
        {
            get
            {
                return this.borderedButtons;
            }

            set
            {
                this.borderedButtons = value;
                this.buttons.ForEach(this.ApplyStyle);
            }
        }

        public void AddPanelButton(string caption, EventHandler handler, Action<CommandLink> configure)
        {
            var button = new CommandLink { HeaderText = caption, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            button.FlatAppearance.BorderSize = 0;
            button.Click += handler;
            this.ApplyStyle(button);
            this.buttons.Add(button);
            this.Controls.Add(button);
            // configure runs before the layout, so it may hide the button, and the repositioning
            // then skips it.
            configure(button);
            this.RepositionButtons();
        }

        /// <summary>
        /// Stacks the shown buttons from the top.
        /// </summary>
        public void RepositionButtons()
        {
            var top = Spacing;
            // Shown is used instead of Visible so the layout is right even while the panel itself
            // is hidden. Example: with 40-pixel buttons and 4-pixel spacing, the shown buttons sit
            // at 4, 48 and 92.
            foreach (var button in this.buttons.Where(b => b.Shown))
            {
                // The width comes from the current client width; between restacks, the right
                // anchor keeps the buttons fitted as the panel resizes.
                button.SetBounds(Spacing, top, this.ClientSize.Width - 2 * Spacing, ButtonHeight);
                top += ButtonHeight + Spacing;
            }
        }

        public void HideButtons(IEnumerable<CommandLink> hidden)
        {
            foreach (var button in hidden)
            {
                button.Hide();
            }

            this.RepositionButtons();
        }

        public void ShowButtons(IEnumerable<CommandLink> shown)
        {
            foreach (var button in shown)
            {
                button.Show();
            }

            this.RepositionButtons();
        }

        private void ApplyStyle(CommandLink button)
        {
            button.FlatStyle = this.borderedButtons ? FlatStyle.Standard : FlatStyle.Flat;
        }
    }
}
