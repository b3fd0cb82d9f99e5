namespace Mars.Common.Tools
{
    using System.Drawing;

    /// <summary>
    /// Draws marks over pictures.
    /// </summary>
    public static class DrawingUtils
    {
        private const float CenterCrossSize = 20f;

        /// <summary>
        /// Writes the text across the middle of the picture, 9/10 of its width.
        /// </summary>
        public static void DrawDemoText(Bitmap image, string text)
        {
            using (var graphics = Graphics.FromImage(image))
            using (var brush = new SolidBrush(Color.FromArgb(160, Color.Red)))
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                float width;
                using (var probe = new Font(FontFamily.GenericSansSerif, 100f, FontStyle.Bold, GraphicsUnit.Pixel))
                {
                    width = graphics.MeasureString(text, probe).Width;
                }

                using (var font = new Font(FontFamily.GenericSansSerif, 90f * image.Width / width, FontStyle.Bold, GraphicsUnit.Pixel))
                {
                    graphics.DrawString(text, font, brush, new RectangleF(0, 0, image.Width, image.Height), format);
                }
            }
        }

        /// <summary>
        /// Draws a small cross in the middle of the bounds.
        /// </summary>
        public static void DrawSimpleCenter(Graphics graphics, Rectangle bounds, Pen pen)
        {
            float x = bounds.Left + bounds.Width / 2f;
            float y = bounds.Top + bounds.Height / 2f;
            graphics.DrawLine(pen, x - CenterCrossSize / 2, y, x + CenterCrossSize / 2, y);
            graphics.DrawLine(pen, x, y - CenterCrossSize / 2, x, y + CenterCrossSize / 2);
        }
    }
}
