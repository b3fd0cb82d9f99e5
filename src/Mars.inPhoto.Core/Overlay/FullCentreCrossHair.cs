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
            float centerX = bounds.Left + bounds.Width / 2f;
            float centerLeft = centerX - 15f / 2f;
            float centerRight = centerX + 15f / 2f;
            float centerY = bounds.Top + bounds.Height / 2f;
            float centerUp = centerY - 15f / 2f;
            float centerDown = centerY + 15f / 2f;
            graphics.DrawLine(Pen, (float)bounds.Left, centerY, centerLeft, centerY);
            graphics.DrawLine(Pen, centerRight, centerY, (float)bounds.Right, centerY);
            graphics.DrawLine(Pen, centerX, (float)bounds.Top, centerX, centerUp);
            graphics.DrawLine(Pen, centerX, centerDown, centerX, (float)bounds.Bottom);
        }
    }
}
