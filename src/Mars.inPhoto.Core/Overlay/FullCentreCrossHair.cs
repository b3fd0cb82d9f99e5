/*
 * Draws a crosshair whose four arms run from the edges of the bounds toward the centre, leaving a
 * gap of CrossHairSize pixels around the centre point.
 */
namespace Mars.inPhoto.Core.Overlay
{
    using System.Drawing;

    class FullCentreCrossHair : OverlayItem
    {
        private const float CrossHairSize = 15f;

        /// <summary>Initializes a new instance of the FullCentreCrossHair class.</summary>
        public FullCentreCrossHair()
            : base(Properties.Resources.FullCentreCrossHair)
        {
        }

        protected override void InternalDraw(Graphics graphics, Rectangle bounds)
        {
            // Example: bounds at x 0 with width 100 give centerX 50 and a horizontal gap from 42.5
            // to 57.5.
            float centerX = bounds.Left + bounds.Width / 2f;
            float centerLeft = centerX - CrossHairSize / 2f;
            float centerRight = centerX + CrossHairSize / 2f;
            float centerY = bounds.Top + bounds.Height / 2f;
            float centerUp = centerY - CrossHairSize / 2f;
            float centerDown = centerY + CrossHairSize / 2f;
            // The left arm stops at the gap; the next three calls draw the right, upper and lower
            // arms.
            graphics.DrawLine(Pen, bounds.Left, centerY, centerLeft, centerY);
            graphics.DrawLine(Pen, centerRight, centerY, bounds.Right, centerY);
            graphics.DrawLine(Pen, centerX, bounds.Top, centerX, centerUp);
            graphics.DrawLine(Pen, centerX, centerDown, centerX, bounds.Bottom);
        }
    }
}
