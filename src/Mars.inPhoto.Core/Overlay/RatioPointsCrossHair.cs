/*
 * Draws five small crosses, one at each intersection of the lines that divide the bounds into
 * thirds and one at the centre, each CrossHairSize pixels across.
 */
namespace Mars.inPhoto.Core.Overlay
{
    using System.Drawing;

    class RatioPointsCrossHair : OverlayItem
    {
        private const float CrossHairSize = 15f;

        /// <summary>Initializes a new instance of the Crosshairs ratio points class.</summary>
        public RatioPointsCrossHair()
            : base(Properties.Resources.RatioPointsCrossHair)
        {
        }

        protected override void InternalDraw(Graphics graphics, Rectangle bounds)
        {
            // Example: bounds at 0,0 sized 300 by 300 give x1 100, x2 200 and xm 150, and the same
            // values for y.
            var x1 = bounds.Left + bounds.Width / 3f;
            var x2 = bounds.Right - bounds.Width / 3f;
            var xm = bounds.Left + bounds.Width / 2f;

            var y1 = bounds.Top + bounds.Height / 3f;
            var y2 = bounds.Bottom - bounds.Height / 3f;
            var ym = bounds.Top + bounds.Height / 2f;

            DrawCross(graphics, x1, y1);
            DrawCross(graphics, x2, y1);
            DrawCross(graphics, x1, y2);
            DrawCross(graphics, x2, y2);
            DrawCross(graphics, xm, ym);
        }

        /// <summary>
        /// Draws a plus sign whose arms extend half of CrossHairSize, 7.5 pixels, each way from the
        /// given point.
        /// </summary>
        private void DrawCross(Graphics graphics, float centerX, float centerY)
        {
            float centerLeft = centerX - CrossHairSize / 2f;
            float centerRight = centerX + CrossHairSize / 2f;
            float centerUp = centerY - CrossHairSize / 2f;
            float centerDown = centerY + CrossHairSize / 2f;

            graphics.DrawLine(Pen, centerLeft, centerY, centerRight, centerY);
            graphics.DrawLine(Pen, centerX, centerUp, centerX, centerDown);
        }
    }
}
