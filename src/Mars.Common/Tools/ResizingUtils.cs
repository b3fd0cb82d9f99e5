namespace Mars.Common.Tools
{
    using System;
    using System.Drawing;

    /// <summary>
    /// Fits sizes into others keeping their proportions.
    /// </summary>
    public static class ResizingUtils
    {
        /// <summary>
        /// The scale that makes <paramref name="from"/> fit into <paramref name="to"/>.
        /// </summary>
        public static double CalcScale(Size from, Size to)
        {
            // The smaller ratio wins so that both sides fit. For example, 400x300 into 200x200
            // gives min(0.5, 0.667) = 0.5. A zero-sized from gives Infinity or NaN.
            return Math.Min((double)to.Width / from.Width, (double)to.Height / from.Height);
        }

        /// <summary>
        /// The rectangle of <paramref name="from"/>'s proportions fitted into the middle of <paramref name="to"/>.
        /// </summary>
        public static Rectangle StretchTo(Size from, Size to)
        {
            double scale = CalcScale(from, to);
            var size = new Size((int)Math.Round(from.Width * scale), (int)Math.Round(from.Height * scale));
            // Centers what is left over. For example, a 200x150 result in 200x200 is placed at (0,
            // 25).
            return new Rectangle((to.Width - size.Width) / 2, (to.Height - size.Height) / 2, size.Width, size.Height);
        }
    }
}
