/*
 * Draws a given number of evenly spaced vertical and horizontal lines across the bounds, and
 * passes the title through to OverlayItem.
 */
namespace Mars.inPhoto.Core.Overlay
{
    using System.Drawing;

    /// <summary>
    /// A straight grid.
    /// </summary>
    class Grid : OverlayItem
    {
        private readonly int verticalLineCount;
        private readonly int horizontalLineCount;

        /// <summary>
        /// Initializes a new instance of the Grid class.
        /// </summary>
        public Grid(string title, int vertLines, int horzLines)
            : base(title)
        {
            this.verticalLineCount = vertLines;
            this.horizontalLineCount = horzLines;
        }

        protected override void InternalDraw(Graphics graphics, Rectangle bounds)
        {
            // A count of zero or less draws nothing in that direction.
            if (this.verticalLineCount > 0)
            {
                // N lines split the width into N+1 equal bands, so a width of 300 with 2 lines
                // puts lines at x 100 and 200 from the left edge.
                var width = (float)bounds.Width / (this.verticalLineCount + 1);
                var x = bounds.Left + width;
                for (int i = 0; i < this.verticalLineCount; i++)
                {
                    // Rectangle.Bottom is Top+Height, one past the last row, so Bottom - 1 keeps
                    // the line inside the bounds.
                    graphics.DrawLine(Pen, x, bounds.Top, x, bounds.Bottom - 1);
                    x += width;
                }
            }

            if (this.horizontalLineCount > 0)
            {
                var height = (float)bounds.Height / (this.horizontalLineCount + 1);
                var y = bounds.Top + height;
                for (int i = 0; i < this.horizontalLineCount; i++)
                {
                    graphics.DrawLine(Pen, bounds.Left, y, bounds.Right - 1, y);
                    y += height;
                }
            }
        }
    }
}
