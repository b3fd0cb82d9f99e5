namespace Mars.inPhoto.Core.Overlay
{
    using System.Drawing;
    using System.Windows.Forms;
    using System;

    /// <summary>
    /// Controls the image viewers overlay.
    /// </summary>
    class OverlayController
    {
        // The available grids.
        private static readonly OverlayItem[] grids = new OverlayItem[] {
			new OverlayItem.None(),
			new Grid(Properties.Resources.OverlayItem_Horizontal_8, 0, 7),
			new Grid(Properties.Resources.OverlayItem_Vertical_8, 7, 0),
			new Grid(Properties.Resources.OverlayItem_Grid_3_x_3, 2, 2),
			new Grid(Properties.Resources.OverlayItem_Grid_6_x_6, 5, 5),
            new Grid(Properties.Resources.OverlayItem_Grid_9_x_9, 8, 8)
        };

        // The available crosshairs.
        private static readonly OverlayItem[] crossHairs = new OverlayItem[] {
			new OverlayItem.None(), new SimpleCentreCrossHair(), new FullCentreCrossHair(), new RatioPointsCrossHair() };

        /// <summary>
        /// The item arrays are static, so every controller shares the same item instances,
        /// including their Color.
        /// </summary>
        private readonly IHasOverlay overlay;
        private OverlayItem grid;
        private OverlayItem crossHair;

        /// <summary>
        /// Initializes a new instance of the OverlayController class.
        /// </summary>
        /// <param name="overlay">The overlay.</param>
        public OverlayController(IHasOverlay overlay)
        {
            this.overlay = overlay;
            // Saved types are indexes into the static arrays, so the array order defines their
            // meaning. A stored index outside the array throws.
            this.grid = grids[Properties.Settings.Default.OverlayGridType];
            this.grid.Color = Properties.Settings.Default.OverlayGridColor;
            this.crossHair = crossHairs[Properties.Settings.Default.OverlayCrossHairType];
            this.crossHair.Color = Properties.Settings.Default.OverlayCrossHairColor;
            this.Init();
        }

        /// <summary>
        /// Initialises this instance.
        /// </summary>
        private void Init()
        {
            // The viewer draws the overlay through this callback.
            overlay.SetOverlay(new Common.Controls.DrawOverlay(this.DrawOverlay));
        }

        /// <summary>
        /// Draws the overlay.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="bounds">The bounds.</param>
        private void DrawOverlay(Graphics graphics, Rectangle bounds)
        {
            // The grid is drawn first so the crosshair stays on top.
            grid.Draw(graphics, bounds);
            crossHair.Draw(graphics, bounds);
        }

        /// <summary>
        /// Selects the grid.
        /// </summary>
        public void SelectGrid()
        {
            OverlayItem item;
            if (ShowOverlayOptions(grids, this.grid, out item, Properties.Resources.OverlayController_SetGrid_Title))
            {
                this.grid = item;
                // IndexOf compares references, so the saved index is right only when the form
                // returns one of the array's own instances.
                Properties.Settings.Default.OverlayGridType = Array.IndexOf(grids, this.grid);
                Properties.Settings.Default.OverlayGridColor = this.grid.Color;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Selects the cross hair.
        /// </summary>
        public void SelectCrossHair()
        {
            OverlayItem item;
            if (ShowOverlayOptions(crossHairs, this.crossHair, out item, Properties.Resources.OverlayController_SetCrossHair_Title))
            {
                this.crossHair = item;
                Properties.Settings.Default.OverlayCrossHairType = Array.IndexOf(crossHairs, this.crossHair);
                Properties.Settings.Default.OverlayCrossHairColor = this.crossHair.Color;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Shows the options for a set of overlay items.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="currentItem">The current item.</param>
        /// <param name="selectedItem">The selected item.</param>
        /// <param name="title">The title.</param>
        /// <returns>True if an item is selected, otherwise false.</returns>
        private static bool ShowOverlayOptions(OverlayItem[] items, OverlayItem currentItem, out OverlayItem selectedItem, string title)
        {
            using OverlayOptionsForm form = new OverlayOptionsForm();
            form.SetTitle(title);
            form.SetItems(items);
            form.SelectedItem = currentItem;
            form.SelectedColor = currentItem.Color;
            // Null on cancel. The colour is applied only after OK, so cancelling leaves the
            // current colour as it was.
            selectedItem = null;
            if (form.ShowDialog() != DialogResult.OK)
                return false;
            selectedItem = (OverlayItem)form.SelectedItem;
            // This sets the colour on a shared static instance, which changes it for every viewer.
            selectedItem.Color = form.SelectedColor;
            return true;
        }
    }
}
