namespace Mars.inPhoto.Core.Overlay
{
    using System.Drawing;
    using Mars.Common.Tools;

    /// <summary>
    /// The crosshair drawn in an image viewer.
    /// </summary>
    class SimpleCentreCrossHair : OverlayItem
    {
        /// <summary>
        /// Initializes a new instance of the SimpleCentreCrossHair class.
        /// </summary>
        public SimpleCentreCrossHair()
            : base(Properties.Resources.SimpleCentreCrossHair)
        {
        }

        protected override void InternalDraw(Graphics graphics, Rectangle bounds)
        {
            // Drawing uses the item's own pen, so the chosen Color applies here too.
            DrawingUtils.DrawSimpleCenter(graphics, bounds, Pen);
        }
    }
}
