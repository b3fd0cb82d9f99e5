namespace Mars.inPhoto.Core.Overlay
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The form for the overlay options.
    /// </summary>
    partial class OverlayOptionsForm : Form
    {
        /// <summary>
        /// Initializes a new instance of the OverlayOptionsForm class.
        /// </summary>
        public OverlayOptionsForm()
        {
            this.InitializeComponent();
            btnChangeColor.Click += OnChangeColorClick;
        }

        private void OnChangeColorClick(object sender, EventArgs e)
        {
            // Only OK applies the chosen color; Cancel leaves the previous swatch color.
            if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The panel's BackColor is where the selected color is stored, so the swatch and
                // the value always match.
                SelectedColor = colorDialog.Color;
            }
        }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        public object SelectedItem
        {
            get { return this.itemList.SelectedItem; }
            // Call SetItems first so the value can be found among the list entries.
            set { this.itemList.SelectedItem = value; }
        }

        /// <summary>
        /// Gets or sets SelectedColor.
        /// </summary>
        public Color SelectedColor
        {
            get { return panColor.BackColor; }
            set { panColor.BackColor = value; }
        }

        /// <summary>
        /// Sets the items.
        /// </summary>
        /// <param name="items">The items.</param>
        internal void SetItems(object[] items)
        {
            // Entries are appended, so calling this twice lists every item twice.
            this.itemList.Items.AddRange(items);
        }

        /// <summary>
        /// Sets the title.
        /// </summary>
        /// <param name="title">The title.</param>
        public void SetTitle(string title)
        {
            this.Text = title;
        }
    }
}
